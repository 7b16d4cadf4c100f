/*
 * Executes collection plan runs as a mass process: the screen lists runs with status "C", filtered
 * by plan ID and run reference number, and the processing delegate runs each selected run in its
 * own database transaction after a license check. For each detail line of a run, ExecutePlan
 * checks that the line's step is active in the plan and creates one activity (email, task, note or
 * phone call) for the line's customer. It links that customer's released open invoices whose days
 * past due fall in the step's range, and stamps the line with the activity. It also records the
 * customer's last executed run and step, sets the run to "E" and saves everything. All lines are
 * validated before any activity is created, and one bad line aborts the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlvinixLicensing;
using PX.Data;
using PX.Objects.AR;
using PX.SM;

namespace Alvinix.CM
{
    public class TALNEMEXExecutePlanProcess : PXGraph<TALNEMEXExecutePlanProcess>
    {
        /// <summary>
        /// Setup record read in the constructor and by GetFromEmail for the default email account
        /// used as a sender fallback.
        /// </summary>
        public PXSetup<TALNEMEXSetup> SetupRecord;

        /// <summary>
        /// Holds the optional plan ID and run reference number that narrow the list returned by
        /// plans().
        /// </summary>
        public PXFilter<TALNEMEXPlanProcessFilter> Filter;
        public PXCancel<TALNEMEXPlanProcessFilter> Cancel;

        /// <summary>
        /// Rows come from the plans() delegate; the processing delegate is attached in the
        /// constructor.
        /// </summary>
        [PXFilterable]
        public PXFilteredProcessing<TALNEMEXPlanRunHeader, TALNEMEXPlanProcessFilter> Plans;
        /// <summary>
        /// Opens the run maintenance screen for the run under the cursor.
        /// </summary>
        public PXAction<TALNEMEXPlanRunHeader> OpenRunPlanMaint;
        [PXButton()]
        [PXUIField(DisplayName = "Open Run Plan Maintenence")]
        protected virtual void openRunPlanMaint()
        {
            TALNEMEXPlanRunMaint graph = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
            // If no row is current, the search key is null.
            graph.PlanRun.Current = graph.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(Plans.Current?.PlanRefNbr);
            // Opens the maintenance graph in a new browser window.
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        /// <summary>
        /// Opens the plan maintenance screen for the plan of the run under the cursor.
        /// </summary>
        public PXAction<TALNEMEXPlanRunHeader> OpenPlanMaint;
        [PXButton()]
        [PXUIField(DisplayName = "Open Plan Maintenence")]
        protected virtual void openPlanMaint()
        {
            TALNEMEXPlanMaint graph = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
            graph.CMPlan.Current = graph.CMPlan.Search<TALNEMEXPlan.cMPlanID>(Plans.Current?.CMPlanID);
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }

        public TALNEMEXExecutePlanProcess()
        {
            // Reading Current on a PXSetup view makes the graph refuse to open when no setup
            // record has been entered.
            TALNEMEXSetup setup = SetupRecord.Current;

            Plans.SetProcessDelegate(ProcessPlans);
        }

        /// <summary>
        /// Data delegate for the Plans view, bound by its matching name; an empty filter gives an
        /// empty list.
        /// </summary>
        public virtual IEnumerable<TALNEMEXPlanRunHeader> plans()
        {
            if (Filter.Current == null)
            {
                return new List<TALNEMEXPlanRunHeader>();
            }

            // Only runs with status "C" are offered; ExecutePlan moves a run to "E", so an
            // executed run drops off the list.
            var selection = Select<TALNEMEXPlanRunHeader>().Where(plan => plan.Status == "C");

            // Each filter field is applied only when set, so with both empty every run in status
            // "C" is listed.
            if (Filter.Current.CMPlanID != null)
            {
                selection = selection.Where(plan => plan.CMPlanID == Filter.Current.CMPlanID);
            }

            if (Filter.Current.PlanRefNbr != null)
            {
                selection = selection.Where(plan => plan.PlanRefNbr == Filter.Current.PlanRefNbr);
            }
            return selection;
        }

        /// <summary>
        /// Static processing delegate; a new graph instance supplies the instance methods and views
        /// that ExecutePlan needs.
        /// </summary>
        private static void ProcessPlans(List<TALNEMEXPlanRunHeader> plans)
        {
            bool errorDuringExecution = false;
            var graph = PXGraph.CreateInstance<TALNEMEXExecutePlanProcess>();

            // With no valid "COLLMGT" license no plan is executed at all.
            bool licensed = AlvinixLicensing.CWLicensingMaint.CheckLicense(graph, "COLLMGT");

            if (!licensed)
            {
                // SetError without an index reports the error for the whole process, not for one
                // row.
                PXProcessing<TALNEMEXPlanRunHeader>.SetError("No valid Collections Management license key was found, please correct.");
            }
            else
            {
                foreach (var plan in plans)
                {
                    try
                    {
                        // Each plan gets its own transaction, so a failure rolls back only that
                        // plan's changes and the loop moves on to the next one.
                        using (var ts = new PXTransactionScope())
                        {
                            graph.ExecutePlan(plan);
                            // Success is reported before Complete; if Complete itself failed, the
                            // catch replaces this message with an error.
                            PXProcessing<TALNEMEXPlanRunHeader>.SetInfo(plans.IndexOf(plan), "Plan executed successfully");
                            // Without this call, disposing the scope discards everything
                            // ExecutePlan wrote for this plan.
                            ts.Complete();
                        }
                    }
                    catch (Exception ex)
                    {
                        errorDuringExecution = true;
                        PXProcessing<TALNEMEXPlanRunHeader>.SetError(plans.IndexOf(plan), "Error executing plan: " + ex.Message);
                    }
                }

                // Raised after all plans have been tried, so the successful ones stay committed
                // while the process as a whole is reported as failed.
                if (errorDuringExecution)
                    throw new PXException("At least one plan hasn't been processed.");
            }
        }

        /// <summary>
        /// Executes one run; when called from ProcessPlans it runs inside that plan's transaction,
        /// so every save below commits or rolls back together.
        /// </summary>
        public void ExecutePlan(TALNEMEXPlanRunHeader plan)
        {
            var graphTALNEMEXPlanRunMaint = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();

            //Populate entities related to the plan run
            graphTALNEMEXPlanRunMaint.PlanRun.Current = graphTALNEMEXPlanRunMaint.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(plan.PlanRefNbr);
            // The header is reloaded through the maintenance graph so that its update and save at
            // the end go through that graph's views.
            TALNEMEXPlanRunHeader currentPlanRunHeader = graphTALNEMEXPlanRunMaint.PlanRun.Current;

            // The inner join to TALNEMEXCustomer keeps only lines whose customer is assigned to the
            // same plan as the run. The left join brings in the customer's existing execution
            // record for this plan, if there is one.
            var results = PXSelectJoin<TALNEMEXPlanRunDetails,
                InnerJoin<TALNEMEXPlanRunHeader, On<TALNEMEXPlanRunHeader.planRefNbr, Equal<TALNEMEXPlanRunDetails.planRefNbr>>,
                InnerJoin<TALNEMEXCustomer, On<TALNEMEXCustomer.customerID, Equal<TALNEMEXPlanRunDetails.customerID>, And<TALNEMEXCustomer.planID, Equal<TALNEMEXPlanRunHeader.cMPlanID>>>,
                LeftJoin<TALNEMEXCustomerPlanExecution, On<TALNEMEXPlanRunDetails.customerID, Equal<TALNEMEXCustomerPlanExecution.customerID>, And<TALNEMEXCustomerPlanExecution.cMPlanID, Equal<TALNEMEXPlanRunHeader.cMPlanID>>>>>>,
                Where<TALNEMEXPlanRunDetails.planRefNbr, Equal<Required<TALNEMEXPlanRunDetails.planRefNbr>>>>.Select(this, currentPlanRunHeader.PlanRefNbr);

            // With no matching detail lines the run is left unchanged, keeps status "C" and still
            // gets a success message from ProcessPlans.
            if (results.Count == 0)
            {
                return;
            }

            //Validate plan details.
            string outMessage = "";
            int? outLineNumber = 0;
            // All lines are checked before any activity is created or any email is sent, so one
            // invalid line stops the run with nothing done.
            if (!ValidatePlanRows(results, out outMessage, out outLineNumber))
            {
                throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}", outLineNumber, outMessage));
            }


            // These two graphs are reused for every line and cleared before each use so that no
            // state carries over from the previous customer.
            var graphTALNEMEXActivityEntry = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            var graphTALNEMEXTemplateCustomerEntry = PXGraph.CreateInstance<TALNEMEXTemplateCustomer>();

            TALNEMEXPlan currentPlan = PXSelect<TALNEMEXPlan,
                Where<TALNEMEXPlan.cMPlanID, Equal<Required<TALNEMEXPlan.cMPlanID>>>>.Select(graphTALNEMEXPlanRunMaint, plan.CMPlanID);

            // Business date used for start, due and plan dates; completed dates and follow-up due
            // dates use the system clock instead.
            DateTime? businessDate = graphTALNEMEXPlanRunMaint.Accessinfo.BusinessDate;


            //Using a cache and a insert/update pattern to avoir problems with new lines on TALNEMEXCustomerPlanExecution
            var customerPlanExecutionCache = new PXCache<TALNEMEXCustomerPlanExecution>(graphTALNEMEXPlanRunMaint);
            // True only while the current line's execution record was created in this pass; it is
            // reset after each line so the next one defaults to Update.
            bool customerPlanExecutionNewRecord = false;

            // Collects LastPlanRunDate changes, which are persisted after the header save.
            var customerCache = new PXCache<TALNEMEXCustomer>(graphTALNEMEXPlanRunMaint);

            foreach (PXResult<TALNEMEXPlanRunDetails, TALNEMEXPlanRunHeader, TALNEMEXCustomer, TALNEMEXCustomerPlanExecution> record in results)
            {
                var currentPlanRunDetailsRow = (TALNEMEXPlanRunDetails)record;
                var currentCustomerPlanExecutionRow = (TALNEMEXCustomerPlanExecution)record;
                var currentCustomerRow = (TALNEMEXCustomer)record;

                if (currentCustomerRow == null)
                {
                    throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}",
                        currentPlanRunDetailsRow.PlanLine, "Customer Plan relation doesn't exist."));
                }

                // A line whose step is not active in the plan aborts the whole run through the
                // else branch below.
                if (checkActiveStep(currentPlan, currentPlanRunDetailsRow) == true)
                {
                    // With no existing execution record the left join yields a row with null
                    // fields, so a null CMPlanID marks a customer that needs a new record.
                    if (currentCustomerPlanExecutionRow.CMPlanID == null)
                    {
                        var currentCMCustomerPlanExecutionRow = new TALNEMEXCustomerPlanExecution();

                        currentCMCustomerPlanExecutionRow.CMPlanID = plan.CMPlanID;
                        currentCMCustomerPlanExecutionRow.CustomerID = currentPlanRunDetailsRow.CustomerID;


                        currentCustomerPlanExecutionRow = currentCMCustomerPlanExecutionRow;
                        customerPlanExecutionNewRecord = true;
                    }
                    //update customer planExecution entity;
                    currentCustomerPlanExecutionRow.LastExecutedPlanRefNbr = currentPlanRunHeader.PlanRefNbr;
                    // Step and run reference are recorded before the activity type is checked, but
                    // an unknown type throws and the transaction discards them.
                    currentCustomerPlanExecutionRow.LastExecutedStep = currentPlanRunDetailsRow.Step;

					// Each branch creates one activity on the reused activity graph, links
					// invoices, saves, and stamps the detail line with the activity's NoteID.
					switch (currentPlanRunDetailsRow.ActivityType)
					{
						// The ActivityTemplate of an EMAIL line names a Notification whose
						// subject, body and address fields are rendered for this customer.
						case "EMAIL":
							{
                                //Handle EAMIL Activity 
                                Notification notification = PXSelect<Notification, Where<Notification.name, Equal<Required<Notification.name>>>>.Select(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow.ActivityTemplate);

                                if (notification == null)
                                {
                                    throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}", currentPlanRunDetailsRow.PlanLine, "Notification Template doesn't exist"));
                                }


                                // The line's CustomerID is matched against the business account ID
                                // of the AR customer.
                                Customer customer = PXSelect<Customer, Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>.Select(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow.CustomerID);

                                graphTALNEMEXTemplateCustomerEntry.Clear(PXClearOption.ClearAll);
                                if (customer == null)
                                {
                                    throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}", currentPlanRunDetailsRow.PlanLine, "Customer doesn't exist"));
                                }
                                // The template parser resolves Customer fields through this
                                // graph's current customer, so it must be set before the Process
                                // calls.
                                graphTALNEMEXTemplateCustomerEntry.Customers.Current = customer;
                                //init
                                Notification nTemplate = PXCache<Notification>.CreateCopy(notification);
                                EMailAccount emailAccount = PXSelect<EMailAccount, Where<EMailAccount.emailAccountID, Equal<Required<EMailAccount.emailAccountID>>>>.Select(graphTALNEMEXPlanRunMaint, notification.NFrom);

                                //Apply obtain email subject
                                nTemplate.Subject = PX.Data.Wiki.Parser.PXTemplateContentParser.Instance.Process(notification.Subject, graphTALNEMEXTemplateCustomerEntry, typeof(Customer), null);

                                // The copy receives the rendered texts, while the raw templates
                                // are read from the original notification.
                                nTemplate.Body = PX.Data.Wiki.Parser.PXTemplateContentParser.Instance.Process(notification.Body, graphTALNEMEXTemplateCustomerEntry, typeof(Customer), null);

                                // The rendered recipient fields travel on nTemplate to
                                // SendWithReportModified; the activity's own MailTo and MailBcc
                                // come from the detail line.
                                nTemplate.NTo = PX.Data.Wiki.Parser.PXTemplateContentParser.Instance.Process(notification.NTo, graphTALNEMEXTemplateCustomerEntry, typeof(Customer), null);

                                nTemplate.NCc = PX.Data.Wiki.Parser.PXTemplateContentParser.Instance.Process(notification.NCc, graphTALNEMEXTemplateCustomerEntry, typeof(Customer), null);

                                nTemplate.NBcc = PX.Data.Wiki.Parser.PXTemplateContentParser.Instance.Process(notification.NBcc, graphTALNEMEXTemplateCustomerEntry, typeof(Customer), null);

                                graphTALNEMEXActivityEntry.Clear(PXClearOption.ClearAll);

                                // Insert makes the new activity Current, and the fields below are
                                // set directly on that row.
                                graphTALNEMEXActivityEntry.CMActivities.Insert();
                                graphTALNEMEXActivityEntry.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsEmail;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CustomerID = currentPlanRunDetailsRow.CustomerID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.OwnerID = plan.RunAsUser;
                                graphTALNEMEXActivityEntry.CMActivities.Current.StartDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.DueDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CompletedDate = System.DateTime.Now;

                                graphTALNEMEXActivityEntry.CMActivities.Current.MailTo = currentPlanRunDetailsRow.EmailTo;
                                graphTALNEMEXActivityEntry.CMActivities.Current.MailBcc = currentPlanRunDetailsRow.BccTo;
                                // Sender falls back to the setup's default account, and then to an
                                // empty string when that account does not exist either.
                                graphTALNEMEXActivityEntry.CMActivities.Current.MailFrom = !string.IsNullOrEmpty(emailAccount?.Address) ? emailAccount?.Address : GetFromEmail();
                                graphTALNEMEXActivityEntry.CMActivities.Current.Subject = nTemplate.Subject;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Body = nTemplate.Body;

                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanID = plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanStep = currentPlanRunDetailsRow.Step;

                                // Receives both the detail line and the rendered template copy.
                                graphTALNEMEXActivityEntry.SendWithReportModified(currentPlanRunDetailsRow, nTemplate);

                                // The activity is saved once before invoices are linked and again
                                // afterwards so the links are stored too.
                                graphTALNEMEXActivityEntry.Actions.PressSave();
                                AddRelatedInvoices(graphTALNEMEXActivityEntry, currentPlan, currentPlanRunDetailsRow.Step, currentPlanRunDetailsRow.CustomerID);
                                graphTALNEMEXActivityEntry.Actions.PressSave();
                                // NoteID is read after the saves, from the activity that was just
                                // created.
                                CloseLine(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow, graphTALNEMEXActivityEntry.CMActivities.Current.NoteID);
                            }
							break;
						// A task stays open: no completed date is set, and its due date follows
						// the line's follow-up days.
						case "TASK":
							{
                                //Handle Task Activity
                                graphTALNEMEXActivityEntry.Clear(PXClearOption.ClearAll);
                                graphTALNEMEXActivityEntry.CMActivities.Insert();
                                graphTALNEMEXActivityEntry.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsTask;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CustomerID = currentPlanRunDetailsRow.CustomerID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.OwnerID = plan.RunAsUser;
                                graphTALNEMEXActivityEntry.CMActivities.Current.StartDate = businessDate;
                                // Follow-up days count from the current system time: with
                                // ActivityFUPDays of 5, the task is due five days from now, and
                                // with none it is due now.
                                graphTALNEMEXActivityEntry.CMActivities.Current.DueDate = (currentPlanRunDetailsRow.ActivityFUPDays != null) ? DateTime.Now.AddDays((int)currentPlanRunDetailsRow.ActivityFUPDays) : DateTime.Now;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Subject = currentPlanRunDetailsRow.ActivitySubject;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Body = "Collection Plan: " + plan.CMPlanID;

                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanID = plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanStep = currentPlanRunDetailsRow.Step;

                                currentCustomerPlanExecutionRow.LastExecutedStep = currentPlanRunDetailsRow.Step;
                                AddRelatedInvoices(graphTALNEMEXActivityEntry, currentPlan, currentPlanRunDetailsRow.Step, currentPlanRunDetailsRow.CustomerID);
                                graphTALNEMEXActivityEntry.Actions.PressSave();
                                CloseLine(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow, graphTALNEMEXActivityEntry.CMActivities.Current.NoteID);
                            }
							break;
						// A note is created as already completed and is due on the business date.
						case "NOTE":
							{
                                //Handle Note Activity
                                graphTALNEMEXActivityEntry.Clear(PXClearOption.ClearAll);
                                graphTALNEMEXActivityEntry.CMActivities.Insert();
                                graphTALNEMEXActivityEntry.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsActivity;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CustomerID = currentPlanRunDetailsRow.CustomerID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.OwnerID = plan.RunAsUser;
                                graphTALNEMEXActivityEntry.CMActivities.Current.StartDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.DueDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Subject = currentPlanRunDetailsRow.ActivitySubject;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Body = "Collection Plan: " + plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CompletedDate = System.DateTime.Now;

                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanID = plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanStep = currentPlanRunDetailsRow.Step;

                                currentCustomerPlanExecutionRow.LastExecutedStep = currentPlanRunDetailsRow.Step;
                                AddRelatedInvoices(graphTALNEMEXActivityEntry, currentPlan, currentPlanRunDetailsRow.Step, currentPlanRunDetailsRow.CustomerID);
                                graphTALNEMEXActivityEntry.Actions.PressSave();
                                CloseLine(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow, graphTALNEMEXActivityEntry.CMActivities.Current.NoteID);
                            }
                            break;
						// A phone activity gets an empty number to call and a due date computed
						// the same way as for a task.
						case "PHONE":
							{
                                //Handle Phone Activity
                                graphTALNEMEXActivityEntry.Clear(PXClearOption.ClearAll);
                                graphTALNEMEXActivityEntry.CMActivities.Insert();
                                graphTALNEMEXActivityEntry.CMActivities.Current.ClassID = TALNEMEXActivityClass.CollectionsPhone;
                                graphTALNEMEXActivityEntry.CMActivities.Current.CustomerID = currentPlanRunDetailsRow.CustomerID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.OwnerID = plan.RunAsUser;
                                graphTALNEMEXActivityEntry.CMActivities.Current.StartDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.DueDate = (currentPlanRunDetailsRow.ActivityFUPDays != null) ? DateTime.Now.AddDays((int)currentPlanRunDetailsRow.ActivityFUPDays) : DateTime.Now;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Subject = currentPlanRunDetailsRow.ActivitySubject;
                                graphTALNEMEXActivityEntry.CMActivities.Current.Body = "Collection Plan: " + plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PhoneToCall = "";

                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanDate = businessDate;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanID = plan.CMPlanID;
                                graphTALNEMEXActivityEntry.CMActivities.Current.PlanStep = currentPlanRunDetailsRow.Step;

                                currentCustomerPlanExecutionRow.LastExecutedStep = currentPlanRunDetailsRow.Step;
                                AddRelatedInvoices(graphTALNEMEXActivityEntry, currentPlan, currentPlanRunDetailsRow.Step, currentPlanRunDetailsRow.CustomerID);
                                graphTALNEMEXActivityEntry.Actions.PressSave();
                                CloseLine(graphTALNEMEXPlanRunMaint, currentPlanRunDetailsRow, graphTALNEMEXActivityEntry.CMActivities.Current.NoteID);
                            }
                            break;
						// Any other activity type aborts the run, even though validation accepted
						// the line.
						default:
							{
                                throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}", currentPlanRunDetailsRow.PlanLine, "Step action is not valid."));
                            }
                    }

                    //Add inserted row to the cache to plan the transaction.
                    if (customerPlanExecutionNewRecord)
                    {
                        // New records are inserted and existing ones updated in the cache; nothing
                        // is written until the Persist calls at the end.
                        customerPlanExecutionCache.Insert(currentCustomerPlanExecutionRow);
                    }
                    else
                    {
                        customerPlanExecutionCache.Update(currentCustomerPlanExecutionRow);
                    }
                    customerPlanExecutionNewRecord = false;

                    // Uses the system clock, not the business date.
                    currentCustomerRow.LastPlanRunDate = System.DateTime.Now;
                    customerCache.Update(currentCustomerRow);
                }
                else
                {
                    throw new PXException(PXLocalizer.LocalizeFormat("Error on detail line {0}: {1}", currentPlanRunDetailsRow.PlanLine, "Step number is not valid."));
                }
            }

            // Status "E" takes the run off the list in plans().
            currentPlanRunHeader.Status = "E";
            currentPlanRunHeader.ExecutedDate = System.DateTime.Now;
            graphTALNEMEXPlanRunMaint.PlanRun.Update(currentPlanRunHeader);
            // This save also writes the detail lines that CloseLine updated through the same
            // graph.
            graphTALNEMEXPlanRunMaint.Actions.PressSave();


            //Save inserted/updated records on the Runplan transaction.
            customerPlanExecutionCache.Persist(PXDBOperation.Insert);
            // Inserts are persisted before updates, then customer dates, all still inside the
            // caller's transaction.
            customerPlanExecutionCache.Persist(PXDBOperation.Update);
            customerCache.Persist(PXDBOperation.Update);
        }

        /// <summary>
        /// Links the customer's released open invoices to the current activity when their days past
        /// due fall in the range set for the plan step; the inserted rows are saved by the caller's
        /// next PressSave.
        /// </summary>
        private void AddRelatedInvoices(TALNEMEXActivityEntry graphTALNEMEXActivityEntry, TALNEMEXPlan planRow, int? step, int? customerID)
        {
            int daysDue = 0;
            int minDaysPastDue = 0;
            int maxDaysPastDue = 0;

            var results = PXSelect<ARInvoice,
                Where<ARInvoice.status, Equal<ARDocStatus.open>,
                And<ARInvoice.docType, Equal<ARDocType.invoice>,
                And<ARInvoice.customerID, Equal<Required<ARInvoice.customerID>>>>>>.Select(this, customerID);

            // The step range is looked up only when the customer has open invoices; otherwise both
            // bounds stay 0 and the loop does nothing.
            if (results.Count > 0)
            {
                graphTALNEMEXActivityEntry.SetStepDetais(planRow, step, ref minDaysPastDue, ref maxDaysPastDue);
            }

            foreach (ARInvoice arInvoiceRow in results)
            {
                // Invoices that are not released are skipped.
                if (arInvoiceRow.Released == true)
                {
                    daysDue = 0;

                    // Whole days since the due date, truncated toward zero: an invoice due 45.7
                    // days ago counts as 45, and one not yet due gives a negative number.
                    daysDue = (int)(System.DateTime.Now - arInvoiceRow.DueDate).Value.TotalDays;

                    // Both bounds are inclusive, as in the step choice. With a minimum of 30 and
                    // a maximum of 60, invoices 30 to 60 days past due are linked.
                    if ((daysDue >= minDaysPastDue) && (daysDue <= maxDaysPastDue))
                    {
                        // CreateNewActivityDoc fills a new link row from the invoice, and the row
                        // is inserted into the activity graph's related documents view.
                        graphTALNEMEXActivityEntry.RelatedDocsInvc.Insert(graphTALNEMEXActivityEntry.CreateNewActivityDoc(new TALNEMEXActivityDocs(), arInvoiceRow));
                    }
                }
            }
        }

        /// <summary>
        /// Stamps the executed time and the created activity on the line; the update is saved with
        /// the header at the end of ExecutePlan.
        /// </summary>
        private static void CloseLine(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, TALNEMEXPlanRunDetails talnemexPlanRunDetailsRow, Guid? activityID)
        {
            talnemexPlanRunDetailsRow.ExecutedDate = System.DateTime.Now;
            talnemexPlanRunDetailsRow.ActivityCreated = activityID;
            graphTALNEMEXPlanRunMaint.PlanRunDetails.Update(talnemexPlanRunDetailsRow);
        }

        /// <summary>
        /// Address of the default email account named in setup, or an empty string when that
        /// account is not found.
        /// </summary>
        private string GetFromEmail()
        {
            EMailAccount email = PXSelect<EMailAccount, Where<EMailAccount.emailAccountID, Equal<Required<EMailAccount.emailAccountID>>>>.Select(this, SetupRecord.Current.DefaultEmailAccount);
            return email != null ? email.Address : "";
        }

        /// <summary>
        /// Steps 1 to 8 map to the plan's ActiveStep1 to ActiveStep8 flags; a null flag, a null
        /// step or any other number counts as inactive, and the result is never null.
        /// </summary>
        private bool? checkActiveStep(TALNEMEXPlan currentPlan, TALNEMEXPlanRunDetails planDetail)
        {
            switch (planDetail.Step)
            {
                case 1:
                    return currentPlan.ActiveStep1 == true;
                case 2:
                    return currentPlan.ActiveStep2 == true;
                case 3:
                    return currentPlan.ActiveStep3 == true;
                case 4:
                    return currentPlan.ActiveStep4 == true;
                case 5:
                    return currentPlan.ActiveStep5 == true;
                case 6:
                    return currentPlan.ActiveStep6 == true;
                case 7:
                    return currentPlan.ActiveStep7 == true;
                case 8:
                    return currentPlan.ActiveStep8 == true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// Returns at the first bad line, giving its PlanLine and reason; on success both out
        /// values are null.
        /// </summary>
        private bool ValidatePlanRows(PXResultset<TALNEMEXPlanRunDetails> planDetails, out string message, out int? lineNumber)
        {
            foreach (PXResult<TALNEMEXPlanRunDetails> result in planDetails)
            {
                TALNEMEXPlanRunDetails row = (TALNEMEXPlanRunDetails)result;
                // The subject is required for every activity type and is checked first, so a line
                // with an empty subject and a bad address reports only the subject.
                if (string.IsNullOrEmpty(row.ActivitySubject))
                {
                    message = "Activity Subject cannot be empty";
                    lineNumber = row.PlanLine;
                    return false;
                }
                else if (row.ActivityType == "EMAIL")
                {
                    // EMAIL lines need a valid EmailTo; a blank BccTo is allowed, but a filled one
                    // must be valid.
                    if (!isEmailChainValid(row.EmailTo))
                    {
                        message = "Email to is not valid";
                        lineNumber = row.PlanLine;
                        return false;
                    }
                    else if (!string.IsNullOrWhiteSpace(row.BccTo))
                    {
                        if (!isEmailChainValid(row.BccTo))
                        {
                            message = "Bcc to is not valid";
                            lineNumber = row.PlanLine;
                            return false;
                        }
                    }
                }
            }
            message = null;
            lineNumber = null;
            return true;

        }

        /// <summary>
        /// A blank chain is invalid; otherwise every entry between semicolons must parse.
        /// </summary>
        private bool isEmailChainValid(string emailChain)
        {
            if (string.IsNullOrWhiteSpace(emailChain))
            {
                return false;
            }

            string[] emails = emailChain.Split(';');

            foreach (string email in emails)
            {
                if(!IsEmailValid(email))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsEmailValid(string emailaddress)
        {
            try
            {
                // MailAddress throws FormatException for text it cannot parse as an address and
                // ArgumentException for an empty one, and both map to false.
                new System.Net.Mail.MailAddress(emailaddress);

                // Success only means the text parses as an address.
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }



    }
}
