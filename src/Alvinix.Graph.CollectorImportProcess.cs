/*
 * Runs a processing screen over customer import rows not yet marked imported and, for each
 * selected row, creates or links the customer and collector records it names. The per-row step
 * uses one transaction and three separate graphs for customers, collectors and import rows. It
 * finds the customer by customer ID and the collector by user ID, inserts whichever is missing,
 * links the customer to the collector, then flags the import row as imported so it leaves the
 * list.
 */
using Alvinix.Utilities.Licensing.Acumatica;
using PX.Data;

namespace Alvinix.CM
{
    /// <summary>
    /// Imports collector records into collector customer maint
    /// </summary>
    public class TALNEMEXCollectorImportProcess : PXGraph<TALNEMEXCollectorImportProcess>
    {
        /// <summary>
        /// Only rows with Imported false are listed, so a row drops off this screen once its import
        /// is flagged.
        /// </summary>
        public PXProcessing<TALNEMEXCustomerImport, Where<TALNEMEXCustomerImport.imported, Equal<False>>> ImportRecords;

        public TALNEMEXCollectorImportProcess()
        {
            ImportRecords.SetProcessDelegate<TALNEMEXCollectorImportProcess>(
                delegate (TALNEMEXCollectorImportProcess graph, TALNEMEXCustomerImport talneMexCustomerImportRow)
                {
                    // Clearing first drops cached records left from the previous row, so each
                    // row's searches read current data.
                    graph.Clear();
                    graph.ImportCustomerRecord(graph, talneMexCustomerImportRow);
                });
        }

        /// <summary>
        /// Creates new customer
        /// Creates new collector/Adds customer to collector
        /// Set the imported flag to true
        /// </summary>
        public virtual void ImportCustomerRecord(TALNEMEXCollectorImportProcess graph, TALNEMEXCustomerImport talneMexCustomerImportRow)
        {
            if (talneMexCustomerImportRow != null)
            {
                // What the three graphs persist below commits only when Complete is reached; an
                // exception before that leaves the scope uncommitted, so customer, collector and
                // imported flag are saved together or not at all.
                using (var ts = new PXTransactionScope())
                {
                    TALNEMEXCustomerMaint TALNEMEXCustomerMaint = PXGraph.CreateInstance<TALNEMEXCustomerMaint>();
                    TALNEMEXCollectorMaint TALNEMEXCollectorMaint = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
                    TALNEMEXCollectorImport TALNEMEXCollectorImport = PXGraph.CreateInstance<TALNEMEXCollectorImport>();
                    TALNEMEXCustomerMaint.Clear();
                    TALNEMEXCollectorMaint.Clear();
                    TALNEMEXCollectorImport.Clear();
                    // Search sets Current to the collector with this user ID, or null when none
                    // exists; a found collector is also the parent the customer link is added
                    // under.
                    TALNEMEXCollectorMaint.Collectors.Current = TALNEMEXCollectorMaint.Collectors
                        .Search<TALNEMEXCollectors.userID>(talneMexCustomerImportRow.UserID);
                    // Likewise Current is the existing customer with this customer ID, or null.
                    TALNEMEXCustomerMaint.CMCustomers.Current = TALNEMEXCustomerMaint.CMCustomers
                        .Search<TALNEMEXCustomer.customerID>(talneMexCustomerImportRow.CustomerID);
                    bool persist = false;
                    // Example: neither record exists, so the customer is inserted and saved, then
                    // the collector is inserted with the customer linked to it.
                    if (TALNEMEXCollectorMaint.Collectors.Current == null && TALNEMEXCustomerMaint.CMCustomers.Current == null)
                    {
                        // create customer
                        graph.AddNewTALNEMEXCustomer(TALNEMEXCustomerMaint, talneMexCustomerImportRow);
                        TALNEMEXCustomerMaint.Persist();
                        // create collector
                        graph.AddNewTALNEMEXCollector(TALNEMEXCollectorMaint, talneMexCustomerImportRow);
                        TALNEMEXCollectorMaint.Persist();
                        persist = true;
                    }
                    else
                    {
                        // Reached when at least one of the two exists; a missing customer is
                        // created first.
                        if (TALNEMEXCustomerMaint.CMCustomers.Current == null)
                        {
                            // create customer
                            graph.AddNewTALNEMEXCustomer(TALNEMEXCustomerMaint, talneMexCustomerImportRow);
                            TALNEMEXCustomerMaint.Persist();
                        }
                        // A missing collector is created with the customer linked; an existing
                        // one, already Current from the search, just gets the customer added.
                        if (TALNEMEXCollectorMaint.Collectors.Current == null)
                        {
                            // create collector
                            graph.AddNewTALNEMEXCollector(TALNEMEXCollectorMaint, talneMexCustomerImportRow);
                            TALNEMEXCollectorMaint.Persist();
                            persist = true;
                        }
                        else
                        {
                            // add customer to collector
                            graph.AddNewTALNEMEXCustomerToCollector(TALNEMEXCollectorMaint, talneMexCustomerImportRow);
                            TALNEMEXCollectorMaint.Persist();
                            persist = true;
                        }
                    }
                    if (persist == true)
                    {
                        // mark record as imported
                        TALNEMEXCustomerImport talneMexCustomerImport = (TALNEMEXCustomerImport)TALNEMEXCollectorImport.ImportRecords.Cache.CreateCopy(talneMexCustomerImportRow);
                        talneMexCustomerImport.Imported = true;
                        TALNEMEXCollectorImport.ImportRecords.Update(talneMexCustomerImport);
                        TALNEMEXCollectorImport.Persist();
                    }
                    ts.Complete();
                }
            }
        }

        /// <summary>
        /// Adds new Customer using CWCustomerMaint graph and the imported file row
        /// </summary>
        public virtual void AddNewTALNEMEXCustomer(TALNEMEXCustomerMaint TALNEMEXCustomerMaintGraph, TALNEMEXCustomerImport row)
        {
            // With a null graph or row nothing is inserted; the caller still persists its graph.
            if (TALNEMEXCustomerMaintGraph == null || row == null)
            {
                return;
            }
            // The plan comes from the import row, where the import screen may have defaulted it
            // from the collector.
            TALNEMEXCustomer newTALNEMEXCustomer = new TALNEMEXCustomer()
            {
                CustomerID = row.CustomerID,
                DefaultCollContactID = row.DefaultContactID,
                PlanID = row.PlanID
            };
            TALNEMEXCustomerMaintGraph.CMCustomers.Insert(newTALNEMEXCustomer);
        }

        /// <summary>
        /// Adds a new collector using TALNEMEXCollectorMaint graph and adds the customer to it
        /// </summary>
        public virtual void AddNewTALNEMEXCollector(TALNEMEXCollectorMaint TALNEMEXCollectorMaintGraph, TALNEMEXCustomerImport row)
        {
            if (TALNEMEXCollectorMaintGraph == null || row == null)
            {
                return;
            }
            TALNEMEXCollectors newCollector = new TALNEMEXCollectors()
            {
                UserID = row.UserID,
                DefaultPlan = row.PlanID
            };
            // Insert returns the row it added; making it Current lets the link call below pass its
            // current-collector check.
            TALNEMEXCollectorMaintGraph.Collectors.Current = TALNEMEXCollectorMaintGraph.Collectors.Insert(newCollector);
            AddNewTALNEMEXCustomerToCollector(TALNEMEXCollectorMaintGraph, row);
        }

        /// <summary>
        /// Adds a new customer to the collector using the TALNEMEXCollectorMaint graph
        /// Only works if a current Collector record is set
        /// </summary>
        public virtual void AddNewTALNEMEXCustomerToCollector(TALNEMEXCollectorMaint TALNEMEXCollectorMaintGraph, TALNEMEXCustomerImport row)
        {
            // Without a current collector the method returns without inserting any link.
            if (TALNEMEXCollectorMaintGraph == null || row == null || TALNEMEXCollectorMaintGraph.Collectors.Current == null)
            {
                return;
            }
            TALNEMEXCollectorCustomer newCollectorCustomer = new TALNEMEXCollectorCustomer()
            {
                CustomerID = row.CustomerID
            };
            TALNEMEXCollectorMaintGraph.CollectorCustomers.Insert(newCollectorCustomer);
        }

    }
}
