/*
 * Runs as a customization plugin step during a database update and brings stored collections data
 * up to date. It creates missing numbering sequences and a notification template, derives plan-run
 * header statuses, fills unset setup and plan fields with defaults, gives each customer one
 * default collector link, and copies user full names onto collectors. UpdateDatabase runs these
 * steps in a fixed order on one setup graph. The collector-name step is the exception and builds
 * its own graph. Each step first looks for missing or outdated values and writes only those,
 * persisting its own changes before the next step starts.
 */
using Alvinix.CM;
using Alvinix.CM.Common;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.SM;
using System;
using System.Collections.Generic;
using System.Linq;
using Customization;

namespace Collections.Plugin
{
    public class TALNEMEXCollectionsPlugin : CustomizationPlugin
    {
        /// <summary>
        /// Defaults for the three DSO periods. SetMissingSetupInfo applies them together, and only
        /// when all three setup periods are unset.
        /// </summary>
        private const int DEFAULT_DSO_P1 = 90;
        private const int DEFAULT_DSO_P2 = 180;
        private const int DEFAULT_DSO_P3 = 365;

        public override void UpdateDatabase()
        {
            WriteLog("Collections Plugin - UpdateDatabaseY");

            TALNEMEXSetupMtce graph = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
            TALNEMEXSetup collectorSetup = SelectFrom<TALNEMEXSetup>.View.Select(graph);

                        // Nothing runs until a setup row exists, so defaults are only filled in
                        // once setup has been entered.
                        if (collectorSetup == null)
                        {
                            return;
                        }

            // A PXSetupNotEnteredException from any step is swallowed, which ends the update
            // quietly and skips every remaining step; any other exception is rethrown.
            try
            {
                // CreateDefaultItems runs first so that the PROMISE numbering exists before
                // SetMissingSetupInfo points the setup's PromiseSeq at it.
                CreateDefaultItems(graph);
                UpdatePlanDetails(graph);
                SetMissingSetupInfo(graph);
                UpdateSetDefaultCollector(graph);
                UpdateCollectorFullName();
                UpdateDefaultOwnerAssignment(graph);
            }
            catch (PXSetupNotEnteredException)
            {
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Fills every unset owner-assignment field on each plan: the line-level flag becomes
        /// false, and the plan code and all eight activity codes become RunAsUser. Fields that
        /// already hold a value keep it, plans with nothing unset are not touched, and all changes
        /// go out in one Persist at the end.
        /// </summary>
        private void UpdateDefaultOwnerAssignment(PXGraph graph)
        {
            PXResultset<TALNEMEXPlan> plans = PXSelect<TALNEMEXPlan>.Select(graph);
            // A standalone cache on the caller's graph collects the changed plans, and Persist
            // with PXDBOperation.Update writes the rows marked as updated.
            PXCache<TALNEMEXPlan> planCache = new PXCache<TALNEMEXPlan>(graph);
            foreach (TALNEMEXPlan plan in plans)
            {
                if (plan.OwnAsgnLineLevel == null ||
                    plan.OwnerAssignCd == null ||
                    plan.Activity1OwnerAssignCd == null ||
                    plan.Activity2OwnerAssignCd == null ||
                    plan.Activity3OwnerAssignCd == null ||
                    plan.Activity4OwnerAssignCd == null ||
                    plan.Activity5OwnerAssignCd == null ||
                    plan.Activity6OwnerAssignCd == null ||
                    plan.Activity7OwnerAssignCd == null ||
                    plan.Activity8OwnerAssignCd == null)
                {
                    plan.OwnAsgnLineLevel = plan.OwnAsgnLineLevel == null ? false : plan.OwnAsgnLineLevel;
                    plan.OwnerAssignCd = plan.OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity1OwnerAssignCd = plan.Activity1OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity2OwnerAssignCd = plan.Activity2OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity3OwnerAssignCd = plan.Activity3OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity4OwnerAssignCd = plan.Activity4OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity5OwnerAssignCd = plan.Activity5OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity6OwnerAssignCd = plan.Activity6OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity7OwnerAssignCd = plan.Activity7OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    plan.Activity8OwnerAssignCd = plan.Activity8OwnerAssignCd ?? TALNEMEXOwnerAssignCd.RunAsUser;
                    planCache.Update(plan);
                }
            }

            planCache.Persist(PXDBOperation.Update);
        }

        /// <summary>
        /// Copies each collector's user full name onto the collector whenever the two differ. It
        /// uses its own collector maintenance graph, so changes go through that graph's Collectors
        /// view and are saved together by one PressSave.
        /// </summary>
        private void UpdateCollectorFullName()
        {
            TALNEMEXCollectorMaint graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
            List<TALNEMEXCollectors> collectors =
          PXSelect<TALNEMEXCollectors>.Select(graph).RowCast<TALNEMEXCollectors>().ToList();
            foreach (var collector in collectors)
            {
                // A collector whose user is missing keeps its full name.
                Users user = PXSelect<Users, Where<Users.pKID, Equal<Required<Users.pKID>>>>
                    .Select(graph, collector.UserID);

                // Collectors whose name already matches are skipped, so an unchanged collector is
                // never marked as updated.
                if (user != null && collector.FullName != user.FullName)
                {
                    collector.FullName = user.FullName;
                    graph.Collectors.Update(collector);
                }
            }
            graph.Actions.PressSave();
        }

        /// <summary>
        /// Gives every customer that has an unset IsDefault on any collector link exactly one
        /// default link. The inner join finds those customers, and GroupBy on acctCD returns each
        /// customer once even when several of its links are unset.
        /// </summary>
        private void UpdateSetDefaultCollector(PXGraph graph)
        {

            List<Customer> customers = PXSelect<Customer,
            InnerJoin<TALNEMEXCollectorCustomer, On<Customer.bAccountID, Equal<TALNEMEXCollectorCustomer.customerID>>>,
            Where<TALNEMEXCollectorCustomer.isDefault, IsNull>,
            Aggregate<GroupBy<Customer.acctCD>>>.Select(graph).RowCast<Customer>().ToList();

            if (customers == null) { return; }

            // cnt counts only links that were actually changed, so unchanged links never bring a
            // flush closer.
            int cnt = 0;
            PXCache<TALNEMEXCollectorCustomer> collectorcachevar = new PXCache<TALNEMEXCollectorCustomer>(graph);
            foreach (Customer customer in customers)
            {
                // All links of the customer are reloaded, ordered by IsDefault descending, so a
                // link already flagged true comes first and keeps the default. Example: links
                // (true, null) leave the first alone and set the second to false, while (null,
                // null) become (true, false).
                List<TALNEMEXCollectorCustomer> collectorCust =
                PXSelect<TALNEMEXCollectorCustomer,
                Where<TALNEMEXCollectorCustomer.customerID, Equal<Required<TALNEMEXCollectorCustomer.customerID>>>,
                   OrderBy<Desc<TALNEMEXCollectorCustomer.isDefault>>>.Select(graph, customer.BAccountID).RowCast<TALNEMEXCollectorCustomer>().ToList();

                if (collectorCust != null)
                {
                    for (int i = 0; i < collectorCust.Count; i++)
                    {
                        Boolean bUpdate = false;
                        if (i == 0)
                        {
                            if (collectorCust[i].IsDefault == null || collectorCust[i].IsDefault == false)
                            {
                                collectorCust[i].IsDefault = true;
                                bUpdate = true;
                            }
                        }
                        else
                        {
                            if (collectorCust[i].IsDefault == null || collectorCust[i].IsDefault == true)
                            {
                                collectorCust[i].IsDefault = false;
                                bUpdate = true;
                            }
                        }

                        if (bUpdate == true)
                        {
                            collectorcachevar.Update(collectorCust[i]);
                            cnt++;
                        }

                        // Every 100 changed links are persisted and the cache is cleared to keep
                        // it small. Example: 250 changes are written as 100, then 100, and the
                        // last 50 after the loop.
                        if (cnt == 100)
                        {
                            collectorcachevar.Persist(PXDBOperation.Update);
                            collectorcachevar.Clear();
                            cnt = 0;
                        }
                    }

                }
            }

            // Writes the final batch of fewer than 100 changes that the loop left in the cache.
            collectorcachevar.Persist(PXDBOperation.Update);
        }

        /// <summary>
        /// Fills defaults into unset fields of the first setup row and persists once if anything
        /// changed. Fields that already hold a value, including false or zero, are left as they
        /// are.
        /// </summary>
        private void SetMissingSetupInfo(PXGraph graph)
        {

            TALNEMEXSetup record = PXSelect<TALNEMEXSetup>.Select
                (graph).RowCast<TALNEMEXSetup>().FirstOrDefault();
                                if (record == null)
                                {
                                    return;
                                }

            PXCache<TALNEMEXSetup> collsetupcache = new PXCache<TALNEMEXSetup>(graph);

            bool bUpdate = false;

            if (record.Aging4 == null)
            {
                record.Aging4 = 120; // Default Aging4 value once added
                bUpdate = true;
            }

            if (record.AutoCompleteSentEmailActivities == null)
            {
                record.AutoCompleteSentEmailActivities = false;
                bUpdate = true;
            }

            // DSO periods are defaulted as a group: if any one of them is set, none is filled, so
            // a partly set trio stays as it is.
            if (record.DSOPeriod1 == null && record.DSOPeriod2 == null && record.DSOPeriod3 == null)
            {
                record.DSOPeriod1 = DEFAULT_DSO_P1;
                record.DSOPeriod2 = DEFAULT_DSO_P2;
                record.DSOPeriod3 = DEFAULT_DSO_P3;
                bUpdate = true;
            }
            if (record.DSOInclUnappliedPmts == null)
            {
                record.DSOInclUnappliedPmts = false;
                bUpdate = true;
            }
            if (record.DefaultEmailAccount == null)
            {
                // Takes the first email account that the select returns; with none it stays null.
                EMailAccount emailAccount = PXSelect<EMailAccount>.Select(graph);
                record.DefaultEmailAccount = emailAccount?.EmailAccountID;
                bUpdate = true;
            }
            // Points at the promise numbering sequence that CreateDefaultItems creates when it is
            // missing.
            if (record.PromiseSeq == null)
            {
                record.PromiseSeq = Defaults.PromiseSeq;
                bUpdate = true;
            }


            // The cache write only happens when at least one field was filled, so a complete setup
            // row is not rewritten.
            if (bUpdate == true)
            {
                collsetupcache.Update(record);
                collsetupcache.Persist(PXDBOperation.Update);
            }

        }

        /// <summary>
        /// Derives a Status for each plan-run header from its detail rows. The left join yields one
        /// row per detail, or a single row with an empty detail for a header that has none. The
        /// result is N when there are no details, E when at least one detail has an ExecutedDate,
        /// and C when details exist but none has one.
        /// </summary>
        private void UpdatePlanDetails(PXGraph graph)
        {
            PXResultset<TALNEMEXPlanRunHeader> query = PXSelectJoin<TALNEMEXPlanRunHeader,
                LeftJoin<TALNEMEXPlanRunDetails, On<TALNEMEXPlanRunDetails.planRefNbr, Equal<TALNEMEXPlanRunHeader.planRefNbr>>>>
                .Select(graph);
            if (query.Count == 0)
            {
                return;
            }

            TALNEMEXPlanRunHeader rec = (TALNEMEXPlanRunHeader)query[0];

            if (rec == null) { return; }

            // Only the first returned header's Status is checked; if it is already set the whole
            // step is skipped, so statuses are derived only while that header is still empty.
            if (rec.Status != null) { return; }

            // plans holds one entry per PlanRefNbr; later joined rows of the same plan can only
            // add to it or replace that entry.
            List<TALNEMEXPlanRunHeader> plans = new List<TALNEMEXPlanRunHeader>();

            TALNEMEXPlanRunHeader planHeaderRow = new TALNEMEXPlanRunHeader();
            TALNEMEXPlanRunDetails planDetailsRow = new TALNEMEXPlanRunDetails();
            TALNEMEXPlanRunHeader planActiveRow = new TALNEMEXPlanRunHeader();

            foreach (PXResult<TALNEMEXPlanRunHeader> everyRow in query)
            {
                PXResult<TALNEMEXPlanRunHeader, TALNEMEXPlanRunDetails> planHeaderRowCombined = (PXResult<TALNEMEXPlanRunHeader, TALNEMEXPlanRunDetails>)everyRow;

                planHeaderRow = (TALNEMEXPlanRunHeader)planHeaderRowCombined;
                planDetailsRow = (TALNEMEXPlanRunDetails)planHeaderRowCombined;

                // A header without details comes back with an empty detail row, so a null
                // PlanRefNbr marks that case just as a null row does.
                if (planDetailsRow == null || (planDetailsRow != null && planDetailsRow.PlanRefNbr == null))
                {
                    planHeaderRow.Status = "N";
                    plans.Add(planHeaderRow);
                }
                else if (planDetailsRow.ExecutedDate != null)
                {
                    // E outranks C: an executed detail replaces a C entry, while an existing E
                    // entry is kept, so the first executed detail in result order supplies
                    // ExecutedDate. Example: details (not executed, executed) give C and then E;
                    // in the reverse order E is added and the later C is ignored.
                    planActiveRow = plans.Find(plan => plan.PlanRefNbr == planHeaderRow.PlanRefNbr);

                    TALNEMEXPlanRunHeader updatedPlanRunHeader = PXCache<TALNEMEXPlanRunHeader>.CreateCopy(planHeaderRow);
                    updatedPlanRunHeader.Status = "E";
                    updatedPlanRunHeader.ExecutedDate = planDetailsRow.ExecutedDate;

                    if (planActiveRow == null)
                    {
                        plans.Add(updatedPlanRunHeader);
                    }
                    else if (planActiveRow.Status == "C")
                    {
                        int idx = plans.FindIndex(plan => plan.PlanRefNbr == planHeaderRow.PlanRefNbr);
                        plans.RemoveAt(idx);
                        plans.Add(updatedPlanRunHeader);
                    }
                }
                else
                {
                    // A detail without an ExecutedDate adds C only when the plan has no entry yet,
                    // so it can never override an E.
                    planActiveRow = plans.Find(plan => plan.PlanRefNbr == planHeaderRow.PlanRefNbr);

                    TALNEMEXPlanRunHeader updatedPlanRunHeader = PXCache<TALNEMEXPlanRunHeader>.CreateCopy(planHeaderRow);
                    updatedPlanRunHeader.Status = "C";

                    if (planActiveRow == null)
                    {
                        plans.Add(updatedPlanRunHeader);
                    }
                }
            }

            // The collected headers go through a standalone cache and are written in one Persist.
            if (plans.Count > 0)
            {
                PXCache<TALNEMEXPlanRunHeader> headerCache = new PXCache<TALNEMEXPlanRunHeader>(graph);
                foreach (TALNEMEXPlanRunHeader plan in plans)
                {
                    headerCache.Update(plan);
                }
                headerCache.Persist(PXDBOperation.Update);
            }
        }

        /// <summary>
        /// Creates the collection-plan numbering sequence, the promise numbering sequence and the
        /// notification template, each only when no row with that numbering ID or screen ID exists
        /// yet, so repeated runs do not duplicate them.
        /// </summary>
        private void CreateDefaultItems(PXGraph graph)
        {
            if (PXSelectReadonly<PX.Objects.CS.Numbering, Where<PX.Objects.CS.Numbering.numberingID, Equal<Required<PX.Objects.CS.Numbering.numberingID>>>>.Select(graph, Defaults.CollectionPlanSeq).RowCount == 0)
            {
                PX.Objects.CS.NumberingMaint nbgraph = PXGraph.CreateInstance<PX.Objects.CS.NumberingMaint>();
                // The header row is inserted before its fields are set and then updated; the
                // sequence row is inserted under that header, and PressSave saves both together.
                PX.Objects.CS.Numbering nbrow = (PX.Objects.CS.Numbering)nbgraph.Header.Cache.CreateInstance();
                nbrow.NumberingID = Defaults.CollectionPlanSeq;
                nbrow = nbgraph.Header.Insert(nbrow);
                nbrow.Descr = "Collection Plan";
                nbrow.UserNumbering = false;
                nbrow.NewSymbol = "<NEW>";
                nbgraph.Header.Update(nbrow);
                PX.Objects.CS.NumberingSequence seqrow = (PX.Objects.CS.NumberingSequence)nbgraph.Sequence.Cache.CreateInstance();
                seqrow = nbgraph.Sequence.Insert(seqrow);
                // With LastNbr COL000000 and NbrStep 1, the first number issued is COL000001;
                // WarnNbr sits 100 numbers below EndNbr.
                seqrow.StartNbr = "COL000001";
                seqrow.EndNbr = "COL999999";
                seqrow.StartDate = new DateTime(1990, 1, 1);
                seqrow.LastNbr = "COL000000";
                seqrow.WarnNbr = "COL999899";
                seqrow.NbrStep = 1;
                nbgraph.Sequence.Update(seqrow);
                nbgraph.Actions.PressSave();
                WriteLog("Default Collections Numbering Sequence Inserted"); 
            }
            
            if (PXSelectReadonly<PX.Objects.CS.Numbering, Where<PX.Objects.CS.Numbering.numberingID, Equal<Required<PX.Objects.CS.Numbering.numberingID>>>>.Select(graph, Defaults.PromiseSeq).RowCount == 0)
            {
                PX.Objects.CS.NumberingMaint nbgraph = PXGraph.CreateInstance<PX.Objects.CS.NumberingMaint>();
                PX.Objects.CS.Numbering nbrow = (PX.Objects.CS.Numbering)nbgraph.Header.Cache.CreateInstance();
                nbrow.NumberingID = Defaults.PromiseSeq;
                nbrow = nbgraph.Header.Insert(nbrow);
                nbrow.Descr = "Collection Promises";
                nbrow.UserNumbering = false;
                nbrow.NewSymbol = "<NEW>";
                nbgraph.Header.Update(nbrow);
                PX.Objects.CS.NumberingSequence seqrow = (PX.Objects.CS.NumberingSequence)nbgraph.Sequence.Cache.CreateInstance();
                seqrow = nbgraph.Sequence.Insert(seqrow);
                // The same layout as the collection-plan sequence, with the PRO prefix in place of
                // COL.
                seqrow.StartNbr = "PRO000001";
                seqrow.EndNbr = "PRO999999";
                seqrow.StartDate = new DateTime(1990, 1, 1);
                seqrow.LastNbr = "PRO000000";
                seqrow.WarnNbr = "PRO999899";
                seqrow.NbrStep = 1;
                nbgraph.Sequence.Update(seqrow);
                nbgraph.Actions.PressSave();
                WriteLog("Default Collections Numbering Sequence Inserted");
            }
            
            // The template is matched by screen ID alone, so an existing template for that screen,
            // even one that was renamed or edited, is never replaced.
            if (
                PXSelectReadonly<PX.SM.Notification,
                Where<PX.SM.Notification.screenID, Equal<Required<PX.SM.Notification.screenID>>>>
                .Select(graph, "TALNEMEX9999").RowCount == 0
                )
            {
                // The HTML body holds two tables whose ((View.Field)) placeholders name fields of
                // UpcomingInvoices and AllLateInvcs, one table for invoices coming due and one for
                // invoices past due.
                string htmlBody = @"<div style=""overflow-wrap: break-word;"">Dear Accounts Payable,</div><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;"">Please note that the following invoices are coming due soon.&nbsp; All Past Due invoices are listed where applicable.</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;"">Thank you.</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><b style=""overflow-wrap: break-word;""><span style=""overflow-wrap: break-word; color: rgb(0, 112, 192);"">Invoices Coming Due Soon</span></b></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><u style=""overflow-wrap: break-word;"">Doc Num&nbsp; &nbsp; &nbsp; Due Date&nbsp; &nbsp; Amount</u></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><table class=""rtetable"" style=""empty-cells: show; border: 1px solid black; border-collapse: collapse; overflow-wrap: break-word; cursor: default; font-size: small;""><tbody style=""overflow-wrap: break-word;""><tr style=""overflow-wrap: break-word; cursor: default;""><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((UpcomingInvoices.RefNbr))</span><br>
</td><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((UpcomingInvoices.DueDate))</span><br>
</td><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((UpcomingInvoices.DocBal))</span><br>
</td></tr></tbody></table><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><b style=""overflow-wrap: break-word;""><span style=""overflow-wrap: break-word; color: rgb(0, 112, 192);"">Past Due Invoices</span></b></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><br>
</p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><u style=""overflow-wrap: break-word;"">Doc Num&nbsp; &nbsp; &nbsp; Due Date&nbsp; &nbsp; Amount</u></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""><u style=""overflow-wrap: break-word;""><br>
</u></p><p class=""richp"" style=""overflow-wrap: break-word; margin: 0px 5px 0px 0px;""></p><table class=""rtetable"" style=""empty-cells: show; border: 1px solid black; border-collapse: collapse; overflow-wrap: break-word; cursor: default; font-size: small;""><tbody style=""overflow-wrap: break-word;""><tr style=""overflow-wrap: break-word; cursor: default;""><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((AllLateInvcs.RefNbr))</span><br>
</td><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((AllLateInvcs.DueDate))</span><br>
</td><td style=""overflow-wrap: break-word; cursor: default; white-space: nowrap; vertical-align: top; border: 1px solid black; height: 1.5em; min-width: 20px; padding: 0px 5px; background-color: silver;""><span data-field=""yes"" style=""overflow-wrap: break-word;"">((AllLateInvcs.DocBal))</span><br>
</td></tr></tbody></table>";

                // The template row is created through the notification maintenance graph and saved
                // with that graph's PressSave.
                PX.SM.SMNotificationMaint smN_graph = PXGraph.CreateInstance<PX.SM.SMNotificationMaint>();
                PX.SM.Notification notifichdr = (PX.SM.Notification)smN_graph.Notifications.Cache.CreateInstance();
                notifichdr.Name = "Collections - Upcoming and Past Due Invoices";
                notifichdr.ScreenID = "TALNEMEX9999";
                notifichdr.Subject = "Upcoming and Past Due Invoices";
                notifichdr.Body = htmlBody;
                smN_graph.Notifications.Update(notifichdr);
                
                smN_graph.Actions.PressSave();
                WriteLog("Default Collections notification template Inserted");

            }//Notification Template
        }
    }
}
