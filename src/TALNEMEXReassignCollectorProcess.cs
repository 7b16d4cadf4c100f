/*
 * Moves customer assignments from one collector to another in a processing screen. The filter
 * names the origin collector and, optionally, a customer class. The list shows that collector's
 * customers in the class, or all of them when no class is set. For each selected customer the
 * target collector lacks, the process delegate adds an assignment for the target. When asked, it
 * also deletes the origin assignment, writing all changes through a fresh collector maintenance
 * graph.
 */
using System;
using System.Linq;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;

namespace Alvinix.CM
{
    public class TALNEMEXReassignCollectorProcess : PXGraph<TALNEMEXReassignCollectorProcess>
    {
        public PXFilter<TALNEMEXReassingCollectorFilter> Filter;
        public PXCancel<TALNEMEXReassingCollectorFilter> Cancel;
        

        [PXFilterable]
        public PXFilteredProcessingJoin<TALNEMEXCollectorCustomer, TALNEMEXReassingCollectorFilter,
            InnerJoin<Customer, 
                On<Customer.bAccountID, Equal<TALNEMEXCollectorCustomer.customerID>>,
            InnerJoin<CustomerClass, 
                On<CustomerClass.customerClassID, Equal<Customer.customerClassID>>>>,
            Where<Current<TALNEMEXReassingCollectorFilter.originCollectorId>, Equal<TALNEMEXCollectorCustomer.userID>,
                And<Where<Current<TALNEMEXReassingCollectorFilter.customerClass>, IsNull,
                    Or<Current<TALNEMEXReassingCollectorFilter.customerClass>, Equal<CustomerClass.customerClassID>>>>>> 
            ColletorCustomers;

        public TALNEMEXReassignCollectorProcess()
        {
            // The delegate reads the target and the options through this captured view.
            var filter = this.Filter;
            ColletorCustomers.SetProcessDelegate(collectorCustomers =>
            {
                // A target is demanded only when rows are selected; with none, nothing is inserted
                // or deleted.
                if (collectorCustomers.Count > 0 && filter.Current?.TargetCollectorId == null)
                {
                    throw new PXException("You must select a target collector");
                }

                TALNEMEXCollectorMaint graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
                // The target's existing assignments are read once before the loop, so duplicates
                // are found without a query per row.
                var targetCollectorCustomers = GraphHelper.RowCast<TALNEMEXCollectorCustomer>(
                            PXSelect<TALNEMEXCollectorCustomer,
                        Where<TALNEMEXCollectorCustomer.userID,
                            Equal<Required<TALNEMEXCollectorCustomer.userID>>>>.Select(graph, filter.Current?.TargetCollectorId)).ToList();

                PXCache cache = new PXCache<TALNEMEXCollectorCustomer>(graph);
                foreach (TALNEMEXCollectorCustomer customer in collectorCustomers)
                {
                    if (targetCollectorCustomers.Find(x => x.CustomerID == customer.CustomerID) != null)
                    {
                        PXProcessing<TALNEMEXCollectorCustomer>.SetWarning(collectorCustomers.IndexOf(customer), "Customer is already assigend to target collector");
                    }
                    else
                    {
                        var newCustomer = new TALNEMEXCollectorCustomer
                        {
                            UserID = filter.Current?.TargetCollectorId,
                            CustomerID = customer.CustomerID
                        };
                        cache.Insert(newCustomer);
                    }

                    // Removal from the origin also happens for customers the target already had,
                    // so each customer ends up with one assignment; with the origin as target the
                    // assignment is kept.
                    if (filter.Current?.RemoveCustomersFromOrigin == true && filter.Current.TargetCollectorId != filter.Current.OriginCollectorId)
                    {
                        cache.Delete(customer);
                    }
                }

                // Inserts are saved before deletes, so the target assignments are written before
                // the origin ones are removed.
                cache.Persist(PXDBOperation.Insert);
                cache.Persist(PXDBOperation.Delete);
            });
        }

        protected virtual void _(Events.RowSelected<TALNEMEXReassingCollectorFilter> args)
        {
            if (args.Row == null)
                return;

            // The target field is enabled only after an origin collector is chosen.
            PXUIFieldAttribute.SetEnabled<TALNEMEXReassingCollectorFilter.targetCollectorId>(args.Cache, args.Row, args.Row.OriginCollectorId != null);
        }
    }
}
