/*
 * Defines the stored header of a plan run: its auto-numbered reference, the user it runs as, the
 * chosen plan, a one-character status and an executed date. The counts for customers, emails,
 * follow-ups, notes, phones and faxes are unbound and reset to zero whenever a row is inserted or
 * read, so they never hold stored values. Detail rows point back to this header through its
 * reference number and take it over when it is saved. The status constants are taken from
 * TALNEMEXPlanRunStatus, so queries can compare against them through the field class.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.EP;
using PX.Objects.CS;
using PX.TM;
using PX.SM;

namespace Alvinix.CM
{
    /// <summary>
    /// Header of a plan run; TALNEMEXPlanRunMaint is the graph opened when navigating to one.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXPlanRunHeader")]
    [PXPrimaryGraph(typeof(TALNEMEXPlanRunMaint))]
    public class TALNEMEXPlanRunHeader : IBqlTable
    {
        #region PlanRefNbr
        /// <summary>
        /// Key comes from the numbering sequence set in TALNEMEXSetup. The creation date is the date
        /// passed to AutoNumber. The input mask upper-cases up to 15 alphanumeric characters, the
        /// same length as the detail's foreign key.
        /// </summary>
        [PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXDefault()]
        [AutoNumber(typeof(TALNEMEXSetup.talneMexPlanRunSeq), typeof(createdDateTime))]
        [PXSelector(typeof(Search<planRefNbr>), typeof(planRefNbr))]
        [PXUIField(FieldName = "Plan RefNbr")]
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
        #region RunAsUser
        /// <summary>
        /// Defaults to the signed-in user's ID on insert; PXDBGuid(false) does not generate a Guid
        /// itself. The selector lists users by first name, last name and email, and shows the
        /// username in place of the Guid.
        /// </summary>
        [PXDBGuid(false)]
        [PXDefault(typeof(AccessInfo.userID))]
        [PXSelector(typeof(Search<Users.pKID>),
            typeof(Users.firstName), typeof(Users.lastName), typeof(Users.email), SubstituteKey = typeof(Users.username))]
        [PXUIField(DisplayName = "Run As User")]
        public virtual Guid? RunAsUser
        {
            get { return _RunAsUser; }
            set { _RunAsUser = value; }
        }
        #endregion
        #region CMPlanID
        /// <summary>
        /// Fixed-length 20-character plan reference whose default is an empty string. The selector
        /// lists TALNEMEXPlan rows with their description and floor, and rejects a typed value that
        /// is not among them.
        /// </summary>
        [PXDBString(20, IsFixed = true, IsUnicode = true)]
        [PXDefault("")]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>), typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Plan")]
        public virtual string CMPlanID
        {
            get { return _CMPlanID; }
            set { _CMPlanID = value; }
        }
        #endregion
        #region CustomerCount
        /// <summary>
        /// Unbound and read-only. PXUnboundDefault(0) sets it to 0 on insert and again each time
        /// the row is read, so a count computed in the cache does not survive a save and reload.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Customer Count", Enabled = false)]
        public virtual int? CustomerCount
        {
            get { return _CustomerCount; }
            set { _CustomerCount = value; }
        }
        #endregion
        #region EmailCount
        /// <summary>
        /// Same unbound, zero-default, read-only pattern as CustomerCount.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Email Count", Enabled = false)]
        public virtual int? EmailCount
        {
            get { return _EmailCount; }
            set { _EmailCount = value; }
        }
        #endregion
        #region ExecutedDate
        /// <summary>
        /// Stored date, read-only on screen. Each detail row has its own ExecutedDate alongside
        /// this one.
        /// </summary>
        [PXDBDate]
        [PXUIField(DisplayName = "Executed Date", Enabled = false)]
        public virtual DateTime? ExecutedDate
        {
            get { return _ExecutedDate; }
            set { _ExecutedDate = value; }
        }
        #endregion
        #region FollowUpCount
        /// <summary>
        /// Same unbound zero-default pattern as the other counts.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Follow Up Count", Enabled = false)]
        public virtual int? FollowUpCount
        {
            get { return _FollowUpCount; }
            set { _FollowUpCount = value; }
        }
        #endregion
        #region NoteCount
        /// <summary>
        /// Same unbound zero-default pattern as the other counts.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Note Count", Enabled = false)]
        public virtual int? NoteCount
        {
            get { return _NoteCount; }
            set { _NoteCount = value; }
        }
        #endregion
        #region PhoneCount
        /// <summary>
        /// Same unbound zero-default pattern as the other counts.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Phone Count", Enabled = false)]
        public virtual int? PhoneCount
        {
            get { return _PhoneCount; }
            set { _PhoneCount = value; }
        }
        #endregion
        #region Selected
        /// <summary>
        /// Unbound flag that is false on insert and after every read, and is never saved.
        /// </summary>
        [PXBool()]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Selected")]
        public bool? Selected { get; set; }
        #endregion
        #region Status
        /// <summary>
        /// One-character code; a new run is "N". The NullOrBlank check refuses a save with an empty
        /// status. TALNEMEXPlanRunStatus supplies the allowed values.
        /// </summary>
        [TALNEMEXPlanRunStatus]
        [PXDBString(1, IsFixed = true)]
        [PXDefault("N", PersistingCheck = PXPersistingCheck.NullOrBlank)]
        [PXUIField(DisplayName = "Status", Enabled = false)]
        public string Status { get; set; }
        #endregion
        #region FaxCount
        /// <summary>
        /// Same unbound zero-default pattern as the other counts. Its BQL field class is declared
        /// at the end of the class, after the backing fields.
        /// </summary>
        [PXInt()]
        [PXUnboundDefault(0)]
        [PXUIField(DisplayName = "Fax Count", Enabled = false)]
        public virtual int? FaxCount
        {
            get { return _FaxCount; }
            set { _FaxCount = value; }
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
        /// Row version that the framework checks on update, so a concurrent change to the same
        /// header is rejected rather than overwritten.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID        
        /// <summary>
        /// PXNote gives each header a Guid that notes and attachments are linked to.
        /// </summary>
        [PXUIField(DisplayName = "NoteID")]
        [PXNote]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
        /// <summary>
        /// BQL field classes that name these fields in queries, selectors and parent links, such as
        /// the detail row's PXParent and PXDBDefault.
        /// </summary>
        public abstract class planRefNbr : PX.Data.BQL.BqlString.Field<planRefNbr> { }
        public abstract class runAsUser : PX.Data.BQL.BqlGuid.Field<runAsUser> { }
        public abstract class cMPlanID : PX.Data.BQL.BqlString.Field<cMPlanID> { }
        public abstract class customerCount : PX.Data.BQL.BqlInt.Field<customerCount> { }
        public abstract class emailCount : PX.Data.BQL.BqlInt.Field<emailCount> { }
        public abstract class executeddate : PX.Data.BQL.BqlDateTime.Field<executeddate> { }
        public abstract class followUpCount : PX.Data.BQL.BqlInt.Field<followUpCount> { }
        public abstract class noteCount : PX.Data.BQL.BqlInt.Field<noteCount> { }
        public abstract class phoneCount : PX.Data.BQL.BqlInt.Field<phoneCount> { }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
        /// <summary>
        /// Re-exposes the status codes as constants on the field class. The values are read from
        /// TALNEMEXPlanRunStatus, so that class remains the one place where the codes are defined.
        /// </summary>
        public abstract class status : PX.Data.BQL.BqlString.Field<status>
        {
            public const string New = TALNEMEXPlanRunStatus.New;
            public const string Calculated = TALNEMEXPlanRunStatus.Calculated;
            public const string Executed = TALNEMEXPlanRunStatus.Executed;
        }
        #region Fields

        /// <summary>
        /// Backing fields for the properties with explicit getters and setters. Selected, Status
        /// and the audit fields are auto-properties and need none.
        /// </summary>
        protected String _PlanRefNbr;
        protected Guid? _RunAsUser;
        protected String _CMPlanID;
        protected int? _CustomerCount;
        protected int? _EmailCount;
        protected DateTime? _ExecutedDate;
        protected int? _FollowUpCount;
        protected int? _NoteCount;
        protected int? _PhoneCount;
        protected int? _FaxCount;
        #endregion
        public abstract class faxCount : PX.Data.BQL.BqlInt.Field<faxCount> { }
    }
}
