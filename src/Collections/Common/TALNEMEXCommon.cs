/*
 * Turns joined activity query results into display rows for an inquiry and opens the activity
 * entry screen preset for a customer. For each result, GetCustomActivitiyList works on a copy of
 * the activity and fills in the customer's collector, the owner's name, the owner's reports-to
 * account name, and a total balance and invoice list built from the activity's linked documents.
 * The two private helpers build those totals one document at a time: each takes the row's running
 * value and returns the next one.
 */
using Alvinix.CM;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.CR;
using System.Linq;
using System.Collections;
using PX.Objects.AR;
using System.Collections.Generic;

namespace Collections.Common
{
    public static class TALNEMEXCommon
    {
        public static List<TALNEMEXActivityInquiry> GetCustomActivitiyList(IEnumerable activities, PXGraph graph)
        {
            List<TALNEMEXActivityInquiry> res = new List<TALNEMEXActivityInquiry>();
            // Each element must be a four-way join of activity, user, employee and account, or the
            // cast in the foreach throws.
            foreach (PXResult<TALNEMEXActivityInquiry, PX.SM.Users, PX.Objects.CR.Standalone.EPEmployee, BAccountR> result in activities)
            {
                TALNEMEXActivityInquiry myactivity = (TALNEMEXActivityInquiry)result;
                PX.SM.Users myuser = result;
                BAccountR bAccountR = result;

                // Changes below go to this copy, not to the row held in the query result.
                var myrow = PXCache<TALNEMEXActivityInquiry>.CreateCopy(myactivity);

                // Both are cleared so the document loop below starts from empty instead of adding
                // to stored values.
                myrow.Invoices = null;
                myrow.Balance = null;

                // Without a graph neither the collector nor the linked documents below are looked
                // up.
                if (graph != null)
                {
                    //Collector ID
                    TALNEMEXCollectors collector = PXSelectJoin<TALNEMEXCollectors,
                        InnerJoin<TALNEMEXCollectorCustomer, On<TALNEMEXCollectors.userID, Equal<TALNEMEXCollectorCustomer.userID>>>,
                        Where<TALNEMEXCollectors.collector, Equal<True>, And<TALNEMEXCollectorCustomer.customerID, Equal<@P.AsInt>>>,
                        OrderBy<Asc<TALNEMEXCollectors.createdDateTime>>>.Select(graph, myactivity.CustomerID).RowCast<TALNEMEXCollectors>().FirstOrDefault();


                    // The collector is the earliest-created user flagged as collector and assigned
                    // to the activity's customer; it is null when there is none.
                    myrow.CollectorID = collector?.UserID;
                }

                // The owner name is filled only when the join found a user, and the reports-to
                // name only when it also found an account.
                if (myuser.PKID != null)
                {
                    myrow.OwnerName = myuser.FullName;
                    if (bAccountR.BAccountID != null)
                    {
                        myrow.ReportsTo = bAccountR.AcctName;
                    }
                }

                //Sum balances and invoice numbers of the linked documents
                if (graph != null)
                {
                    foreach (TALNEMEXActivityDocs myactivityDocs in PXSelect<TALNEMEXActivityDocs, Where<TALNEMEXActivityDocs.activityNoteID, Equal<@P.AsGuid>>>.Select(graph, myrow.NoteID))
                    {
                        // Values build up across documents; for example, balances 100 and 50 with
                        // refs A and B give Balance 150 and Invoices "A, B".
                        myrow.Balance = SetActivityBalance(myrow, myactivityDocs);
                        myrow.Invoices = SetActivityInvoiceRefNbrs(myrow, myactivityDocs);
                    }
                }
                res.Add(myrow);
            }
            return res;
        }


        /// <summary>
        /// Set Invoice Nbrs
        /// </summary>
        private static string SetActivityInvoiceRefNbrs(TALNEMEXActivityInquiry myactivity, TALNEMEXActivityDocs myactivityDocs)
        {
            // A document without an activity note ID returns null, which replaces any text already
            // built up.
            if (myactivityDocs.ActivityNoteID == null)
            {
                return null;
            }

            return
                string.IsNullOrEmpty(myactivity.Invoices) ? myactivityDocs.RefNbr : myactivity.Invoices + ", " + myactivityDocs.RefNbr;
        }

        /// <summary>
        /// Set Activity Balance
        /// </summary>
        private static decimal? SetActivityBalance(TALNEMEXActivityInquiry myactivity, TALNEMEXActivityDocs myactivityDocs)
        {
            // Nullable arithmetic means one document with a null DocBal makes the running total
            // null.
            if (myactivityDocs.ActivityNoteID == null)
            {
                return null;
            }

            return
            myactivity.Balance != null
                ? myactivity.Balance + myactivityDocs.DocBal
                : myactivityDocs.DocBal;
        }

        public static void RedirectToActivityScreen(int? activityClassID, Customer customer, CustomerMaint graphCustomerMaint)
        {
            var graphTALNEMEXActivityEntry = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            // Insert makes the new row Current, so the assignments below fill in that row.
            graphTALNEMEXActivityEntry.CMActivities.Insert();
            graphTALNEMEXActivityEntry.CMActivities.Current.ClassID = activityClassID;
            graphTALNEMEXActivityEntry.CMActivities.Current.CustomerID = customer.BAccountID;
            graphTALNEMEXActivityEntry.CMActivities.Current.OwnerID = graphCustomerMaint.Accessinfo.UserID;
            graphTALNEMEXActivityEntry.CMActivities.Current.StartDate = graphCustomerMaint.Accessinfo.BusinessDate;
            // A note gets a due date equal to the start date, as on the activity list.
            if (activityClassID == TALNEMEXActivityClass.CollectionsActivity)
            {
                graphTALNEMEXActivityEntry.CMActivities.Current.DueDate = graphCustomerMaint.Accessinfo.BusinessDate;
            }
            // The graph and its unsaved row are passed to the redirect, which opens them in the
            // same window.
            PXRedirectHelper.TryRedirect(graphTALNEMEXActivityEntry, PXRedirectHelper.WindowMode.Same);
        }
    }
}
