/*
 * Drives a collections inquiry screen in which one filter row holds the selected customer, and
 * every delegate view reads that customer. Those views return the customer's open AR documents,
 * the applications of a chosen payment, its activities and promises, and one computed summary row
 * of balances, aging, DSO, sales and collections contact. When IncludeChildren is set, most of
 * these figures also loop over the child accounts that ChildrenCustomers finds by parent account
 * ID. The actions create activity or promise records in separate entry graphs, attach the invoices
 * ticked in the document grid, save, and open the new record in a new window. A license flag is
 * set when the license row is inserted; while it is false, documents and activities come back
 * empty, the summary row keeps only its defaults, and the customer field is disabled.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.CS;
using PX.Objects.AR;
using PX.Objects.SO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Objects.CR;
using PX.Objects.GL;
using PX.SM;

using Collections.Common;

namespace Alvinix.CM
{
  /// <summary>
  /// Most state is shared through Filter.Current: its CustomerID parameterizes nearly every query,
  /// and its Level and IncludeChildren fields decide which calculations also cover child accounts.
  /// </summary>
  public class TALNEMEXCollectionMangerInq : PXGraph<TALNEMEXCollectionMangerInq>
  {
    #region Views
    /// <summary>
    /// Holds one row whose IsLicensed value is computed once in TALNEMEXLicense_RowInserting;
    /// docs(), custInfoQuery() and cMCustActivities() read it before doing any work.
    /// </summary>
    public PXFilter<TALNEMEXLicense> License;
    /// <summary>
    /// Carries the selected customer, contact, status, level and the IncludeChildren and
    /// AllActivities switches that the delegates below read.
    /// </summary>
    public PXFilter<TALNEMEXCollMgrFilter> Filter;
    public PXFilter<TALNEMEXSendEmailDialog> SendEmailFilter;
    /// <summary>
    /// Supplies Aging1 to Aging4 and DSOPeriod1 to DSOPeriod3; the constructor turns them into
    /// column captions, and the summary calculations use them as day counts.
    /// </summary>
    public PXSetup<TALNEMEXSetup> SetupRecord;
    public PXSelect<ARRegister> regs;
    public PXSelect<BAccount> acctDummy;
    /// <summary>
    /// Its cache is the one passed to PXNoteAttribute.GetPopupNote in the CustomerID FieldSelecting
    /// handler.
    /// </summary>
    public PXSelect<Customer> custDummy;
    public PXSelect<TALNEMEXCustomerCol> custDummyCol;
    /// <summary>
    /// The Optional parameter uses the value passed to Select when one is given and otherwise the
    /// filter's current customer; CustomerID_FieldUpdated sets Current explicitly.
    /// </summary>
    public PXSelectReadonly<Customer, Where<Customer.bAccountID, Equal<Optional<TALNEMEXCollMgrFilter.customerID>>>> CurrentCustomer;
    /// <summary>
    /// Returns the accounts whose parent account equals the ID passed in; every include-children
    /// loop in this graph calls it with the filter customer.
    /// </summary>
    public PXSelect<TALNEMEXCustomerCol, Where<Customer.parentBAccountID, Equal<Optional<TALNEMEXCustomerCol.bAccountID>>>> ChildrenCustomers;
    /// <summary>
    /// Lists the users assigned to the filter customer through the collector-customer link, and
    /// only those flagged as collectors.
    /// </summary>
    public PXSelectReadonly2<TALNEMEXCollectors, InnerJoin<TALNEMEXCollectorCustomer,On<TALNEMEXCollectorCustomer.userID, Equal<TALNEMEXCollectors.userID>>>, Where<TALNEMEXCollectorCustomer.customerID, Equal<Current<TALNEMEXCollMgrFilter.customerID>>,And<TALNEMEXCollectors.collector, Equal<True>>>> Collectors;
    public PX.Objects.CR.CRAttributeList<Customer> Answers;

    /// <summary>
    /// The docs() delegate supplies the rows at runtime: it rebuilds this same status and type
    /// condition and adds a customer IN list, so editing the condition here alone does not change
    /// what the grid shows.
    /// </summary>
    [PXFilterable]
    public PXSelect<ARRegister, Where2<Where<ARRegister.status, Equal<ARDocStatus.open>>,
                                        And<ARRegister.docType, Equal<ARDocType.invoice>,
                                            Or<ARRegister.docType, Equal<ARDocType.payment>,
                                                Or<ARRegister.docType, Equal<ARDocType.prepayment>>>>>, OrderBy<Desc<ARRegister.docDate>>> Docs;
    
    /// <summary>
    /// The two Required parameters are the payment's doc type and ref number, which
    /// adjustments_History() fills from Docs.Current; ARTran is joined only for invoices that allow
    /// payments by line, matching the adjusted line number.
    /// </summary>
    [PXCopyPasteHiddenView()]
    [PXFilterable]
    public PXSelectJoin<ARAdjust, 
                        LeftJoin<ARInvoice,
                                    On<ARInvoice.docType, Equal<ARAdjust.adjdDocType>, And<ARInvoice.refNbr, Equal<ARAdjust.adjdRefNbr>>>,
                                LeftJoin<ARTran,
                                    On<ARInvoice.paymentsByLinesAllowed, Equal<True>,
                                       And<ARTran.tranType, Equal<ARInvoice.docType>, And<ARTran.refNbr, Equal<ARInvoice.refNbr>,
                                       And<ARTran.lineNbr, Equal<ARAdjust.adjdLineNbr>>>>>>>,
                        Where<ARAdjust.adjgDocType, Equal<Required<ARPayment.docType>>, And<ARAdjust.adjgRefNbr, Equal<Required<ARPayment.refNbr>>,
                                And<ARAdjust.released, Equal<True>>>>> Adjustments_History;

    /// <summary>
    /// Has no table behind it; its single row is built from scratch on each read by
    /// custInfoQuery().
    /// </summary>
    [PXVirtualDAC]
    public PXSelect<TALNEMEXCustomerInfo> CustInfoQuery;

    /// <summary>
    /// Reads only the filter customer's own promises; unlike the other grids, it does not widen to
    /// child accounts.
    /// </summary>
    [PXCopyPasteHiddenView()]
    [PXFilterable]
    public PXSelect<TALNEMEXPromises,Where<TALNEMEXPromises.customerID, Equal<Current<TALNEMEXCollMgrFilter.customerID>>>> Promises;
    /// <summary>
    /// The Where and OrderBy here are not used for reading: cMCustActivities() builds its own
    /// command, with or without a link to one invoice, plus a customer IN list.
    /// </summary>
    [PXFilterable]
    public PXSelectReadonly<TALNEMEXActivityInquiry, 
      Where<Current<TALNEMEXCollMgrFilter.customerID>, Equal<TALNEMEXActivity.customerID>>, OrderBy<Desc<TALNEMEXActivity.startDate>>> CMCustActivities;



    #endregion

    #region Actions
    /// <summary>
    /// Opens, in a new window, the GL batch posted for the application row currently selected in
    /// the applications dialog.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> viewCurrentBatch;

    [PXUIField(DisplayName = "View Batch", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select)]
    [PXLookupButton]
    public virtual IEnumerable ViewCurrentBatch(PXAdapter adapter)
    {
      // Current here is the row highlighted in the Adjustments_History dialog, not a document in
      // the main grid.
      ARAdjust row = Adjustments_History.Current;
      if (row != null && !string.IsNullOrEmpty(row.AdjBatchNbr))
      {
        JournalEntry graph = PXGraph.CreateInstance<JournalEntry>();
        // Restricts the lookup to AR-module batches, so a batch number belonging to another module
        // yields null and no redirect.
        graph.BatchModule.Current = PXSelect<Batch, Where<Batch.module, Equal<BatchModule.moduleAR>,
                                                         And<Batch.batchNbr, Equal<Required<Batch.batchNbr>>>>>.Select(this, row.AdjBatchNbr);

        if (graph.BatchModule.Current != null)
        {
          // Throwing PXRedirectRequiredException is how the framework navigates to another graph;
          // when no batch is found the action falls through and simply returns the adapter rows.
          PXRedirectRequiredException exc = new PXRedirectRequiredException(graph, true, "View Batch");
          exc.Mode = PXBaseRedirectException.WindowMode.NewWindow;
          throw exc;
        }
      }
      return adapter.Get();
    }

    /// <summary>
    /// Opens the document that a released application was applied to, choosing the payment or
    /// invoice entry graph from the adjusted document type.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> viewApplicationDocument;

    [PXUIField(DisplayName = "View Application Document", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select)]
    [PXLookupButton]
    public virtual IEnumerable ViewApplicationDocument(PXAdapter adapter)
    {
      ARAdjust row = Adjustments_History.Current;
      if (row != null && !string.IsNullOrEmpty(row.AdjdDocType) && !string.IsNullOrEmpty(row.AdjdRefNbr))
      {
        PXGraph graph;
        // Payments, prepayments, refunds, their voids and small-balance write-offs open in payment
        // entry; every other type goes to the invoice branch.
        switch (row.AdjdDocType)
        {
          case ARDocType.Payment:
          case ARDocType.Prepayment:
          case ARDocType.Refund:
          case ARDocType.VoidRefund:
          case ARDocType.VoidPayment:
          case ARDocType.SmallBalanceWO:
            ARPaymentEntry paymentGraph = PXGraph.CreateInstance<ARPaymentEntry>();
            paymentGraph.Document.Current = paymentGraph.Document.Search<ARPayment.refNbr>(row.AdjdRefNbr, row.AdjdDocType);
            graph = paymentGraph;
            break;
          default:
            ARInvoiceEntry invGraph;
            // When an SO invoice record exists for the row's display type and number, the
            // sales-order invoice graph is used, so the document opens on its own screen;
            // otherwise plain AR invoice entry is used.
            if (SOInvoice.PK.Find(this, row.DisplayDocType, row.DisplayRefNbr) != null)
              invGraph = PXGraph.CreateInstance<SOInvoiceEntry>();
            else
              invGraph = PXGraph.CreateInstance<ARInvoiceEntry>();
            // Search takes the ref number as the searched field and the doc type as the extra key
            // value, selecting the exact document in that graph.
            invGraph.Document.Current = invGraph.Document.Search<ARInvoice.refNbr>(row.AdjdRefNbr, row.AdjdDocType);
            graph = invGraph;
            break;
        }
        PXRedirectRequiredException exc = new PXRedirectRequiredException(graph, true, "View Application Document");
        exc.Mode = PXBaseRedirectException.WindowMode.NewWindow;
        throw exc;
      }
      return adapter.Get();
    }
    #region CMCustActivities
    /// <summary>
    /// Opens the selected activity from the activities grid in the activity entry graph; the grid
    /// refreshes when the popup closes.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> EditActivity;
    [PXUIField(DisplayName = "")]
    [PXEditDetailButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "Edit Activity", ImageKey = "DataEntry")]
    public virtual void editActivity()
    {
      TALNEMEXActivityInquiry row = CMCustActivities.Current;
      if (row == null)
        return;
      TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
      // The inquiry row is assigned directly as Current, so the entry graph starts on that same
      // activity without a fresh search.
      graph.CMActivities.Current = row;
      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
    }
    #endregion

    /// <summary>
    /// A folder button whose handler does nothing; the constructor turns it into a menu of the
    /// note, phone, task, email and fax creators.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> newActivitiesFolder;
    [PXUIField(DisplayName = "New Activity", MapEnableRights = PXCacheRights.Select)]
    [PXButton(SpecialType = PXSpecialButtonType.ActivitiesFolder)]
    protected virtual IEnumerable NewActivitiesFolder(PXAdapter adapter)
    {
      return adapter.Get();
    }

    
    /// <summary>
    /// Shows the applications dialog for the selected document, which is allowed only when it is a
    /// payment or prepayment.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> ShowPmtApplications;
    [PXUIField(DisplayName = "Show Applications")]
    [PXButton(Tooltip = "Show Applications")]
    public virtual IEnumerable showPmtApplications(PXAdapter adapter)
    {
      // Both a loaded customer and a selected document are needed; without either, the action does
      // nothing.
      if (CurrentCustomer.Current == null || Docs.Current == null)
        return adapter.Get();

      if (Docs.Current.DocType == ARDocType.Prepayment || Docs.Current.DocType == ARDocType.Payment)
        Adjustments_History.AskExt(true);
      else
        Docs.Ask("Can only show Applications for Payments", MessageButtons.OK);

      return adapter.Get();
    }

		
    /// <summary>
    /// Creates an email activity addressed to the primary collections contact's email taken from
    /// the summary row; the actual record is built in CreateEmailOrFaxActivity.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> NewEmailActivity;
    [PXUIField(DisplayName = "New Email")]
    [PXButton(Tooltip = "New Email", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable newEmailActivity(PXAdapter adapter)
    {
      if (CurrentCustomer.Current == null)
        return adapter.Get();

      // This object is not inserted anywhere; it only carries the class, customer and address that
      // CreateEmailOrFaxActivity copies into a real activity.
      var activity = new TALNEMEXActivity
      {
        ClassID = (int)TALNEMEXActClass.Emails,
        CustomerID = CurrentCustomer.Current.BAccountID,
        MailTo = CustInfoQuery.Current.EMail,
      };

      CreateEmailOrFaxActivity(activity);

      return adapter.Get();
    }

    /// <summary>
    /// Same flow as the email action, but the activity class is Faxes; the summary's email address
    /// is still copied into MailTo.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> NewFaxActivity;
    [PXUIField(DisplayName = "New Fax")]
    [PXButton(Tooltip = "New Fax", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable newFaxActivity(PXAdapter adapter)
    {
      if (CurrentCustomer.Current == null)
        return adapter.Get();

      var activity = new TALNEMEXActivity
      {
        ClassID = (int)TALNEMEXActClass.Faxes,
        CustomerID = CurrentCustomer.Current.BAccountID,
        MailTo = CustInfoQuery.Current.EMail,
      };

      CreateEmailOrFaxActivity(activity);

      return adapter.Get();
    }

    /// <summary>
    /// Declared without a handler in this class; the filter RowSelected handler only enables it.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> AddEmailActivity;

    #region CMActivitiesActions
        /// <summary>
        /// Creates, saves and opens a note-class activity for the current customer, linked to any
        /// invoices ticked in the document grid.
        /// </summary>
        public PXAction<TALNEMEXCollMgrFilter> NewActivity;
    [PXUIField(DisplayName = "New Note")]
    [PXButton(Tooltip = "New Note", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable newActivity(PXAdapter adapter)
    {
      if (CurrentCustomer.Current == null)
        return adapter.Get();

      var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();                        
      
      // Insert makes the new row Current, and the fields below are then set on that object
      // directly, which does not raise their field events.
      graph.CMActivities.Insert();
      graph.CMActivities.Current.ClassID = (int)TALNEMEXActClass.Activities;
      graph.CMActivities.Current.CustomerID = CurrentCustomer.Current.BAccountID;
      graph.CMActivities.Current.OwnerID = Accessinfo.UserID;
      graph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
      // Among the activity creators, only the note gets a due date, equal to the business date.
      graph.CMActivities.Current.DueDate = Accessinfo.BusinessDate;

      // Has to run before PressSave so that the linked invoice rows are saved together with the
      // activity; it also clears the ticks in the document grid.
      InsertCurrentSelectedInvoicesToActivity(graph);

      // The activity is already saved when its window opens, so closing that window without saving
      // still leaves the record in place.
      graph.Actions.PressSave();
      
      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

      return adapter.Get();
    }

    /// <summary>
    /// Same sequence as the note creator, with the Calls class and no due date.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> NewPhone;
    [PXUIField(DisplayName = "New Phone")]
    [PXButton(Tooltip = "New Phone", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable newPhone(PXAdapter adapter)
    {
      if (CurrentCustomer.Current == null)
        return adapter.Get();

      var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();   
               
      graph.CMActivities.Insert();
      graph.CMActivities.Current.ClassID = (int)TALNEMEXActClass.Calls;
      graph.CMActivities.Current.CustomerID = CurrentCustomer.Current.BAccountID;
      graph.CMActivities.Current.OwnerID = Accessinfo.UserID;
      graph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;

      InsertCurrentSelectedInvoicesToActivity(graph);

      graph.Actions.PressSave();
      
      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

      return adapter.Get();
    }

    /// <summary>
    /// Same sequence as the note creator, with the Tasks class and no due date.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> NewTask;
    [PXUIField(DisplayName = "New Task")]
    [PXButton(Tooltip = "New Task", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable newTask(PXAdapter adapter)
    {
      if (CurrentCustomer.Current == null)
        return adapter.Get();

      var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
      graph.CMActivities.Insert();
      graph.CMActivities.Current.ClassID = (int)TALNEMEXActClass.Tasks;
      graph.CMActivities.Current.CustomerID = CurrentCustomer.Current.BAccountID;
      graph.CMActivities.Current.OwnerID = Accessinfo.UserID;
      graph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;

      InsertCurrentSelectedInvoicesToActivity(graph);

      graph.Actions.PressSave();

      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

      return adapter.Get();
    }

    /// <summary>
    /// Completes the selected activity from this screen without opening it, by running the entry
    /// graph's own Complete action.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> CompleteActivity;
    [PXUIField(DisplayName = "Complete Activity")]
    [PXButton(Tooltip = "Complete Activity", OnClosingPopup = PXSpecialButtonType.Refresh)]
    protected virtual IEnumerable completeActivity(PXAdapter adapter)
    {
      TALNEMEXActivityInquiry row = CMCustActivities.Current;
      if (row == null)
        return adapter.Get();
      TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
      // The inquiry row is located again by NoteID inside the entry graph so that Complete acts on
      // a row that graph owns.
      graph.CMActivities.Current = graph.CMActivities.Search<TALNEMEXActivity.noteID>(row.NoteID);
      graph.Complete.PressButton();
      // Clearing the query cache makes the activities grid read the changed status again instead
      // of showing cached rows.
      CMCustActivities.Cache.ClearQueryCache();
      return adapter.Get();
    }
    #endregion
    #region ViewCollectorAction
    /// <summary>
    /// Opens collector maintenance on the collector selected in the Collectors grid, but only when
    /// that user is found there.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> ViewCollector;
    [PXUIField(DisplayName = "")]
    [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual void viewCollector()
    {
      TALNEMEXCollectors row = Collectors.Current;
      if (row == null)
        return;

      var graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
      graph.Collectors.Current = graph.Collectors.Search<TALNEMEXCollectors.userID>(row.UserID);
      if (graph.Collectors.Current != null)
      {
        throw new PXRedirectRequiredException(graph, true, null);
      }
      return;
    }

    #endregion
    #region AddPromiseAction
    /// <summary>
    /// Creates an open promise with a zero amount for the current customer, saves it and opens it
    /// for editing.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> AddPromise;
    [PXUIField(DisplayName = "Add Promise")]
    [PXButton(Tooltip = "Add Promise", OnClosingPopup = PXSpecialButtonType.Refresh)]
    public virtual IEnumerable addPromise(PXAdapter adapter)
    { 
      if (CurrentCustomer.Current == null)
        return adapter.Get();
      var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
      graph.Promises.Insert();
      graph.Promises.Current.CustomerID = CurrentCustomer.Current.BAccountID;
      // GetCollectorFromUser belongs to the promise graph and receives the signed-in user and the
      // customer; its result becomes the promise's collector.
      graph.Promises.Current.Collector = graph.GetCollectorFromUser(Accessinfo.UserID, CurrentCustomer.Current.BAccountID);
      graph.Promises.Current.Status = TALNEMEXPromiseStatus.Open;
      graph.Promises.Current.PayAmount = 0m;
      graph.Actions.PressSave();
      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

      return adapter.Get();
    }

    /// <summary>
    /// Opens the selected promise in the promise entry graph by assigning the grid row as that
    /// graph's Current.
    /// </summary>
    public PXAction<TALNEMEXCollMgrFilter> EditPromise;
    #region EditActivityAction
    [PXUIField(DisplayName = "Edit Promise")]
    [PXEditDetailButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "Edit Promise", ImageKey = "DataEntry")]
    public virtual void editPromise()
    {
      TALNEMEXPromises row = Promises.Current;
      if (row == null)
        return;
      TALNEMEXPromiseEntry graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
      graph.Promises.Current = row;
      PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
    }
    #endregion

    #endregion
    #endregion

    #region Constructor
    /// <summary>
    /// The constructor runs on every creation of the graph: it relabels summary columns from setup,
    /// locks the document grid columns and builds the new-activity menu.
    /// </summary>
    public TALNEMEXCollectionMangerInq()
    {
      var setupRecord = SetupRecord.Current;
      // Without a setup record the summary columns keep their declared captions.
      if (setupRecord != null)
      {
        _SetAgingBucketFieldsDisplayName(CustInfoQuery.Cache, setupRecord);
        _SetDSOFieldsDisplayName(CustInfoQuery.Cache, setupRecord);
        _SetAgingPctFieldsDisplayName(CustInfoQuery.Cache, setupRecord);
      }
      // Passing null as the row applies the disabled state to the column for every row of the Docs
      // cache.
      PXUIFieldAttribute.SetEnabled<ARInvoice.docType>(this.Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.status>(this.Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.refNbr>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.docType>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.docDate>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.docBal>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.docType>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.curyOrigDocAmt>(this.Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.branchID>(Docs.Cache, null, false);
      PXUIFieldAttribute.SetEnabled<ARInvoice.projectID>(Docs.Cache, null, false);


      // MenuAutoOpen makes the folder button open its menu when clicked; the menu items appear in
      // the order they are added.
      this.newActivitiesFolder.MenuAutoOpen = true;
      this.newActivitiesFolder.AddMenuAction(NewActivity);
      this.newActivitiesFolder.AddMenuAction(NewPhone);
      this.newActivitiesFolder.AddMenuAction(NewTask);
      this.newActivitiesFolder.AddMenuAction(NewEmailActivity);
      this.newActivitiesFolder.AddMenuAction(NewFaxActivity);
    }
    #endregion

    #region Virtual Views
    /// <summary>
    /// Replaces the Docs query: it selects open AR documents of the filter customer and, when
    /// IncludeChildren is set, of its children, and labels each open released invoice with an aging
    /// bucket.
    /// </summary>
    protected virtual IEnumerable docs()
    {
      List<object> results = new List<object>();
      TALNEMEXCollMgrFilter row = Filter.Current;
      bool includeChildren = row.IncludeChildren ?? false;

      //if not licensed, skip.
      if ((License.Current.IsLicensed ?? false) && Filter.Current.CustomerID != null && row != null)
      {
        BqlCommand cmd = new Select<ARRegister
                    , Where2<Where<ARRegister.status, Equal<ARDocStatus.open>>,
                                And<ARRegister.docType, Equal<ARDocType.invoice>,
                                    Or<ARRegister.docType, Equal<ARDocType.payment>,
                                        Or<ARRegister.docType, Equal<ARDocType.prepayment>>>>>
                    , OrderBy<Desc<ARRegister.docDate>>>();

        // The filter customer is always the first value; children follow, and each value fills one
        // placeholder of the IN clause appended below.
        List<object> paramArgs = new List<object> { Filter.Current.CustomerID };
        if (includeChildren)
        {
          PXResultset<TALNEMEXCustomerCol> childrenResults = ChildrenCustomers.Select(row.CustomerID);
          if (childrenResults != null && childrenResults.Count > 0)
          {
            foreach (TALNEMEXCustomerCol childCustomer in childrenResults)
              paramArgs.Add(childCustomer.BAccountID);
          }
        }
        // InHelper creates an IN condition with one Required placeholder per ID; for a parent 100
        // with children 101 and 102, paramArgs is [100, 101, 102] and the condition is an IN over
        // three values.
        cmd = cmd.WhereAnd(InHelper<ARRegister.customerID>.Create(paramArgs.Count));

        var pxview = new PXView(this, true, cmd);

        int totalrow = 0;
        // Passing the screen's searches, sort columns, filters, start row and page size lets the
        // grid keep paging and sorting even though the rows come from this hand-built view.
        int startrow = PXView.StartRow;

        results = pxview.Select(PXView.Currents, paramArgs.ToArray(), PXView.Searches, PXView.SortColumns, PXView.Descendings,
            PXView.Filters, ref startrow, PXView.MaximumRows, ref totalrow);
        // Resetting StartRow tells the framework that this delegate has already applied paging, so
        // it does not skip rows a second time.
        PXView.StartRow = 0;

        foreach (ARRegister rec in results)
        {
          // Documents other than open released invoices are still returned; they only get no
          // bucket label.
          if (rec.DocType != ARDocType.Invoice || rec.Status != ARDocStatus.Open || rec.Released == false)
            continue;
          // The extension supplies the past-due day count that is compared here and receives the
          // bucket label that the grid shows.
          CWCMARRegisterExt registerExt = rec.GetExtension<CWCMARRegisterExt>();
          if (registerExt == null)
            continue;

          if (rec.DueDate != null)
          {
            // The bucket is named after its lower bound: with setup values 30, 60, 90 and 120, an
            // invoice 45 days past due gets "> 30 Days" and one 125 days past due gets "> 120
            // Days", while 30 days or fewer leaves the label unset.
            if (registerExt.UsrTALNEMEXPastDue > SetupRecord.Current.Aging1
                && registerExt.UsrTALNEMEXPastDue <= SetupRecord.Current.Aging2)
              registerExt.UsrTALNEMEXAgingBucket = _GetBucketDisplayValue(SetupRecord.Current.Aging1.ToString());
            else if (registerExt.UsrTALNEMEXPastDue > SetupRecord.Current.Aging2
                    && registerExt.UsrTALNEMEXPastDue <= SetupRecord.Current.Aging3)
              registerExt.UsrTALNEMEXAgingBucket = _GetBucketDisplayValue(SetupRecord.Current.Aging2.ToString());
            else if (registerExt.UsrTALNEMEXPastDue > SetupRecord.Current.Aging3
                    && registerExt.UsrTALNEMEXPastDue <= SetupRecord.Current.Aging4)
              registerExt.UsrTALNEMEXAgingBucket = _GetBucketDisplayValue(SetupRecord.Current.Aging3.ToString());
            else if (registerExt.UsrTALNEMEXPastDue > SetupRecord.Current.Aging4)
              registerExt.UsrTALNEMEXAgingBucket = _GetBucketDisplayValue(SetupRecord.Current.Aging4.ToString());
          }
        }
      } //end checking if valid lic
      return (results);
    }

    /// <summary>
    /// Supplies the rows for the applications dialog: the released applications of the document
    /// selected in Docs, and only when that document is a payment or prepayment.
    /// </summary>
    protected virtual IEnumerable adjustments_History()
    {
      List<object> results = new List<object>();
      TALNEMEXCollMgrFilter filterRow = Filter.Current;
      if (filterRow == null || filterRow.CustomerID == null)
        return results;

      if (Docs.Current?.DocType == ARDocType.Payment || Docs.Current?.DocType == ARDocType.Prepayment)
      {
        BqlCommand cmd = new Select2<ARAdjust,
                        LeftJoin<ARInvoice,
                                    On<ARInvoice.docType, Equal<ARAdjust.adjdDocType>, And<ARInvoice.refNbr, Equal<ARAdjust.adjdRefNbr>>>,
                                LeftJoin<ARTran,
                                    On<ARInvoice.paymentsByLinesAllowed, Equal<True>,
                                       And<ARTran.tranType, Equal<ARInvoice.docType>, And<ARTran.refNbr, Equal<ARInvoice.refNbr>,
                                       And<ARTran.lineNbr, Equal<ARAdjust.adjdLineNbr>>>>>>>,
                        Where<ARAdjust.adjgDocType, Equal<Required<ARPayment.docType>>, And<ARAdjust.adjgRefNbr, Equal<Required<ARPayment.refNbr>>,
                                And<ARAdjust.released, Equal<True>>>>>();

        // The order of these two values matches the two Required placeholders, doc type first and
        // ref number second.
        List<object> paramArgs = new List<object> { Docs.Current.DocType, Docs.Current.RefNbr };
        var pxview = new PXView(this, true, cmd);

        int totalrow = 0;
        int startrow = PXView.StartRow;

        results = pxview.Select(PXView.Currents, paramArgs.ToArray(), PXView.Searches, PXView.SortColumns, PXView.Descendings,
            PXView.Filters, ref startrow, PXView.MaximumRows, ref totalrow);
        // Reset for the same reason as in docs(): paging has already been applied by this view's
        // select.
        PXView.StartRow = 0;
      }
      return results;
    }

    /// <summary>
    /// Builds the single summary row for the header area; it is rebuilt on every read and is always
    /// returned, filled in only when a customer is chosen and the license is valid.
    /// </summary>
    protected virtual IEnumerable custInfoQuery()
    {
      List<TALNEMEXCustomerInfo> results = new List<TALNEMEXCustomerInfo>();
      // The default phone types remain unless the primary collections contact supplies its own
      // types in SetPrimaryCollectionConctactInfo.
      TALNEMEXCustomerInfo myCustInfo = new TALNEMEXCustomerInfo()
      {
        Phone1Type = TALNEMEXPhoneType.Business,
        Phone2Type = TALNEMEXPhoneType.Cell,
        Phone3Type = TALNEMEXPhoneType.Home,
        FaxType = TALNEMEXPhoneType.BusinessFax
      };

      TALNEMEXCollMgrFilter filterRow = Filter.Current;
      bool includeChildren = filterRow.IncludeChildren ?? false;
      bool getHeaderInfo = (Filter.Current.CustomerID.HasValue && ((License.Current.IsLicensed ?? false)));

      if (getHeaderInfo)
      {
        
        // Sums the current balance over the parent's ARBalances rows; children are added
        // afterwards in GetBalance, and only when a balance row exists.
        ARBalances balances = PXSelectGroupBy<ARBalances
                                                , Where<ARBalances.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>>
                                                , Aggregate<Sum<ARBalances.currentBal, GroupBy<ARBalances.customerID>>>
                                                >.Select(this, filterRow.CustomerID);
        if (balances != null)
        {
          myCustInfo.LastInvDate = balances.LastInvoiceDate;
          myCustInfo.DaysPastDue = (GetPastDueDays(filterRow.CustomerID, includeChildren));
          myCustInfo.PastDueBalance = GetPastDueBalance(filterRow.CustomerID, includeChildren);
          // Balance is later the denominator of the aging percentages, so it has to be set before
          // _CalculateAgingPercentages runs.
          myCustInfo.Balance = GetBalance(balances.CurrentBal, filterRow.CustomerID, includeChildren);
        }
        
        myCustInfo.AverageDaysToPay = GetAverageDaysToPay(filterRow.CustomerID, includeChildren);

        var selectedCustomer = (Customer)PXSelect<Customer, 
                                                  Where<Customer.bAccountID, Equal<Current<TALNEMEXCollMgrFilter.customerID>>>>
                                                  .Select(this);
        if (selectedCustomer != null)
        {
          // The terms description, not the terms code, is placed in the TermsID field.
          Terms terms = PXSelect<Terms, Where<Terms.termsID, Equal<Required<Terms.termsID>>>>.Select(this, selectedCustomer.TermsID);
          if (terms != null)
          {
            myCustInfo.TermsID = terms.Descr;
          }
          myCustInfo.CreditLimit = selectedCustomer.CreditLimit;
          myCustInfo.CreditStatus = selectedCustomer.Status;
          myCustInfo.RemainingCreditLimit = _GetCustomerRemainingCredit(selectedCustomer);
        }

        #region Aging
        // Each bucket window runs back from the business date with its time part dropped;
        // rebuilding dt before each bucket gives the same date every time.
        var dt = new DateTime((Accessinfo.BusinessDate).Value.Year, (Accessinfo.BusinessDate).Value.Month, (Accessinfo.BusinessDate).Value.Day);
        DateTime? minDate, maxDate;
        // minDate and maxDate are passed to getDocBalInRange, which keeps due dates after maxDate
        // and up to minDate; with Aging1 30 and Aging2 60 the first bucket holds invoices 30 to 59
        // days past due.
        minDate = dt.AddDays(-(int)SetupRecord.Current.Aging1);
        maxDate = dt.AddDays(-(int)SetupRecord.Current.Aging2);
        myCustInfo.Aging1 = getDocBalInRange(minDate, maxDate, filterRow.CustomerID, includeChildren);
        dt = new DateTime((Accessinfo.BusinessDate).Value.Year, (Accessinfo.BusinessDate).Value.Month, (Accessinfo.BusinessDate).Value.Day);
        minDate = dt.AddDays(-(int)SetupRecord.Current.Aging2);
        maxDate = dt.AddDays(-(int)SetupRecord.Current.Aging3);
        myCustInfo.Aging2 = getDocBalInRange(minDate, maxDate, filterRow.CustomerID, includeChildren);
        dt = new DateTime((Accessinfo.BusinessDate).Value.Year, (Accessinfo.BusinessDate).Value.Month, (Accessinfo.BusinessDate).Value.Day);
        minDate = dt.AddDays(-(int)SetupRecord.Current.Aging3);
        maxDate = dt.AddDays(-(int)SetupRecord.Current.Aging4);
        myCustInfo.Aging3 = getDocBalInRange(minDate, maxDate, filterRow.CustomerID, includeChildren);
        dt = new DateTime((Accessinfo.BusinessDate).Value.Year, (Accessinfo.BusinessDate).Value.Month, (Accessinfo.BusinessDate).Value.Day);
        minDate = dt.AddDays(-(int)SetupRecord.Current.Aging4);
        // A null upper bound makes the last bucket open-ended: every open released document due at
        // least Aging4 days before the business date.
        maxDate = null;
        myCustInfo.Aging4 = getDocBalInRange(minDate, maxDate, filterRow.CustomerID, includeChildren);
        #endregion

        #region Days Sales Outstanding (DSO)
        // Produces one DSO figure per setup period; the calculation lives in _GetDSO.
        _CalculateDSO(myCustInfo, filterRow);
        #endregion

        #region Aging Percentages
        // Must follow the Balance and Aging1 to Aging4 assignments above, because the percentages
        // are computed from them.
        _CalculateAgingPercentages(myCustInfo);
        #endregion

        #region Open Orders
        using (new PXReadBranchRestrictedScope())
        {
          // Several balance columns are aggregated, but only TotalOpenOrders is copied to the
          // summary, and only for the parent account.
          ARBalances arBalance = PXSelectGroupBy<ARBalances,
            Where<ARBalances.customerID, Equal<Required<Customer.bAccountID>>>,
            Aggregate<Sum<ARBalances.currentBal,
              Sum<ARBalances.totalOpenOrders, Sum<ARBalances.totalPrepayments, Sum<ARBalances.totalShipped,
                Sum<ARBalances.unreleasedBal,
                  Min<ARBalances.oldInvoiceDate>>>>>>>>.Select(this, filterRow.CustomerID);
          if (arBalance != null)
          {
            myCustInfo.TotalOpenOrder = arBalance.TotalOpenOrders;
          }
        }
        #endregion

        #region Last Order Date

        // With descending order by order date, Select returns the newest order first, which the
        // cast takes as a single record.
        SOOrder ordRecord = PXSelect<SOOrder, Where<SOOrder.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>>, OrderBy<Desc<SOOrder.orderDate>>>.Select(this, filterRow.CustomerID);
        if (ordRecord != null)
        {
          myCustInfo.LastOrdDate = ordRecord.OrderDate;
        }

        if (includeChildren)
        {
          foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(filterRow.CustomerID))
          {
            ordRecord = PXSelect<SOOrder, Where<SOOrder.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>>, OrderBy<Desc<SOOrder.orderDate>>>.Select(this, child.BAccountID);
            if (ordRecord != null)
            {
              // Keeps whichever date is later, so the summary shows the most recent order across
              // the parent and its children.
              myCustInfo.LastOrdDate = myCustInfo.LastOrdDate == null || ordRecord.OrderDate > myCustInfo.LastOrdDate ? ordRecord.OrderDate : myCustInfo.LastOrdDate;
            }
          }
        }

        #endregion

        #region Last Invoice Date

        // This overwrites the LastInvoiceDate taken from ARBalances whenever an invoice document
        // exists for the parent.
        ARRegister arRegister = PXSelect<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, And<ARRegister.docType, Equal<ARDocType.invoice>>>, OrderBy<Desc<ARRegister.docDate>>>.Select(this, filterRow.CustomerID);
        if (arRegister != null)
        {
          myCustInfo.LastInvDate = arRegister.DocDate;
        }

        if (includeChildren)
        {
          foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(filterRow.CustomerID))
          {
            arRegister = PXSelect<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, And<ARRegister.docType, Equal<ARDocType.invoice>>>, OrderBy<Desc<ARRegister.docDate>>>.Select(this, child.BAccountID);
            if (arRegister != null)
            {
              myCustInfo.LastInvDate = myCustInfo.LastInvDate == null || arRegister.DocDate > myCustInfo.LastInvDate ? arRegister.DocDate : myCustInfo.LastInvDate;
            }
          }
        }

        #endregion

        #region Last Pmt Date
        arRegister = PXSelect<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, And<ARRegister.docType, Equal<ARDocType.payment>>>, OrderBy<Desc<ARRegister.docDate>>>.Select(this, filterRow.CustomerID);
        if (arRegister != null)
        {
          myCustInfo.LastPmtDate = arRegister.DocDate;
        }
        // The loop is the only statement controlled by this if, so children are visited only when
        // IncludeChildren is set.
        if(includeChildren)
        foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(filterRow.CustomerID))
        {
          arRegister = PXSelect<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, And<ARRegister.docType, Equal<ARDocType.payment>>>, OrderBy<Desc<ARRegister.docDate>>>.Select(this, child.BAccountID);
          if (arRegister != null)
          {
            myCustInfo.LastPmtDate = myCustInfo.LastPmtDate == null || arRegister.DocDate > myCustInfo.LastPmtDate ? arRegister.DocDate : myCustInfo.LastPmtDate;
          }
        }
        #endregion

        decimal LySales = 0m;
        decimal YtdSales = 0m;
        // The two outputs start at zero and accumulate the parent's, then each child's, last-year
        // and current-year sales.
        GetLYYTDSales(includeChildren, filterRow.CustomerID, out LySales, out YtdSales);
        myCustInfo.LastYRSales = LySales;
        myCustInfo.YTDSales = YtdSales;
        // Fills the contact fields last; these use the parent account's contact when the filter
        // customer is a child.
        SetPrimaryCollectionConctactInfo(filterRow.CustomerID, myCustInfo);
      }
      
      results.Add(myCustInfo);
      return (results);
    }

    /// <summary>
    /// Expresses each aging bucket as a percentage of the total balance, for example Aging1 250 on
    /// a balance of 1000 gives 25.
    /// </summary>
    private void _CalculateAgingPercentages(TALNEMEXCustomerInfo myCustInfo)
    {
      int pct = 100;
      // A zero balance leaves the percentages unset instead of dividing by zero; a null balance
      // passes this check and yields null percentages through lifted decimal arithmetic.
      if (myCustInfo.Balance == 0m)
        return;
      myCustInfo.Aging1Pct = (myCustInfo.Aging1 * pct) / myCustInfo.Balance;
      myCustInfo.Aging2Pct = (myCustInfo.Aging2 * pct) / myCustInfo.Balance;
      myCustInfo.Aging3Pct = (myCustInfo.Aging3 * pct) / myCustInfo.Balance;
      myCustInfo.Aging4Pct = (myCustInfo.Aging4 * pct) / myCustInfo.Balance;
    }

    /// <summary>
    /// Captions the bucket columns from setup values, for example an Aging1 of 30 shows as "&gt; 30
    /// Days".
    /// </summary>
    private void _SetAgingBucketFieldsDisplayName(PXCache cache, TALNEMEXSetup setupRecord)
    {
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging1>(cache, _GetBucketDisplayValue(setupRecord.Aging1.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging2>(cache, _GetBucketDisplayValue(setupRecord.Aging2.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging3>(cache, _GetBucketDisplayValue(setupRecord.Aging3.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging4>(cache, _GetBucketDisplayValue(setupRecord.Aging4.ToString()));
    }

    private void _SetAgingPctFieldsDisplayName(PXCache cache, TALNEMEXSetup setupRecord)
    {
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging1Pct>(cache, _GetAgignPctDisplayValue(setupRecord.Aging1.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging2Pct>(cache, _GetAgignPctDisplayValue(setupRecord.Aging2.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging3Pct>(cache, _GetAgignPctDisplayValue(setupRecord.Aging3.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.aging4Pct>(cache, _GetAgignPctDisplayValue(setupRecord.Aging4.ToString()));
    }

    private void _SetDSOFieldsDisplayName(PXCache cache, TALNEMEXSetup setupRecord)
    {
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.dsoPeriod1>(cache, _GetDSOPeriodDisplayValue(setupRecord.DSOPeriod1.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.dsoPeriod2>(cache, _GetDSOPeriodDisplayValue(setupRecord.DSOPeriod2.ToString()));
      PXUIFieldAttribute.SetDisplayName<TALNEMEXCustomerInfo.dsoPeriod3>(cache, _GetDSOPeriodDisplayValue(setupRecord.DSOPeriod3.ToString()));
    }

    /// <summary>
    /// Fills the three DSO fields from the three setup periods; a null period gives zero.
    /// </summary>
    private void _CalculateDSO(TALNEMEXCustomerInfo myCustInfo, TALNEMEXCollMgrFilter customerFilter)
    {
      myCustInfo.DSOPeriod1 = _GetDSO(SetupRecord.Current.DSOPeriod1, customerFilter);
      myCustInfo.DSOPeriod2 = _GetDSO(SetupRecord.Current.DSOPeriod2, customerFilter);
      myCustInfo.DSOPeriod3 = _GetDSO(SetupRecord.Current.DSOPeriod3, customerFilter);
    }

    /// <summary>
    /// DSO equals the open balance divided by the sales of the period, times the period length; an
    /// open balance of 5000 against 15000 of sales over 90 days gives 30.
    /// </summary>
    private decimal? _GetDSO(int? dSOPeriod, TALNEMEXCollMgrFilter customerFilter)
    {
      if (dSOPeriod == null)
        return decimal.Zero;

      var endDate = (DateTime)Accessinfo.BusinessDate;
      // The sales window covers the period's days back from the business date; the open balance is
      // taken as of the business date itself.
      var startDate = endDate.AddDays(-(int)dSOPeriod);

      var arRegBalOpen = _GetGroupedOpenARRegisterBalance(customerFilter.CustomerID, endDate);
      var arRegBalClosed = _GetGroupedClosedARRegisterAmount(customerFilter.CustomerID, endDate, startDate);

      bool includeChildren = customerFilter.IncludeChildren ?? false;
      if (includeChildren == false)
      {
        // For a single account any missing or zero figure yields zero, which also avoids dividing
        // by zero.
        if (arRegBalClosed == null || arRegBalOpen == null || arRegBalClosed?.OrigDocAmt == 0 || arRegBalClosed?.OrigDocAmt is null || arRegBalOpen?.DocBal is null || arRegBalOpen?.DocBal == 0)
        {
          return decimal.Zero;
        }
        else
        {
          return ((decimal)arRegBalOpen?.DocBal / (decimal)arRegBalClosed?.OrigDocAmt) * (decimal)dSOPeriod;
        }
      } //end simple AR Reg calculations
      else
      {
        // With children, the open balances and sales of all accounts are summed before dividing,
        // so the result is a combined ratio and not an average of per-account DSOs.
        decimal openBalTotal = arRegBalOpen?.DocBal ?? decimal.Zero;
        decimal divAmt = arRegBalClosed?.OrigDocAmt ?? decimal.Zero;
        foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerFilter.CustomerID))
        {
          arRegBalOpen = _GetGroupedOpenARRegisterBalance(child.BAccountID, endDate);
          arRegBalClosed = _GetGroupedClosedARRegisterAmount(child.BAccountID, endDate, startDate);
          openBalTotal = openBalTotal + (arRegBalOpen?.DocBal == null ? 0m : arRegBalOpen.DocBal.Value);
          divAmt = divAmt + (arRegBalClosed?.OrigDocAmt == null ? 0m : arRegBalClosed.OrigDocAmt.Value);
        } //end foreach childrencustomer

        // Only zero total sales forces zero here; a zero open balance simply gives zero through
        // the division.
        return divAmt != 0m ? ((openBalTotal / divAmt) * (decimal)dSOPeriod ): decimal.Zero;
        
      }
    } 

    /// <summary>
    /// Sums the original amounts of released invoices and debit memos, open or closed, dated
    /// between minDate and maxDate inclusive; the arguments are passed maxDate first to match the
    /// order of the placeholders.
    /// </summary>
    private ARRegister _GetGroupedClosedARRegisterAmount(int? customerID, DateTime maxDate, DateTime minDate)
    {
      return SelectFrom<ARRegister>
                                .Where<ARRegister.customerID.IsEqual<P.AsInt>
                                  .And<ARRegister.released.IsEqual<True>>
                                  .And<ARRegister.docDate.IsLessEqual<P.AsDateTime>>
                                  .And<ARRegister.docDate.IsGreaterEqual<P.AsDateTime>>
                                  .And<Brackets<ARRegister.docType.IsEqual<ARDocType.invoice>.Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>
                                  .And<Brackets<ARRegister.status.IsEqual<ARDocStatus.closed>.Or<ARRegister.status.IsEqual<ARDocStatus.open>>>>>
                                .AggregateTo<Sum<ARRegister.origDocAmt>>
                                .View.Select(this, customerID, maxDate, minDate);
    }

    /// <summary>
    /// Sums the remaining balance of open released invoices and debit memos dated up to maxDate;
    /// the aggregate returns one ARRegister carrying only that sum.
    /// </summary>
    private ARRegister _GetGroupedOpenARRegisterBalance(int? customerID, DateTime maxDate)
    {
      return SelectFrom<ARRegister>
                                .Where<ARRegister.customerID.IsEqual<P.AsInt>
                                  .And<ARRegister.status.IsEqual<ARDocStatus.open>>
                                  .And<ARRegister.released.IsEqual<True>>
                                  .And<ARRegister.docDate.IsLessEqual<P.AsDateTime>>
                                  .And<Brackets<ARRegister.docType.IsEqual<ARDocType.invoice>.Or<ARRegister.docType.IsEqual<ARDocType.debitMemo>>>>>
                                .AggregateTo<Sum<ARRegister.docBal>>
                                .View.Select(this, customerID, maxDate);
    }

    /// <summary>
    /// Remaining credit equals the credit limit minus current, unreleased, open-order and shipped
    /// amounts, plus prepayments; for example, a limit of 10000 with 4000, 500, 1500 and 0 less
    /// 1000 of prepayments leaves 5000.
    /// </summary>
    private decimal _GetCustomerRemainingCredit(Customer customer)
    {
      decimal? remainingCredit = decimal.Zero;
      // Customers whose credit rule does not include the credit limit get zero.
      if (customer.CreditRule == CreditRuleTypes.CS_CREDIT_LIMIT || customer.CreditRule == CreditRuleTypes.CS_BOTH)
      {
        ARBalances actualBalance;
        actualBalance = CustomerMaint.GetCustomerBalances<PX.Objects.AR.Override.Customer.sharedCreditCustomerID>(this, customer.BAccountID);
        // A shared-credit child is measured against the shared-credit customer's balances, which
        // replace those fetched for the child itself.
        if (customer.SharedCreditChild == true)
          actualBalance = CustomerMaint.GetCustomerBalances<PX.Objects.AR.Override.Customer.sharedCreditCustomerID>(this, customer.SharedCreditCustomerID);

        decimal? creditLimit = customer.CreditLimit;
        decimal? creditExposure = (actualBalance.CurrentBal ?? 0m)
                                    + (actualBalance.UnreleasedBal ?? 0m)
                                    + (actualBalance.TotalOpenOrders ?? 0m)
                                    + (actualBalance.TotalShipped ?? 0m)
                                    - (actualBalance.TotalPrepayments ?? 0m);

        remainingCredit = creditLimit - creditExposure; //MAX CREDIT - CURRENT TOTAL CREDIT = REMAINING CREDIT
      }
      // A null result, such as from a customer without a credit limit, is shown as zero; going
      // over the limit produces a negative figure.
      return !remainingCredit.HasValue ? decimal.Zero: remainingCredit.Value;
    }
    #region Display Value Methods

    /// <summary>
    /// The captions pass through the localizer, so translations of these format strings apply to
    /// the column headers.
    /// </summary>
    private string _GetBucketDisplayValue(string agignValue)
    {
      return PXLocalizer.LocalizeFormat("> {0} Days", agignValue);
    }
    private string _GetDSOPeriodDisplayValue(string periodValue)
    {
      return PXLocalizer.LocalizeFormat("{0} Days", periodValue);
    }
    private string _GetAgignPctDisplayValue(string agignValue)
    {
      return PXLocalizer.LocalizeFormat("% over {0} Days", agignValue);
    }
    #endregion
    /// <summary>
    /// Shared by the email and fax actions; it follows the same insert, attach invoices, save and
    /// redirect order as the other activity creators.
    /// </summary>
    private void CreateEmailOrFaxActivity(TALNEMEXActivity activity)
    {
      var emailEntry = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
      emailEntry.CMActivities.Insert();
      emailEntry.CMActivities.Current.ClassID = activity.ClassID;
      emailEntry.CMActivities.Current.CustomerID = activity.CustomerID;
      emailEntry.CMActivities.Current.OwnerID = Accessinfo.UserID;
      emailEntry.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
      emailEntry.CMActivities.Current.MailTo = activity.MailTo;

      InsertCurrentSelectedInvoicesToActivity(emailEntry);

      emailEntry.Actions.PressSave();
      PXRedirectHelper.TryRedirect(emailEntry, PXRedirectHelper.WindowMode.NewWindow);
    }

    /// <summary>
    /// Picks the account whose collections contact is shown: the filter customer itself when it has
    /// children or no parent, otherwise its parent.
    /// </summary>
    private void SetPrimaryCollectionConctactInfo(int? filterCustomerID, TALNEMEXCustomerInfo myCustInfo)
    {
      var children = PXSelect<TALNEMEXCustomerCol, Where<Customer.parentBAccountID, Equal<Optional<TALNEMEXCustomerCol.bAccountID>>>>.Select(this, filterCustomerID);

      int? queryCustomerID = null;
      // The children are re-queried directly here rather than taken from Level, because this runs
      // while the summary row is built.
      if (children.Count > 0 || (children?.Count==0 && CurrentCustomer.Current?.ParentBAccountID == null))
        queryCustomerID = filterCustomerID;
      else if (CurrentCustomer.Current != null)
        queryCustomerID = CurrentCustomer.Current.ParentBAccountID;

      if (queryCustomerID != null)
      {
        // Only a contact flagged both as a collections contact and as the primary collections
        // contact qualifies; when several match, the first row returned is used.
        Contact primaryContact = SelectFrom<Contact>.
                                     Where<Contact.bAccountID.IsEqual<P.AsInt>
                                            .And<TALNEMEXContactExt.usrTALNEMEXCollectionsContact.IsEqual<True>>
                                            .And<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact.IsEqual<True>>>.View.Select(this, queryCustomerID);
        // ParentCustomerID is always the account queried, but the summary RowSelected handler
        // shows it only when the filter level is Child.
        myCustInfo.ParentCustomerID = queryCustomerID;

        myCustInfo.ContactName = primaryContact?.DisplayName;
        myCustInfo.Phone1 = primaryContact?.Phone1;

        myCustInfo.Phone1Type = GetPhoneType(myCustInfo.Phone1Type, primaryContact?.Phone1Type);

        myCustInfo.Phone2 = primaryContact?.Phone2;
        myCustInfo.Phone2Type = GetPhoneType(myCustInfo.Phone2Type, primaryContact?.Phone2Type);

        myCustInfo.Phone3 = primaryContact?.Phone3;
        myCustInfo.Phone3Type = GetPhoneType(myCustInfo.Phone3Type, primaryContact?.Phone3Type);

        myCustInfo.Fax = primaryContact?.Fax;
        myCustInfo.FaxType = GetPhoneType(myCustInfo.FaxType, primaryContact?.FaxType);

        myCustInfo.EMail = primaryContact?.EMail;
      }
    }

    /// <summary>
    /// Keeps the default type when the contact stores no type for that number.
    /// </summary>
    private string GetPhoneType(string currentPhoneType, string incomingPhoneType)
    {
      return !string.IsNullOrEmpty(incomingPhoneType) ? incomingPhoneType : currentPhoneType;
    }

    /// <summary>
    /// Locks or unlocks only the customer field; the filter RowSelected handler calls it according
    /// to the license.
    /// </summary>
    private void CrippleScreen(bool cripple,TALNEMEXCollMgrFilter row)
    {
      PXUIFieldAttribute.SetEnabled<TALNEMEXCollMgrFilter.customerID>(Filter.Cache, row, !cripple);
    }

    /// <summary>
    /// Seeds both totals with zero and then lets the per-account overload add the parent's and,
    /// when requested, each child's sales.
    /// </summary>
    private void GetLYYTDSales(bool includeChildren, int? customerID, out decimal LYSales, out decimal YTDSales)
    {
      LYSales = decimal.Zero;
      YTDSales = decimal.Zero;
      // Passing the out variables in as the starting values works because their current values are
      // copied into the parameters before the callee reassigns them.
      GetLYYTDSales(customerID, LYSales, YTDSales, out LYSales, out YTDSales);

      if (includeChildren)
      {
        foreach (TALNEMEXCustomerCol childrenCustomer in ChildrenCustomers.Select(customerID))
          GetLYYTDSales(childrenCustomer.BAccountID, LYSales, YTDSales, out LYSales, out YTDSales);
      }
    }

    private void GetLYYTDSales(int? CustomerID, decimal cuurentLYSales, decimal currentYTDSales, out decimal LYSales, out decimal YTDSales)
    {
      LYSales = cuurentLYSales;
      YTDSales = currentYTDSales;

      // Joins each account's period-history base row to the ARHistory row of its last activity
      // period, for the given customer.
      foreach (PXResult<BaseARHistoryByPeriod, ARHistory> result in PXSelectJoin<
                                              BaseARHistoryByPeriod
                                                , InnerJoin<ARHistory
                                                        , On<BaseARHistoryByPeriod.accountID, Equal<ARHistory.accountID>
                                                            , And<BaseARHistoryByPeriod.customerID, Equal<ARHistory.customerID>
                                                                , And<BaseARHistoryByPeriod.lastActivityPeriod, Equal<ARHistory.finPeriodID>
                                                                    , And<BaseARHistoryByPeriod.subID, Equal<ARHistory.subID>
                                                                        , And<BaseARHistoryByPeriod.branchID, Equal<ARHistory.branchID>>
                                                                          >>>>>
                                                , Where<ARHistory.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>>>.Select(this, CustomerID))
      {
        ARHistory rowHist = result;
        var rowARHistBalPer = (BaseARHistoryByPeriod)result;
        // A row counts toward last year's or this year's sales by the year at the start of its
        // financial period, compared with the calendar year of today's system date.
        if (IsPeriodWithinRange(rowHist.FinPeriodID, DateTime.Today.AddYears(-1).Year))
        {
          // Only rows whose period equals their last activity period add their period-to-date
          // sales.
          if (rowARHistBalPer.FinPeriodID == rowARHistBalPer.LastActivityPeriod)
            LYSales += (decimal)rowHist.FinPtdSales;
        }
        if (IsPeriodWithinRange(rowHist.FinPeriodID, DateTime.Today.Year))
        {
          if (rowARHistBalPer.FinPeriodID == rowARHistBalPer.LastActivityPeriod)
            YTDSales += (decimal)rowHist.FinPtdSales;
        }
      }
    }

    /// <summary>
    /// Adds each child's summed current balance to the parent's; without children the parent's
    /// value is returned unchanged, and it may be null.
    /// </summary>
    private decimal? GetBalance(decimal? currentBal, int? customerID, bool includeChildren)
    {
      if (!includeChildren)
        return currentBal;

      var result = currentBal;
      foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
      {
        var balances = (ARBalances)PXSelectGroupBy<ARBalances, 
                        Where<ARBalances.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>>, 
                        Aggregate<Sum<ARBalances.currentBal,
                        GroupBy<ARBalances.customerID>>>>.Select(this, child.BAccountID);
        // A null running total or a child without balances counts as zero.
        result = (result ?? 0) + (balances?.CurrentBal ?? 0);
      }
      return result;
    }

    /// <summary>
    /// Classifies the filter customer: Parent when it has child accounts, Child when it has none
    /// but has a parent, and None otherwise.
    /// </summary>
    private void SetCustomerLevel(TALNEMEXCollMgrFilter filterRow)
    {
      if (filterRow.CustomerID != null)
      {
        // Depends on CurrentCustomer.Current already holding this customer, which
        // CustomerID_FieldUpdated sets before calling this method.
        PXResultset<TALNEMEXCustomerCol> children = ChildrenCustomers.Select(filterRow.CustomerID);

        if (children.Count > 0)
          filterRow.Level = TALNEMEXCustLevel.Parent;
        else if (children.Count == 0 && CurrentCustomer?.Current?.ParentBAccountID != null)
          filterRow.Level = TALNEMEXCustLevel.Child;
        else if (children.Count == 0 && CurrentCustomer?.Current?.ParentBAccountID == null)
          filterRow.Level = TALNEMEXCustLevel.None;
      }
    }

    /// <summary>
    /// Sums the open balance of released documents whose due date lies after maxDate and no later
    /// than minDate; a null maxDate drops the lower limit.
    /// </summary>
    private decimal? getDocBalInRange(DateTime? minDate, DateTime? maxDate, int? customerID, bool getChildren)
    {
      ARRegister arRegister;
      if (maxDate != null)
      {
        arRegister = PXSelectGroupBy<ARRegister,
                  Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>,
                    And<ARRegister.status, Equal<ARDocStatus.open>,
                    And<ARRegister.released, Equal<True>,
                    And<ARRegister.dueDate, Greater<Required<ARRegister.dueDate>>,
                    And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>>>>>>,
                  Aggregate<Sum<ARRegister.docBal, GroupBy<ARRegister.customerID>>>
                  >.Select(this, customerID, maxDate, minDate);

        if (getChildren == false)
          return arRegister?.DocBal;
        else
        {
          decimal? result = arRegister?.DocBal ?? decimal.Zero;
          foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
          {
            arRegister = PXSelectGroupBy<ARRegister,
                  Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>,
                    And<ARRegister.status, Equal<ARDocStatus.open>,
                    And<ARRegister.released, Equal<True>,
                    And<ARRegister.dueDate, Greater<Required<ARRegister.dueDate>>,
                    And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>>>>>>,
                  Aggregate<Sum<ARRegister.docBal, GroupBy<ARRegister.customerID>>>
                  >.Select(this, child.BAccountID, maxDate, minDate);
            result = (result ?? 0) + (arRegister?.DocBal ?? 0);
          }
          return result;
        }
      }
      else
      {
        arRegister = PXSelectGroupBy<ARRegister,
                  Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>,
                    And<ARRegister.status, Equal<ARDocStatus.open>,
                    And<ARRegister.released, Equal<True>,
                    And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>>>>>,
                  Aggregate<Sum<ARRegister.docBal, GroupBy<ARRegister.customerID>>>
                  >.Select(this, customerID, minDate);

        if (getChildren == false)
          return arRegister?.DocBal;
        else
        {
          decimal? result = arRegister?.DocBal ?? decimal.Zero;
          foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
          {
            arRegister = PXSelectGroupBy<ARRegister,
                  Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>,
                    And<ARRegister.status, Equal<ARDocStatus.open>,
                    And<ARRegister.released, Equal<True>,
                    And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>>>>>,
                  Aggregate<Sum<ARRegister.docBal, GroupBy<ARRegister.customerID>>>
                  >.Select(this, child.BAccountID, minDate);
            result = (result ?? 0) + (arRegister?.DocBal ?? 0);
          }          
          return result;
        }
      }
    }
    /// <summary>
    /// Builds the activities command without its customer filter: for one invoice it joins the
    /// document links and needs the ref number as its first parameter; otherwise it matches every
    /// activity.
    /// </summary>
    private BqlCommand GetActivitiesBqlCommand(bool getAllActivities)
    {
      if (!getAllActivities)
        return new Select2<TALNEMEXActivityInquiry, 
                           InnerJoin<TALNEMEXActivityDocs, 
                                     On<TALNEMEXActivity.noteID, Equal<TALNEMEXActivityDocs.activityNoteID>>>, 
                           Where<TALNEMEXActivityDocs.activityNoteID, Equal<TALNEMEXActivityDocs.activityNoteID>, 
                                 And<TALNEMEXActivityDocs.refNbr, Equal<Required<TALNEMEXActivityDocs.refNbr>>>>>();
      return new Select<TALNEMEXActivityInquiry, 
                        Where<True, Equal<True>>>();
    }

    /// <summary>
    /// Supplies the activities grid: all activities of the customer and, optionally, its children,
    /// or only those linked to the invoice selected in Docs when AllActivities is off.
    /// </summary>
    protected virtual IEnumerable cMCustActivities()
    {
      var filter = Filter.Current;
      var results = new List<object>();
      bool includeChildren = filter.IncludeChildren ?? false;
      if ((License.Current.IsLicensed ?? false) && filter != null)
      {
        // Only an invoice selected in Docs narrows the list; a selected payment gives no ref
        // number.
        var docRefnbrFilter = Docs.Current?.DocType == ARDocType.Invoice ? Docs.Current?.RefNbr : null;
        // When the list should follow an invoice but none is selected, the grid is empty.
        if (!(filter.AllActivities ?? false) && docRefnbrFilter == null) return results;

        var paramArgs = new List<object>();
        var cmd = GetActivitiesBqlCommand(filter.AllActivities ?? false);
        // The ref number has to be the first value because the linked-document command places its
        // Required placeholder before the IN clause.
        if (!(filter.AllActivities ?? false)) paramArgs.Add(docRefnbrFilter);
        paramArgs.Add(filter.CustomerID);
        if (includeChildren)
        {
          var selectedChildren = ChildrenCustomers.Select(filter.CustomerID);
          if (selectedChildren != null && selectedChildren.Count > 0)
          {
            foreach (TALNEMEXCustomerCol childCustomer in selectedChildren)
              paramArgs.Add(childCustomer.BAccountID);
          }
        }
        // Only customer IDs fill the IN clause, so the ref-number slot is subtracted: an invoice
        // with a parent and two children gives four values and three IN placeholders.
        int parameterCount = (filter.AllActivities??false ) ? paramArgs.Count : paramArgs.Count-1;

        cmd = cmd.WhereAnd(InHelper<TALNEMEXActivity.customerID>.Create(parameterCount));
        var pxView = new PXView(this, true, cmd);


        int totalrow = 0;
        int startrow = PXView.StartRow;
        var result = pxView.Select(PXView.Currents, paramArgs.ToArray(), PXView.Searches,
                                      PXView.SortColumns, PXView.Descendings, PXView.Filters,
                                      ref startrow, PXView.MaximumRows, ref totalrow);
        PXView.StartRow = 0;

        if (!(filter.AllActivities ?? false))
        {
          // With the join, each result row is a pair, and only the activity part is taken.
          foreach (PXResult<TALNEMEXActivityInquiry, TALNEMEXActivityDocs> r in result)
          {
            results.Add(AddToList((TALNEMEXActivityInquiry)r));
          }
        }
        else
        {
          foreach (TALNEMEXActivityInquiry row in result)
            results.Add(AddToList(row));
        }
      }
      return results;
    }

    /// <summary>
    /// Compares the first four characters of the financial period with the given year, so the
    /// period string has to begin with a four-digit year.
    /// </summary>
    private bool IsPeriodWithinRange(string Period, int year)
    {
      return Convert.ToInt16(Period.Substring(0, 4)) == year;
    }

    #region Past Due days info
    /// <summary>
    /// Reports the largest past-due day count among the parent and, when requested, its children.
    /// </summary>
    private int GetPastDueDays(int? customerID, bool? includeChildren)
    {
      var result = CalculatePastDueDays(customerID);
      if (includeChildren == false)
        return result;
      foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
      {
        var childrenPastDueDays = CalculatePastDueDays(child.BAccountID);
        result = childrenPastDueDays > result ? childrenPastDueDays : result;
      }
      return result;
    }
    /// <summary>
    /// Counts days from the earliest due date among open invoices with a positive amount to today's
    /// system date; an invoice due in the future gives a negative number, and none gives zero.
    /// </summary>
    private int CalculatePastDueDays(int? customerID)
    {
      var result = 0;
      ARRegister earliestDue = PXSelect<ARRegister, Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, And<ARRegister.docType, Equal<ARDocType.invoice>, And<ARRegister.status, Equal<ARDocStatus.open>, And<ARRegister.dueDate, IsNotNull, And<ARRegister.origDocAmt, Greater<decimal0>>>>>>, OrderBy<Asc<ARRegister.dueDate>>>.Select(this, customerID);
      if (earliestDue != null)
      {
        result = (int)(DateTime.Today - (DateTime)earliestDue.DueDate).TotalDays;
      }
      return result;
    }
    #endregion Past Due days info
    #region Past Due Balance
    /// <summary>
    /// Adds each child's past-due balance to the parent's when children are included.
    /// </summary>
    private decimal? GetPastDueBalance(int? customerID, bool? includeChildren)
    {
      var result = CalculatePastDueBalance(customerID);
      if (includeChildren == false)
        return result;
      foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
      {
        result = result + CalculatePastDueBalance(child.BAccountID);
      }
      return result;
    }
    private decimal? CalculatePastDueBalance(int? customerID)
    {
      decimal? result = decimal.Zero;
      // This sums the remaining balances of open invoices due on or before today.
      ARRegister past = PXSelectGroupBy<ARRegister, 
                                  Where<ARRegister.customerID, Equal<Required<TALNEMEXCollMgrFilter.customerID>>, 
                                        And<ARRegister.docType, Equal<ARDocType.invoice>, 
                                            And<ARRegister.status, Equal<ARDocStatus.open>, 
                                                And<ARRegister.dueDate, IsNotNull, 
                                                    And<ARRegister.dueDate, LessEqual<Required<ARRegister.dueDate>>, 
                                                        And<ARRegister.origDocAmt, Greater<decimal0>>>>>>>, 
                                    Aggregate<GroupBy<ARRegister.customerID, Sum<ARRegister.docBal>>>>
                                    .Select(this, customerID, DateTime.Today);
      if (past != null)
      {
        result = past.DocBal;
      }
      return result;
    }
    #endregion Past due amount info

    #region Activity Events
    /// <summary>
    /// Reloads the activity joined to its owner's user, employee and supervisor account, and lets
    /// the shared helper build the display row; the input row is returned when the helper's first
    /// item is null.
    /// </summary>
    public TALNEMEXActivityInquiry AddToList(TALNEMEXActivityInquiry myactivity)
    {
      if (myactivity != null)
      {
        var result = PXSelectJoin<TALNEMEXActivityInquiry,
                                  LeftJoin<Users, On<Users.pKID, Equal<TALNEMEXActivity.ownerID>>,
                                                  LeftJoin<PX.Objects.CR.Standalone.EPEmployee, On<PX.Objects.CR.Standalone.EPEmployee.userID, Equal<Users.pKID>>,
                                                                        LeftJoin<BAccountR, On<BAccountR.bAccountID, Equal<PX.Objects.CR.Standalone.EPEmployee.supervisorID>>>>>,
                                  Where<TALNEMEXActivity.noteID, Equal<Required<TALNEMEXActivity.noteID>>>>
                                  .Select(this, myactivity.NoteID);
        return TALNEMEXCommon.GetCustomActivitiyList(result, this)[0] ?? myactivity; //only 1 row expected

      }
      return myactivity;
    }
    #endregion Activity Events
    #endregion Virtual Views
    #region Events

    #region TALNEMEXCollectors
    #region UserID
    /// <summary>
    /// Replaces the UserID attributes of the collectors grid in this graph only, so the key is
    /// picked from users with names and email shown and the username displayed instead of the GUID.
    /// </summary>
    [PXDBGuid(false, IsKey = true)]
    [PXSelector(typeof(Search<Users.pKID>),
                typeof(Users.firstName),
                typeof(Users.lastName),
                typeof(Users.email),
                SubstituteKey = typeof(Users.username))]
    [PXUIField(DisplayName = "Collector ID")]
    public virtual void TALNEMEXCollectors_UserID_CacheAttached(PXCache cache)
    {
    }
    #endregion
    #endregion
    #region ARRegister
    #region OrigDocAmt

    /// <summary>
    /// Merge keeps the field's existing attributes and changes only the caption in this graph; the
    /// three handlers below do the same for their fields.
    /// </summary>
    [PXMergeAttributes(Method = MergeMethod.Merge)]
    [PXUIField(DisplayName = "Amount")]
    protected virtual void ARRegister_OrigDocAmt_CacheAttached(PXCache sender)
    {
    }
    #endregion

    #region CuryOrigDocAmt
    [PXUIField(DisplayName = "Currency Amt")]
    [PXMergeAttributes(Method = MergeMethod.Merge)]
    protected virtual void ARRegister_CuryOrigDocAmt_CacheAttached(PXCache sender)
    {
    }
    #endregion

    #region DocBal    

    [PXUIField(DisplayName = "Doc Balance")]
    [PXMergeAttributes(Method = MergeMethod.Merge)]
    protected virtual void ARRegister_DocBal_CacheAttached(PXCache sender)
    {
    }
    #endregion

    #region CuryDocBal
    [PXUIField(DisplayName = "Doc Currency Balance", Enabled = false)]
    [PXMergeAttributes(Method = MergeMethod.Merge)]
    protected virtual void ARRegister_CuryDocBal_CacheAttached(PXCache sender)
    {
    }
    #endregion
    #endregion

    #region TALNEMEXLicense
    /// <summary>
    /// Checks the license once, when the license filter row is first inserted; a value already
    /// present is not checked again.
    /// </summary>
    public virtual void TALNEMEXLicense_RowInserting(PXCache sender, PXRowInsertingEventArgs e)
    {
      TALNEMEXLicense row = (TALNEMEXLicense)e.Row;
      if (row == null) return;
      if (row.IsLicensed == null)
      {
        // The licensing helper checks the given module code for this graph; its boolean result
        // gates the screen's delegates and the filter.
        row.IsLicensed = AlvinixLicensing.CWLicensingMaint.CheckLicense(this, "COLLMGT");
      }
    }
    #endregion
    #region TALNEMEXCollMgrFilter
    public virtual void TALNEMEXCollMgrFilter_ContactID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
    {
      if (e.Row == null) return;
      var filterRow = (TALNEMEXCollMgrFilter)e.Row;
      var selectedContact = (Contact)PXSelect<Contact, Where<Contact.contactID, Equal<Current<TALNEMEXCollMgrFilter.contactID>>>>.Select(this);

      if (selectedContact != null)
      {
        // SetValueExt raises CustomerID_FieldUpdated, which sets the current customer, status and
        // level and clears the contact, so the chosen contact is put back after it.
        sender.SetValueExt<TALNEMEXCollMgrFilter.customerID>(filterRow, selectedContact.BAccountID);
        filterRow.ContactID = selectedContact.ContactID;
      }
    }
    /// <summary>
    /// Resets the dependent filter state whenever the customer changes: clears the contact, reloads
    /// the customer and its children, copies the status and recomputes the level.
    /// </summary>
    public virtual void TALNEMEXCollMgrFilter_CustomerID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
    {
      if (e.Row == null) return;
      var filterRow = (TALNEMEXCollMgrFilter)e.Row;
      filterRow.ContactID = null;

      // CurrentCustomer must be set before SetCustomerLevel, which reads its parent account to
      // tell Child from None.
      CurrentCustomer.Current = CurrentCustomer.Select(filterRow.CustomerID);
      ChildrenCustomers.Current = ChildrenCustomers.Select(filterRow.CustomerID);
      filterRow.Status = CurrentCustomer.Current?.Status;
      SetCustomerLevel(filterRow);
    }
    /// <summary>
    /// Registers the customer's popup note on the customer field, so the note pops up when that
    /// customer is shown.
    /// </summary>
    public virtual void TALNEMEXCollMgrFilter_CustomerID_FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
    {
      TALNEMEXCollMgrFilter row = (TALNEMEXCollMgrFilter)e.Row;
      if (row == null) return;
      Customer customer = PXSelect<
          Customer,
          Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>
          .Select(this, row.CustomerID);

      var result = PXNoteAttribute.GetPopupNote(this.custDummy.Cache, customer);
      if (result != null)
      {
        PopupNoteManager.RegisterText(sender, e.Row, nameof(TALNEMEXCollMgrFilter.CustomerID), result);
      }
    }
    /// <summary>
    /// Applies the license state to the filter on each refresh and shows IncludeChildren only for
    /// customers that have child accounts.
    /// </summary>
    public virtual void TALNEMEXCollMgrFilter_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
    {
      var filterRow = (TALNEMEXCollMgrFilter)e.Row;

      if (filterRow == null)
        return;

      if (License.Current.IsLicensed == true)
      {
        CrippleScreen(false, Filter.Current);
        // Raising a null exception clears any error left on the customer field from an earlier
        // unlicensed state.
        this.Filter.Cache.RaiseExceptionHandling<TALNEMEXCollMgrFilter.customerID>(Filter.Current, String.Empty,
                        null);
      }
      else
      {
        this.Filter.Cache.RaiseExceptionHandling<TALNEMEXCollMgrFilter.customerID>(Filter.Current, String.Empty,
                        new PXSetPropertyException("No valid Collections Management license key was found, please correct.", PXErrorLevel.RowError));
        CrippleScreen(true, Filter.Current);
      }

      PXUIFieldAttribute.SetVisible<TALNEMEXCollMgrFilter.includeChildren>(sender, filterRow, filterRow.Level == TALNEMEXCustLevel.Parent);
      AddEmailActivity.SetEnabled(true);


    }
    #endregion
    #region TALNEMEXCustomer
    /// <summary>
    /// Shows the parent customer field in the summary only when the filter customer is a child
    /// account.
    /// </summary>
    public virtual void TALNEMEXCustomerInfo_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
    {
      var row = (TALNEMEXCustomerInfo)e.Row;
      if (row == null)
        return;
      if (Filter?.Current != null)
      {
        PXUIFieldAttribute.SetVisible<TALNEMEXCustomerInfo.parentCustomerID>(sender, row, ((Filter.Current.Level == TALNEMEXCustLevel.Child)));
      }
    }
    #endregion

    #region ARRegister Events
    /// <summary>
    /// Makes the selection checkbox editable only on invoices, which are the only documents that
    /// InsertCurrentSelectedInvoicesToActivity attaches.
    /// </summary>
    protected virtual void _(Events.RowSelected<ARRegister> args)
    {
      if (args.Row is null)
        return;
        PXUIFieldAttribute.SetEnabled<ARRegister.selected>(args.Cache, args.Row, args.Row.DocType == ARDocType.Invoice);

      PXUIFieldAttribute.SetEnabled<ARRegister.customerID>(args.Cache, args.Row, false);
      PXUIFieldAttribute.SetEnabled<ARRegister.docDesc>(args.Cache, args.Row, false);
      PXUIFieldAttribute.SetEnabled<ARRegister.origDocAmt>(args.Cache, args.Row, false);
      PXUIFieldAttribute.SetEnabled<ARRegister.curyID>(args.Cache, args.Row, false);
      PXUIFieldAttribute.SetEnabled<ARRegister.dueDate>(args.Cache, args.Row, false);
    }
    #endregion
    #endregion Events
    #region Helper Methods

    /// <summary>
    /// Links every ticked invoice to the activity being created; ticking a row changes it, which
    /// places it among the cache's updated rows read here.
    /// </summary>
    private void InsertCurrentSelectedInvoicesToActivity(TALNEMEXActivityEntry activityEntryGraph)
    {
      foreach (ARRegister inv in Docs.Cache.Updated)
      {
        if (inv.Selected == true && inv.DocType == ARDocType.Invoice)
        {
          var relatedDoc = new TALNEMEXActivityDocs()
          {
            DocType = inv.DocType,
            RefNbr = inv.RefNbr
          };
          activityEntryGraph.RelatedDocsInvc.Insert(relatedDoc);
        }

      }
      // Clearing the cache drops the ticks, so the next activity starts with no invoices selected.
      Docs.Cache.Clear();
    }

    /// <summary>
    /// Builds the list of the parent plus, when requested, its children and averages days to pay
    /// across all of them together.
    /// </summary>
    private int? GetAverageDaysToPay(int? customerID, bool includeChildren)
    {
      var customers = new List<int?> { customerID };
      if (includeChildren)
      {
        foreach (TALNEMEXCustomerCol child in ChildrenCustomers.Select(customerID))
          customers.Add(child.BAccountID);
      }
      return GetCustomersADP(customers);

    }

    /// <summary>
    /// Averages the days from document date to closed date over closed invoices; days of 20, 30 and
    /// 41 give 91 divided by 3, truncated to 30.
    /// </summary>
    private int? GetCustomersADP(List<int?> customerList)
    {
      int? finalResult = null;

      double sum = 0;

      var results = SelectFrom<ARInvoice>
                              .Where<ARInvoice.status.IsEqual<ARDocStatus.closed>
                                       .And<ARInvoice.closedDate.IsNotNull>
                                       .And<ARInvoice.docType.IsEqual<ARDocType.invoice>>.And<ARInvoice.customerID.IsIn<P.AsInt>>>
                              .View.Select(this, customerList?.ToArray());

      foreach (ARInvoice result in results)
      {
        sum = sum + ((result.ClosedDate - result.DocDate)?.TotalDays ?? 0);
      }

      // When the summed days are zero, including when no invoice qualifies, the result stays null;
      // the sum is divided by the number of rows returned.
      if (sum > 0) finalResult = (int)(sum / results.Count());

      return finalResult;
    }
    #endregion Helper Methods
  }
}
