/*
 * Declares the table that stores days-sales-outstanding results per branch, with three period
 * values per row. The composite key of calculation ID and branch lets one calculation run store
 * one row per branch. Each row carries a latest-calculation flag, audit fields, a timestamp and a
 * note link, all maintained by the framework's attributes.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.GL;
using System;

namespace Alvinix.CM
{
    [System.SerializableAttribute()]
    [PXCacheName("TALNEMEXBranchDSOCalculatioHistory")]
    public class TALNEMEXBranchDSOCalculatioHistory : IBqlTable
    {
        #region CalculationHistoryID
        /// <summary>
        /// This is the first half of the key and is shared by the rows of one calculation run.
        /// </summary>
        [PXDBGuidNotNull(IsKey = true)]
        public virtual Guid? CalculationHistoryID { get; set; }
        /// <summary>
        /// The nested abstract classes are the BQL field references used in queries and attributes
        /// instead of the properties.
        /// </summary>
        public abstract class calculationHistoryID : PX.Data.BQL.BqlGuid.Field<calculationHistoryID> { }
        #endregion

        #region BranchID
        /// <summary>
        /// This is the second half of the key, so a branch can appear once per calculation run.
        /// </summary>
        [Branch(IsKey = true)]
        public virtual int? BranchID { get; set; }
        public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
        #endregion

        #region Period1DSO
        /// <summary>
        /// Stored with two decimal places.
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

        #region IsTheLatestCalculationDSO
        /// <summary>
        /// New rows default to true; nothing shown here sets older rows to false.
        /// </summary>
        [PXDBBool]
        [PXUIField(DisplayName = "Is The Latest Calculation", Visibility = PXUIVisibility.SelectorVisible)]
        [PXDefault(true)]
        public virtual bool? IsTheLatestCalculation { get; set; }
        public abstract class isTheLatestCalculation : PX.Data.BQL.BqlBool.Field<isTheLatestCalculation> { }
        #endregion

        #region CreatedByID
        /// <summary>
        /// The framework sets the created fields when a row is first saved, and the modified fields
        /// on every save.
        /// </summary>
        [PXDBCreatedByID()]
        public virtual System.Guid? CreatedByID
        {
            get
            {
                return this._CreatedByID;
            }
            set
            {
                this._CreatedByID = value;
            }
        }
        [PXDBCreatedByScreenID()]
        public virtual string CreatedByScreenID
        {
            get
            {
                return this._CreatedByScreenID;
            }
            set
            {
                this._CreatedByScreenID = value;
            }
        }
        [PXDBCreatedDateTime()]
        public virtual System.DateTime? CreatedDateTime
        {
            get
            {
                return this._CreatedDateTime;
            }
            set
            {
                this._CreatedDateTime = value;
            }
        }
        [PXDBLastModifiedByID()]
        public virtual System.Guid? LastModifiedByID
        {
            get
            {
                return this._LastModifiedByID;
            }
            set
            {
                this._LastModifiedByID = value;
            }
        }
        [PXDBLastModifiedByScreenID()]
        public virtual string LastModifiedByScreenID
        {
            get
            {
                return this._LastModifiedByScreenID;
            }
            set
            {
                this._LastModifiedByScreenID = value;
            }
        }
        [PXDBLastModifiedDateTime()]
        public virtual System.DateTime? LastModifiedDateTime
        {
            get
            {
                return this._LastModifiedDateTime;
            }
            set
            {
                this._LastModifiedDateTime = value;
            }
        }

        /// <summary>
        /// These protected fields back the explicit audit properties above.
        /// </summary>
        protected System.Guid? _CreatedByID;
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID>
        {
        }
        protected String _CreatedByScreenID;
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID>
        {
        }
        protected System.DateTime? _CreatedDateTime;
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime>
        {
        }
        protected System.Guid? _LastModifiedByID;
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID>
        {
        }
        protected String _LastModifiedByScreenID;
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID>
        {
        }
        protected System.DateTime? _LastModifiedDateTime;
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime>
        {
        }
        #endregion

        #region Tstamp
        /// <summary>
        /// The framework uses this timestamp to detect a row changed by someone else since it was
        /// read; in BQL it is referenced through the Tstamp class, not by the property name.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp
        {
            get;
            set;
        }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion

        #region NoteID
        /// <summary>
        /// PXNote links notes and attachments to the row through this ID.
        /// </summary>
        [PXUIField(DisplayName = "NoteID")]
        [PXNote()]
        public virtual System.Guid? NoteID
        {
            get;
            set;
        }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID>
        {
        }
        #endregion
    }
}
