/*
 * Exposes customers through a projection with its own cache, so they can be shown or selected
 * apart from the standard Customer cache.
 */
using System;
using PX.Data;
using PX.Objects.AR;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    [PXProjection(typeof(Select<Customer>))]
    [PXBreakInheritance]
    [PXCacheName("TALNEMEXCustomerCol")]
    [Serializable]
    public class TALNEMEXCustomerCol : Customer
    {
        #region BAccountID
        public new abstract class bAccountID : IBqlField, IBqlOperand { }
        #endregion
    }
}
