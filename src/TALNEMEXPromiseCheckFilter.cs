using PX.Data;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// Filter of the promise check: one promise, or every open promise when empty.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXPromiseCheckFilter")]
    public sealed class TALNEMEXPromiseCheckFilter : IBqlTable
    {
        #region PromiseID
        [PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXSelector(typeof(Search<TALNEMEXPromises.promiseID, Where<TALNEMEXPromises.status, Equal<TALNEMEXPromiseStatus.open>>>))]
        [PXUIField(DisplayName = "Promise")]
        public string PromiseID { get; set; }
        public abstract class promiseID : PX.Data.BQL.BqlString.Field<promiseID> { }
        #endregion
    }
}
