/*
 * Maintains a collection plan run, which is a header record with its detail lines, as it moves
 * through the New, Calculated and Executed statuses. The Calculate and Execute actions each pass
 * the saved header's reference number to a long-running operation. That operation reloads the
 * header in a fresh graph and calls a separate process graph inside a transaction. Row events keep
 * the header's customer and activity-type counts current, lock fields and line editing by status,
 * and set the run back to New when its last line is deleted.
 */
using PX.Data;
using PX.Objects.CM;
using PX.Reports.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Alvinix.CM
{
    /// <summary>
    /// The second type argument makes the header the primary record, so the standard save, cancel
    /// and navigation buttons act on PlanRun.
    /// </summary>
    public class TALNEMEXPlanRunMaint : PXGraph<TALNEMEXPlanRunMaint, TALNEMEXPlanRunHeader>
    {
        public PXSetup<TALNEMEXSetup> SetupRecord;
        public PXSelect<TALNEMEXPlanRunHeader> PlanRun;
        /// <summary>
        /// Shows only the lines of the header in PlanRun.Current, so this view follows whichever
        /// run is current.
        /// </summary>
        public PXSelect<TALNEMEXPlanRunDetails, Where<TALNEMEXPlanRunDetails.planRefNbr,
            Equal<Current<TALNEMEXPlanRunHeader.planRefNbr>>>> PlanRunDetails;

        public PXAction<TALNEMEXPlanRunHeader> OpenActivity;
        [PXUIField(DisplayName = "Open Activity")]
        [PXButton]
        public virtual void openActivity()
        {
            TALNEMEXPlanRunDetails details = PlanRunDetails.Current;
            if (details == null)
                return;

            // ExecutedDate acts as the gate: a line without it is refused with an error before any
            // activity lookup is tried.
            if (details.ExecutedDate == null)
            {
                throw new PXException("You must execute the plan first to access the activity");
            }

            TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            // The activity whose noteID equals ActivityCreated is made current before the
            // redirect, so the new window opens on that record.
            graph.CMActivities.Current = graph.CMActivities.Search<TALNEMEXActivity.noteID>(details.ActivityCreated);
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

        }

        public PXAction<TALNEMEXPlanRunHeader> OpenCollectionManagement;
        [PXUIField(DisplayName = "Open Collections")]
        [PXButton]
        protected virtual void openCollectionManagement()
        {
            TALNEMEXCollectionMangerInq graph = PXGraph.CreateInstance<TALNEMEXCollectionMangerInq>();
            // With no detail line selected the inquiry opens without a customer.
            graph.Filter.Current.CustomerID = PlanRunDetails.Current?.CustomerID;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        public PXAction<TALNEMEXPlanRunHeader> CalculatePlan;
        [PXUIField(DisplayName = "Calculate Plan")]
        [PXButton]
        public virtual IEnumerable calculatePlan(PXAdapter adapter)
        { 
            if (PlanRun.Current == null)
                return adapter.Get();

            // Calculation runs only for a saved run in New status. An inserted but unsaved header
            // is turned away because the long operation looks the run up again by its reference
            // number. These are the same rules RowSelected uses to enable the button.
            if (PlanRun.Current.Status != TALNEMEXPlanRunHeader.status.New || PlanRun.Cache.GetStatus(PlanRun.Current) == PXEntryStatus.Inserted)
            {
                return adapter.Get();
            }

            // Copied to a local so the delegate, which works on its own graph, needs nothing from
            // this graph's caches.
            string cmPlanRefNBr = PlanRun.Current.PlanRefNbr;

            PXLongOperation.StartOperation(this, delegate ()
            {
                using (PXTransactionScope tranScope = new PXTransactionScope())
                {
                    TALNEMEXPlanRunMaint planRunMaintGraph = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
                    // The header is made current on the fresh graph so that the graph's detail
                    // view is scoped to this run when the process uses it.
                    TALNEMEXPlanRunHeader cmPlanRunHeader = planRunMaintGraph.PlanRun.Current = planRunMaintGraph.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(cmPlanRefNBr);
                    TALNEMEXCalculatePlanProcess graph = PXGraph.CreateInstance<TALNEMEXCalculatePlanProcess>();
                    int count = graph.CalculatePlan(planRunMaintGraph, cmPlanRunHeader);

                    // Throwing here skips Complete, so disposing the scope rolls back any partial
                    // work and the user gets a warning instead of a success.
                    if (count == 0)
                    {
                        throw new PXOperationCompletedWithWarningException("Plan calculation didn't generate any results");
                    }

                    tranScope.Complete();
                }
            });   

            return adapter.Get();
        }

        public PXAction<TALNEMEXPlanRunHeader> ExecutePlan;
        [PXUIField(DisplayName = "Execute Plan")]
        [PXButton]
        public virtual IEnumerable executePlan(PXAdapter adapter)
        {
            if (PlanRun.Current == null)
                return adapter.Get();

            // Uses the same guard as calculation, but for Calculated status, so a run that is
            // already Executed cannot be executed again.
            if (PlanRun.Current.Status != TALNEMEXPlanRunHeader.status.Calculated || PlanRun.Cache.GetStatus(PlanRun.Current) == PXEntryStatus.Inserted)
            {
                return adapter.Get();
            }

            string cmPlanRefNbr = PlanRun.Current.PlanRefNbr;

            PXLongOperation.StartOperation(this, delegate ()
            {
                using (PXTransactionScope tranScope = new PXTransactionScope())
                {
                    TALNEMEXPlanRunMaint planRunMaintGraph = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
                    TALNEMEXPlanRunHeader cmPlanRunHeader = planRunMaintGraph.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(cmPlanRefNbr);
                    TALNEMEXExecutePlanProcess graph = PXGraph.CreateInstance<TALNEMEXExecutePlanProcess>();
                    graph.ExecutePlan(cmPlanRunHeader);

                    tranScope.Complete();
                }
            });

            return adapter.Get();
        }

        public PXAction<TALNEMEXPlanRunHeader> DeleteSelectedLines;

        [PXUIField(DisplayName = "Delete Selected Lines")]
        [PXButton]
        public virtual IEnumerable deleteSelectedLines(PXAdapter adapter)
        {

            // Deletes happen only in the cache, and the rows are removed on the next save. Each
            // delete raises RowDeleted, which can put the run back to New once no lines are left.
            var details = PlanRunDetails.Select();

            foreach (PXResult<TALNEMEXPlanRunDetails> resultDetails in details)
            {
                TALNEMEXPlanRunDetails talnemexPlanRunDetailsRow = (TALNEMEXPlanRunDetails)resultDetails;
                if (talnemexPlanRunDetailsRow.Selected == true)
                {
                    PlanRunDetails.Delete(talnemexPlanRunDetailsRow);
                }
            }

            return adapter.Get();
        }

        /// <summary>
        /// Fires as each header row is read. The PXConnectionScope lets the nested detail query in
        /// GenerateSummary run while that read is still in progress.
        /// </summary>
        public virtual void TALNEMEXPlanRunHeader_RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXPlanRunHeader planRunHeader = (TALNEMEXPlanRunHeader) e.Row;
            using (new PXConnectionScope())
            {
                GenerateSummary(planRunHeader);
            }
        }

        public virtual void TALNEMEXPlanRunHeader_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            if (e.Row ==  null) return;
            TALNEMEXPlanRunHeader planRunHeader = (TALNEMEXPlanRunHeader)e.Row;

            // Lines are editable again for a run that is not Executed.
            PlanRunDetails.AllowDelete = true;
            PlanRunDetails.AllowInsert = true;
            PlanRunDetails.AllowUpdate = true;
            // Calculated locks the plan ID only while lines exist. Executed locks the plan ID and
            // run-as user and makes the lines read-only. New has no case, so everything stays
            // enabled.
            switch(planRunHeader.Status)
            {
                case TALNEMEXPlanRunHeader.status.Calculated:
                    if ( PlanRunDetails.Select().Count > 0 )
                    {
                        PXUIFieldAttribute.SetEnabled<TALNEMEXPlanRunHeader.cMPlanID>(sender, planRunHeader, false);
                    }
                    break;
                case TALNEMEXPlanRunHeader.status.Executed:
                    PXUIFieldAttribute.SetEnabled<TALNEMEXPlanRunHeader.cMPlanID>(sender, planRunHeader, false);
                    PXUIFieldAttribute.SetEnabled<TALNEMEXPlanRunHeader.runAsUser>(sender, planRunHeader, false);
                    PlanRunDetails.AllowDelete = false;
                    PlanRunDetails.AllowInsert = false;
                    PlanRunDetails.AllowUpdate = false;
                    break;
            }

            // The buttons follow the same rules the action methods check: nothing is enabled for
            // an unsaved header, Calculate is enabled in New, and Execute and line deletion are
            // enabled in Calculated.
            bool rowIsInserted = sender.GetStatus(planRunHeader) == PXEntryStatus.Inserted;
            CalculatePlan.SetEnabled(!rowIsInserted && planRunHeader.Status == TALNEMEXPlanRunHeader.status.New);
            ExecutePlan.SetEnabled(!rowIsInserted && planRunHeader.Status == TALNEMEXPlanRunHeader.status.Calculated);
            DeleteSelectedLines.SetEnabled(!rowIsInserted && planRunHeader.Status == TALNEMEXPlanRunHeader.status.Calculated);
        }

        public virtual void TALNEMEXPlanRunDetails_RowPersisted(PXCache sender, PXRowPersistedEventArgs e)
        {
            // Counts are rebuilt only after an insert or delete has fully committed; updated lines
            // do not trigger a rebuild.
            if (e.Operation == PXDBOperation.Delete || e.Operation == PXDBOperation.Insert)
            {
                if (e.TranStatus == PXTranStatus.Completed)
                {
                    GenerateSummary(PlanRun.Current);
                }
            }
        }

        public virtual void TALNEMEXPlanRunDetails_RowDeleted(PXCache sender, PXRowDeletedEventArgs e)
        {
            if (e.Row == null)
                return;

            // This runs once the row is removed, so deleting the last line puts the run back to New.
            if (this.PlanRunDetails.Select().Count == 0)
            {
                PlanRun.Current.Status = TALNEMEXPlanRunHeader.status.New;
                PlanRun.Update(PlanRun.Current);
            }
        }
        /// <summary>
        /// Counts the lines that share the run's reference number and writes the totals straight
        /// onto the given row object.
        /// </summary>
        private void GenerateSummary(TALNEMEXPlanRunHeader talnemexPlanRunHeaderRow)
        {
            if (talnemexPlanRunHeaderRow == null)
                return;

            int customerCount = 0;

            int emailCount = 0;
            int followupCount = 0;
            int noteCount = 0;
            int phoneCount = 0;
            int faxCount = 0;

            // Starts at 0 so that the first line's customer counts as a change.
            int? lastCustID = 0;

            // Ordering by customer lets distinct customers be counted by watching for a change of
            // ID. For example, customers 5, 5, 7 give customerCount 2.
            foreach (PXResult<TALNEMEXPlanRunDetails> resultRow in PXSelect<TALNEMEXPlanRunDetails, Where<TALNEMEXPlanRunDetails.planRefNbr, Equal<Required<TALNEMEXPlanRunDetails.planRefNbr>>>,OrderBy<Asc<TALNEMEXPlanRunDetails.customerID>>>.Select(this, talnemexPlanRunHeaderRow.PlanRefNbr))
            {
                TALNEMEXPlanRunDetails talnemexPlanRunDetailsRow = (TALNEMEXPlanRunDetails)resultRow;
                if (lastCustID != talnemexPlanRunDetailsRow.CustomerID)
                {
                    customerCount++;
                    lastCustID = talnemexPlanRunDetailsRow.CustomerID;
                }

                // A line whose activity type is not one of these five adds to no total, though its
                // customer is still counted.
                switch (talnemexPlanRunDetailsRow.ActivityType)
                {
                    case "EMAIL":
                        emailCount++;
                        break;
                    case "TASK":
                        followupCount++;
                        break;
                    case "NOTE":
                        noteCount++;
                        break;
                    case "PHONE":
                        phoneCount++;
                        break;
                    case "FAX":
                        faxCount++;
                        break;
                }
          }
            talnemexPlanRunHeaderRow.CustomerCount = customerCount;
            talnemexPlanRunHeaderRow.EmailCount = emailCount ;
            talnemexPlanRunHeaderRow.FollowUpCount = followupCount ;
            talnemexPlanRunHeaderRow.NoteCount = noteCount ;
            talnemexPlanRunHeaderRow.PhoneCount = phoneCount;
            talnemexPlanRunHeaderRow.FaxCount = faxCount;

        }
    }
}
