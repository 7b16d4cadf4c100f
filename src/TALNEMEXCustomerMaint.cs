/*
 * Maintains TALNEMEXCustomer records through one primary view with save, cancel and import, and
 * adds a button that opens the contact screen in a new window on the record's
 * DefaultCollContactID.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Data.BQL.Fluent;
using PX.Data.BQL;
using PX.Data.DependencyInjection;

namespace Alvinix.CM
{
    public class TALNEMEXCustomerMaint : PXGraph<TALNEMEXCustomerMaint>
    {
        #region Boilerplate
        public PXSave<TALNEMEXCustomer> Save;
        public PXCancel<TALNEMEXCustomer> Cancel;
        [PXImport(typeof(TALNEMEXCustomer))]
        public PXSelect<TALNEMEXCustomer> CMCustomers;
        public PXAction<TALNEMEXCustomer> OpenContactScreen;
        #endregion

        [PXButton]
        [PXUIField]
        protected virtual void openContactScreen()
        {
            // Without a current record there is no contact ID to search for, so the button does
            // nothing.
            if (CMCustomers.Current == null)
                return;
            var graph = PXGraph.CreateInstance<ContactMaint>();
            graph.Contact.Current = graph.Contact.Search<Contact.contactID>(CMCustomers.Current.DefaultCollContactID);
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }
    }
}
