/*
 * Defines the data classes for a collections module built on Acumatica AR. TALNEMEXActivityDocs
 * links activity records to AR documents by type and reference number. For each link it reads
 * balance, date, status, currency and branch details through left joins to ARRegister and Branch,
 * but stores only its own keys and audit columns. TALNEMEXActivityInquiry extends the activity row
 * with unbound invoice, balance and collector fields that graph code fills for display.
 * TALNEMEXCollectorCustomer stores which customers are assigned to a collector, keyed by collector
 * user and customer, and looks up the customer's name and class instead of storing them.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using System;

namespace Alvinix.CM
{
    #region TALNEMEXActivityDocs
    /// <summary>
    /// The left joins mean a link whose document has no ARRegister row is still returned, with the
    /// joined fields null. A document matches only when both DocType and RefNbr agree.
    /// TALNEMEXActivityDocs is the only persisted type, so inserts, updates and deletes touch just
    /// the link table, and the ARRegister and Branch columns stay read-only.
    /// </summary>
    [Serializable]
    [PXProjection(typeof(Select2<TALNEMEXActivityDocs, LeftJoin<ARRegister, On<ARRegister.refNbr, Equal<TALNEMEXActivityDocs.refNbr>, And<ARRegister.docType, Equal<TALNEMEXActivityDocs.docType>>>, LeftJoin<PX.Objects.GL.Branch, On<ARRegister.branchID, Equal<PX.Objects.GL.Branch.branchID>>>>>), new Type[] { typeof(TALNEMEXActivityDocs) })]
    [PXCacheName("TALNEMEXActivityDocs")]
    public class TALNEMEXActivityDocs : IBqlTable
    {
        #region ActivityNoteID
        // First key part. PXDBDefault copies the parent activity's noteID into the row when it is
        // saved, and PXParent ties each row to that activity as its child, so rows have to be
        // created while an activity is current.
        [PXDBGuid(false, IsKey = true)]
        [PXUIField(DisplayName = "ActivityNoteID", Visible = false)]
        [PXDBDefault(typeof(TALNEMEXActivity.noteID))]
        [PXParent(typeof(Select<TALNEMEXActivity, Where<TALNEMEXActivity.noteID, Equal<Current<TALNEMEXActivityDocs.activityNoteID>>>>))]
        public virtual Guid? ActivityNoteID { get { return _ActivityNoteID; } set { _ActivityNoteID = value; } }
        // BQL field class that the PXParent condition uses to find the owning activity.
        public abstract class activityNoteID : PX.Data.BQL.BqlGuid.Field<activityNoteID> { }
        protected Guid? _ActivityNoteID;
        #endregion
        #region DocType
        // The key is the activity ID, type and reference number, so one invoice can be linked to
        // several activities.
        [PXDBString(3, IsFixed = true, IsKey = true)]
        [ARInvoiceType.List()]
        [PXDefault(ARInvoiceType.Invoice)]
        [PXUIField(DisplayName = "Type", Enabled = true, Visibility = PXUIVisibility.SelectorVisible)]
        public virtual String DocType { get { return _DocType; } set { _DocType = value?.ToUpper(); } }
        // Used by the projection's join to ARRegister and by the RefNbr selector's filter.
        public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
        // The DocType setter stores the value upper-cased, so "inv" becomes "INV" and matches the
        // fixed three-character type codes in the join; null stays null.
        protected String _DocType;
        #endregion
        #region RefNbr
        // Third key part, up to 15 characters, upper-cased by the input mask. The selector offers
        // only invoices whose type equals this row's DocType and whose customer equals the current
        // activity's customerID. Changing the type or the activity's customer therefore changes
        // which numbers are offered.
        [PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXDefault("")]
        [PXUIField(DisplayName = "Reference Nbr.")]
        [PXSelector (typeof(Search<ARInvoice.refNbr, Where<ARInvoice.docType, Equal<Current<TALNEMEXActivityDocs.docType>>, And<ARInvoice.customerID, Equal<Current<TALNEMEXActivity.customerID>>>>>),
                    typeof(ARInvoice.refNbr),
                    typeof(ARInvoice.docType),
                    typeof(ARInvoice.docBal),
                    typeof(ARInvoice.status),
                    Filterable = true)]
        public virtual String RefNbr { get { return _RefNbr; } set { _RefNbr = value; } }
        // Used with docType in the projection's join condition.
        public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
        protected String _RefNbr;
        #endregion
        #region DocBal
        // This and the other fields below that have a BqlField are read from the joined rows at
        // five decimal places. They are display-only and are null when no document matches.
        [PXDBDecimal(5, BqlField = typeof(ARRegister.docBal))]
        [PXUIField(DisplayName = "Doc Balance", Enabled = false)]
        public virtual decimal? DocBal { get { return _DocBal; } set { _DocBal = value; } }
        public abstract class docBal : PX.Data.BQL.BqlDecimal.Field<docBal> { }
        protected decimal? _DocBal;
        #endregion
        #region CuryDocBal
        // CuryDocBal is the open balance in the document's own currency (CuryID), while DocBal
        // holds the balance in base currency.
        [PXDBDecimal(5, BqlField = typeof(ARRegister.curyDocBal))]
        [PXUIField(DisplayName = "Doc Currency Balance", Enabled = false)]
        public virtual decimal? CuryDocBal { get { return _CuryDocBal; } set { _CuryDocBal = value; } }
        public abstract class curyDocBal : PX.Data.BQL.BqlDecimal.Field<curyDocBal> { }
        protected decimal? _CuryDocBal;
        #endregion
        #region DueDate
        // Due date of the joined document; PastDue is computed from it on every read.
        [PXDBDate(BqlField = typeof(ARRegister.dueDate))]
        [PXUIField(DisplayName = "Due Date", Enabled = false, Visibility = PXUIVisibility.SelectorVisible)]
        public virtual DateTime? DueDate { get { return _DueDate; } set { _DueDate = value; } }
        public abstract class dueDate : PX.Data.BQL.BqlDateTime.Field<dueDate> { }
        protected DateTime? _DueDate;
        #endregion
        #region DocDate
        // Document date of the joined document; DaysOld is computed from it on every read.
        [PXDBDate(BqlField = typeof(ARRegister.docDate))]
        [PXUIField(DisplayName = "Doc Date", Enabled = false, Visibility = PXUIVisibility.SelectorVisible)]
        public virtual DateTime? DocDate { get { return _DocDate; } set { _DocDate = value; } }
        public abstract class docDate : PX.Data.BQL.BqlDateTime.Field<docDate> { }
        protected DateTime? _DocDate;
        #endregion
        #region DocDesc
        [PXDBString(150, IsUnicode = true, BqlField = typeof(ARRegister.docDesc))]
        [PXUIField(DisplayName = "Description", Enabled = false, Visibility = PXUIVisibility.SelectorVisible)]
        public virtual String DocDesc { get { return _DocDesc; } set { _DocDesc = value; } }
        public abstract class docDesc : PX.Data.BQL.BqlString.Field<docDesc> { }
        protected String _DocDesc;
        #endregion
        #region OrigDocAmt
        // Original amount in base currency; CuryOrigDocAmt gives the same amount in the document's
        // currency.
        [PXDBDecimal(5, BqlField = typeof(ARRegister.origDocAmt))]
        [PXUIField(DisplayName = "Amount", Enabled = false)]
        public virtual decimal? OrigDocAmt { get { return _OrigDocAmt; } set { _OrigDocAmt = value; } }
        public abstract class origDocAmt : PX.Data.BQL.BqlDecimal.Field<origDocAmt> { }
        protected decimal? _OrigDocAmt;
        #endregion
        #region CuryOrigDocAmt
        [PXDBDecimal(5, BqlField = typeof(ARRegister.curyOrigDocAmt))]
        [PXUIField(DisplayName = "Currency Amt", Enabled = false)]
        public virtual decimal? CuryOrigDocAmt { get { return _CuryOrigDocAmt; } set { _CuryOrigDocAmt = value; } }
        public abstract class curyOrigDocAmt : PX.Data.BQL.BqlDecimal.Field<curyOrigDocAmt> { }
        protected decimal? _CuryOrigDocAmt;
        #endregion
        #region BranchName
        // Branch code from the Branch row joined through the document's branchID. It is null when
        // either join finds nothing.
        [PXDBString(30, BqlField = typeof(PX.Objects.GL.Branch.branchCD))]
        [PXUIField(Enabled = false)]
        public virtual String BranchName { get { return _BranchName; } set { _BranchName = value; } }
        public abstract class branchName : PX.Data.BQL.BqlString.Field<branchName> { }
        protected String _BranchName;
        #endregion
        #region Status
        // Status code read from ARRegister and shown through the ARDocStatus list. The Hold
        // default only affects a new row in the cache, because only the link table is persisted.
        [PXDBString(1, IsFixed = true, BqlField = typeof(ARRegister.status))]
        [PXDefault(ARDocStatus.Hold)]
        [PXUIField(DisplayName = "Status", Enabled = false, Visibility = PXUIVisibility.SelectorVisible)]
        [ARDocStatus.List]
        public virtual String Status { get { return _Status; } set { _Status = value; } }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
        protected String _Status;
        #endregion
        #region CuryID
        [PXDBString(5, IsUnicode = true, BqlField = typeof(ARRegister.curyID))]
        [PXUIField(DisplayName = "Currency", Enabled = false)]
        public virtual String CuryID { get { return _CuryID; } set { _CuryID = value; } }
        public abstract class curyID : PX.Data.BQL.BqlString.Field<curyID> { }
        protected String _CuryID;
        #endregion
        #region ProjectID
        // Mapped to ARInvoice.projectID and shown disabled. The two restrictors accept only
        // projects that are active and visible in AR, and otherwise show their messages with the
        // project code.
        [PX.Objects.PM.ProjectBase(Enabled = false, BqlField = typeof(ARInvoice.projectID))]
        [PXRestrictor(typeof(Where<PX.Objects.PM.PMProject.isActive, Equal<True>>), "Given Project/Contract '{0}' is inactive", typeof(PX.Objects.PM.PMProject.contractCD))]
        [PXRestrictor(typeof(Where<PX.Objects.PM.PMProject.visibleInAR, Equal<True>>), "The '{0}' project is invisible in the module.", typeof(PX.Objects.PM.PMProject.contractCD))]
        public virtual int? ProjectID { get { return _ProjectID; } set { _ProjectID = value; } }
        public abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
        protected int? _ProjectID;
        #endregion
        #region PastDue
        // Unbound and recomputed on each read as whole days from DueDate to the local current
        // time, truncated toward zero. A document due 10.6 days ago gives 10, and one due in 3.5
        // days gives -3, so documents not yet due show negative values. A missing due date gives
        // 0.
        [PXInt]
        [PXUIField(Enabled = false, DisplayName = "Past Due")]
        public virtual int? PastDue
        {
            get {
                return (DueDate == null) ? 0 : (int)(System.DateTime.Now - DueDate).Value.TotalDays;
            }
            set { _PastDue = value; }
        }
        protected int? _PastDue;
        #endregion
        #region DaysOld
        // Computed the same way from DocDate. A document dated 45 days and 20 hours ago shows 45,
        // and a missing date gives 0.
        [PXInt]
        [PXUIField(Enabled = false, DisplayName = "Days Old")]
        public virtual int? DaysOld
        {
            get {
                return (DocDate == null) ? 0 : (int)(System.DateTime.Now - DocDate).Value.TotalDays;
            }
            set { _DaysOld = value; }
        }
        protected int? _DaysOld;
        #endregion
        #region Customer's Reference Nbr.
        // Customer's order number, up to 40 Unicode characters, mapped to ARInvoice.invoiceNbr.
        [PXDBString(40, IsUnicode = true, BqlField = typeof(ARInvoice.invoiceNbr))]
        [PXUIField(DisplayName = "Customer Order", Visibility = PXUIVisibility.SelectorVisible, Required = false)]
        public virtual String InvoiceNbr { get { return _InvoiceNbr; } set { _InvoiceNbr = value; } }
        public abstract class invoiceNbr : PX.Data.BQL.BqlString.Field<invoiceNbr> { }
        protected String _InvoiceNbr;
        #endregion
        #region CreatedByID
        // Audit columns are filled by the framework on insert and update. They belong to the link
        // table, so they are saved with it.
        [PXDBCreatedByID()]
        public virtual Guid? CreatedByID { get { return _CreatedByID; } set { _CreatedByID = value; } }
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        protected Guid? _CreatedByID;
        #endregion
        #region CreatedByScreenID
        [PXDBCreatedByScreenID()]
        public virtual String CreatedByScreenID { get { return _CreatedByScreenID; } set { _CreatedByScreenID = value; } }
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        protected String _CreatedByScreenID;
        #endregion
        #region CreatedDateTime
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime { get { return _CreatedDateTime; } set { _CreatedDateTime = value; } }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        protected DateTime? _CreatedDateTime;
        #endregion
        #region LastModifiedByID
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID { get { return _LastModifiedByID; } set { _LastModifiedByID = value; } }
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        protected Guid? _LastModifiedByID;
        #endregion
        #region LastModifiedByScreenID
        [PXDBLastModifiedByScreenID()]
        public virtual String LastModifiedByScreenID { get { return _LastModifiedByScreenID; } set { _LastModifiedByScreenID = value; } }
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        protected String _LastModifiedByScreenID;
        #endregion
        #region LastModifiedDateTime
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime { get { return _LastModifiedDateTime; } set { _LastModifiedDateTime = value; } }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        protected DateTime? _LastModifiedDateTime;
        #endregion
        #region Tstamp
        // Row version that the framework uses to detect concurrent changes to a link row.
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        // Lets notes and attachments be kept against each link row.
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
    #endregion

    #region TALNEMEXActivityInquiry
    /// <summary>
    /// Inherits every field of TALNEMEXActivity and adds three unbound fields. These are neither
    /// read from nor written to the database, so graph code has to set them on each row it returns.
    /// </summary>
    [PXCacheName("TALNEMEXActivityInquiry")]
    [Serializable]
    public class TALNEMEXActivityInquiry : TALNEMEXActivity
    {
        #region Invoices
        [PXString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Invoices")]
        public virtual String Invoices { get { return _Invoices; } set { _Invoices = value; } }
        public abstract class invoices : PX.Data.BQL.BqlString.Field<invoices> { }
        protected String _Invoices;
        #endregion
        #region Balance
        /// <summary>
        /// Unbound amount with five decimals, shown read-only under the label Invc Balances.
        /// </summary>
        [PXDecimal(5)]
        [PXUIField(DisplayName = "Invc Balances", Enabled = false)]
        public virtual decimal? Balance { get { return _Balance; } set { _Balance = value; } }
        public abstract class balance : PX.Data.BQL.BqlDecimal.Field<balance> { }
        protected decimal? _Balance;
        #endregion
        #region CollectorID
        /// <summary>
        /// Unbound. The selector offers only TALNEMEXCollectors rows whose collector flag is true,
        /// shows the username in place of the Guid, and uses the full name as description. First
        /// name, last name and email are the lookup columns.
        /// </summary>
        [PXGuid()]
        [PXSelector(typeof(Search<TALNEMEXCollectors.userID, Where<TALNEMEXCollectors.collector, Equal<True>>>),
            typeof(TALNEMEXCollectors.firstName), typeof(TALNEMEXCollectors.lastName), typeof(TALNEMEXCollectors.email),
            SubstituteKey = typeof(TALNEMEXCollectors.username), DescriptionField = typeof(TALNEMEXCollectors.fullName))]
        [PXUIField(DisplayName = "Collector")]
        public virtual Guid? CollectorID { get; set; }
        public abstract class collectorID : PX.Data.BQL.BqlGuid.Field<collectorID> { }
        #endregion
    }
    #endregion

    #region TALNEMEXCollectorCustomer
    /// <summary>
    /// The key is the pair UserID and CustomerID, so a customer can appear at most once per
    /// collector but may be assigned to several collectors.
    /// </summary>
    [PXCacheName("TALNEMEXCollectorCustomer")]
    [Serializable]
    public class TALNEMEXCollectorCustomer : PX.Data.IBqlTable
    {
        #region UserID
        /// <summary>
        /// Defaults from the current TALNEMEXCollectors row and is linked to it by PXParent. Rows
        /// are therefore created under a selected collector and handled as that collector's
        /// children.
        /// </summary>
        [PXDBGuid(false, IsKey = true)]
        [PXUIField(DisplayName = "UserID", Visible = false)]
        [PXParent(typeof(Select<TALNEMEXCollectors, Where<TALNEMEXCollectors.userID, Equal<Current<TALNEMEXCollectorCustomer.userID>>>>))]
        [PXDefault(typeof(TALNEMEXCollectors.userID))]
        public virtual Guid? UserID { get { return _UserID; } set { _UserID = value; } }
        public abstract class userID : PX.Data.BQL.BqlGuid.Field<userID> { }
        protected Guid? _UserID;
        #endregion
        #region CustomerID
        /// <summary>
        /// Second key part, chosen through the customer selector; PXDefault makes it required
        /// before the row can be saved.
        /// </summary>
        [Customer(DisplayName = "Customer", IsKey = true)]
        [PXDefault()]
        public virtual Int32? CustomerID { get { return _CustomerID; } set { _CustomerID = value; } }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        protected Int32? _CustomerID;
        #endregion
        #region CustomerName
        /// <summary>
        /// Not a column of this table, up to 50 characters. PXDBScalar reads the account name from
        /// BAccountR in a subquery when rows are selected. For rows edited in the cache, PXDefault
        /// together with the Default formula fetches the name again each time CustomerID changes.
        /// </summary>
        [PXString(50)]
        [PXDefault(typeof(Search<BAccountR.acctName, Where<BAccountR.bAccountID, Equal<Current<TALNEMEXCollectorCustomer.customerID>>>>))]
        [PXFormula(typeof(Default<TALNEMEXCollectorCustomer.customerID>))]
        [PXUIField(DisplayName = "Customer Name", Enabled = false)]
        [PXDBScalar(typeof(Search<BAccountR.acctName, Where<BAccountR.bAccountID, Equal<TALNEMEXCollectorCustomer.customerID>>>))]
        public virtual string CustomerName { get { return _CustomerName; } set { _CustomerName = value; } }
        public abstract class customerName : PX.Data.BQL.BqlString.Field<customerName> { }
        protected String _CustomerName;
        #endregion
        #region CustomerClass
        /// <summary>
        /// Unbound. The formula takes customerClassID from the Customer record chosen in
        /// CustomerID, and the selector shows the class with its description. CacheGlobal keeps the
        /// class lookups in the global cache.
        /// </summary>
        [PXString(50)]
        [PXUIField(DisplayName = "Customer Class", Enabled = false)]
        [PXSelector(typeof(Search<PX.Objects.AR.CustomerClass.customerClassID>), DescriptionField = typeof(PX.Objects.AR.CustomerClass.descr), CacheGlobal = true)]
        [PXFormula(typeof(Selector<TALNEMEXCollectorCustomer.customerID, PX.Objects.AR.Customer.customerClassID>))]
        public virtual string CustomerClass { get { return _CustomerClass; } set { _CustomerClass = value; } }
        public abstract class customerClass : PX.Data.BQL.BqlString.Field<customerClass> { }
        protected String _CustomerClass;
        #endregion
        #region Selected
        /// <summary>
        /// Unbound check box for marking rows in the grid; its value is never saved.
        /// </summary>
        [PXBool()]
        [PXUIField]
        public virtual Boolean? Selected { get; set; }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
        #endregion
        #region IsDefault
        /// <summary>
        /// Marks the customer's default collector; the publish step keeps exactly one per customer.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Default")]
        public virtual bool? IsDefault { get; set; }
        /// <summary>
        /// PersistingCheck.Nothing lets a row be saved with IsDefault null; new rows start at
        /// false.
        /// </summary>
        public abstract class isDefault : PX.Data.BQL.BqlBool.Field<isDefault> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// Audit columns are filled by the framework on insert and update and saved with the
        /// assignment.
        /// </summary>
        [PXDBCreatedByID()]
        public virtual Guid? CreatedByID { get { return _CreatedByID; } set { _CreatedByID = value; } }
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        protected Guid? _CreatedByID;
        #endregion
        #region CreatedByScreenID
        [PXDBCreatedByScreenID()]
        public virtual String CreatedByScreenID { get { return _CreatedByScreenID; } set { _CreatedByScreenID = value; } }
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        protected String _CreatedByScreenID;
        #endregion
        #region CreatedDateTime
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime { get { return _CreatedDateTime; } set { _CreatedDateTime = value; } }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        protected DateTime? _CreatedDateTime;
        #endregion
        #region LastModifiedByID
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID { get { return _LastModifiedByID; } set { _LastModifiedByID = value; } }
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        protected Guid? _LastModifiedByID;
        #endregion
        #region LastModifiedByScreenID
        [PXDBLastModifiedByScreenID()]
        public virtual String LastModifiedByScreenID { get { return _LastModifiedByScreenID; } set { _LastModifiedByScreenID = value; } }
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        protected String _LastModifiedByScreenID;
        #endregion
        #region LastModifiedDateTime
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime { get { return _LastModifiedDateTime; } set { _LastModifiedDateTime = value; } }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        protected DateTime? _LastModifiedDateTime;
        #endregion
        #region Tstamp
        /// <summary>
        /// Row version that the framework uses to detect concurrent updates to an assignment.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// Lets notes and attachments be kept against each assignment.
        /// </summary>
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
    #endregion
}
