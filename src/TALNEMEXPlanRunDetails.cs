/*
 * Defines the stored detail row of a plan run: one planned collection activity for one customer,
 * with its template, report, note, email addressing, step, late days, an executed date and an
 * activity Guid. The plan reference ties each row to its header and is copied from the header when
 * it saves. A database identity line number is the only key. The customer name is not stored: it
 * is read through a subquery on the business account and re-defaulted whenever the customer
 * changes. The framework maintains the audit, timestamp and note fields on save.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.EP;
using PX.Objects.CS;
using PX.TM;
using PX.Objects.CR;
using PX.Objects.CM;

namespace Alvinix.CM
{
    /// <summary>
    /// Detail line of a plan run: one planned collection activity for one customer. Rows are
    /// children of TALNEMEXPlanRunHeader through PlanRefNbr, so the framework treats them as part of
    /// the header document.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXPlanRunDetails")]
    public class TALNEMEXPlanRunDetails : IBqlTable
    {
        #region PlanRefNbr
        /// <summary>
        /// Not part of the key. PXDBDefault copies the header's reference into this field when the
        /// records are saved, so a header whose number AutoNumber assigns only at save time still
        /// passes its final number to every detail row. PXParent links each row to the header whose
        /// reference matches, so parent lookups find it and deleting the header also deletes its
        /// detail rows.
        /// </summary>
        [PXDBString(15, IsUnicode = true)]
        [PXDBDefault(typeof(TALNEMEXPlanRunHeader.planRefNbr))]
        [PXUIField(DisplayName = "PlanRefNbr")]
        [PXParent(typeof(Select<TALNEMEXPlanRunHeader, Where<TALNEMEXPlanRunHeader.planRefNbr, Equal<Current<TALNEMEXPlanRunDetails.planRefNbr>>>>))]
        public virtual string PlanRefNbr
        {
            get
            {
                return this._PlanRefNbr;
            }
            set
            {
                this._PlanRefNbr = value;
            }
        }
        #endregion
        #region PlanLine
        /// <summary>
        /// The only key field. The database assigns it on insert, so it is unique across all plan
        /// runs and does not restart at one for each run. It is read-only on screen because the
        /// database supplies the value.
        /// </summary>
        [PXDBIdentity(IsKey = true)]
        [PXUIField(Enabled = false)]
        public virtual int? PlanLine
        {
            get
            {
                return this._PlanLine;
            }
            set
            {
                this._PlanLine = value;
            }
        }
        #endregion
        #region CustomerID
        /// <summary>
        /// Customer selector that shows the account name as the description beside the chosen ID.
        /// Changing this field fires the PXFormula on CustomerName.
        /// </summary>
        [Customer(DescriptionField = typeof(Customer.acctName))]
        public virtual int? CustomerID
        {
            get
            {
                return this._CustomerID;
            }
            set
            {
                this._CustomerID = value;
            }
        }
        #endregion
        #region CustomerName
        /// <summary>
        /// Unbound, up to 50 characters. When rows are read from the database, PXDBScalar fills it
        /// from a subquery on BAccountR by customerID. For rows in the cache, PXDefault looks up
        /// the same name from the current row. PXFormula Default&lt;customerID&gt; reruns that
        /// default each time CustomerID changes, so the name follows the customer chosen last. It
        /// is read-only and never written back.
        /// </summary>
        [PXString(50)]
        [PXDefault(typeof(Search<BAccountR.acctName, Where<BAccountR.bAccountID, Equal<Current<TALNEMEXPlanRunDetails.customerID>>>>))]
        [PXFormula(typeof(Default<TALNEMEXPlanRunDetails.customerID>))]
        [PXDBScalar(typeof(Search<BAccountR.acctName, Where<BAccountR.bAccountID, Equal<TALNEMEXPlanRunDetails.customerID>>>))]
        [PXUIField(DisplayName = "Customer Name", Enabled = false)]
        public virtual string CustomerName
        {
            get
            {
                return this._CustomerName;
            }
            set
            {
                this._CustomerName = value;
            }
        }
        #endregion
        #region ActivityType
        /// <summary>
        /// Stored as up to 10 Unicode characters. New rows start with an empty string, not null.
        /// </summary>
        [PXDBString(10, IsUnicode = true)]
        [PXDefault("")]
        [PXUIField(DisplayName = "Activity Type")]
        public virtual string ActivityType
        {
            get
            {
                return this._ActivityType;
            }
            set
            {
                this._ActivityType = value;
            }
        }
        #endregion
        #region ActivityTemplate
        /// <summary>
        /// Stored as up to 255 Unicode characters. There is no default, so the value is null until
        /// it is set.
        /// </summary>
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        public virtual string ActivityTemplate
        {
            get
            {
                return this._ActivityTemplate;
            }
            set
            {
                this._ActivityTemplate = value;
            }
        }
        #endregion
        #region ActivityReport
        /// <summary>
        /// Unlike the text fields around it, this column is not Unicode and holds at most 20
        /// characters.
        /// </summary>
        [PXDBString(20)]
        [PXUIField(DisplayName = "Report")]
        public virtual string ActivityReport
        {
            get
            {
                return this._ActivityReport;
            }
            set
            {
                this._ActivityReport = value;
            }
        }
        #endregion
        #region ActivityNote
        /// <summary>
        /// Stored as up to 1000 Unicode characters, the longest text column in the row.
        /// </summary>
        [PXDBString(1000, IsUnicode = true)]
        [PXUIField(DisplayName = "Note")]
        public virtual string ActivityNote
        {
            get
            {
                return this._ActivityNote;
            }
            set
            {
                this._ActivityNote = value;
            }
        }
        #endregion
        #region ActivityFUPDays
        /// <summary>
        /// Nullable whole number with no default and no range check, so a new row holds null until
        /// it is set.
        /// </summary>
        [PXDBInt]
        [PXUIField(DisplayName = "FUP Days")]
        public virtual int? ActivityFUPDays
        {
            get
            {
                return this._ActivityFUPDays;
            }
            set
            {
                this._ActivityFUPDays = value;
            }
        }
        #endregion
        #region EmailTo
        /// <summary>
        /// PXDefault with no value and PersistingCheck.Nothing gives no default and no required
        /// check at save, so the address list may stay null. BccTo below has no PXDefault at all.
        /// </summary>
        [PXDBString(200, IsUnicode = true)]
        [PXUIField(DisplayName = "Email To")]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public virtual string EmailTo
        {
            get
            {
                return this._EmailTo;
            }
            set
            {
                this._EmailTo = value;
            }
        }
        #endregion
        #region BccTo
        [PXDBString(200, IsUnicode = true)]
        [PXUIField(DisplayName = "Bcc To")]
        public virtual string BccTo
        {
            get
            {
                return this._BccTo;
            }
            set
            {
                this._BccTo = value;
            }
        }
        #endregion
        #region EmailSubject
        [PXDBString(200, IsUnicode = true)]
        [PXUIField(DisplayName = "Email Subject")]
        public virtual string EmailSubject
        {
            get
            {
                return this._EmailSubject;
            }
            set
            {
                this._EmailSubject = value;
            }
        }
        #endregion
        #region Executeddate
        /// <summary>
        /// Stored as a date and read-only on screen, so only code can set it.
        /// </summary>
        [PXDBDate]
        [PXUIField(DisplayName = "Executed Date", Enabled = false)]
        public virtual DateTime? ExecutedDate
        {
            get
            {
                return this._ExecutedDate;
            }
            set
            {
                this._ExecutedDate = value;
            }
        }
        #endregion
        #region ActivityCreated
        /// <summary>
        /// PXDBGuid(false) does not generate a Guid on insert, so the value stays null until code
        /// assigns one.
        /// </summary>
        [PXDBGuid(false)]
        [PXUIField(DisplayName = "Activity Created")]
        public virtual Guid? ActivityCreated
        {
            get
            {
                return this._ActivityCreated;
            }
            set
            {
                this._ActivityCreated = value;
            }
        }
        #endregion
        #region ActivitySubject
        [PXDBString(200, IsUnicode = true)]
        [PXUIField(DisplayName = "Activity Subject")]
        public virtual string ActivitySubject
        {
            get
            {
                return this._ActivitySubject;
            }
            set
            {
                this._ActivitySubject = value;
            }
        }
        #endregion
        #region Step
        /// <summary>
        /// Step and LateDays are plain nullable integers with no default and no range check; zero
        /// and negative values are accepted.
        /// </summary>
        [PXDBInt]
        [PXUIField(DisplayName = "Plan Step")]
        public virtual int? Step
        {
            get
            {
                return this._Step;
            }
            set
            {
                this._Step = value;
            }
        }
        #endregion
        #region LateDays
        [PXDBInt]
        [PXUIField(DisplayName = "Late Days")]
        public virtual int? LateDays
        {
            get
            {
                return this._LateDays;
            }
            set
            {
                this._LateDays = value;
            }
        }
        #endregion
        #region Selected
        /// <summary>
        /// Unbound. The flag exists only in the cache and is never written to the database, so it
        /// starts null on every row read.
        /// </summary>
        [PXBool]
        [PXUIField(DisplayName = "Selected")]
        public virtual bool? Selected
        {
            get;
            set;
        }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The framework fills these six audit fields on insert and on every update, taking the
        /// current user, screen and time.
        /// </summary>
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
        /// Row version that the framework checks on update. A row that someone else changed after
        /// it was read is rejected rather than silently overwritten.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// PXNote gives each row a Guid that notes and attachments are linked to.
        /// </summary>
        [PXUIField(DisplayName = "NoteID")]
        [PXNote()]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
        /// <summary>
        /// BQL field classes that name these fields in queries and attributes, such as
        /// Current&lt;planRefNbr&gt; and Current&lt;customerID&gt; above.
        /// </summary>
        public abstract class planRefNbr : PX.Data.BQL.BqlString.Field<planRefNbr> { }
        public abstract class planLine : PX.Data.BQL.BqlInt.Field<planLine> { }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        public abstract class customerName : PX.Data.BQL.BqlString.Field<customerName> { }
        public abstract class activityType : PX.Data.BQL.BqlString.Field<activityType> { }
        public abstract class activityTemplate : PX.Data.BQL.BqlString.Field<activityTemplate> { }
        public abstract class activityReport : PX.Data.BQL.BqlString.Field<activityReport> { }
        public abstract class activityNote : PX.Data.BQL.BqlString.Field<activityNote> { }
        public abstract class activityFUPDays : PX.Data.BQL.BqlInt.Field<activityFUPDays> { }
        public abstract class emailTo : PX.Data.BQL.BqlString.Field<emailTo> { }
        public abstract class bccTo : PX.Data.BQL.BqlString.Field<bccTo> { }
        public abstract class emailSubject : PX.Data.BQL.BqlString.Field<emailSubject> { }
        public abstract class executeddate : PX.Data.BQL.BqlDateTime.Field<executeddate> { }
        public abstract class activityCreated : PX.Data.BQL.BqlGuid.Field<activityCreated> { }
        public abstract class activitySubject : PX.Data.BQL.BqlString.Field<activitySubject> { }
        public abstract class step : PX.Data.BQL.BqlInt.Field<step> { }
        public abstract class latedays : PX.Data.BQL.BqlInt.Field<latedays> { }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
        #region Fields
        /// <summary>
        /// Backing fields for the properties with explicit getters and setters. Selected and the
        /// audit fields are auto-properties and have no field here.
        /// </summary>
        protected String _PlanRefNbr;
        protected int? _PlanLine;
        protected int? _CustomerID;
        protected string _CustomerName;
        protected string _ActivityType;
        protected string _ActivityTemplate;
        protected string _ActivityReport;
        protected string _ActivityNote;
        protected int? _ActivityFUPDays;
        protected string _EmailTo;
        protected string _BccTo;
        protected string _EmailSubject;
        protected DateTime? _ExecutedDate;
        protected Guid? _ActivityCreated;
        protected string _ActivitySubject;
        protected int? _Step;
        protected int? _LateDays;
        #endregion
    }
}
