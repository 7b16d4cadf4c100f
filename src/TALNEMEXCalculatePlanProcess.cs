/*
 * Calculates collection plans: for each selected plan it finds the plan's customers with open,
 * unheld, dated receivables at or above the plan floor and works out each customer's next plan
 * step from the oldest due date. It then writes one run-detail row per activity into a separate
 * plan-run graph. The processing delegate builds a fresh instance of this graph and calls the
 * private CalculatePlan, which inserts the run header and then calls CalculatePlanRunDetails. Each
 * activity is built by AddActivityFromPlan, AddActivityToRunDetail and AddActivity in that order.
 * Email steps also resolve the subject from a notification template and the recipients from the
 * customer's mailing setup or default contacts.
 */
using System;
using System.Collections.Generic;
using PX.Common;
using PX.Data;
using Collections.Common;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using AlvinixLicensing;

namespace Alvinix.CM
{
    public class TALNEMEXCalculatePlanProcess : PXGraph<TALNEMEXCalculatePlanProcess>
    {
        public PXSetup<TALNEMEXSetup> SetupRecord;

        public PXFilter<TALNEMEXPlanProcessFilter> Filter;

        public PXCancel<TALNEMEXPlanProcessFilter> Cancel;

        /// <summary>
        /// Shows every plan when the filter's plan ID is empty, otherwise only the plan whose ID
        /// matches it.
        /// </summary>
        [PXFilterable]
        public PXFilteredProcessing<
            TALNEMEXPlan,
            TALNEMEXPlanProcessFilter,
            Where2<
                Where<Current<TALNEMEXPlanProcessFilter.cMPlanID>, IsNull>,
                Or<Current<TALNEMEXPlanProcessFilter.cMPlanID>, Equal<TALNEMEXPlan.cMPlanID>>>>
            Plans;

        #region | Ctors & events

        public TALNEMEXCalculatePlanProcess()
        {
            TALNEMEXCalculatePlanProcess graph;
            var s = SetupRecord.Current;
            var filter = Filter;
			// The license result is read once, when the graph is built, and the delegate closes
			// over it, so every processing run uses this value.
			bool isLicensed = CWLicensingMaint.CheckLicense(this, "COLLMGT");

            Plans.SetProcessDelegate(
                delegate (List<TALNEMEXPlan> plans)
                {
                    bool anyError = false;
                    // Each run calculates on a new graph instance and does not use the screen's
                    // own graph.
                    graph = CreateInstance<TALNEMEXCalculatePlanProcess>();
					if (!isLicensed)
					{
						// Without a license no plan is calculated and no per-row result is set.
						PXProcessing<TALNEMEXPlan>.SetError("No valid Collections Management license key was found, please correct.");
					}
					else
					{
						foreach (var plan in plans)
						{
							try
							{
								// The filter's Run As User is copied onto every plan before
								// calculating, because CalculatePlan rejects a plan that has none.
								plan.RunAsUser = filter.Current.RunAsUser;
								// A positive count of run details gives an info message and zero
								// gives a warning; either way the loop goes on to the next plan.
								if (graph.CalculatePlan(plan) > 0)
									PXProcessing<TALNEMEXPlan>.SetInfo(plans.IndexOf(plan), "Plan calculated successfully");
								else
									PXProcessing<TALNEMEXPlan>.SetWarning(plans.IndexOf(plan), "Plan calculation didn't generate any results");
							}
							catch (Exception ex)
							{
								// An exception marks only this plan's row and the loop continues,
								// so one failing plan does not stop the others.
								anyError = true;
								PXProcessing<TALNEMEXPlan>.SetError(plans.IndexOf(plan),
									"Error calculating plan: " + ex.Message);
							}
						}

						// Throwing after the loop, rather than inside it, lets every plan get its
						// own message first and still reports the whole run as failed.
						if (anyError == true)
							throw new PXException("At least one plan hasn't been processed.");
					}
                });
        }

        #endregion

        #region | Actions

        public PXAction<TALNEMEXPlan> OpenPlanMaint;

        [PXButton]
        [PXUIField(DisplayName = "Open Plan Maintenence")]
        protected virtual void openPlanMaint()
        {
            // Opens plan maintenance on the plan under the grid cursor; with no current row the
            // search key is null.
            var graph = CreateInstance<TALNEMEXPlanMaint>();
            graph.CMPlan.Current = graph.CMPlan.Search<TALNEMEXPlan.cMPlanID>(Plans.Current?.CMPlanID);
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.Same);
        }

        #endregion

        #region | Helpers

        /// <summary>
        ///     Calculate the Collection Management plan accordingly with the parameters.
        /// </summary>
        /// <param name="plan">The Plan</param>
        /// <returns>How many customers used the plan.</returns>
        private int CalculatePlan(
            TALNEMEXPlan plan)
        {
            // Plans with no Run As User are refused before any run record is created.
            if (!plan.RunAsUser.HasValue)
            {
                throw new PXException("Please provide a value for Run As User field.");
            }

            //Create the graph TALNEMEXPlanRunMaint
            var graphTALNEMEXPlanRunMaint = CreateInstance<TALNEMEXPlanRunMaint>();

            //Insert a new TALNEMEXPlanRunHeader record
            var talnemexPlanRunHeaderRow = graphTALNEMEXPlanRunMaint.PlanRun.Insert();
            // The ID and user are written directly onto the inserted header row; they are saved
            // only with the Update and save in CalculatePlanRunDetails, which run only when at
            // least one detail was produced.
            talnemexPlanRunHeaderRow.CMPlanID = plan.CMPlanID;
            talnemexPlanRunHeaderRow.RunAsUser = plan.RunAsUser;

            //Calculate the plan
            return CalculatePlanRunDetails(graphTALNEMEXPlanRunMaint, plan, talnemexPlanRunHeaderRow);
        }

        /// <summary>
        /// Entry point for callers that already have a run graph with a header; the plan is
        /// reloaded by the header's plan ID through that graph before the shared calculation runs.
        /// </summary>
        public int CalculatePlan(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, TALNEMEXPlanRunHeader talnemexPlanRunHeaderRow)
        {
            TALNEMEXPlan plan = SelectFrom<TALNEMEXPlan>
                .Where<TALNEMEXPlan.cMPlanID.IsEqual<@P.AsString>>
                .View.Select(graphTALNEMEXPlanRunMaint, talnemexPlanRunHeaderRow.CMPlanID);

            return CalculatePlanRunDetails(graphTALNEMEXPlanRunMaint, plan, talnemexPlanRunHeaderRow);
        }
        
        private int CalculatePlanRunDetails(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, TALNEMEXPlan plan, TALNEMEXPlanRunHeader talnemexPlanRunHeaderRow)
        {
            // Grouping by customer gives one row per customer. Min on due date keeps the oldest
            // qualifying document, and Max on last executed step keeps the highest step recorded
            // for this plan. The left join still returns customers that have never run the plan,
            // with a null execution row. Parameters bind in order: plan ID for the customer plan,
            // plan floor for the document balance, and plan ID again for the execution join.
            var customers = SelectFrom<TALNEMEXCustomer>
                .InnerJoin<ARRegister>.On<ARRegister.customerID.IsEqual<TALNEMEXCustomer.customerID>
                    .And<TALNEMEXCustomer.planID.IsEqual<@P.AsString>>
                    .And<ARRegister.status.IsEqual<ARDocStatus.open>>
                    .And<ARRegister.docBal.IsGreaterEqual<@P.AsDecimal>>
                    .And<ARRegister.dueDate.IsNotNull>
                    .And<ARRegister.hold.IsEqual<False>>>
                .LeftJoin<TALNEMEXCustomerPlanExecution>.On<TALNEMEXCustomerPlanExecution.cMPlanID.IsEqual<@P.AsString>.And<TALNEMEXCustomerPlanExecution.customerID.IsEqual<TALNEMEXCustomer.customerID>>>
                .Where<True.IsEqual<True>>
                .Aggregate<To<
                    GroupBy<TALNEMEXCustomer.customerID>
                    , Min<ARRegister.dueDate>
                    , Max<TALNEMEXCustomerPlanExecution.lastExecutedStep>
                    >>
                .OrderBy<Asc<TALNEMEXCustomer.customerID,Desc<ARRegister.dueDate>>>
                .View.Select(graphTALNEMEXPlanRunMaint, plan.CMPlanID, plan.PlanFloor, plan.CMPlanID);

            foreach (var customerWithDueDocument in customers)
            {
                var talneMexCustomerRow = (TALNEMEXCustomer)customerWithDueDocument;
                var arRegisterRow = customerWithDueDocument.GetItem<ARRegister>();
                var talneMexCustomerPlanExecutionRow = customerWithDueDocument.GetItem<TALNEMEXCustomerPlanExecution>();
                // Overdue days come from the oldest due date. For example, a customer with
                // documents due 10 and 40 days ago is treated as 40 days overdue.
                var overdueDays = TALNEMEXPlanCalculationHelper.GetOverdueDays(arRegisterRow.DueDate.Value);
                var planNextMaxStep = TALNEMEXPlanCalculationHelper.GetPlanNextStep(overdueDays, plan);
                // The helper returns -1 when no step applies to this number of overdue days, and
                // such customers are skipped.
                if (planNextMaxStep == -1)
                    continue;
                if (CanAddNewActivity(talneMexCustomerPlanExecutionRow, planNextMaxStep, plan))
                    AddActivityFromPlan(graphTALNEMEXPlanRunMaint, talneMexCustomerRow.CustomerID, planNextMaxStep, plan, overdueDays);
            }

            // The view select includes rows inserted into the cache during this call, so the count
            // is the number of details produced for this run.
            var planDetailsCounter = graphTALNEMEXPlanRunMaint.PlanRunDetails.Select().Count;
            if (planDetailsCounter > 0)
            {
                // The header is updated and saved only when details exist; with none, nothing from
                // this run is persisted and 0 is returned.
                talnemexPlanRunHeaderRow.Status = "C";
                graphTALNEMEXPlanRunMaint.PlanRun.Update(talnemexPlanRunHeaderRow);
                graphTALNEMEXPlanRunMaint.Actions.PressSave();
            }

            return planDetailsCounter;
        }

        /// <summary>
        /// Returns false only when an execution row exists, its last executed step equals the
        /// computed step, and the plan's afterLast is "STOP". For example, last step 3, computed
        /// step 3 and STOP means skip; the same case with any other afterLast value lets step 3 be
        /// added again, still subject to the grace check.
        /// </summary>
        private bool CanAddNewActivity(TALNEMEXCustomerPlanExecution talneMexCustomerPlanExecutionRow, int planNextMaxStep, TALNEMEXPlan plan)
        {
            if (talneMexCustomerPlanExecutionRow != null)
            {
                if (talneMexCustomerPlanExecutionRow.LastExecutedStep.HasValue && 
                    talneMexCustomerPlanExecutionRow.LastExecutedStep == planNextMaxStep && 
                    plan.afterLast == "STOP")
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        private void AddActivityFromPlan(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int? customerID, int planStep, TALNEMEXPlan plan, int overdueDays)
        {
            // Maps the step number to that step's type, template, report, follow-up days and grace
            // fields; step values outside 1 to 8 add nothing.
            switch (planStep)
            {
                case 1:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 1, plan.activity1Type, plan.activity1Template, plan.activity1Report, plan.activity1FUPDays, plan.activity1Grace, customerID, overdueDays);
                    break;
                case 2:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 2, plan.activity2Type, plan.activity2Template, plan.activity2Report, plan.activity2FUPDays, plan.activity2Grace, customerID, overdueDays);
                    break;
                case 3:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 3, plan.activity3Type, plan.activity3Template, plan.activity3Report, plan.activity3FUPDays, plan.activity3Grace, customerID, overdueDays);
                    break;
                case 4:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 4, plan.activity4Type, plan.activity4Template, plan.activity4Report, plan.activity4FUPDays, plan.activity4Grace, customerID, overdueDays);
                    break;
                case 5:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 5, plan.activity5Type, plan.activity5Template, plan.activity5Report, plan.activity5FUPDays, plan.activity5Grace, customerID, overdueDays);
                    break;
                case 6:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 6, plan.activity6Type, plan.activity6Template, plan.activity6Report, plan.activity6FUPDays, plan.activity6Grace, customerID, overdueDays);
                    break;
                case 7:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 7, plan.activity7Type, plan.activity7Template, plan.activity7Report, plan.activity7FUPDays, plan.activity7Grace, customerID, overdueDays);
                    break;
                case 8:
                    AddActivityToRunDetail(graphTALNEMEXPlanRunMaint, 8, plan.activity8Type, plan.activity8Template, plan.activity8Report, plan.activity8FUPDays, plan.activity8Grace, customerID, overdueDays);
                    break;
            }
        }

        private void AddActivityToRunDetail(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int step, string type, string template, string report, int? fupdays, int? gracedays, int? cust, int overdueDays)
        {
            // Reads the days since this customer last had an activity for this plan step; the plan
            // ID comes from the run header, which must be current.
            var stepLastRunDays = GetStepLastRunDays(cust, graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID, step);
            // Adds the detail when there is no earlier activity (-1), when the grace days are
            // null, or when at least the grace days have passed. For example, with grace 7, an
            // activity 5 days ago blocks the step and one 7 days ago allows it.
            if ((stepLastRunDays >= gracedays || stepLastRunDays < 0) || gracedays == null)
            {
                var detail = new TALNEMEXPlanRunDetails()
                {
                    PlanRefNbr = (graphTALNEMEXPlanRunMaint.PlanRun.Current).PlanRefNbr
                };
                // The detail is inserted with only its plan reference, then copied so the field
                // changes made in AddActivity go through Update against a separate object.
                detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Insert(detail);
                detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Cache.CreateCopy(detail) as TALNEMEXPlanRunDetails;

                AddActivity(graphTALNEMEXPlanRunMaint, detail, step, type, template, report, fupdays, cust, overdueDays);
            }

        }

        private void AddActivity(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, TALNEMEXPlanRunDetails detail, int step, string type, string template, string report, int? fupdays, int? cust, int overdueDays)
        {
            // Each branch fills the copied detail and pushes it back with Update. Any other type
            // leaves the inserted row with only its plan reference.
            switch (type)
            {
                case "EMAIL":

                    detail.ActivityNote = graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID;
                    detail.ActivityReport = report;
                    detail.ActivityTemplate = template;
                    detail.ActivityType = type;
                    detail.CustomerID = cust;
                    
                    // For emails the subject comes from the step's notification template, which
                    // throws if that template is not found.
                    detail.ActivitySubject = CheckActiveStepForSubject(graphTALNEMEXPlanRunMaint, step, true);

                    #region | Email Recipients
                    // Recipients whose Hidden flag is true go to Bcc and the rest go to To, each
                    // list joined with semicolons. For example, visible a@x and b@x give EmailTo
                    // "a@x;b@x".
                    foreach (var email in _GetToEmail(graphTALNEMEXPlanRunMaint, cust, template))
                    {
                        if (email.Item2 == false)
                        {
                            if (string.IsNullOrEmpty(detail.EmailTo))
                            {
                                detail.EmailTo = email.Item1;
                            }
                            else
                            {
                                detail.EmailTo = $"{detail.EmailTo};{email.Item1}";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(detail.BccTo))
                            {
                                detail.BccTo = email.Item1;
                            }
                            else
                            {
                                detail.BccTo = $"{detail.BccTo};{email.Item1}";
                            }
                        }
                    }
                    #endregion

                    detail.Step = step;
                    detail.LateDays = overdueDays;
                    detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Update(detail);

                    break;
                case "TASK":

                    // Task and phone activities carry the step's follow-up days; note activities
                    // do not.
                    detail.ActivityFUPDays = fupdays;
                    detail.ActivityNote = graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID;
                    detail.ActivityType = type;
                    detail.CustomerID = cust;
                    detail.Step = step;
                    detail.LateDays = overdueDays;
                    detail.ActivitySubject = CheckActiveStepForSubject(graphTALNEMEXPlanRunMaint, step);

                    detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Update(detail);

                    break;
                case "NOTE":

                    detail.ActivityNote = graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID;
                    detail.ActivityType = type;
                    detail.CustomerID = cust;
                    detail.Step = step;
                    detail.LateDays = overdueDays;
                    detail.ActivitySubject = CheckActiveStepForSubject(graphTALNEMEXPlanRunMaint, step);

                    detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Update(detail);

                    break;
                case "PHONE":

                    detail.ActivityFUPDays = fupdays;
                    detail.ActivityNote = graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID;
                    detail.ActivityType = type;
                    detail.CustomerID = cust;
                    detail.Step = step;
                    detail.LateDays = overdueDays;
                    detail.ActivitySubject = CheckActiveStepForSubject(graphTALNEMEXPlanRunMaint, step);

                    detail = graphTALNEMEXPlanRunMaint.PlanRunDetails.Update(detail);

                    break;
            }
        }

        private string CheckActiveStepForSubject(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int planStep, bool isEmail = false)
        {
            // The plan is reloaded by the run header's plan ID, so the subject reflects the stored
            // plan record.
            TALNEMEXPlan talneMexPlanRow = SelectFrom<TALNEMEXPlan>
                .Where<
                    TALNEMEXPlan.cMPlanID.IsEqual<@P.AsString>>
                .View.Select(graphTALNEMEXPlanRunMaint, graphTALNEMEXPlanRunMaint.PlanRun.Current.CMPlanID);

            if (isEmail)
            {
                // For step values outside 1 to 8 this empty instance is kept and its subject is
                // returned as is.
                Notification planNotification = new Notification();

                switch (planStep)
                {
                    case 1:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity1Template);
                        break;
                    case 2:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity2Template);
                        break;
                    case 3:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity3Template);
                        break;
                    case 4:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity4Template);
                        break;
                    case 5:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity5Template);
                        break;
                    case 6:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity6Template);
                        break;
                    case 7:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity7Template);
                        break;
                    case 8:
                        planNotification = GetNotificationTemplate(talneMexPlanRow.activity8Template);
                        break;
                }

                // A template name with no matching notification makes the search return null; the
                // exception then goes up to the processing loop and marks the plan as failed.
                if (planNotification == null)
                {
                    throw new PXException(PXLocalizer.LocalizeFormat("Notfication template is missing for step {0}", planStep));
                }

                return planNotification.Subject;
            }
            else
            {
                // Non-email steps use the step's note text as the subject, and an empty string for
                // step values outside 1 to 8.
                switch (planStep)
                {
                    case 1:
                        return talneMexPlanRow.activity1Note;
                    case 2:
                        return talneMexPlanRow.activity2Note;
                    case 3:
                        return talneMexPlanRow.activity3Note;
                    case 4:
                        return talneMexPlanRow.activity4Note;
                    case 5:
                        return talneMexPlanRow.activity5Note;
                    case 6:
                        return talneMexPlanRow.activity6Note;
                    case 7:
                        return talneMexPlanRow.activity7Note;
                    case 8:
                        return talneMexPlanRow.activity8Note;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Looks up a notification by name through this graph; returns null when none matches.
        /// </summary>
        private Notification GetNotificationTemplate(string templateName)
        {
            return SelectFrom<Notification>
                .Where<
                    Notification.name.IsEqual<@P.AsString>>
                .View.Select(this, templateName);
        }

        private int GetStepLastRunDays(int? cust, string planid, int step)
        {
            // Takes the most recent activity for this customer, plan and step by plan date,
            // because only the latest one drives the grace check.
            TALNEMEXActivity lastRunByCustomer = SelectFrom<TALNEMEXActivity>
                .Where<TALNEMEXActivity.customerID.IsEqual<@P.AsInt>
                    .And<TALNEMEXActivity.planStep.IsEqual<@P.AsInt>>
                    .And<TALNEMEXActivity.planid.IsEqual<@P.AsString>>>
                .OrderBy<TALNEMEXActivity.plandate.Desc>
                .View.Select(this, cust, step, planid);

            if (lastRunByCustomer != null)
            {
                // The cast truncates to whole days, so 2.9 days since the last activity counts as
                // 2.
                return (int)(DateTime.Now - lastRunByCustomer.PlanDate).Value.TotalDays;
            }
            else
            {
                // The -1 sentinel means "never run", and AddActivityToRunDetail treats it as past
                // the grace period.
                return -1;
            }
        }

        /// <summary>
        /// Builds the email recipient list as (address, hidden) pairs.
        /// </summary>
        private List<Tuple<string, bool>> _GetToEmail(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int? customerID, string notificationid)
        {
            var emailRecipients = new List<Tuple<string, bool>>();

            emailRecipients.AddRange(_GetCustomerCollectionRecipientEmails(graphTALNEMEXPlanRunMaint, customerID, notificationid));

            // The fallbacks are tried in order: billing, then primary, then collections contact.
            // Each is used only while the list is still empty, so at most one default contact is
            // added, and always as a visible recipient.
            if (emailRecipients.Count == 0)
            {
                var billingContact = _GetCustomerDefaultContactTuple(graphTALNEMEXPlanRunMaint, customerID, _CustomerDefaultContactType.BILLING);
                if (billingContact != null)
                    emailRecipients.Add(billingContact);
            }

            if (emailRecipients.Count == 0)
            {
                var primaryContact = _GetCustomerDefaultContactTuple(graphTALNEMEXPlanRunMaint, customerID, _CustomerDefaultContactType.PRIMARY);
                if (primaryContact != null)
                    emailRecipients.Add(primaryContact);
            }

            if (emailRecipients.Count == 0)
            {
                var collectionsContact = _GetCustomerDefaultContactTuple(graphTALNEMEXPlanRunMaint, customerID, _CustomerDefaultContactType.COLLECTIONS);
                if (collectionsContact != null)
                    emailRecipients.Add(collectionsContact);
            }

            return emailRecipients;
        }

        /// <summary>
        /// Resolves one default contact for the customer by joining through the field the type code
        /// selects; a type code not handled by the switch returns null.
        /// </summary>
        private static Contact _GetCustomerDefaultContact(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int? customerID, char customerDefaultContactType)
        {
            Contact contact = null;

            switch (customerDefaultContactType)
            {
                case _CustomerDefaultContactType.BILLING:
                    // The PXResult is narrowed to its Contact part through the result's implicit
                    // conversion.
                    contact = (PXResult<Customer, Contact>)(PXResult<Customer>)SelectFrom<Customer>
                        .InnerJoin<Contact>.On<Customer.defBillContactID.IsEqual<Contact.contactID>>
                        .Where<Customer.bAccountID.IsEqual<@P.AsInt>>
                        .View.Select(graphTALNEMEXPlanRunMaint, customerID);
                    break;

                case _CustomerDefaultContactType.COLLECTIONS:
                    contact = (PXResult<TALNEMEXCustomer, Contact>)(PXResult<TALNEMEXCustomer>)SelectFrom<TALNEMEXCustomer>
                        .InnerJoin<Contact>.On<TALNEMEXCustomer.defaultCollContactID.IsEqual<Contact.contactID>>
                        .Where<TALNEMEXCustomer.customerID.IsEqual<@P.AsInt>>
                        .View.Select(graphTALNEMEXPlanRunMaint, customerID);

                    break;

                case _CustomerDefaultContactType.PRIMARY:
                    contact = (PXResult<Customer, Contact>)(PXResult<Customer>)SelectFrom<Customer>
                        .InnerJoin<Contact>.On<Customer.defContactID.IsEqual<Contact.contactID>>
                        .Where<Customer.bAccountID.IsEqual<@P.AsInt>>
                        .View.Select(graphTALNEMEXPlanRunMaint, customerID);
                    break;
            }

            return contact;
        }

        /// <summary>
        /// Resolves the addresses configured for this customer and notification; only active
        /// mailings with active detail rows are read.
        /// </summary>
        private static List<Tuple<string, bool>> _GetCustomerCollectionRecipientEmails(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int? customerID, string notificationid)
        {
            var customerRecipientDetails = new List<Tuple<string, bool>>();

            // A customer maintenance graph is loaded on this customer so its default and billing
            // contact IDs are available for resolving contact types.
            var ccm = PXGraph.CreateInstance<CustomerMaint>();
            ccm.BAccount.Current = ccm.BAccount.Search<BAccountR.bAccountID>(customerID);
            ccm.CurrentCustomer.Current = ccm.CurrentCustomer.Select();

            var customerRecipients = SelectFrom<TALNEMEXRecipient>
                .InnerJoin<TALNEMEXRecipientDet>.On<
                    TALNEMEXRecipientDet.mailingID.IsEqual<TALNEMEXRecipient.mailingID>
                    .And<TALNEMEXRecipientDet.customerID.IsEqual<TALNEMEXRecipient.customerID>>
                    .And<TALNEMEXRecipientDet.active.IsEqual<True>>>
                .Where<TALNEMEXRecipient.customerID.IsEqual<@P.AsInt>
                    .And<TALNEMEXRecipient.notificationID.IsEqual<@P.AsString>>
                    .And<TALNEMEXRecipient.activeMailing.IsEqual<True>>>
                .View.Select(graphTALNEMEXPlanRunMaint, customerID, notificationid);

            foreach (var customerRecipient in customerRecipients)
            {
                var recipient = (TALNEMEXRecipient)customerRecipient;
                var receipientDetRow = customerRecipient.GetItem<TALNEMEXRecipientDet>();
                var contactID = _GetContactIDByNotificationType(receipientDetRow, ccm.CurrentCustomer.Current);
                Contact contact = SelectFrom<Contact>
                    .Where<Contact.contactID.IsEqual<@P.AsInt>>
                    .View.Select(graphTALNEMEXPlanRunMaint, contactID);
                // Contacts without an email are skipped; addresses are trimmed and carry the
                // detail row's Hidden flag.
                if (contact != null && !string.IsNullOrEmpty(contact.EMail))
                    customerRecipientDetails.Add(Tuple.Create(contact.EMail.Trim(), receipientDetRow.Hidden.Value));
            }


            return customerRecipientDetails;
        }

        /// <summary>
        /// Returns a visible recipient only when a contact with an ID and a non-empty email was
        /// found, otherwise null.
        /// </summary>
        private static Tuple<string, bool> _GetCustomerDefaultContactTuple(TALNEMEXPlanRunMaint graphTALNEMEXPlanRunMaint, int? customerID, char customerDefaultContactType)
        {
            var contact = _GetCustomerDefaultContact(graphTALNEMEXPlanRunMaint, customerID, customerDefaultContactType);
            if (contact?.ContactID != null)
                if (!string.IsNullOrEmpty(contact.EMail))
                    return Tuple.Create(contact.EMail.Trim(), false);

            return null;
        }

        /// <summary>
        /// Maps a recipient detail's contact type to a contact ID. Types C and E use the detail's
        /// own contact, P uses the customer's default contact, and unknown types return null, which
        /// makes the contact lookup find nothing so the entry is skipped.
        /// </summary>
        private static int? _GetContactIDByNotificationType(TALNEMEXRecipientDet receipientDetRow, Customer currentCustomer )
        {
            switch (receipientDetRow.ContactType)
            {
                case "C":
                case "E":
                    return receipientDetRow.ContactID;
                case "B":
                case "S":
                    if (currentCustomer == null) return null;
                    // When the billing contact is overridden the separate billing contact is
                    // used; otherwise the customer's default contact is used.
                    return currentCustomer.OverrideBillContact == true ? currentCustomer.DefBillContactID : currentCustomer.DefContactID;
                case "P":
                    return currentCustomer == null ? (int?)null : currentCustomer.DefContactID;
            }
            return null;
        }
        #endregion

        #region | Classes

        /// <summary>
        /// Character codes used by _GetCustomerDefaultContact to choose which default contact to
        /// join on.
        /// </summary>
        private class _CustomerDefaultContactType
        {
            public const char PRIMARY = 'P';
            public const char BILLING = 'B';
            public const char COLLECTIONS = 'C';
        }

        #endregion

        /// <summary>
        /// Flags Run As User on the filter while it is empty and clears the flag once it is set,
        /// matching the check CalculatePlan enforces during processing.
        /// </summary>
        protected virtual void TALNEMEXPlanProcessFilter_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            var row = ((TALNEMEXPlanProcessFilter)e.Row);
            if (row == null) return;

            PXUIFieldAttribute.SetError<TALNEMEXPlanProcessFilter.runAsUser>(sender, row,
                !row.RunAsUser.HasValue ? "Please provide a value" : null);
        }
    }
}
