/*
 * Defines the data shapes for a collections add-on on the Acumatica framework. One persisted setup
 * record holds numbering sequences, aging buckets, DSO periods and email defaults. An unbound row
 * type, whose fields are all strings, lists late documents. Fixed code lists with BQL constants
 * cover activity classes, plan actions, what a plan does after its last step, activity status and
 * template sources. A contact selector's default lookup reads the current TALNEMEXRecipientDet and
 * TALNEMEXRecipient records, and its optional row handler reads a contact-type field to decide,
 * row by row, whether the contact field is editable and required on save.
 */
using System;
using PX.Data;
using PX.Objects.CS;
using PX.Objects.CR;
using PX.Objects.EP;
using PX.SM;
using PX.Objects.Common;
using PX.Objects.CA;

namespace Alvinix.CM
{
	/// <summary>
	/// Setup record for the collections add-on. PXPrimaryGraph makes navigation to this record open
	/// TALNEMEXSetupMtce, so that graph has to keep maintaining this DAC.
	/// </summary>
	[Serializable]
	[PXPrimaryGraph(typeof(TALNEMEXSetupMtce))]
	[PXCacheName("TALNEMEXSetup")]
	public class TALNEMEXSetup : PX.Data.IBqlTable
	{
		#region TALNEMEXPlanRunSeq

		protected string _TALNEMEXPlanRunSeq;

		/// <summary>
		/// Stores a numbering ID of at most 10 characters: the selector offers
		/// Numbering.numberingID values and checks typed input against them. A new setup record
		/// starts with an empty string here rather than null.
		/// </summary>
		[PXDBString(10, IsUnicode = true)]
		[PXSelector(typeof(Numbering.numberingID))]
		[PXDefault("")]
		[PXUIField(DisplayName = "Collection Plan Run Sequence")]
		public virtual string TALNEMEXPlanRunSeq
		{
			get
			{
				return this._TALNEMEXPlanRunSeq;
			}
			set
			{
				this._TALNEMEXPlanRunSeq = value;
			}
		}

		/// <summary>
		/// Queries refer to the plan run sequence column through this class rather than through the
		/// property.
		/// </summary>
		public abstract class talneMexPlanRunSeq : PX.Data.BQL.BqlString.Field<talneMexPlanRunSeq> { }

		#endregion

		#region PromiseSeq
		/// <summary>
		/// Same lookup, default and length as the plan run sequence, but kept in an auto-property
		/// with no protected backing field.
		/// </summary>
		[PXDBString(10, IsUnicode = true)]
		[PXSelector(typeof(Numbering.numberingID))]
		[PXDefault("")]
		[PXUIField(DisplayName = "Promise Sequence")]
		public virtual string PromiseSeq
		{
			get;
			set;
		}

		public abstract class promiseSeq : PX.Data.BQL.BqlString.Field<promiseSeq> { }

		#endregion

		#region Aging1
		protected int? _Aging1;
		/// <summary>
		/// The aging bucket bounds are plain integers that all default to 0. This DAC does not
		/// check that Aging1 through Aging4 ascend, so code reading them cannot rely on their
		/// order.
		/// </summary>
		[PXDBInt()]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Aging Bucket 1")]
		public virtual int? Aging1
		{
			get
			{
				return this._Aging1;
			}
			set
			{
				this._Aging1 = value;
			}
		}
		public abstract class aging1 : PX.Data.BQL.BqlInt.Field<aging1> { }
		#endregion

		#region Aging2

		protected int? _Aging2;
		[PXDBInt()]
		[PXDefault(0)]
        [PXUIField(DisplayName = "Aging Bucket 2")]
		public virtual int? Aging2
		{
			get
			{
				return this._Aging2;
			}
			set
			{
				this._Aging2 = value;
			}
		}
		public abstract class aging2 : PX.Data.BQL.BqlInt.Field<aging2> { }
		#endregion

		#region Aging3

		protected int? _Aging3;
		[PXDBInt()]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Aging Bucket 3")]
		public virtual int? Aging3
		{
			get
			{
				return this._Aging3;
			}
			set
			{
				this._Aging3 = value;
			}
		}
		public abstract class aging3 : PX.Data.BQL.BqlInt.Field<aging3> { }
		#endregion

		#region Aging4
		protected int? _Aging4;
		[PXDBInt()]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Aging Bucket 4")]
		public virtual int? Aging4
		{
			get
			{
				return this._Aging4;
			}
			set
			{
				this._Aging4 = value;
			}
		}
		public abstract class aging4 : PX.Data.BQL.BqlInt.Field<aging4> { }
		#endregion

		#region UpcomingDays

		protected int? _UpcomingDays;
		/// <summary>
		/// Defaults to 0, so a fresh setup record looks zero days ahead until a user sets a value.
		/// </summary>
		[PXDBInt()]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Days to look for Upcoming Invoices")]
		public virtual int? UpcomingDays
		{
			get
			{
				return this._UpcomingDays;
			}
			set
			{
				this._UpcomingDays = value;
			}
		}
		public abstract class upcomingDays : PX.Data.BQL.BqlInt.Field<upcomingDays> { }
		#endregion

		#region DefaultInvoice

		protected string _DefaultInvoice;
		/// <summary>
		/// Offers screen IDs whose site map URL matches urlReports and whose ID falls in the AR, SO
		/// or CR module, sorted by ID. The lookup grid shows ID and title under the Report ID and
		/// Report Name headers, and the title also appears as the field's description.
		/// </summary>
		[PXDBString(10, InputMask = "CC.CC.CC.CC", IsUnicode = true)]
		[PXSelector(typeof(Search<SiteMap.screenID, Where<SiteMap.url, Like<urlReports>,
            And<Where<SiteMap.screenID, Like<PXModule.ar_>, Or<SiteMap.screenID, Like<PXModule.so_>,
            Or<SiteMap.screenID, Like<PXModule.cr_>>>>>>, OrderBy<Asc<SiteMap.screenID>>>),
			new Type[] { typeof(SiteMap.screenID), typeof(SiteMap.title) },
			Headers = new string[] { "Report ID", "Report Name" },
			DescriptionField = typeof(SiteMap.title))]
		[PXDefault("")]
        [PXUIField(DisplayName = "Default Invoice")]
		public virtual string DefaultInvoice
		{
			get
			{
				return this._DefaultInvoice;
			}
			set
			{
				this._DefaultInvoice = value;
			}
		}
		public abstract class defaultInvoice : PX.Data.BQL.BqlString.Field<defaultInvoice> { }
        #endregion

		#region ShowCustomerPopUp
		/// <summary>
		/// PersistingCheck.Nothing turns off the save-time null check, so a null here does not
		/// block saving the setup record. Code reading the flag has to treat null itself, for
		/// example as false.
		/// </summary>
		[PXDBBool()]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Show Customer Pop-Up note")]
		public bool? ShowCustomerPopUp { get; set; }
		public abstract class showCustomerPopUp : PX.Data.BQL.BqlBool.Field<showCustomerPopUp> { }
		#endregion

		#region AutoCompleteSentEmailActivities
		/// <summary>
		/// Like the pop-up flag, this defaults to false with no save-time check, so the value may
		/// be null on older rows.
		/// </summary>
		[PXDBBool()]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Auto Complete Sent Email Activities")]
		public bool? AutoCompleteSentEmailActivities { get; set; }
		public abstract class autoCompleteSentEmailActivities : PX.Data.BQL.BqlBool.Field<autoCompleteSentEmailActivities> { }
		#endregion

		#region DefaultEmailAccount
		/// <summary>
		/// Offers only active email accounts, showing description, address and display name, while
		/// the stored value is the integer account ID. With no PXDefault, the field starts null and
		/// the record can be saved without it.
		/// </summary>
		[PXDBInt()]
		[PXSelector(typeof(Search<EMailAccount.emailAccountID,
			Where<EMailAccount.isActive, Equal<True>>>),
			new Type[] { typeof(EMailAccount.description),
				typeof(EMailAccount.address),
				typeof(EMailAccount.accountDisplayName) },
			DescriptionField = typeof(EMailAccount.description))]
		[PXUIField(DisplayName = "Default Email Account")]
		public int? DefaultEmailAccount { get; set; }
		public abstract class defaultEmailAccount : PX.Data.BQL.BqlInt.Field<defaultEmailAccount> { }
		#endregion

		#region DSOPeriod1
		protected int? _DSOPeriod1;
		/// <summary>
		/// The DSO periods default to 90, 180 and 365, so a fresh record gets three increasing
		/// periods. As with the aging buckets, their order is not enforced here.
		/// </summary>
		[PXDBInt()]
		[PXDefault(90)]
		[PXUIField(DisplayName = "DSO Period 1")]
		public virtual int? DSOPeriod1
		{
			get
			{
				return this._DSOPeriod1;
			}
			set
			{
				this._DSOPeriod1 = value;
			}
		}
		public abstract class dSOPeriod1 : PX.Data.BQL.BqlInt.Field<dSOPeriod1> { }
		#endregion

		#region DSOPeriod2
		protected int? _DSOPeriod2;
		[PXDBInt()]
		[PXDefault(180)]
		[PXUIField(DisplayName = "DSO Period 2")]
		public virtual int? DSOPeriod2
		{
			get
			{
				return this._DSOPeriod2;
			}
			set
			{
				this._DSOPeriod2 = value;
			}
		}
		public abstract class dSOPeriod2 : PX.Data.BQL.BqlInt.Field<dSOPeriod2> { }
		#endregion

		#region DSOPeriod3
		protected int? _DSOPeriod3;
		[PXDBInt()]
		[PXDefault(365)]
		[PXUIField(DisplayName = "DSO Period 3")]
		public virtual int? DSOPeriod3
		{
			get
			{
				return this._DSOPeriod3;
			}
			set
			{
				this._DSOPeriod3 = value;
			}
		}
		public abstract class dSOPeriod3 : PX.Data.BQL.BqlInt.Field<dSOPeriod3> { }
		#endregion

		#region DSOInclUnappliedPmts
		/// <summary>
		/// Defaults to false, so unapplied payments are left out of DSO until a user turns this on.
		/// Null is not rejected on save.
		/// </summary>
		[PXDBBool]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Include Unapplied Payments in DSO")]
		public virtual bool? DSOInclUnappliedPmts { get; set; }
		public abstract class dSOInclUnappliedPmts : PX.Data.BQL.BqlBool.Field<dSOInclUnappliedPmts> { }
		#endregion

		#region CreatedByID
		protected Guid? _CreatedByID;
        /// <summary>
        /// The audit columns from here on are filled by the framework when the record is inserted
        /// and when it is updated.
        /// </summary>
        [PXDBCreatedByID()]
		public virtual Guid? CreatedByID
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
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        #endregion

        #region CreatedByScreenID
        protected string _CreatedByScreenID;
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
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        #endregion

        #region CreatedDateTime
        protected DateTime? _CreatedDateTime;
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime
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
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        #endregion

        #region LastModifiedByID
        protected Guid? _LastModifiedByID;
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID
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
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        #endregion

        #region LastModifiedByScreenID
        protected string _LastModifiedByScreenID;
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
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        #endregion

        #region LastModifiedDateTime
        protected DateTime? _LastModifiedDateTime;
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime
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
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        #endregion

        #region Tstamp

        /// <summary>
        /// The framework uses this timestamp column for optimistic concurrency: saving fails if the
        /// row changed in the database after it was read.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion

        #region NoteID

        /// <summary>
        /// PXNote links the record to notes and attached files through this GUID.
        /// </summary>
        [PXNote]
        public virtual Guid? NoteID { get; set; }

        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }

    /// <summary>
    /// Every field uses PXString rather than PXDBString, so rows exist only in the graph's cache
    /// and are never written to a table. Dates and amounts are held as preformatted text, so
    /// sorting compares characters, not values: "10.00" sorts before "9.00".
    /// </summary>
    [Serializable]
    [PXCacheName("CWLateDocs")]
    public class TALNEMEXLateDocs : PX.Data.IBqlTable
    {
        #region DocList

        protected string _DocList;
        /// <summary>
        /// DocList is the only key, so the cache treats two rows with the same DocList as the same
        /// row. Whatever fills this type must give each row its own DocList value.
        /// </summary>
        [PXString(IsKey = true, InputMask = "CCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCC", IsUnicode = true)]
        [PXUIField(DisplayName = "DocList")]
        public virtual String DocList
        {
            get
            {
                return this._DocList;
            }
            set
            {
                this._DocList= value;
            }
        }
        public abstract class docList : PX.Data.BQL.BqlString.Field<docList> { }

        #endregion
        #region DocType
        /// <summary>
        /// DocType, RefNbr, BranchID and CuryID are declared Unicode; the other text fields use the
        /// attribute's default.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Doc Type")]
        public virtual string DocType { get; set; }
        public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
        #endregion
        #region RefNbr
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Ref Nbr")]
        public virtual string RefNbr { get; set; }
        public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
        #endregion
        #region BranchID
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Branch ID")]
        public virtual string BranchID { get; set; }
        public abstract class branchID : PX.Data.BQL.BqlString.Field<branchID> { }
        #endregion
        #region DueDate
        /// <summary>
        /// Dates are declared as strings of length 15, so they are formatted before they are stored
        /// and are not parsed back here.
        /// </summary>
        [PXString(15)]
        [PXUIField(DisplayName = "Due Date")]
        public virtual string DueDate { get; set; }
        public abstract class dueDate : PX.Data.BQL.BqlString.Field<dueDate> { }
        #endregion
        #region PastDue
        [PXString(15)]
        [PXUIField(DisplayName = "Past Due")]
        public virtual string PastDue { get; set; }
        public abstract class pastDue : PX.Data.BQL.BqlString.Field<pastDue> { }
        #endregion
        #region DaysOld
        [PXString(15)]
        [PXUIField(DisplayName = "Days Old")]
        public virtual string DaysOld { get; set; }
        public abstract class daysOld : PX.Data.BQL.BqlString.Field<daysOld> { }
        #endregion
        #region Descr
        [PXString(60)]
        [PXUIField(DisplayName = "Description")]
        public virtual string Descr { get; set; }
        public abstract class descr : PX.Data.BQL.BqlString.Field<descr> { }
        #endregion
        #region Status
        [PXString(15)]
        [PXUIField(DisplayName = "Status")]
        public virtual string Status { get; set; }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
        #endregion
        #region ProjectID
        [PXString(15)]
        [PXUIField(DisplayName = "Project ID")]
        public virtual string ProjectID { get; set; }
        public abstract class projectID : PX.Data.BQL.BqlString.Field<projectID> { }
        #endregion
        #region CustomerOrder
        [PXString(15)]
        [PXUIField(DisplayName = "Customer Order")]
        public virtual string CustomerOrder { get; set; }
        public abstract class customerOrder : PX.Data.BQL.BqlString.Field<customerOrder> { }
        #endregion
        #region DocDate
        [PXString(15)]
        [PXUIField(DisplayName = "Doc Date")]
        public virtual string DocDate { get; set; }
        public abstract class docDate : PX.Data.BQL.BqlString.Field<docDate> { }
        #endregion
        #region PastDueBalance
        /// <summary>
        /// Past-due and full-customer balances sit on every row as text, so the same customer
        /// figure repeats across that customer's documents.
        /// </summary>
        [PXString(15)]
        [PXUIField(DisplayName = "Past Due Balance")]
        public virtual string PastDueBalance { get; set; }
        public abstract class pastDueBalance : PX.Data.BQL.BqlString.Field<pastDueBalance> { }
        #endregion
        #region FullCustomerBalance
        [PXString(15)]
        [PXUIField(DisplayName = "Full Customer Balance")]
        public virtual string FullCustomerBalance { get; set; }
        public abstract class fullCustomerBalance : PX.Data.BQL.BqlString.Field<fullCustomerBalance> { }
        #endregion
        #region DocBal
        /// <summary>
        /// Base and document-currency versions of each amount are kept side by side, with CuryID
        /// naming the document currency.
        /// </summary>
        [PXString(15)]
        [PXUIField(DisplayName = "Doc Balance")]
        public virtual string DocBal { get; set; }
        public abstract class docBal : PX.Data.BQL.BqlString.Field<docBal> { }
        #endregion
        #region CuryDocBal
        [PXString(15)]
        [PXUIField(DisplayName = "Doc Currency Balance")]
        public virtual string CuryDocBal { get; set; }
        public abstract class curyDocBal : PX.Data.BQL.BqlString.Field<curyDocBal> { }
        #endregion
        #region OrigDocAmt
        [PXString(15)]
        [PXUIField(DisplayName = "Amount")]
        public virtual string OrigDocAmt { get; set; }
        public abstract class origDocAmt : PX.Data.BQL.BqlString.Field<origDocAmt> { }
        #endregion
        #region CuryOrigDocAmt
        [PXString(15)]
        [PXUIField(DisplayName = "Currency Amount")]
        public virtual string CuryOrigDocAmt { get; set; }  
        public abstract class curyOrigDocAmt : PX.Data.BQL.BqlString.Field<curyOrigDocAmt> { }
        #endregion
        #region CuryID
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Currency")]
        public virtual string CuryID { get; set; }
        public abstract class curyID : PX.Data.BQL.BqlString.Field<curyID> { }
        #endregion
    }


    /// <summary>
    /// Integer code list for collection activity kinds. The codes 10 to 14 pair with the labels by
    /// position, so reordering one array without the other relabels the values already stored.
    /// </summary>
    public class TALNEMEXActivityClass : PXIntListAttribute
	{
		public const int CollectionsTask = 10;
		public const int CollectionsPhone = 11;
		public const int CollectionsActivity = 12;
		public const int CollectionsEmail = 13;
		public const int CollectionsFax = 14;

		/// <summary>
		/// Example of the pairing: 12 is stored for an activity shown as Collections Note.
		/// </summary>
		public TALNEMEXActivityClass() : base(
			new int[] { CollectionsTask, CollectionsPhone, CollectionsActivity, CollectionsEmail, CollectionsFax },
			new string[] { "Collections Task", "Collections Phone Call", "Collections Note", "Collections Email", "Collections Fax" })
		{ ;}

		#region Constants
		/// <summary>
		/// These BQL constants let queries compare a field with a code, for example
		/// Equal&lt;TALNEMEXActivityClass.email&gt; matches 13.
		/// </summary>
		public class task : PX.Data.BQL.BqlInt.Constant<task>
		{
			public task() : base(CollectionsTask) {; }
		}

		public class phone : PX.Data.BQL.BqlInt.Constant<phone>
		{
			public phone() : base(CollectionsPhone) {; }
		}

		public class activity : PX.Data.BQL.BqlInt.Constant<activity>
		{
			public activity() : base(CollectionsActivity) {; }
		}

		public class email : PX.Data.BQL.BqlInt.Constant<email>
		{
			public email() : base(CollectionsEmail) {; }
		}

		public class fax : PX.Data.BQL.BqlInt.Constant<fax>
		{
			public fax() : base(CollectionsFax) {; }
		}
		#endregion
	}

	/// <summary>
	/// String code list for the action a collection plan step takes. The constructor repeats the
	/// literals instead of using the constants, so changing a constant also means changing the
	/// array for stored values to keep their labels.
	/// </summary>
	public class TALNEMEXPlanActionClass : PXStringListAttribute
	{
		public const string PlanActionEmail = "EMAIL";
		public const string PlanActionTask = "TASK";
		public const string PlanActionNote = "NOTE";
		public const string PlanActionPhone = "PHONE";
		public const string PlanActionFax = "FAX";

		public TALNEMEXPlanActionClass() : base(
			new string[] { "EMAIL", "TASK", "NOTE", "PHONE", "FAX" },
			new string[] { "Email", "Task", "Note", "Phone Call", "Fax" })
		{ ;}

		#region Constants
		public class email : PX.Data.BQL.BqlString.Constant<email>
		{
			public email() : base(PlanActionEmail) {; }
		}

		public class phone : PX.Data.BQL.BqlString.Constant<phone>
		{
			public phone() : base(PlanActionPhone) { ;}
		}

		/// <summary>
		/// followup is the BQL name that carries the TASK value.
		/// </summary>
		public class followup : PX.Data.BQL.BqlString.Constant<followup>
		{
			public followup() : base(PlanActionTask) { ;}
		}

		public class note : PX.Data.BQL.BqlString.Constant<note>
		{
			public note() : base(PlanActionNote) { ;}
		}

		public class fax : PX.Data.BQL.BqlString.Constant<fax>
		{
			public fax() : base(PlanActionFax) { ;}
		}
		#endregion
	}

	/// <summary>
	/// Two stored values: REPEAT, shown as Repeat Last Step, and STOP, shown as Stop.
	/// </summary>
	public class TALNEMEXPlanAfterLast : PXStringListAttribute
	{
		public const string PlanAfterLastRepeat = "REPEAT";
		public const string PlanAfterLastStop = "STOP";
		public TALNEMEXPlanAfterLast() : base(
			new string[] { "REPEAT", "STOP" },
			new string[] { "Repeat Last Step", "Stop" })
		{ ;}

		#region Constants
		public class repeat : PX.Data.BQL.BqlString.Constant<repeat>
		{
			public repeat() : base(PlanAfterLastRepeat) { ;}
		}

		public class stop : PX.Data.BQL.BqlString.Constant<stop>
		{
			public stop() : base(PlanAfterLastStop) { ;}
		}
		#endregion
	}

	/// <summary>
	/// The stored value COMPLETED is shown as Complete, so queries compare against the completed
	/// constant, not the label.
	/// </summary>
	public class TALNEMEXActivityStatus : PXStringListAttribute
	{
		public const string Completed = "COMPLETED";
		public const string Open = "OPEN";
		public TALNEMEXActivityStatus() : base(
			new string[] { "COMPLETED", "OPEN" },
			new string[] { "Complete", "Open" })
		{ ;}

		#region Constants
		public class open : PX.Data.BQL.BqlString.Constant<open>
		{
			public open() : base(Open) {; }
		}

		public class completed : PX.Data.BQL.BqlString.Constant<completed>
		{
			public completed() : base(Completed) { ;}
		}
		#endregion
	}

	/// <summary>
	/// Contact selector that shows contacts by display name while storing contact IDs. When a
	/// contact-type field is given, it also switches the field's editability and save check for
	/// each row.
	/// </summary>
	public class TALNEMEXRecipientContactSelectorAttribute : PXSelectorAttribute
	{
		/// <summary>
		/// BQL field type telling where the contact type is read from; when it is null, no row
		/// handler is added.
		/// </summary>
		private readonly Type contactType;

		/// <summary>
		/// The parameterless form passes null, so the field gets the default lookup but is never
		/// enabled or disabled row by row.
		/// </summary>
		public TALNEMEXRecipientContactSelectorAttribute() :
			this(null) { ;}

		/// <summary>
		/// Default lookup. In the Employee branch, only contacts that are the default contact of an
		/// employee with an account code are offered; the left join leaves AcctCD null for
		/// non-employees. In the Contact branch, only person contacts of the current recipient's
		/// customer are offered. Both branches read TALNEMEXRecipientDet and TALNEMEXRecipient Current, so
		/// those caches must have a current record.
		/// </summary>
		public TALNEMEXRecipientContactSelectorAttribute(Type contactType) :
			base(typeof(
			Search2<Contact.contactID,
					LeftJoin<BAccountR, On<BAccountR.bAccountID, Equal<Contact.bAccountID>>,
					LeftJoin<EPEmployee, On<EPEmployee.parentBAccountID, Equal<Contact.bAccountID>,
					And<EPEmployee.defContactID, Equal<Contact.contactID>>>>>,
				Where2<
					Where<Current<TALNEMEXRecipientDet.contactType>, Equal<NotificationContactType.employee>, And<EPEmployee.acctCD, IsNotNull>>,
					Or<Where<Current<TALNEMEXRecipientDet.contactType>, Equal<NotificationContactType.contact>,
						And<BAccountR.bAccountID, Equal<Current<TALNEMEXRecipient.customerID>>,
						And<Contact.contactType, Equal<ContactTypesAttribute.person>>>>>>
				>))
		{
			// SubstituteKey makes the UI show and accept Contact.displayName while the field still
			// stores Contact.contactID.
			SubstituteKey = typeof(Contact.displayName);
			this.contactType = contactType;
		}

		/// <summary>
		/// Works like the single-argument form, but takes the lookup search from the caller instead
		/// of the default one.
		/// </summary>
		public TALNEMEXRecipientContactSelectorAttribute(Type contactType, Type search) :
		base(search)
		{
			SubstituteKey = typeof(Contact.displayName);
			this.contactType = contactType;
		}

		public override void CacheAttached(PXCache sender)
		{
			// Runs when the attribute is bound to a cache. The RowSelected handler is registered
			// for that cache's item type only when a contact-type field was given.
			base.CacheAttached(sender);
			if (this.contactType != null)
				sender.Graph.RowSelected.AddHandler(sender.GetItemType(), OnRowSelected);
		}

		protected virtual void OnRowSelected(PXCache sender, PXRowSelectedEventArgs e)
		{
			if (e.Row == null || this.contactType == null) return;
			// Finds the cache that holds the DAC declaring the contact-type field, which may be
			// the row's own cache or another cache in the graph.
			var contactTypeCache = sender.Graph.Caches[BqlCommand.GetItemType(this.contactType)];
			// When the contact type lives on the same DAC, it is read from the row being selected.
			// Otherwise it comes from the other cache's Current record, so the result follows
			// whichever record is current there, not the selected row.
			var value = sender == contactTypeCache ?
				sender.GetValue(e.Row, this.contactType.Name) : contactTypeCache.GetValue(contactTypeCache.Current, this.contactType.Name);
			var contactType = value?.ToString();
			// Example: a value equal to NotificationContactType.Contact or Employee makes the
			// field editable and required on save. Any other value, or null, disables the field
			// and drops the save check.
			var isEditable = contactType == NotificationContactType.Contact || contactType == NotificationContactType.Employee;

			// _FieldName is the field this attribute decorates, so only that field is toggled.
			PXUIFieldAttribute.SetEnabled(sender, e.Row, _FieldName, isEditable);
			PXDefaultAttribute.SetPersistingCheck(sender, _FieldName, e.Row, isEditable
				? PXPersistingCheck.NullOrBlank
				: PXPersistingCheck.Nothing);
		}
	}
    /// <summary>
    /// Two-letter codes for where an email template comes from, with a full list and a short list
    /// that holds only the knowledge-base code.
    /// </summary>
    public class TALNEMEXTemplateSourceType
    {
        public const string Notification = "NO";
        public const string Activity = "AC";
        public const string KnowledgeBase = "KB";

        public TALNEMEXTemplateSourceType() { ;}

        public class TALNEMEXListAttribute : PXStringListAttribute
        {
            /// <summary>
            /// Codes pair with labels by position, for example AC is shown as
            /// EmailActivityTemplate.
            /// </summary>
            public TALNEMEXListAttribute() :
                base(new[]
                {
                    Notification,
                    Activity,
                    KnowledgeBase,
                }, new[]
                {
                    "EmailNotificationTemplate",
                    "EmailActivityTemplate",
                    "KnowledgeBaseArticle",
                })
            { ;}
        }

        /// <summary>
        /// Limits the choice to the single KB code, shown as KnowledgeBaseArticle.
        /// </summary>
        public class TALNEMEXShortListAttribute : PXStringListAttribute
        {
            public TALNEMEXShortListAttribute() :
                base(new[]
                {
                KnowledgeBase,
                }, new[]
                {
                "KnowledgeBaseArticle",
                })
            { ;}
        }

        #region Constants
        /// <summary>
        /// BQL constants are declared here for the NO and AC codes only.
        /// </summary>
        public class notification : PX.Data.BQL.BqlString.Constant<notification>
        {
            public notification() : base(Notification) { ;}
        }

        public class activity : PX.Data.BQL.BqlString.Constant<activity>
        {
            public activity() : base(Activity) { ;}
        }
        #endregion
    }


}
