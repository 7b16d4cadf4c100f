/*
 * Lists collection activities that have no completed date and closes the selected ones whose
 * linked AR documents are all settled. The list delegate checks the license once per graph
 * instance, then pages a query that joins each owner's user, employee and supervisor account, and
 * passes the rows to a shared helper. Processing hands every batch to ProcessActivities with a
 * single entry graph. There, ActivityShouldClose checks the linked documents and CloseActivity
 * stamps and saves the completion date, which removes the row from later lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Collections.Common;
using AlvinixLicensing;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CR.Standalone;
using PX.SM;

namespace Alvinix.CM
{
    public class TALNEMEXCloseActivitiesProcess : PXGraph<TALNEMEXCloseActivitiesProcess>
    {
        public PXCancel<TALNEMEXActivityInquiry> Cancel;
        public PXProcessing<TALNEMEXActivityInquiry, Where<TALNEMEXActivity.completedDate, IsNull>, OrderBy<Asc<TALNEMEXActivity.startDate>>> ActivityToCheck;

        public PXAction<TALNEMEXActivityInquiry> EditActivity;

        #region Private structures

        /// <summary>
        /// Null means the license has not yet been checked on this graph instance; once it is set,
        /// later list loads reuse it instead of checking again.
        /// </summary>
        private bool? IsLicensed = null;

        #endregion

        public TALNEMEXCloseActivitiesProcess()
        {
            ActivityToCheck.SetSelected<TALNEMEXActivity.selected>();
            // Each batch gets one fresh entry graph shared by all its items; a failed item's cached
            // changes are cleared so they do not carry to the next.
            ActivityToCheck.SetProcessDelegate(delegate (List<TALNEMEXActivityInquiry> list) { ProcessActivities(list, PXGraph.CreateInstance<TALNEMEXActivityEntry>()); });
        }

        #region Event handlers
        protected virtual IEnumerable activityToCheck()
        {
            if (!IsLicensed.HasValue)
            {
                IsLicensed = CWLicensingMaint.CheckLicense(this, "COLLMGT");
            }

            if (IsLicensed != true)
            {
                // Without a license the grid shows a single placeholder row whose subject carries
                // the message, in place of any activities.
                return new List<TALNEMEXActivityInquiry>() { new TALNEMEXActivityInquiry() { Subject = "No valid Collections Management license key was found, please correct." } };
            }

            
            var cmd = new Select2<TALNEMEXActivityInquiry,
                LeftJoin<Users, On<Users.pKID, Equal<TALNEMEXActivity.ownerID>>,
                LeftJoin<EPEmployee, On<EPEmployee.userID, Equal<Users.pKID>>,
                LeftJoin<BAccountR, On<BAccountR.bAccountID, Equal<EPEmployee.supervisorID>>>>>,
                Where<TALNEMEXActivity.completedDate,
                    IsNull>>();

            // The read-only view receives the grid's current paging, sorting, search and filter
            // settings, so the database applies them.
            PXView view = new PXView(this, true, cmd);

            int totalRows = 0;
            int startIndex = PXView.StartRow;

            List<object> result = view.Select(PXView.Currents,
                PXView.Parameters, PXView.Searches, PXView.SortColumns, PXView.Descendings,
                PXView.Filters, ref startIndex, PXView.MaximumRows, ref totalRows);

            // Resetting the start row tells the framework that the delegate already paged the
            // result, so it does not skip the same rows a second time.
            PXView.StartRow = 0;

            return TALNEMEXCommon.GetCustomActivitiyList(result, this);
        }
        #endregion
        #region Actions

        #region Edit Activity

        /// <summary>
        /// Refreshing on popup close reloads this list when the edit window closes, so an activity
        /// completed there drops out.
        /// </summary>
        [PXUIField(DisplayName = "Edit Activity")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh)]
        public virtual void editActivity()
        {
            TALNEMEXActivityInquiry current = ActivityToCheck.Current;

            if (current == null) return;
            TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            graph.CMActivities.Current = current;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        #endregion

        #endregion
        #region Processing pasive views and methods

        public static void ProcessActivities(List<TALNEMEXActivityInquiry> items, TALNEMEXActivityEntry graph)
        {
            bool hasError = false;

            // Only PXFieldValueProcessingException is caught per item; any other exception leaves
            // the loop and ends the batch at that item.
            foreach (TALNEMEXActivityInquiry cur in items)
            {
                try
                {
                    if (ActivityShouldClose(cur, graph))
                    {
                        CloseActivity(cur, graph);
                    }

                    // Every item that gets here is marked checked, whether or not it was closed.
                    PXProcessing<TALNEMEXActivityInquiry>.SetInfo(items.IndexOf(cur), "Activity Checked");
                }
                catch(PXFieldValueProcessingException e)
                {
                    hasError = true;
                    PXProcessing<TALNEMEXActivityInquiry>.SetError(items.IndexOf(cur), (e.InnerException ?? e).Message);
                    graph.Clear();

                    PXTrace.WriteError(e);
                }
            }

            // Throwing after the loop lets every item be tried first while still reporting the
            // batch as failed.
            if (hasError)
                throw new PXException("An error occurred while processing Activities.");
        }

        private static bool ActivityShouldClose(TALNEMEXActivityInquiry item, TALNEMEXActivityEntry graph)
        {
            bool shouldClose = false;

            try
            {
                // The first document still open decides; an activity with no documents never closes.
                foreach (TALNEMEXActivityDocs doc in PXSelect<TALNEMEXActivityDocs, Where<TALNEMEXActivityDocs.activityNoteID, Equal<Required<TALNEMEXActivityDocs.activityNoteID>>>>.Select(graph, item.NoteID))
                {
                    ARRegister armaster = PXSelect<ARRegister,
                        Where<ARRegister.docType, Equal<Required<ARRegister.docType>>, And<ARRegister.refNbr, Equal<Required<ARRegister.refNbr>>>>>.Select(graph, doc.DocType, doc.RefNbr);

                    if (armaster != null)
                    {
                        // A null balance or null open flag fails this test, so the activity stays
                        // open. Example: document A (balance 0, closed) then B (balance 50) set
                        // true, then false and stop, so nothing closes.
                        if (armaster.DocBal == 0 && (armaster.OpenDoc == false))
                        {
                            shouldClose = true;
                        }
                        else
                        {
                            shouldClose = false;
                            break;
                        }
                    }
                    else
                    {
                        // A linked document with no AR record counts as settled.
                        shouldClose = true;
                    }
                }
            }
            catch
            {
                // Any failure while reading the documents leaves the activity open instead of
                // failing the item.
                shouldClose = false;
            }

            return shouldClose;
        }

        private static void CloseActivity(TALNEMEXActivityInquiry activityRow, TALNEMEXActivityEntry activityMaintGraph)
        {
            if (activityRow == null)
            {
                return;
            }

            // The row is loaded through the entry graph's own view, so Update and PressSave act on
            // that graph's cache.
            TALNEMEXActivity targetActivity = activityMaintGraph.CMActivities.Search<TALNEMEXActivity.noteID>(activityRow.NoteID);

            // Once the completion date is set, the activity falls outside this screen's list,
            // which only shows rows with no completion date.
            targetActivity.CompletedDate = DateTime.Now;

            // Update activity
            activityMaintGraph.CMActivities.Update(targetActivity);

            // Save
            activityMaintGraph.Actions.PressSave();
        }
        #endregion
    }
}
