/*
 * Extends the contact and customer screens for collections work. On contacts, the
 * primary-collections flag can be edited only while the collections flag is set, and it is cleared
 * when that flag is cleared. On save, if another contact of the same account is already primary,
 * the user decides which of the two keeps the flag. On customers, activity rows get their linked
 * document numbers and summed balances, buttons open or complete activities, recipient detail rows
 * take an email from a contact chosen by contact type, and saving or deleting a collector adds or
 * removes only its link to the current customer.
 */
using System;
using Alvinix.Utilities.Licensing.Acumatica;
using Collections.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PX.Data.MassProcess;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.CR.Extensions;
using PX.Common;
using System.Data.SqlTypes;
using PX.Objects.EP;

using PX.Data.DependencyInjection;
using PX.TM;

namespace Alvinix.CM
{
    /// <summary>
    /// ContactMaint extension whose save handler looks for another primary collections contact on
    /// the same business account, and clears the flag on one of the two depending on the user's
    /// answer.
    /// </summary>
    public class TALNEMEXContactMaintExt : PXGraphExtension<ContactMaint>
    {
        /// <summary>
        /// Returning true turns the extension on for every ContactMaint instance, with no feature
        /// or license check.
        /// </summary>
        public static bool IsActive()
        {
            return true;
        }
        /// <summary>
        /// Other contacts of the current contact's business account that are flagged as both
        /// collections and primary collections contacts; the current contact is excluded by its ID.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelect<Contact,
            Where<Contact.contactID, NotEqual<Current<Contact.contactID>>,
            And<Contact.bAccountID, Equal<Current<Contact.bAccountID>>,
            And<TALNEMEXContactExt.usrTALNEMEXCollectionsContact, Equal<True>,
            And<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact, Equal<True>>>>>> TALNEMEXCurrentPrimaryCollContact;

        #region Events
        /// <summary>
        /// Runs on every row selection, so the primary checkbox is editable only while the
        /// collections flag is true; a false or null flag locks it.
        /// </summary>
        protected virtual void Contact_RowSelected(PXCache cache, PXRowSelectedEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXContactExt cc = cache.GetExtension<TALNEMEXContactExt>(e.Row);
            PXUIFieldAttribute.SetEnabled<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact>(cache, e.Row, cc.UsrTALNEMEXCollectionsContact == true);
        }

        protected virtual void Contact_RowPersisting(PXCache cache, PXRowPersistingEventArgs e)
        {
            if (e.Row == null)
                return;

            Contact ctc = (Contact)e.Row;

            TALNEMEXContactExt cc = cache.GetExtension<TALNEMEXContactExt>(ctc);

            // Check to see if this is the only primary collections contact for this account
            if (cc.UsrTALNEMEXPrimaryCollectionsContact == true && ctc.BAccountID != null)
            {
                // The contact's own ID is the first parameter so the row being saved is never
                // found as its own rival; assigning the result set to a Contact takes only its
                // first row, or null when there is none.
                Contact priContact = SelectFrom<Contact>
                    .Where<Contact.contactID.IsNotEqual<@P.AsInt>
                        .And<Contact.bAccountID.IsEqual<@P.AsInt>
                        .And<TALNEMEXContactExt.usrTALNEMEXCollectionsContact.IsEqual<True>
                        .And<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact.IsEqual<True>>>>>
                    .View.Select(Base, ctc.ContactID, ctc.BAccountID);
                if (priContact != null)
                {
                    // Yes moves the flag: the other contact is cleared and written straight to the
                    // database with PersistUpdated before this row is saved. No or Cancel keep the
                    // existing primary, and this row is saved with its flag cleared.
                    if (Base.Contact.Ask("There is already a Primary Collections Contact for the selected Customer. Do you want to make this the Primary Collection Contact?", MessageButtons.YesNoCancel) == WebDialogResult.Yes)
                    {
                        TALNEMEXContactExt c = cache.GetExtension<TALNEMEXContactExt>(priContact);
                        c.UsrTALNEMEXPrimaryCollectionsContact = false;
                        cache.PersistUpdated(priContact);
                    }
                    else
                    {
                        cc.UsrTALNEMEXPrimaryCollectionsContact = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the collections flag also clears the primary flag, so a contact cannot stay
        /// primary without being a collections contact. A null value does not trigger this, because
        /// the test is for false.
        /// </summary>
        protected virtual void Contact_UsrTALNEMEXCollectionsContact_FieldUpdated(PXCache cache, PXFieldUpdatedEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXContactExt cc = cache.GetExtension<TALNEMEXContactExt>(e.Row);
            if (cc.UsrTALNEMEXCollectionsContact == false)
            {
                cc.UsrTALNEMEXPrimaryCollectionsContact = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// CustomerMaint extension adding collections views, activity buttons, recipient email loading
    /// and the upkeep of collector-to-customer links.
    /// </summary>
    public class TALNEMEXCustomerMaintExt : PXGraphExtension<CustomerMaint>
    {
        #region Views
        // Collections Activities Inquiry
        [PXCopyPasteHiddenView]
        public PXSelect<TALNEMEXActivityInquiry> TALNEMEXCollectionActivities;
        /// <summary>
        /// Recipient headers of the current customer; the detail view below is keyed to the
        /// selected header through both MailingID and CustomerID.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelect<TALNEMEXRecipient,
                   Where<TALNEMEXRecipient.customerID,
                       Equal<Current<Customer.bAccountID>>>> TALNEMEXCollectionRecipient;
        [PXCopyPasteHiddenView]
        public PXSelect<TALNEMEXRecipientDet,
                   Where<TALNEMEXRecipientDet.mailingID,
                       Equal<Current<TALNEMEXRecipient.mailingID>>,
                       And<TALNEMEXRecipientDet.customerID,
                       Equal<Current<TALNEMEXRecipient.customerID>>>>> TALNEMEXCollectionRecipientDet;
        /// <summary>
        /// The inner join on the link table limits the list to collectors linked to the current
        /// customer; the persist handlers below keep that link table up to date.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelectJoin<TALNEMEXCollectors,
                InnerJoin<TALNEMEXCollectorCustomer,
                On<TALNEMEXCollectorCustomer.userID,
                    Equal<TALNEMEXCollectors.userID>,
                    And<TALNEMEXCollectorCustomer.customerID,
                    Equal<Current<Customer.bAccountID>>>>>> TALNEMEXCustomerCollectors;
        #endregion

        #region Actions
        /// <summary>
        /// Each action field is bound to the handler method further down that has the same name
        /// apart from letter case.
        /// </summary>
        public PXAction<Customer> TALNEMEXNewEmailActivity;
        public PXAction<Customer> TALNEMEXNewNote;
        public PXAction<Customer> TALNEMEXNewPhone;
        public PXAction<Customer> TALNEMEXNewTask;
        public PXAction<Customer> TALNEMEXEditActivity;
        public PXAction<Customer> TALNEMEXComplete;
        #endregion

        #region Delegates
        /// <summary>
        /// Builds the activity grid in memory. For each activity of the current customer, it reads
        /// the TALNEMEXActivityDocs rows with the activity's NoteID, joins their RefNbr values into
        /// Invoices and sums DocBal into Balance. For example, docs INV1 with 100 and INV2 with 50
        /// give "INV1, INV2" and 150. A customer whose BAccountID is null or 0 yields an empty
        /// list.
        /// </summary>
        protected virtual IEnumerable talnemexcollectionActivities()
        {
            char[] trimChars = new char[] { ',', ' ' };
            List<TALNEMEXActivityInquiry> ret = new List<TALNEMEXActivityInquiry>();
            Customer customer = Base.CurrentCustomer.Current;
            if (customer.BAccountID != null && customer.BAccountID != 0)
            {
                foreach (TALNEMEXActivityInquiry talnemexActivity in PXSelect<TALNEMEXActivityInquiry, Where<TALNEMEXActivity.customerID, Equal<Required<TALNEMEXActivity.customerID>>>>.Select(Base, customer.BAccountID))
                {
                    TALNEMEXActivityInquiry activityInquiry = talnemexActivity;
                    string strRefNbr = "";
                    // Balance is nullable, so a single document with a null DocBal makes the whole
                    // total null, because nullable addition propagates null.
                    decimal? tot = decimal.Zero;
                    foreach (TALNEMEXActivityDocs activitydoc in PXSelect<TALNEMEXActivityDocs, Where<TALNEMEXActivityDocs.activityNoteID, Equal<Required<TALNEMEXActivityDocs.activityNoteID>>>>.Select(Base, activityInquiry.NoteID))
                    {
                        strRefNbr += activitydoc.RefNbr + ", ";
                        tot += activitydoc.DocBal;
                    }
                    activityInquiry.Balance = tot;
                    // TrimEnd drops the trailing ", " left after the last number. With no
                    // documents, Invoices is an empty string and Balance stays zero.
                    activityInquiry.Invoices = strRefNbr.TrimEnd(trimChars);
                    ret.Add(activityInquiry);
                }

            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Always active, like the contact extension above.
        /// </summary>
        public static bool IsActive()
        {
            return true;
        }

        #region Actions
        /// <summary>
        /// This button allows Collections User to enter a new Email Activity
        /// </summary>
        [PXUIField(DisplayName = "New Email")]
        [PXButton]
        public virtual IEnumerable talnemexnewEmailActivity(PXAdapter adapter)
        {
            // Without a current customer, the button returns the adapter's records and opens
            // nothing.
            if (Base.CurrentCustomer.Current == null)
                return adapter.Get();
            // The New Email, Note, Phone and Task buttons each pass a different
            // TALNEMEXActivityClass value to this shared helper, together with the current
            // customer and this graph.
            TALNEMEXCommon.RedirectToActivityScreen(TALNEMEXActivityClass.CollectionsEmail, Base.CurrentCustomer.Current, Base);
            return adapter.Get();
        }
        /// <summary>
        /// This button allows Collections User to enter a new Note Activity
        /// </summary>
        [PXUIField(DisplayName = "New Note")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "New Activity")]
        public virtual IEnumerable talnemexnewNote(PXAdapter adapter)
        {
            // Refresh on popup close makes the screen reload when the opened window is closed.
            if (Base.CurrentCustomer.Current == null)
                return adapter.Get();
            TALNEMEXCommon.RedirectToActivityScreen(TALNEMEXActivityClass.CollectionsActivity, Base.CurrentCustomer.Current, Base);
            return adapter.Get();
        }

        /// <summary>
        /// This button allows Collections User to enter a new Phone Activity
        /// </summary>
        [PXUIField(DisplayName = "New Phone")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "New Phone")]
        public virtual IEnumerable talnemexnewPhone(PXAdapter adapter)
        {
            TALNEMEXCommon.RedirectToActivityScreen(TALNEMEXActivityClass.CollectionsPhone, Base.CurrentCustomer.Current, Base);
            return adapter.Get();
        }
        /// <summary>
        /// This button allows Collections User to enter a new Task Activity
        /// </summary>
        [PXUIField(DisplayName = "New Task")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "New Task")]
        public virtual IEnumerable talnemexnewTask(PXAdapter adapter)
        {
            if (Base.CurrentCustomer.Current == null)
                return adapter.Get();
            TALNEMEXCommon.RedirectToActivityScreen(TALNEMEXActivityClass.CollectionsTask, Base.CurrentCustomer.Current, Base);
            return adapter.Get();
        }
        /// <summary>
        /// This button allows Collections User edit selected activity
        /// </summary>
        [PXUIField(DisplayName = "Edit Activity")]
        [PXButton(OnClosingPopup=PXSpecialButtonType.Refresh)]
        public virtual void talnemexeditActivity()
        {
            // Opens the activity entry graph in a new window, positioned on the grid's selected
            // row; with no row selected, nothing happens.
            TALNEMEXActivityInquiry act = TALNEMEXCollectionActivities.Current;
            if (act == null)
                return;

            TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            graph.CMActivities.Current = act;
            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);

        }
        /// <summary>
        /// This button allows Collections User to complete the selected activity
        /// </summary>
        [PXUIField(DisplayName = "Complete")]
        [PXButton(OnClosingPopup = PXSpecialButtonType.Refresh, Tooltip = "Complete")]
        protected virtual void talnemexcomplete()
        {
            // Runs the entry graph's Complete action on the selected row within this request
            // instead of opening a window. It then clears this grid's query cache, so its next
            // read goes back to the database rather than reusing cached results.
            TALNEMEXActivityInquiry act = TALNEMEXCollectionActivities.Current;
            if (act == null)
                return;

            TALNEMEXActivityEntry graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            graph.CMActivities.Current = act;
            GraphHelper.PressButton(graph.Complete);
            TALNEMEXCollectionActivities.Cache.ClearQueryCache();
        }

        #endregion

        #region Events
        #region TALNEMEXRecipientDet
        /// <summary>
        /// Fires before the new contact type is stored and clears Email. A type with no matching
        /// contact therefore leaves the field empty instead of keeping the previous address.
        /// </summary>
        protected virtual void TALNEMEXRecipientDet_ContactType_FieldUpdating(PXCache cache, PXFieldUpdatingEventArgs e)
        {
            TALNEMEXRecipientDet row = (TALNEMEXRecipientDet)e.Row;
            if (row == null)
                return;

            row.Email = null;
        }
        /// <summary>
        /// Runs after the new type is stored, so the loader switches on the updated value.
        /// </summary>
        protected virtual void TALNEMEXRecipientDet_ContactType_FieldUpdated(PXCache cache, PXFieldUpdatedEventArgs e)
        {
            TALNEMEXRecipientDet row = (TALNEMEXRecipientDet)e.Row;
            if (row == null)
                return;

            _LoadReciepientDetEmail(row);
        }
        /// <summary>
        /// A changed ContactID only affects rows of type "C" or "E", because the other types read
        /// their contact from the customer.
        /// </summary>
        protected virtual void TALNEMEXRecipientDet_ContactID_FieldUpdated(PXCache cache, PXFieldUpdatedEventArgs e)
        {
            TALNEMEXRecipientDet row = (TALNEMEXRecipientDet)e.Row;
            if (row == null)
                return;

            _LoadReciepientDetEmail(row);
        }
        /// <summary>
        /// RowSelecting runs while records are still being read, so the extra Contact query is
        /// wrapped in its own PXConnectionScope. The email is recomputed on every read from the
        /// current customer's contacts.
        /// </summary>
        protected virtual void TALNEMEXRecipientDet_RowSelecting(PXCache cache, PXRowSelectingEventArgs e)
        {
            TALNEMEXRecipientDet row = (TALNEMEXRecipientDet)e.Row;
            if (row == null)
                return;

            using (new PXConnectionScope())
            {
                _LoadReciepientDetEmail(row);
            }
        }
        #endregion

        #region TALNEMEXCollectors
        // Deleting a collector here must not cascade to its links with other customers.
        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXParent(typeof(Select<TALNEMEXCollectors, Where<TALNEMEXCollectors.userID, Equal<Current<TALNEMEXCollectorCustomer.userID>>>>), LeaveChildren = true)]
        protected virtual void TALNEMEXCollectorCustomer_UserID_CacheAttached(PXCache sender) { }

        /// <summary>
        /// Deleting a collector row becomes a delete of only its link to the current customer.
        /// e.Cancel stops the delete of the TALNEMEXCollectors record itself, so the collector and
        /// its links to other customers remain.
        /// </summary>
        protected virtual void TALNEMEXCollectors_RowPersisting(PXCache cache, PXRowPersistingEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }

            if (e.Operation == PXDBOperation.Delete)
            {
                _DeleteCustomerCollectorRecord((TALNEMEXCollectors)e.Row);

                e.Cancel = true;
                return;
            }
        }


        /// <summary>
        /// Runs only once the save's transaction has completed. After an insert or update, it adds
        /// a link to the current customer unless one is already found, so saving the same collector
        /// again does not add a second link.
        /// </summary>
        protected virtual void TALNEMEXCollectors_RowPersisted(PXCache cache, PXRowPersistedEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }
            if (e.TranStatus == PXTranStatus.Completed)
            {
                if (e.Operation == PXDBOperation.Insert || e.Operation == PXDBOperation.Update)
                {
                    TALNEMEXCollectors row = (TALNEMEXCollectors)e.Row;

                    // Check and see if a link already exists
                    TALNEMEXCollectorCustomer link = _GetCustomerCollectorRecord(row);
                    if (link == null)
                    {
                        _SaveNewCustomerCollectorRecord(row);
                    }
                }
            }
        }

        #region Helper functions
        /// <summary>
        /// Uses a new PXCache of its own on the base graph and persists only its Delete operation
        /// at once, outside the graph's normal save of its views.
        /// </summary>
        private void _DeleteCustomerCollectorRecord(TALNEMEXCollectors collectorRow)
        {
            TALNEMEXCollectorCustomer link = _GetCustomerCollectorRecord(collectorRow);

            PXCache<TALNEMEXCollectorCustomer> cache;
            cache = new PXCache<TALNEMEXCollectorCustomer>(Base);
            cache.Delete(link);
            cache.Persist(PXDBOperation.Delete);
        }
        /// <summary>
        /// Matches the link by the collector's UserID and the current customer's BAccountID. With
        /// no current customer, the null-conditional operators pass null as the customer parameter.
        /// FirstOrDefault returns null when no link matches.
        /// </summary>
        private TALNEMEXCollectorCustomer _GetCustomerCollectorRecord(TALNEMEXCollectors collectorRow)
        {
            return GraphHelper.RowCast<TALNEMEXCollectorCustomer>(PXSelect<TALNEMEXCollectorCustomer,
                Where<TALNEMEXCollectorCustomer.userID, Equal<Required<TALNEMEXCollectorCustomer.userID>>,
                And<TALNEMEXCollectorCustomer.customerID, Equal<Required<TALNEMEXCollectorCustomer.customerID>>>>>
                .Select(Base, collectorRow.UserID, Base.CurrentCustomer?.Current?.BAccountID)).FirstOrDefault();
        }

        /// <summary>
        /// Inserts one link row pairing the collector's UserID with the current customer's
        /// BAccountID, and persists it immediately through its own cache, as the delete helper
        /// does.
        /// </summary>
        private void _SaveNewCustomerCollectorRecord(TALNEMEXCollectors collectorRow)
        {
            PXCache<TALNEMEXCollectorCustomer> cache;
            cache = new PXCache<TALNEMEXCollectorCustomer>(Base);
            var link = new TALNEMEXCollectorCustomer
            {
                UserID = collectorRow.UserID,
                CustomerID = Base.CurrentCustomer?.Current?.BAccountID
            };
            cache.Insert(link);
            cache.Persist(PXDBOperation.Insert);
        }
        /// <summary>
        /// Sets Email from one Contact chosen by ContactType. If that contact is not found, or the
        /// type matches no case, Email is left as it was.
        /// </summary>
        private void _LoadReciepientDetEmail(TALNEMEXRecipientDet recipientDetRow)
        {
            switch (recipientDetRow.ContactType)
            {
                // "B" and "S" share a branch and resolve to the same contact. For example, with
                // DefBillContactID 12 and DefContactID 10, contact 12 is read only when
                // OverrideBillContact is true; false or null gives 10.
                case "B":
                case "S":
                    // When OverrideBillContact is set the customer's separate DefBillContactID is
                    // used; otherwise its own DefContactID is used.
                    int? billingContactID = Base.CurrentCustomer.Current.OverrideBillContact == true ? Base.CurrentCustomer.Current.DefBillContactID : Base.CurrentCustomer.Current.DefContactID;
                    Contact selBilling = PXSelect<Contact, Where<Contact.contactID, Equal<Required<Contact.contactID>>>>.Select(Base, billingContactID);
                    if (selBilling != null)
                    {
                        recipientDetRow.Email = selBilling.EMail;
                    }

                    break;
                // "P" ignores OverrideBillContact and always reads DefContactID, so it gives the
                // same address as "B" or "S" whenever no override is set.
                case "P":
                    Contact selPrimary = PXSelect<Contact, Where<Contact.contactID, Equal<Required<Contact.contactID>>>>.Select(Base, Base.CurrentCustomer.Current.DefContactID);
                    if (selPrimary != null)
                    {
                        recipientDetRow.Email = selPrimary.EMail;
                    }

                    break;
                // "C" and "E" use the contact chosen on the detail row itself, which is why the
                // ContactID handler above reloads the email.
                case "C":
                case "E":
                    Contact selColEmp = PXSelect<Contact, Where<Contact.contactID, Equal<Required<Contact.contactID>>>>.Select(Base, recipientDetRow.ContactID);
                    if (selColEmp != null)
                    {
                        recipientDetRow.Email = selColEmp.EMail;
                    }

                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion
        #endregion
    }

}
