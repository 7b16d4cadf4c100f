/*
 * Lists collections activities for an inquiry screen and launches the screens that create, edit or
 * complete them. The cMActivities delegate checks a license once per graph instance. Unlicensed,
 * it returns a single message row. Licensed, it runs a paged, joined query and passes the rows to
 * a shared list builder. The New actions open an activity entry graph preset with the chosen
 * class, the current user as owner and today's business date. The other actions read
 * CMActivities.Current and redirect to the activity, collections, customer or collector screens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CR;

namespace Alvinix.CM
{
    public class TALNEMEXActivityListInq : PXGraph<TALNEMEXActivityListInq>
    {
        /// <summary>
        /// Holds the cached license result: null means not yet checked, so CheckLicense runs on the
        /// first select only and later refreshes reuse the answer.
        /// </summary>
        bool? IsLicensed = null;

        [PXFilterable]
        public PXSelectReadonly3<TALNEMEXActivityInquiry, OrderBy<Desc<TALNEMEXActivity.startDate>>> CMActivities;
        /// <summary>
        /// Lists the document rows whose activityNoteID matches the note ID of the activity
        /// currently selected in the grid.
        /// </summary>
        public PXSelectReadonly<TALNEMEXActivityDocs,
            Where<TALNEMEXActivityDocs.activityNoteID, Equal<Current<TALNEMEXActivity.noteID>>>> ActivityDocs;

        public PXCancel<TALNEMEXActivityInquiry> Cancel;

        public PXAction<TALNEMEXActivityInquiry> EditActivity;

        /// <summary>
        /// Acts as a drop-down folder; the constructor fills it with the five New actions.
        /// </summary>
        public PXAction<TALNEMEXActivityInquiry> newActivitiesFolder;
        public PXAction<TALNEMEXActivityInquiry> NewTask;
        public PXAction<TALNEMEXActivityInquiry> NewPhone;
        public PXAction<TALNEMEXActivityInquiry> NewEmailActivity;
        public PXAction<TALNEMEXActivityInquiry> NewFaxActivity;
        public PXAction<TALNEMEXActivityInquiry> NewActivity;
        public PXAction<TALNEMEXActivityInquiry> CompleteActivity;
        public PXAction<TALNEMEXActivityInquiry> OpenCollections;

        public PXAction<TALNEMEXActivityInquiry> OpenCustomer;
        public PXAction<TALNEMEXActivityInquiry> OpenCollector;

        /// <summary>
        /// Serves as the data delegate for CMActivities, so it replaces the view's default select
        /// and does the paging itself.
        /// </summary>
        protected virtual IEnumerable cMActivities()
        {
            if (IsLicensed == null)
                IsLicensed = AlvinixLicensing.CWLicensingMaint.CheckLicense(this, "COLLMGT");

            // Only an explicit true passes. A false or null result yields one unsaved row whose
            // Subject carries the message, so the grid shows the problem in place of data.
            if (IsLicensed != true)
                return new List<TALNEMEXActivityInquiry>() { new TALNEMEXActivityInquiry() { Subject = "No valid Collections Management license key was found, please correct." }};

            // The left joins go from the activity owner to their user record, then to that user's
            // employee record, then to the business account of the employee's supervisor. An owner
            // with no employee or supervisor still keeps the activity row.
            PXView v = new PXView(this, true, new Select2<TALNEMEXActivityInquiry,
                LeftJoin<PX.SM.Users, On<PX.SM.Users.pKID, Equal<TALNEMEXActivity.ownerID>>,
                LeftJoin<PX.Objects.CR.Standalone.EPEmployee, On<PX.Objects.CR.Standalone.EPEmployee.userID, Equal<PX.SM.Users.pKID>>,
                LeftJoin<BAccountR, On<BAccountR.bAccountID, Equal<PX.Objects.CR.Standalone.EPEmployee.supervisorID>>>>>,
                Where<TALNEMEXActivity.noteID, IsNotNull>,
                OrderBy<Desc<TALNEMEXActivity.startDate>>>());

            int totalRows = 0;
            // PXView.StartRow is passed in by reference as the start-row argument, and the local
            // totalRows takes the total-row slot.
            int startRow = PXView.StartRow;
            // Hands the grid's current sorts, filters, searches and page size to the view, so only
            // the requested page is read and totalRows gets the full count.
            List<object> list =  v.Select(PXView.Currents, PXView.Parameters, PXView.Searches, PXView.SortColumns, PXView.Descendings, PXView.Filters, ref startRow, PXView.MaximumRows, ref totalRows);
            // Resetting StartRow to 0 tells the framework the rows are already paged, so it does
            // not skip startRow rows a second time from the returned list.
            PXView.StartRow = 0;

            // The raw joined rows go to the shared builder, whose result becomes what the grid
            // displays.
            return Collections.Common.TALNEMEXCommon.GetCustomActivitiyList(list, this);
        }

        public TALNEMEXActivityListInq()
        {
            // Relabels the cache fields for this screen and sets grid column visibility, hiding
            // categoryID and showing the rest.
            PXUIFieldAttribute.SetDisplayName<TALNEMEXActivity.noteID>(CMActivities.Cache, "Note ID");
            PXUIFieldAttribute.SetDisplayName<TALNEMEXActivity.dueDate>(CMActivities.Cache, "Due Date");

            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.noteID>(CMActivities.Cache, null, true);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.subject>(CMActivities.Cache, null, true);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.startDate>(CMActivities.Cache, null, true);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.dueDate>(CMActivities.Cache, null, true);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.categoryID>(CMActivities.Cache, null, false);

            // MenuAutoOpen makes a click on the folder open its menu. The items appear in the
            // order added: Note, Phone, Task, Email, Fax.
            newActivitiesFolder.MenuAutoOpen = true;
            newActivitiesFolder.AddMenuAction(NewActivity);
            newActivitiesFolder.AddMenuAction(NewPhone);
            newActivitiesFolder.AddMenuAction(NewTask);
            newActivitiesFolder.AddMenuAction(NewEmailActivity);
            newActivitiesFolder.AddMenuAction(NewFaxActivity);
        }

        #region Actions

        [PXUIField(DisplayName = "",
            Visible = true)]
        [PXEditDetailButton(OnClosingPopup = PXSpecialButtonType.RefreshNoSave, Tooltip = "Edit Activity")]
        public virtual void editActivity()
        {
            // Does nothing when no grid row is selected.
            TALNEMEXActivityInquiry activity = CMActivities.Current;
            if (activity == null)
                return;

            TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            // Placing the selected row as Current makes the entry screen open on that activity.
            // RefreshNoSave on the button reloads this grid when the popup closes.
            graph.CMActivities.Current = activity;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        [PXUIField(DisplayName = "New Activity", MapEnableRights = PXCacheRights.Insert)]
        [PXButton(SpecialType = PXSpecialButtonType.EntityActionsFolder)]
        protected virtual IEnumerable NewActivitiesFolder(PXAdapter adapter)
        {
            return adapter.Get();
        }

        [PXUIField(DisplayName = "New Task")]
        [PXButton(Tooltip = "New Task", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual IEnumerable newTask(PXAdapter adapter)
        {
            TALNEMEXActivityEntry inqGraph = CreateInstance<TALNEMEXActivityEntry>();
            // Insert adds a new row and makes it Current, so the following lines fill in that row.
            // This action does not save it, so the record exists only in the opened window until
            // it is saved there.
            inqGraph.CMActivities.Insert();
            inqGraph.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsTask;
            inqGraph.CMActivities.Current.OwnerID = Accessinfo.UserID;
            inqGraph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
            PXRedirectHelper.TryRedirect(inqGraph, PXRedirectHelper.WindowMode.NewWindow);

            return adapter.Get();
        }

        [PXUIField(DisplayName = "New Phone")]
        [PXButton(Tooltip = "New Phone", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual IEnumerable newPhone(PXAdapter adapter)
        {
            TALNEMEXActivityEntry inqGraph = CreateInstance<TALNEMEXActivityEntry>();
            inqGraph.CMActivities.Insert();
            inqGraph.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsPhone;
            inqGraph.CMActivities.Current.OwnerID = Accessinfo.UserID;
            inqGraph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
            PXRedirectHelper.TryRedirect(inqGraph, PXRedirectHelper.WindowMode.NewWindow);

            return adapter.Get();
        }

        [PXUIField(DisplayName = "New Email")]
        [PXButton(Tooltip = "New Email", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual IEnumerable newEmailActivity(PXAdapter adapter)
        {
            CreateNewEmailOrFaxActivity(TALNEMEXActivityClass.CollectionsEmail);
            return adapter.Get();
        }

        [PXUIField(DisplayName = "New Fax")]
        [PXButton(Tooltip = "New Fax", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual IEnumerable newFaxActivity(PXAdapter adapter)
        {
            CreateNewEmailOrFaxActivity(TALNEMEXActivityClass.CollectionsFax);
            return adapter.Get();
        }

        [PXUIField(DisplayName = "New Note")]
        [PXButton(Tooltip = "New Activity", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual IEnumerable newActivity(PXAdapter adapter)
        {
            TALNEMEXActivityEntry inqGraph = CreateInstance<TALNEMEXActivityEntry>();
            inqGraph.CMActivities.Insert();
            inqGraph.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsActivity;
            inqGraph.CMActivities.Current.OwnerID = Accessinfo.UserID;
            inqGraph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
            // Differs from the Task and Phone actions in setting DueDate as well, to the same
            // business date as StartDate.
            inqGraph.CMActivities.Current.DueDate = Accessinfo.BusinessDate;
            PXRedirectHelper.TryRedirect(inqGraph, PXRedirectHelper.WindowMode.NewWindow);
            return adapter.Get();
        }

        [PXUIField(DisplayName = "Complete Activity")]
        [PXButton(Tooltip = "Complete Activity", OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        protected virtual IEnumerable completeActivity(PXAdapter adapter)
        {
            TALNEMEXActivityInquiry row = CMActivities.Current;
            if (row == null) return adapter.Get();

            TALNEMEXActivityEntry inqGraph = CreateInstance<TALNEMEXActivityEntry>();
            // Finds the activity again by noteID inside a fresh entry graph. The inquiry row
            // itself is not passed, so Complete works on the record as it is stored.
            inqGraph.CMActivities.Current = inqGraph.CMActivities.Search<TALNEMEXActivity.noteID>(row.NoteID);
            inqGraph.Complete.PressButton();

            // Refresh, reselect and cancel clear this graph's cached rows, so the grid reloads and
            // shows the activity's new status.
            CMActivities.View.RequestRefresh();
            CMActivities.Select();
            Actions.PressCancel();
            return adapter.Get();
        }

        [PXUIField(DisplayName = "Open Collections")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual void openCollections()
        {
            TALNEMEXActivityInquiry row = CMActivities.Current;
            if (row == null)
                return;

            // The customer is looked up only to confirm that the row's CustomerID names an
            // existing customer. Rows without one leave the action doing nothing.
            Customer customer = SelectFrom<Customer>
                                .Where<Customer.bAccountID.IsEqual<@P.AsInt>>
                                .View.Select(this, row.CustomerID);

            if (customer == null)
                return;

            TALNEMEXCollectionMangerInq graph = PXGraph.CreateInstance<TALNEMEXCollectionMangerInq>();
            // Sets the filter's customer first so that the CurrentCustomer select, which runs
            // next, resolves to that customer.
            graph.Filter.Current.CustomerID = row.CustomerID;
            graph.CurrentCustomer.Current = graph.CurrentCustomer.Select();
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        [PXUIField(DisplayName = "Open Customer", Visible = false)]
        [PXButton(OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual void openCustomer()
        {
            TALNEMEXActivityInquiry row = CMActivities.Current;
            if (row == null)
                return;

            Customer customer = SelectFrom<Customer>
                                .Where<Customer.bAccountID.IsEqual<@P.AsInt>>
                                .View.Select(this, row.CustomerID);

            if (customer == null)
                return;

            CustomerMaint graph = PXGraph.CreateInstance<CustomerMaint>();
            // Unlike Open Collections, this passes the fetched customer record itself as Current
            // on the customer screen.
            graph.CurrentCustomer.Current = customer;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        [PXUIField(DisplayName = "Open Collector", Visible = false)]
        [PXButton(OnClosingPopup = PXSpecialButtonType.RefreshNoSave)]
        public virtual void openCollector()
        {
            TALNEMEXActivityInquiry row = CMActivities.Current;
            if (row == null)
                return;

            // Collectors are matched by user ID against the row's CollectorID GUID, not by a
            // collector key.
            TALNEMEXCollectors collector = SelectFrom<TALNEMEXCollectors>
                                .Where<TALNEMEXCollectors.userID.IsEqual<@P.AsGuid>>
                                .View.Select(this, row.CollectorID);

            if (collector == null)
                return;

            TALNEMEXCollectorMaint graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
            graph.Collectors.Current = collector;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Unlike the Task, Phone and Note actions, this saves the new activity before redirecting,
        /// so the Email and Fax records are stored with their class, owner and start date before
        /// the window opens.
        /// </summary>
        private void CreateNewEmailOrFaxActivity(int? classID)
        {
            TALNEMEXActivityEntry inqGraph = CreateInstance<TALNEMEXActivityEntry>();
            inqGraph.CMActivities.Insert();
            inqGraph.CMActivities.Current.ClassID = classID;
            inqGraph.CMActivities.Current.OwnerID = Accessinfo.UserID;
            inqGraph.CMActivities.Current.StartDate = Accessinfo.BusinessDate;
            inqGraph.Actions.PressSave();
            PXRedirectHelper.TryRedirect(inqGraph, PXRedirectHelper.WindowMode.NewWindow);
        }

        #endregion
    }
}
