/*
 * Lets users load and edit customer import rows not yet marked imported, defaulting each row's
 * plan from its collector whenever the user ID changes.
 */
using Alvinix.Utilities.Licensing.Acumatica;
using PX.Data;

namespace Alvinix.CM
{
    public class TALNEMEXCollectorImport : PXGraph<TALNEMEXCollectorImport, TALNEMEXCustomerImport>
    {
        [PXImport(typeof(TALNEMEXCustomerImport))]
        public PXSelect<TALNEMEXCustomerImport, Where<TALNEMEXCustomerImport.imported, Equal<False>>> ImportRecords;

        protected virtual void _(Events.FieldUpdated<TALNEMEXCustomerImport, TALNEMEXCustomerImport.userID> e)
        {
            if (e.Row == null) { return; }
            TALNEMEXCollectors collector = PXSelect<TALNEMEXCollectors, Where<TALNEMEXCollectors.userID, Equal<Required<TALNEMEXCollectors.userID>>>>.Select(this, e.Row.UserID);
            if (collector != null && collector.DefaultPlan != null)
            {
                // SetValueExt runs the plan field's update events; no collector or no default plan
                // leaves the plan unchanged.
                e.Cache.SetValueExt<TALNEMEXCustomerImport.planID>(e.Row, collector.DefaultPlan);
            }
        }
    }
}
