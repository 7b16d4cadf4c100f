/*
 * Holds a single hidden, unbound licensed flag in a virtual cache that is never written to the
 * database.
 */
using System;
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
    [PXVirtual]
    [PXCacheName("TALNEMEXLicense")]
    [Serializable]
    public class TALNEMEXLicense : IBqlTable
    {
        [PXBool]
        [PXUIField(DisplayName = "Licensed", Visible = false)]
        public virtual bool? IsLicensed { get; set; }
        public abstract class isLicensed : PX.Data.BQL.BqlType<IBqlBool, bool>.Field<isLicensed> { }
    }
}
