/*
 * Runs a collections activity screen: each TALNEMEXActivity record holds mail fields, a list of
 * related AR documents and, through its customer, that customer's payment promises. Users can fill
 * the mail fields from a notification template, send the activity as an e-mail with rendered
 * invoice PDFs and the activity's own files attached, complete it, or complete it and open a
 * follow-up copy that carries the documents still open. SendWithReportModified does the same send
 * for a plan run detail, using SetStepDetais to choose the report type and overdue window from the
 * plan step. Both send paths save a separate CREmailActivityMaint graph twice, first as a draft
 * and then with file links and PreProcess status, and only after that mark the activity completed.
 * The promise actions create or open records in TALNEMEXPromiseEntry and redirect to it.
 */
using PX.Data;
using PX.Data.Wiki.Parser;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.GL;
using PX.Reports;
using PX.SM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;

namespace Alvinix.CM
{
    using PX.Common;
    using PX.Objects.CS;
    using PX.Objects.GL.FinPeriods;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The primary view is CMActivities over TALNEMEXActivity, so Current of that view is the
    /// activity the actions, events and the related-docs filter work on.
    /// </summary>
    public class TALNEMEXActivityEntry : PXGraph<TALNEMEXActivityEntry, TALNEMEXActivity>
    {
        #region Views
        /// <summary>
        /// The body is left out of copy-paste, so a pasted activity starts with an empty body.
        /// </summary>
        [PXCopyPasteHiddenFields(typeof(TALNEMEXActivity.body))]
        public PXSelect<TALNEMEXActivity> CMActivities;
        /// <summary>
        /// Related documents are matched by the activity's NoteID. A new activity's documents link
        /// to it through that note ID, not through a key field of the activity.
        /// </summary>
        public PXSelect<TALNEMEXActivityDocs,
         Where<TALNEMEXActivityDocs.activityNoteID, Equal<Current<TALNEMEXActivity.noteID>>>>
        RelatedDocsInvc;

        /// <summary>
        /// Promises are filtered by the activity's customer, not by the activity. The grid
        /// therefore shows every promise of that customer, including ones made from other
        /// activities.
        /// </summary>
        [PXCopyPasteHiddenView]
        [PXFilterable]
        public PXSelect<TALNEMEXPromises,
        Where<TALNEMEXPromises.customerID, Equal<Current<TALNEMEXActivity.customerID>>>>
        Promises;

        /// <summary>
        /// A filter row used only as the dialog that loadEmailSource opens. It carries the template
        /// name and the append flag.
        /// </summary>
        [PXViewName("Notification Template")]
        public PXFilter<TALNEMEXNotificationFilter> NotificationInfo;

        /// <summary>
        /// Setup row that supplies the default e-mail account, the invoice report name for Send and
        /// the auto-complete flag.
        /// </summary>
        public PXSetup<TALNEMEXSetup> SetupRecord;
        #endregion

        #region Dependency
        /// <summary>
        /// Injected report services. Every report rendering in this graph passes them on to
        /// TALNEMEXReportGenerator.GetAcuReportBytes.
        /// </summary>
        [InjectDependency]
        public IReportLoaderService ReportLoader { get; private set; }

        [InjectDependency]
        public IReportRenderer ReportRenderer { get; private set; }
        #endregion

        #region Actions
        public PXAction<TALNEMEXActivity> LoadEmailSource;
        [PXUIField(DisplayName = "Select Source", MapEnableRights = PXCacheRights.Select)]
        [PXButton]
        public virtual void loadEmailSource()
        {
            // AskExt shows the NotificationInfo dialog. Any result other than OK leaves the
            // activity untouched.
            if (NotificationInfo.AskExt() == WebDialogResult.OK)
            {
                // A template name that matches no notification row ends the action with no change.
                Notification notification = PXSelect<Notification,
                  Where<Notification.name, Equal<Required<Notification.name>>>>
                  .Select(this, NotificationInfo.Current.NotificationName);
                if (notification == null) return;

                // Placeholders are resolved against the activity's customer. An activity with no
                // customer, or an unknown one, returns here with the fields unchanged.
                Customer customer = PXSelect<Customer,
                Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>.Select(this, CMActivities.Current.CustomerID);
                if (customer == null) return;

                // A separate TALNEMEXTemplateCustomer graph with Customers.Current set gives the
                // template parser the customer record to fill placeholders from.
                TALNEMEXTemplateCustomer graph = PXGraph.CreateInstance<TALNEMEXTemplateCustomer>();
                graph.Customers.Current = customer;
                // The parsed text goes into a copy so the cached notification row keeps its raw
                // template text.
                Notification notificationCopy = PXCache<Notification>.CreateCopy(notification);
                notificationCopy.Subject = PXTemplateContentParser.Instance.Process(notification.Subject, graph, typeof(PX.Objects.AR.Customer), null);
                notificationCopy.Body = PXTemplateContentParser.Instance.Process(notification.Body, graph, typeof(PX.Objects.AR.Customer), null);
                notificationCopy.NTo = PXTemplateContentParser.Instance.Process(notification.NTo, graph, typeof(PX.Objects.AR.Customer), null);
                notificationCopy.NCc = PXTemplateContentParser.Instance.Process(notification.NCc, graph, typeof(PX.Objects.AR.Customer), null);
                notificationCopy.NBcc = PXTemplateContentParser.Instance.Process(notification.NBcc, graph, typeof(PX.Objects.AR.Customer), null);
                // In append mode each address list is joined to the existing one with a semicolon
                // by AppendMainAddress. Subject and body are concatenated directly with no
                // separator, so "Reminder" plus "Invoice due" becomes "ReminderInvoice due".
                if (NotificationInfo.Current.AppendText == true)
                {
                    CMActivities.Current.MailTo = AppendMainAddress(CMActivities.Current.MailTo, notificationCopy.NTo);
                    CMActivities.Current.MailCc = AppendMainAddress(CMActivities.Current.MailCc, notificationCopy.NCc);
                    CMActivities.Current.MailBcc = AppendMainAddress(CMActivities.Current.MailBcc, notificationCopy.NBcc);
                    CMActivities.Current.Subject += notificationCopy.Subject;
                    CMActivities.Current.Body += notificationCopy.Body;
                }
                else
                {
                    // In replace mode every mail field is overwritten, including with null or
                    // empty values from the template.
                    CMActivities.Current.MailTo = notificationCopy.NTo;
                    CMActivities.Current.MailCc = notificationCopy.NCc;
                    CMActivities.Current.MailBcc = notificationCopy.NBcc;
                    CMActivities.Current.Body = notificationCopy.Body;
                    CMActivities.Current.Subject = notificationCopy.Subject;
                }
            }
        }

        public PXAction<TALNEMEXActivity> Send;
        [PXUIField(DisplayName = "Send", MapEnableRights = PXCacheRights.Select)]
        [PXSendMailButton]
        public virtual void send()
        {
            try
            {
                // Saving first writes any unsaved edits to the activity, so the mail text copied
                // below and the note ID used to find related documents match what is stored.
                this.Actions.PressSave();
                // The sender is chosen in order. If an e-mail account exists whose address equals
                // the current user's e-mail, that account is used. Otherwise the setup's default
                // account is used. If neither is found, the sender fields stay at their insert
                // defaults.
                Users currentUser = PXSelect<Users, Where<Users.username, Equal<Required<Users.username>>>>.Select(this, Accessinfo.UserName);
                Customer customer = PXSelect<Customer,
                     Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>.Select(this, CMActivities.Current.CustomerID);
                // The e-mail is built in its own CREmailActivityMaint graph, so its saves are
                // separate from this graph's saves.
                CREmailActivityMaint emailActivity = PXGraph.CreateInstance<CREmailActivityMaint>();
                emailActivity.Message.Current = emailActivity.Message.Insert();
                EMailAccount account = PXSelect<EMailAccount, Where<EMailAccount.emailAccountID, Equal<Required<EMailAccount.emailAccountID>>>>.Select(this, SetupRecord.Current.DefaultEmailAccount);

                EMailAccount tmpAccount = null;
                if (currentUser != null && currentUser.Email != null) tmpAccount = PXSelect<EMailAccount, Where<EMailAccount.address, Equal<Required<EMailAccount.address>>>>.Select(this, currentUser.Email);
                if (tmpAccount != null)
                {
                    emailActivity.Message.Current.MailFrom = currentUser.Email;
                    emailActivity.Message.Current.MailReply = currentUser.Email;
                    emailActivity.Message.Current.MailAccountID = tmpAccount.EmailAccountID;
                }
                else if (account != null)
                {
                    emailActivity.Message.Current.MailFrom = account.Address;
                    emailActivity.Message.Current.MailReply = account.Address;
                    emailActivity.Message.Current.MailAccountID = account.EmailAccountID;
                }
                emailActivity.Message.Current.Body = CMActivities.Current.Body;
                emailActivity.Message.Current.Subject = CMActivities.Current.Subject;
                emailActivity.Message.Current.MailTo = CMActivities.Current.MailTo;
                emailActivity.Message.Current.MailCc = CMActivities.Current.MailCc;
                emailActivity.Message.Current.MailBcc = CMActivities.Current.MailBcc;
                // Saving it here creates it as a draft before attachments exist. The second save
                // below adds the file links and queues it for the mail processor (PreProcess).
                emailActivity.Actions.PressSave();

                // Collects the file IDs that are linked both to the outgoing e-mail and to the
                // activity.
                List<Guid> _createdFilesIDs = new List<Guid>();

                UploadFileMaintenance uploadFileMaintenance = PXGraph.CreateInstance<UploadFileMaintenance>();
                // Each related document is rendered with the setup's DefaultInvoice report, keyed
                // by DocType and RefNbr. Example: RefNbr 000123 gives the file "Invoice
                // 000123.PDF". A document whose report returns no bytes is skipped without an
                // error.
                foreach (TALNEMEXActivityDocs doc in PXSelect<TALNEMEXActivityDocs,
                Where<TALNEMEXActivityDocs.activityNoteID, Equal<Required<TALNEMEXActivityDocs.activityNoteID>>>>.Select(this, CMActivities.Current.NoteID))
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters["DocType"] = doc.DocType;
                    parameters["RefNbr"] = doc.RefNbr;
                    var packageBytes = TALNEMEXReportGenerator.GetAcuReportBytes(ReportLoader, ReportRenderer, SetupRecord.Current.DefaultInvoice, parameters, null);
                    if (packageBytes != null)
                    {
                        string name = string.Format("Invoice {0}.PDF", doc.RefNbr);
                        FileInfo file = new FileInfo(name, null, packageBytes);
                        // CreateVersion adds a new version when a file with that name exists, so
                        // sending twice for the same invoice does not fail on the name.
                        uploadFileMaintenance.SaveFile(file, FileExistsAction.CreateVersion);
                        _createdFilesIDs.Add(file.UID.Value);
                    }
                }

                // Files already attached to the activity are sent too. Their IDs are appended
                // after the rendered PDFs.
                foreach (Guid fileID in PXNoteAttribute.GetFileNotes(CMActivities.Cache, CMActivities.Current))
                {
                    _createdFilesIDs.Add(fileID);
                }//add activity's own files, if any, too

                // The activity's note text is copied to the e-mail's note.
                PXNoteAttribute.SetNote(emailActivity.Message.Cache, emailActivity.Message.Current, PXNoteAttribute.GetNote(CMActivities.Cache, CMActivities.Current));

                // The file links and the PreProcess status are set together and saved in one step.
                // The mail processor therefore picks up the e-mail only once its attachments are
                // linked.
                PXNoteAttribute.SetFileNotes(emailActivity.Message.Cache, emailActivity.Message.Current, _createdFilesIDs.ToArray());
                emailActivity.Message.Current.MPStatus = MailStatusListAttribute.PreProcess;
                emailActivity.Message.Update(emailActivity.Message.Current);
                emailActivity.Actions.PressSave();

                //Copy attach to activity
                PXNoteAttribute.SetFileNotes(CMActivities.Cache, CMActivities.Current, _createdFilesIDs.ToArray());
                // SetValueExt raises field events for the completed date, which a direct
                // assignment would not.
                CMActivities.SetValueExt<TALNEMEXActivity.completedDate>(CMActivities.Current, this.Accessinfo.BusinessDate);

                // The status becomes COMPLETED only when the setup flag is on. Otherwise only the
                // completed date marks the activity done.
                if (SetupRecord.Current?.AutoCompleteSentEmailActivities == true) CMActivities.Current.Status = "COMPLETED";
                // Marking the row Updated makes the final save write it even when nothing else on
                // it changed.
                CMActivities.Cache.SetStatus(CMActivities.Current, PXEntryStatus.Updated);
                this.Actions.PressSave();
            }
            catch (Exception exc)
            {
                // Both the message and the inner exception are traced. The bare throw keeps the
                // original stack for the caller.
                PXTrace.WriteError("Activity Maintenance Send error : " + exc.Message);
                PXTrace.WriteError("Activity Maintenance Send inner error : " + exc.InnerException);
                throw;
            }
        }

        public PXAction<TALNEMEXActivity> ViewDoc;
        [PXUIField(DisplayName = "")]
        [PXEditDetailButton(OnClosingPopup = PXSpecialButtonType.Cancel)]
        public virtual void viewDoc()
        {
            // Opens the selected related document. With no row selected nothing happens.
            TALNEMEXActivityDocs row = RelatedDocsInvc.Current;
            if (row == null) return;

            ARInvoiceEntry graph = PXGraph.CreateInstance<ARInvoiceEntry>();
            // The document is found by RefNbr with DocType as the second key. A document that no
            // longer exists opens nothing.
            graph.Document.Current = graph.Document.Search<ARInvoice.refNbr>(row.RefNbr, row.DocType);
            if (graph.Document.Current != null)
            {
                PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
            }
        }

        public PXAction<TALNEMEXActivity> Delete;

        [PXUIField(DisplayName = ActionsMessages.Delete, MapEnableRights = PXCacheRights.Delete)]
        [PXDeleteButton]
        protected virtual void delete()
        {
            var currentTALNEMEXActivity = CMActivities.Current;
            if (currentTALNEMEXActivity == null) return;

            // The deletion is saved at once, so the delete button needs no separate save.
            CMActivities.Delete(currentTALNEMEXActivity);
            this.Actions.PressSave();
        }

        public PXAction<TALNEMEXActivity> Complete;

        [PXUIField(DisplayName = "Complete", Visible = true)]
        [PXButton(Tooltip = "Complete (Ctrl + K)")]
        protected virtual void complete()
        {
            var currentTALNEMEXActivity = CMActivities.Current;
            if (currentTALNEMEXActivity == null) return;
            // Unlike Send, completing only sets the completed date to the business date and leaves
            // Status unchanged.
            CMActivities.SetValueExt<TALNEMEXActivity.completedDate>(CMActivities.Current, this.Accessinfo.BusinessDate);
            CMActivities.Cache.SetStatus(CMActivities.Current, PXEntryStatus.Updated);
            this.Actions.PressSave();
        }

        public PXAction<TALNEMEXActivity> CompleteAndFollowUp;
        [PXUIField(DisplayName = "Complete & Follow Up")]
        [PXButton(Tooltip = "Complete & Follow Up (Ctrl + Shift + K)", ShortcutCtrl = true, ShortcutShift = true, ShortcutChar = (char)75)]
        protected virtual void completeAndFollowUp()
        {
            var currentTALNEMEXActivity = CMActivities.Current;
            if (currentTALNEMEXActivity == null) return;

            // Open related documents trigger a question first. Answering No leaves the activity
            // untouched: it is neither completed nor followed up. With no open documents, the
            // activity is completed and followed up without asking.
            if (CheckOpenRelatedDocs())
            {
                if (CMActivities.Ask("Would you like to copy OPEN Related Docs to new Activity?", MessageButtons.YesNo) == WebDialogResult.Yes)
                {
                    DoCompleteAndFollowUP(currentTALNEMEXActivity);
                }
            }
            else
            {
                DoCompleteAndFollowUP(currentTALNEMEXActivity);
            }
        }
        #endregion

        #region Events
        protected virtual void TALNEMEXActivity_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            var row = e.Row as TALNEMEXActivity;
            if (row == null) return;

            // A completed activity becomes read-only for both the header and its related
            // documents. The body field ends up disabled, because the second call overrides the
            // first.
            if (row.CompletedDate != null)
            {
                CMActivities.AllowUpdate = false;
                PXUIFieldAttribute.SetEnabled<TALNEMEXActivity.body>(sender, null, true);
                PXUIFieldAttribute.SetEnabled<TALNEMEXActivity.body>(sender, null, false);
                RelatedDocsInvc.AllowUpdate = false;
            }
            else
            {
                // An open activity is editable again after a completed one was shown.
                CMActivities.AllowUpdate = true;
                PXUIFieldAttribute.SetEnabled<TALNEMEXActivity.body>(sender, null, true);
                RelatedDocsInvc.AllowUpdate = true;
            }

            // The fax class also shows the mail fields, the same as the e-mail class.
            bool email = row.ClassID == TALNEMEXActivityClass.CollectionsEmail || row.ClassID == TALNEMEXActivityClass.CollectionsFax;
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.mailBcc>(sender, null, email);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.mailTo>(sender, null, email);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.mailCc>(sender, null, email);
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.mailFrom>(sender, null, email);

            bool phoneCall = row.ClassID == TALNEMEXActivityClass.CollectionsPhone;
            PXUIFieldAttribute.SetVisible<TALNEMEXActivity.phoneToCall>(sender, null, phoneCall);

            // The class can be picked only while it is unset or 0. After that it stays fixed,
            // which the FieldVerifying handler below also enforces.
            bool classIDenabled = row.ClassID == 0 || !row.ClassID.HasValue;
            PXUIFieldAttribute.SetEnabled<TALNEMEXActivity.classID>(sender, null, classIDenabled);
        }

        protected virtual void TALNEMEXActivity_ContactID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
        {
            TALNEMEXActivity row = e.Row as TALNEMEXActivity;
            if (row == null) return;
            // When the contact changes, empty contact fields are filled from the contact for the
            // matching class: Phone1 for the phone class and EMail for the e-mail class. A value
            // already entered, even one that is only spaces, is kept. Example: a phone activity
            // with PhoneToCall "  " gets the contact's Phone1.
            Contact Contactrow = PXSelect<Contact, Where<Contact.contactID, Equal<Required<TALNEMEXActivity.contactID>>>>.Select(this, row.ContactID);
            if (Contactrow != null && row.ClassID == TALNEMEXActivityClass.CollectionsPhone)
            {
                if (row.PhoneToCall == null || row.PhoneToCall.Trim() == "")
                {
                    row.PhoneToCall = Contactrow.Phone1;
                }
            }
            if (Contactrow != null && row.ClassID == TALNEMEXActivityClass.CollectionsEmail)
            {
                if (row.MailTo == null || row.MailTo.Trim() == "")
                {
                    row.MailTo = Contactrow.EMail;
                }
            }
        }

        protected virtual void TALNEMEXActivity_ClassID_FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
        {
            var row = e.Row as TALNEMEXActivity;
            if (row == null) return;

            // Once the row has a nonzero class, any new value is replaced by the stored class and
            // verification is cancelled. Example: a phone activity changed to e-mail stays a phone
            // activity.
            if (row.ClassID != null && row.ClassID != 0)
            {
                e.NewValue = row.ClassID;
                e.Cancel = true;
            }
        }

        protected virtual void TALNEMEXActivityDocs_RefNbr_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
        {
            TALNEMEXActivityDocs row = e.Row as TALNEMEXActivityDocs;
            if (row == null) return;

            // General balances come from ARRegister. Branch, project and invoice number come from
            // ARInvoice, which may find nothing for some document types.
            ARRegister arDoc = PXSelect<ARRegister, Where<ARRegister.refNbr, Equal<Required<ARRegister.refNbr>>,
                  And<ARRegister.docType, Equal<Required<ARRegister.docType>>>>>.Select(this, row.RefNbr, row.DocType);

            ARInvoice arInvoice = PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>,
                  And<ARInvoice.docType, Equal<Required<ARInvoice.docType>>>>>.Select(this, row.RefNbr, row.DocType);
            if (arDoc != null)
            {
                // These are copies taken when the reference is entered. Later payments do not
                // refresh them, and CheckOpenRelatedDocs relies on the copied Status.
                row.DocBal = arDoc.DocBal;
                row.DocDate = arDoc.DocDate;
                row.DocDesc = arDoc.DocDesc;
                row.DueDate = arDoc.DueDate;
                row.Status = arDoc.Status;
                row.OrigDocAmt = arDoc.OrigDocAmt;
                row.CuryDocBal = arDoc.CuryDocBal;
                row.CuryOrigDocAmt = arDoc.CuryOrigDocAmt;
                row.CuryID = arDoc.CuryID;
                // Ages use the server clock (DateTime.Now), not the business date, and the int
                // cast drops the fraction. Example: a due date 10.6 days ago gives PastDue 10. A
                // due date in the future gives a negative value.
                if (arDoc.DueDate != null)
                    row.PastDue = (int)((System.DateTime.Now - (System.DateTime)arDoc.DueDate).TotalDays);
                if (arDoc.DocDate != null)
                    row.DaysOld = (int)((System.DateTime.Now - (System.DateTime)arDoc.DocDate).TotalDays);
            }

            if (arInvoice != null)
            {
                // The branch is read from PX.SM.Branch by the invoice's branch ID, and its code is
                // stored as the branch name.
                PX.SM.Branch branch = PXSelect<PX.SM.Branch, Where<PX.SM.Branch.branchID, Equal<Required<ARInvoice.branchID>>>>.Select(this, arInvoice.BranchID);
                row.BranchName = branch.BranchCD;
                row.ProjectID = arInvoice.ProjectID;
                row.InvoiceNbr = arInvoice.InvoiceNbr;
            }
        }
        #endregion

        #region Report Processor Methods
        /// <summary>
        /// Sends the current activity's e-mail for one plan run detail. The report type of the
        /// detail's step picks the attachments: C gives one statement for the customer, A one PDF
        /// per released open invoice, S only invoices inside the step's overdue window. Errors are
        /// traced and rethrown.
        /// </summary>
        public virtual void SendWithReportModified(TALNEMEXPlanRunDetails myDet, Notification notification)
        {
            try
            {
                // This save writes pending changes to the activity before its mail fields are
                // copied.
                Users currentUser = PXSelect<Users, Where<Users.username, Equal<Required<Users.username>>>>.Select(this, Accessinfo.UserName);
                this.Actions.PressSave();
                Customer customer = PXSelect<Customer,
                     Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>.Select(this, CMActivities.Current.CustomerID);
                // NFrom on the notification is used as an e-mail account ID here.
                EMailAccount account = PXSelect<EMailAccount, Where<EMailAccount.emailAccountID, Equal<Required<EMailAccount.emailAccountID>>>>.Select(this, notification.NFrom);
                CREmailActivityMaint emailActivity = PXGraph.CreateInstance<CREmailActivityMaint>();
                emailActivity.Message.Current = emailActivity.Message.Insert();

                // The notification's own sender account is used only if it resolves to an account
                // with an address. Otherwise the setup's default account and its address from
                // GetFromEmail are used, and an empty address is possible if that account is
                // missing.
                if (!string.IsNullOrEmpty(account?.Address))
                {
                    emailActivity.Message.Current.MailAccountID = notification.NFrom;
                    emailActivity.Message.Current.MailFrom = account?.Address;
                }
                else
                {
                    emailActivity.Message.Current.MailAccountID = SetupRecord.Current.DefaultEmailAccount;
                    emailActivity.Message.Current.MailFrom = GetFromEmail();
                }

                emailActivity.Message.Current.Body = CMActivities.Current.Body;
                emailActivity.Message.Current.Subject = CMActivities.Current.Subject;
                emailActivity.Message.Current.MailTo = CMActivities.Current.MailTo;
                emailActivity.Message.Current.MailBcc = CMActivities.Current.MailBcc;
                // Replies go to the activity's own From address, not to the sending account.
                emailActivity.Message.Current.MailReply = CMActivities.Current.MailFrom;
                // Saved as a draft; it is queued (PreProcess) only with its attachments below.
                emailActivity.Actions.PressSave();

                List<Guid> _createdFilesIDs = new List<Guid>();
                UploadFileMaintenance uploadFileMaintenance = PXGraph.CreateInstance<UploadFileMaintenance>();

                ////////////// DO REPORT
                TALNEMEXPlanRunHeader header;
                TALNEMEXPlan plan;
                header = PXSelect<TALNEMEXPlanRunHeader, Where<TALNEMEXPlanRunHeader.planRefNbr, Equal<Required<TALNEMEXPlanRunHeader.planRefNbr>>>>.Select(this, myDet.PlanRefNbr);
                // header is dereferenced without a null check, so an unknown PlanRefNbr throws
                // here and the catch below traces and rethrows it.
                plan = PXSelect<TALNEMEXPlan, Where<TALNEMEXPlan.cMPlanID, Equal<Required<TALNEMEXPlan.cMPlanID>>>>.Select(this, header.CMPlanID);

                // These defaults stay in place if the plan step is outside 1 to 8. An empty report
                // type then matches no branch below, and the e-mail is sent and the activity
                // completed with no attachments.
                string reportType = "";
                int daysOverdue = 0;
                int maxDays = 0;

                SetStepDetais(plan, myDet.Step, ref reportType, ref daysOverdue, ref maxDays);

                string reportName = "";
                string downloadFileName = "";
                byte[] packageBytes = null;
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                // Candidate invoices are open invoices, by doc type, of the plan detail's
                // customer, which is not necessarily the activity's customer. Both A and S filter
                // them further.
                PXResultset<ARInvoice> arInvoices = PXSelect<ARInvoice,
                  Where<ARInvoice.status, Equal<ARDocStatus.open>, And<ARInvoice.docType, Equal<ARDocType.invoice>, And<ARInvoice.customerID, Equal<Required<ARInvoice.customerID>>>>>>.Select(this, myDet.CustomerID);

                BAccountR bAcctR = PXSelect<BAccountR,
                Where<BAccountR.bAccountID, Equal<Required<BAccountR.bAccountID>>>>.Select(this, myDet.CustomerID);

                // Attachments, the second e-mail save and completion all need a customer account
                // code. Without one, the e-mail saved above stays an unsent draft and the activity
                // is not completed.
                if (bAcctR != null && bAcctR.AcctCD != null)
                {
                    if (reportType == "C")
                    {
                        reportName = myDet.ActivityReport;
                        parameters = new Dictionary<string, string>();
                        // The customer parameter name of the statement report depends on the first
                        // two characters of the platform version. "18" uses StatementCustomerId
                        // and anything else uses CustomerID. The account code is trimmed for the
                        // parameter.
                        string verStr = PXVersionInfo.Version.Substring(0, 2);
                        if (verStr == "18")
                        {
                            parameters["StatementCustomerId"] = bAcctR.AcctCD.Trim();
                        }
                        else
                        {
                            parameters["CustomerID"] = bAcctR.AcctCD.Trim();
                        }
                        // Example: report "R1" and account "C001" give the file "R1 C001.PDF".
                        downloadFileName = string.Format("{0} {1}.PDF", reportName, bAcctR.AcctCD);
                        packageBytes = TALNEMEXReportGenerator.GetAcuReportBytes(ReportLoader, ReportRenderer, reportName, parameters, null);
                        if (packageBytes != null)
                        {
                            FileInfo file = new FileInfo(downloadFileName, null, packageBytes);
                            uploadFileMaintenance.SaveFile(file, FileExistsAction.CreateVersion);
                            _createdFilesIDs.Add(file.UID.Value);
                        }
                    }
                    else if (reportType == "A")
                    {
                        reportName = myDet.ActivityReport;
                        // One PDF is made per released invoice. Each invoice that renders is also
                        // added as a related document of the activity through the related-docs
                        // view, and the final save below stores it.
                        foreach (ARInvoice invc in arInvoices)
                        {
                            if (invc.Released == true)
                            {
                                parameters = new Dictionary<string, string>();
                                parameters["DocType"] = invc.DocType;
                                parameters["RefNbr"] = invc.RefNbr;
                                // Example: report "R1", account "C001", invoice "000123" give "R1
                                // C001 000123.PDF".
                                downloadFileName = string.Format("{0} {1} {2}.PDF", reportName, bAcctR.AcctCD, invc.RefNbr);
                                packageBytes = TALNEMEXReportGenerator.GetAcuReportBytes(ReportLoader, ReportRenderer, reportName, parameters, null);
                                if (packageBytes != null)
                                {
                                    FileInfo file = new FileInfo(downloadFileName, null, packageBytes);
                                    uploadFileMaintenance.SaveFile(file, FileExistsAction.CreateVersion);
                                    _createdFilesIDs.Add(file.UID.Value);
                                    RelatedDocsInvc.Insert(CreateNewActivityDoc(new TALNEMEXActivityDocs
                                    { }, invc));
                                }
                            }
                        }
                    }
                    else if (reportType == "S")
                    {
                        reportName = myDet.ActivityReport;

                        foreach (ARInvoice invc in arInvoices)
                        {
                            if (invc.Released == true)
                            {
                                int pastDue = 0;
                                DateTime? dueDate = invc.DueDate;
                                // The ?. yields null when DueDate is null, so the int cast throws
                                // and the catch below rethrows it, so the send fails. Example: due
                                // 40 days ago gives pastDue 40.
                                pastDue = (int)((DateTime.Now - dueDate)?.TotalDays);
                                // Both bounds are inclusive, as in the step choice: with
                                // daysOverdue 30 and maxDays 60, invoices 30 to 60 days past due
                                // are attached.
                                if (pastDue >= daysOverdue && pastDue <= maxDays)
                                {
                                    parameters = new Dictionary<string, string>();
                                    parameters["DocType"] = invc.DocType;
                                    parameters["RefNbr"] = invc.RefNbr;
                                    downloadFileName = string.Format("{0} {1} {2}.PDF", reportName, bAcctR.AcctCD, invc.RefNbr);
                                    packageBytes = TALNEMEXReportGenerator.GetAcuReportBytes(ReportLoader, ReportRenderer, reportName, parameters, null);
                                    if (packageBytes != null)
                                    {
                                        FileInfo file = new FileInfo(downloadFileName, null, packageBytes);
                                        uploadFileMaintenance.SaveFile(file, FileExistsAction.CreateVersion);
                                        _createdFilesIDs.Add(file.UID.Value);
                                        RelatedDocsInvc.Insert(CreateNewActivityDoc(new TALNEMEXActivityDocs
                                        { }, invc));
                                    }
                                }
                            }
                        }
                    }

                    // The second e-mail save links the files and sets PreProcess together, as in
                    // Send, so the mail is queued with its attachments.
                    PXNoteAttribute.SetFileNotes(emailActivity.Message.Cache, emailActivity.Message.Current, _createdFilesIDs.ToArray());
                    emailActivity.Message.Current.MPStatus = MailStatusListAttribute.PreProcess;
                    emailActivity.Message.Update(emailActivity.Message.Current);
                    emailActivity.Actions.PressSave();

                    // The same file IDs are linked to the activity, so it shows what was sent.
                    // Setting the field directly bypasses field events, unlike Send which uses
                    // SetValueExt; the update marks the row changed so the save writes it.
                    PXNoteAttribute.SetFileNotes(CMActivities.Cache, CMActivities.Current, _createdFilesIDs.ToArray());
                    // Completion here always sets only the date. The status is not changed,
                    // whatever the auto-complete setup flag says.
                    CMActivities.Current.CompletedDate = this.Accessinfo.BusinessDate;
                    CMActivities.Update(CMActivities.Current);
                    this.Actions.PressSave();
                }
            }
            catch (Exception exc)
            {
                PXTrace.WriteError("ReportProcessor.ProcessReport error : " + exc.Message);
                PXTrace.WriteError("ReportProcessor.ProcessReport inner error : " + exc.InnerException);
                throw;
            }
        }

        /// <summary>
        /// With an invoice, the method returns a new row holding only that invoice's DocType and
        /// RefNbr, and the row passed in is ignored. With a null invoice, it returns the passed row
        /// unchanged. Other fields are left for the view's defaults and events.
        /// </summary>
        public TALNEMEXActivityDocs CreateNewActivityDoc(TALNEMEXActivityDocs talneMexActivityDocsRow, ARInvoice invoiceRow)
        {
            if (invoiceRow != null)
            {
                talneMexActivityDocsRow = new TALNEMEXActivityDocs
                {
                    DocType = invoiceRow.DocType,
                    RefNbr = invoiceRow.RefNbr
                };
            }

            return talneMexActivityDocsRow;
        }

        /// <summary>
        /// Overload for callers that need only the overdue window. It runs the full version and
        /// discards the report type.
        /// </summary>
        public void SetStepDetais(TALNEMEXPlan planRow, int? step, ref int daysOverdue, ref int maxDays)
        {
            string reportType = "";
            SetStepDetais(planRow, step, ref reportType, ref daysOverdue, ref maxDays);
        }

        public void SetStepDetais(TALNEMEXPlan planRow, int? step, ref string reportType, ref int daysOverdue, ref int maxDays)
        {
            // Steps 1 to 8 each read their own trio of plan fields. Any other step, including
            // null, leaves all three ref values as the caller set them. Each .Value needs the
            // plan's day fields for that step to be filled, or an exception is raised. Example:
            // step 2 with activity2Days 30 and activity2DaysMax 60 gives the window 30 to 60 days.
            switch (step)
            {
                case 1:
                    reportType = planRow.ReportType1;
                    daysOverdue = planRow.activity1Days.Value;
                    maxDays = planRow.activity1DaysMax.Value;
                    break;

                case 2:
                    reportType = planRow.ReportType2;
                    daysOverdue = planRow.activity2Days.Value;
                    maxDays = planRow.activity2DaysMax.Value;
                    break;

                case 3:
                    reportType = planRow.ReportType3;
                    daysOverdue = planRow.activity3Days.Value;
                    maxDays = planRow.activity3DaysMax.Value;
                    break;

                case 4:
                    reportType = planRow.ReportType4;
                    daysOverdue = planRow.activity4Days.Value;
                    maxDays = planRow.activity4DaysMax.Value;
                    break;

                case 5:
                    reportType = planRow.ReportType5;
                    daysOverdue = planRow.activity5Days.Value;
                    maxDays = planRow.activity5DaysMax.Value;
                    break;

                case 6:
                    reportType = planRow.ReportType6;
                    daysOverdue = planRow.activity6Days.Value;
                    maxDays = planRow.activity6DaysMax.Value;
                    break;

                case 7:
                    reportType = planRow.ReportType7;
                    daysOverdue = planRow.activity7Days.Value;
                    maxDays = planRow.activity7DaysMax.Value;
                    break;

                case 8:
                    reportType = planRow.ReportType8;
                    daysOverdue = planRow.activity8Days.Value;
                    maxDays = planRow.activity8DaysMax.Value;
                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Joins two semicolon-separated address lists and skips an empty side. Examples: ("a@x",
        /// "b@y") gives "a@x;b@y", ("", "b@y") gives "b@y", and (null, null) gives null.
        /// </summary>
        private static string AppendMainAddress(string address1, string address2)
        {
            if (string.IsNullOrEmpty(address1)) return address2;
            if (string.IsNullOrEmpty(address2)) return address1;
            return address1 + ";" + address2;
        }

        /// <summary>
        /// Returns true at the first related document whose stored status is Open, and false when
        /// there are none. The status is the copy made when the reference was entered, not a fresh
        /// read.
        /// </summary>
        public bool CheckOpenRelatedDocs()
        {
            bool result = false;

            foreach (TALNEMEXActivityDocs doc in RelatedDocsInvc.Select())
            {
                if (doc.Status == ARDocStatus.Open)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// The current activity is completed and saved first. A copy of the row passed in is then
        /// inserted into a new graph with a cleared note ID and completed date, so it gets its own
        /// note, and it starts on the business date. It keeps the class, customer, contact and mail
        /// fields.
        /// </summary>
        public void DoCompleteAndFollowUP(TALNEMEXActivity row)
        {
            CMActivities.Current.CompletedDate = this.Accessinfo.BusinessDate;
            CMActivities.Update(CMActivities.Current);
            this.Actions.PressSave();
            TALNEMEXActivityEntry activityEntry = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
            TALNEMEXActivity activity = (TALNEMEXActivity)activityEntry.CMActivities.Cache.CreateCopy(row);
            activity.NoteID = null;
            activity.CompletedDate = null;
            activity.StartDate = this.Accessinfo.BusinessDate;
            activityEntry.CMActivities.Current = activityEntry.CMActivities.Insert(activity);
            // The new activity is saved before its documents are added, so they are linked to a
            // note ID that is already stored.
            activityEntry.Actions.PressSave();
            // Only open documents are carried over, and only by RefNbr and DocType. They are read
            // from this graph's view, which still points at the completed activity.
            foreach (var doc in AddOpenRelatedDocs())
            {
                TALNEMEXActivityDocs newDoc = new TALNEMEXActivityDocs();
                newDoc.ActivityNoteID = activityEntry.CMActivities.Current.NoteID;
                newDoc.RefNbr = doc.RefNbr;
                newDoc.DocType = doc.DocType;
                activityEntry.RelatedDocsInvc.Current = activityEntry.RelatedDocsInvc.Insert(newDoc);
            }
            activityEntry.Actions.PressSave();
            // Opens the new activity in a new window after both saves.
            PXRedirectHelper.TryRedirect(activityEntry, PXRedirectHelper.WindowMode.NewWindow);
        }

        /// <summary>
        /// Same Open test as CheckOpenRelatedDocs, but it gathers every match instead of stopping
        /// at the first.
        /// </summary>
        public List<TALNEMEXActivityDocs> AddOpenRelatedDocs()
        {
            List<TALNEMEXActivityDocs> openDocs = new List<TALNEMEXActivityDocs>();

            foreach (TALNEMEXActivityDocs doc in RelatedDocsInvc.Select())
            {
                if (doc.Status == ARDocStatus.Open)
                {
                    openDocs.Add(doc);
                }
            }
            return openDocs;
        }

        private string GetFromEmail()
        {
            EMailAccount account = PXSelect<EMailAccount, Where<EMailAccount.emailAccountID, Equal<Required<EMailAccount.emailAccountID>>>>.Select(this, SetupRecord.Current.DefaultEmailAccount);
            // Returns an empty string, not null, when the setup's default account is not found.
            return account != null ? account.Address : "";
        }

        public PXAction<TALNEMEXActivity> AddPromise;
        [PXUIField(DisplayName = "Add Promise")]
        [PXButton(Tooltip = "Add Promise", OnClosingPopup = PXSpecialButtonType.Cancel)]
        public virtual IEnumerable addPromise(PXAdapter adapter)
        {
            // Creates one general promise for the customer and contact, with the collector
            // resolved from the current user and status Open. It is saved before the promise
            // screen opens, so closing that screen does not undo it.
            if (CMActivities.Current == null) return adapter.Get();

            TALNEMEXPromiseEntry talneMexPromiseEntry = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();

            talneMexPromiseEntry.Promises.Current = talneMexPromiseEntry.Promises.Insert();
            talneMexPromiseEntry.Promises.Current.CustomerID = CMActivities.Current.CustomerID;
            talneMexPromiseEntry.Promises.Current.ContactID = CMActivities.Current.ContactID;
            talneMexPromiseEntry.Promises.Current.Collector = talneMexPromiseEntry.GetCollectorFromUser(Accessinfo.UserID, CMActivities.Current.CustomerID);
            talneMexPromiseEntry.Promises.Current.Status = "Open";

            talneMexPromiseEntry.Actions.PressSave();
            PXRedirectHelper.TryRedirect(talneMexPromiseEntry, PXRedirectHelper.WindowMode.NewWindow);

            return adapter.Get();
        }

        public PXAction<TALNEMEXActivity> AddPromiseForOne;
        [PXUIField(DisplayName = "Add Promise For One")]
        [PXButton(Tooltip = "Add Promise For One", OnClosingPopup = PXSpecialButtonType.Cancel)]
        public virtual IEnumerable addPromiseForOne(PXAdapter adapter)
        {
            // Needs a selected related document; with none, no promise is made.
            if (CMActivities.Current == null || RelatedDocsInvc.Current == null) return adapter.Get();

            TALNEMEXPromiseEntry talneMexPromiseEntry = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();

            talneMexPromiseEntry.Promises.Current = talneMexPromiseEntry.Promises.Insert();
            talneMexPromiseEntry.Promises.Current.CustomerID = CMActivities.Current.CustomerID;
            talneMexPromiseEntry.Promises.Current.ContactID = CMActivities.Current.ContactID;
            talneMexPromiseEntry.Promises.Current.RefNbr = RelatedDocsInvc.Current.RefNbr;
            talneMexPromiseEntry.Promises.Current.DocType = RelatedDocsInvc.Current.DocType;
            // A per-invoice promise of type PI, whose amount defaults to the document's currency
            // balance as stored on the related row.
            talneMexPromiseEntry.Promises.Current.Type = "PI";
            talneMexPromiseEntry.Promises.Current.Collector = talneMexPromiseEntry.GetCollectorFromUser(Accessinfo.UserID, CMActivities.Current.CustomerID);
            talneMexPromiseEntry.Promises.Current.Status = "Open";
            talneMexPromiseEntry.Promises.Current.PayAmount = RelatedDocsInvc.Current.CuryDocBal;

            talneMexPromiseEntry.Actions.PressSave();
            PXRedirectHelper.TryRedirect(talneMexPromiseEntry, PXRedirectHelper.WindowMode.NewWindow);

            return adapter.Get();
        }

        public PXAction<TALNEMEXActivity> AddPromiseForAll;
        [PXUIField(DisplayName = "Add Promise For All")]
        [PXButton(Tooltip = "Add Promise For All", OnClosingPopup = PXSpecialButtonType.Cancel)]
        public virtual IEnumerable addPromiseForAll(PXAdapter adapter)
        {
            if (CMActivities.Current == null) return adapter.Get();

            // The OK-only message is informational. Promises are created whatever the user does
            // with it.
            CMActivities.Ask("This will create promises for each realted document, please check Promise Tab after and update accordingly.", MessageButtons.OK);

            // Each related document gets its own promise graph and its own save. An exception
            // partway through leaves the promises already saved in place, and the action does not
            // redirect.
            foreach (TALNEMEXActivityDocs row in RelatedDocsInvc.Select())
            {
                TALNEMEXPromiseEntry talneMexPromiseEntry = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();

                talneMexPromiseEntry.Promises.Current = talneMexPromiseEntry.Promises.Insert();
                talneMexPromiseEntry.Promises.Current.CustomerID = CMActivities.Current.CustomerID;
                talneMexPromiseEntry.Promises.Current.ContactID = CMActivities.Current.ContactID;
                talneMexPromiseEntry.Promises.Current.RefNbr = row.RefNbr;
                talneMexPromiseEntry.Promises.Current.DocType = row.DocType;
                talneMexPromiseEntry.Promises.Current.Type = "PI";
                talneMexPromiseEntry.Promises.Current.Collector = talneMexPromiseEntry.GetCollectorFromUser(Accessinfo.UserID, CMActivities.Current.CustomerID);
                talneMexPromiseEntry.Promises.Current.Status = "Open";
                talneMexPromiseEntry.Promises.Current.PayAmount = row.CuryDocBal;

                talneMexPromiseEntry.Actions.PressSave();
            }

            return adapter.Get();
        }

        public PXAction<TALNEMEXActivity> EditPromise;
        [PXUIField(DisplayName = "Edit Promise")]
        [PXEditDetailButton(OnClosingPopup = PXSpecialButtonType.Cancel, Tooltip = "Edit Promise", ImageKey = "DataEntry")]
        public virtual void editPromise()
        {
            // Opens the selected promise in its entry screen. With no promise selected nothing
            // happens.
            TALNEMEXPromises row = Promises.Current;
            if (row == null) return;

            TALNEMEXPromiseEntry talneMexPromiseEntry = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
            talneMexPromiseEntry.Promises.Current = row;
            PXRedirectHelper.TryRedirect(talneMexPromiseEntry, PXRedirectHelper.WindowMode.NewWindow);
        }
        #endregion
    }
}
