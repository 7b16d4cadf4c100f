/*
 * Holds one stored company-level DSO calculation: three period figures held to two decimals, a
 * flag marking the latest run, audit columns and a note. Rows are keyed only by a Guid, and no
 * primary graph is declared for them. The flag defaults to true, so each new row is inserted as
 * the latest.
 */
using PX.Data;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// One stored company-level DSO calculation; the branch twin is TALNEMEXBranchDSOCalculatioHistory.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCompanyDSOCalculatioHistory")]
    public class TALNEMEXCompanyDSOCalculatioHistory : IBqlTable
    {
        #region CalculationHistoryID
        /// <summary>
        /// The only key, so rows are told apart by this Guid alone and not by date or period. It
        /// has no PXUIField and therefore no display name.
        /// </summary>
        [PXDBGuidNotNull(IsKey = true)]
        public virtual Guid? CalculationHistoryID { get; set; }
        public abstract class calculationHistoryID : PX.Data.BQL.BqlGuid.Field<calculationHistoryID> { }
        #endregion
        #region Period1DSO
        /// <summary>
        /// Kept to two decimal places, so a computed 45.678 is held as 45.68. The same holds for
        /// Period2DSO and Period3DSO.
        /// </summary>
        [PXDBDecimal(2)]
        [PXUIField(DisplayName = "DSO Period 1", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual decimal? Period1DSO { get; set; }
        public abstract class period1DSO : PX.Data.BQL.BqlDecimal.Field<period1DSO> { }
        #endregion
        #region Period2DSO
        [PXDBDecimal(2)]
        [PXUIField(DisplayName = "DSO Period 2", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual decimal? Period2DSO { get; set; }
        public abstract class period2DSO : PX.Data.BQL.BqlDecimal.Field<period2DSO> { }
        #endregion
        #region Period3DSO
        [PXDBDecimal(2)]
        [PXUIField(DisplayName = "DSO Period 3", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual decimal? Period3DSO { get; set; }
        public abstract class period3DSO : PX.Data.BQL.BqlDecimal.Field<period3DSO> { }
        #endregion
        #region IsTheLatestCalculation
        /// <summary>
        /// A new row is the latest calculation; the process clears the flag on the previous one.
        /// </summary>
        [PXDBBool]
        [PXDefault(true)]
        [PXUIField(DisplayName = "Is The Latest Calculation", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual bool? IsTheLatestCalculation { get; set; }
        /// <summary>
        /// To read the current company figures, select the row whose flag is true.
        /// </summary>
        public abstract class isTheLatestCalculation : PX.Data.BQL.BqlBool.Field<isTheLatestCalculation> { }
        #endregion
        #region CreatedByID
        [PXDBCreatedByID()]
        public virtual Guid? CreatedByID { get; set; }
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        #endregion
        #region CreatedByScreenID
        [PXDBCreatedByScreenID()]
        public virtual string CreatedByScreenID { get; set; }
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        #endregion
        #region CreatedDateTime
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime { get; set; }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        #endregion
        #region LastModifiedByID
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID { get; set; }
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        #endregion
        #region LastModifiedByScreenID
        [PXDBLastModifiedByScreenID()]
        public virtual string LastModifiedByScreenID { get; set; }
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        #endregion
        #region LastModifiedDateTime
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        #endregion
        #region Tstamp
        /// <summary>
        /// Row version stamped by the framework on save.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// The note ID here is a plain column, not part of the key.
        /// </summary>
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
}
