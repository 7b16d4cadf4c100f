/*
 * Covers the collections activity screen, its activity list and the close-activities process, all
 * against one shared database. The constructor seeds the data: a setup row, an email account, a
 * customer with a contact, the test user as that customer's collector, and two invoices.
 * NewActivity builds and saves an activity through the entry graph. The tests then reload saved
 * rows with Activities and check defaults, field enabling, actions and redirects. Redirect expects
 * an action to throw a redirect carrying a graph of a given type. Licensed flips a private flag so
 * the list and process graphs return real rows instead of the licence row.
 */
using System;
using System.Linq;
using System.Reflection;
using Alvinix.CM;
using Collections.Plugin;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class ActivityTests : TestBase
	{
		/// <summary>
		/// Without a licence, the list and the close process each show one row with this Subject,
		/// whatever activities exist.
		/// </summary>
		const string LicenceMessage = "No valid Collections Management license key was found, please correct.";
		/// <summary>
		/// Completed and start dates are checked against BusinessDate, never against Today. Today
		/// only anchors the invoice dates, so DaysOld comes out as 40 and PastDue as 10.
		/// </summary>
		static readonly DateTime Today = DateTime.Today, BusinessDate = new DateTime(2025, 3, 14);
		/// <summary>
		/// Both keys are generated by the database and are only known after the constructor
		/// persists the rows.
		/// </summary>
		readonly int customer, contact;

		// A customer with a contact, an open invoice ACT001 (500) and a settled one ACT002; the user collects from the customer.
		public ActivityTests()
		{
			// This account is saved first so it takes identity 1, which DefaultEmailAccount = 1
			// refers to. The send test's own account then gets 2.
			Save(new EMailAccount { Address = "collections@example.com" });
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			// PromiseSeq numbers the promises (the first is PRO000001). DefaultInvoice names the
			// report rendered as the invoice attachment on Send. AutoCompleteSentEmailActivities
			// decides whether a sent activity's status becomes COMPLETED.
			setup.SetupRecord.Insert(new TALNEMEXSetup { PromiseSeq = "PROMISE", DefaultInvoice = "AR641000", DefaultEmailAccount = 1, AutoCompleteSentEmailActivities = true });
			setup.Actions["Save"].Press();
			new TALNEMEXCollectionsPlugin().UpdateDatabase();
			var cust = new Customer { AcctCD = "ACTCUST", AcctName = "Activity Customer" };
			var person = new Contact { DisplayName = "Paula", EMail = "paula@cust.example", Phone1 = "555-0101" };
			// The branch is expected to take identity 1, since the invoices use BranchID = 1 and
			// the document details must show BranchName "MAIN".
			Save(cust, new PX.SM.Branch { BranchCD = "MAIN" });
			// The customer's BAccountID exists only after Save. The chained assignment sets both
			// the contact's link and the customer field that Invoice reads.
			person.BAccountID = customer = cust.BAccountID.Value;
			// The collector row and the collector-customer link make the test user the customer's
			// collector, and promises copy that user as Collector. ACT001 is open with a balance
			// of 500; ACT002 is closed ("C") with 0.
			Save(person, new TALNEMEXCollectors { UserID = UserID }, new TALNEMEXCollectorCustomer { UserID = UserID, CustomerID = customer },
				Invoice("ACT001", "N", 500m), Invoice("ACT002", "C", 0m));
			contact = person.ContactID.Value;
		}

		/// <summary>
		/// Reads the customer field, so it must only be called after the constructor has set it.
		/// OpenDoc is true only for status "N". The invoice dates lie 40 and 10 days back, and
		/// ProjectID and InvoiceNbr are checked as copied into the activity's document rows.
		/// </summary>
		ARInvoice Invoice(string nbr, string status, decimal balance) => new ARInvoice
		{
			DocType = "INV", RefNbr = nbr, CustomerID = customer, BranchID = 1, Status = status, OpenDoc = status == "N", Released = true, InvoiceNbr = "PO-" + nbr,
			ProjectID = 7, DocDate = Today.AddDays(-40), DueDate = Today.AddDays(-10), OrigDocAmt = 500m, DocBal = balance, CuryDocBal = balance
		};

		/// <summary>
		/// Inserts every row into the cache of its runtime type in one graph and persists once.
		/// Callers then read the generated keys from the same objects they passed in.
		/// </summary>
		static void Save(params object[] rows)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			foreach (var row in rows) graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
		}

		/// <summary>
		/// Class and customer go through SetValueExt so their field events run; the contact and
		/// document tests depend on those events. Each number is set on a new document row the same
		/// way, which pulls the invoice details. The graph is returned after Save with its activity
		/// still current.
		/// </summary>
		TALNEMEXActivityEntry NewActivity(int classID, params string[] refNbrs)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
			var act = graph.CMActivities.Insert();
			graph.CMActivities.Cache.SetValueExt<TALNEMEXActivity.classID>(act, classID);
			graph.CMActivities.Cache.SetValueExt<TALNEMEXActivity.customerID>(act, customer);
			graph.CMActivities.Update(act);
			foreach (var nbr in refNbrs)
			{
				var doc = graph.RelatedDocsInvc.Insert();
				graph.RelatedDocsInvc.Cache.SetValueExt<TALNEMEXActivityDocs.refNbr>(doc, nbr);
				graph.RelatedDocsInvc.Update(doc);
			}
			graph.Actions["Save"].Press();
			return graph;
		}

		/// <summary>
		/// A fresh graph is used, so only persisted rows are seen, not anything cached in the graph
		/// under test.
		/// </summary>
		static TALNEMEXActivity[] Activities() => PXSelect<TALNEMEXActivity>.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<TALNEMEXActivity>().ToArray();

		/// <summary>
		/// Fails the test unless the action throws PXRedirectRequiredException whose Graph is a
		/// TGraph. The target graph is returned for inspection.
		/// </summary>
		static TGraph Redirect<TGraph>(PXGraph graph, string action) where TGraph : PXGraph
			=> Assert.IsType<TGraph>(Assert.Throws<PXRedirectRequiredException>(() => graph.Actions[action].Press()).Graph);

		/// <summary>
		/// GetField looks on T itself. A private IsLicensed declared only in a base class would not
		/// be found, and SetValue on null would throw.
		/// </summary>
		static T Licensed<T>(T graph) where T : PXGraph
		{
			typeof(T).GetField("IsLicensed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graph, true);
			return graph;
		}

		[Fact]
		public void DocumentNumberFillsTheDocumentDetails()
		{
			// Class 11 is the phone class, as the list test's action-to-class mapping shows.
			var graph = NewActivity(11, "ACT001");
			var doc = graph.RelatedDocsInvc.Current;
			// PastDue 10 is Today minus DueDate, and DaysOld 40 is Today minus DocDate. BranchName
			// comes from branch 1, and the other values are copied from ACT001.
			Assert.Equal((500m, "N", 500m, "MAIN", 7, "PO-ACT001", 10, 40), (doc.DocBal, doc.Status, doc.OrigDocAmt, doc.BranchName, doc.ProjectID, doc.InvoiceNbr, doc.PastDue, doc.DaysOld));
			Assert.Equal((Today.AddDays(-40), Today.AddDays(-10)), (doc.DocDate, doc.DueDate));

			var saved = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
			saved.CMActivities.Current = Assert.Single(Activities());
			Assert.Equal(11, saved.CMActivities.Current.ClassID);
			Assert.Equal(500m, ((TALNEMEXActivityDocs)Assert.Single(saved.RelatedDocsInvc.Select())).DocBal);

			// A second activity links the same invoice; each activity keeps its own link.
			var second = NewActivity(12, "ACT001").CMActivities.Current.NoteID;
			// Both lists are sorted because the select order of the link rows is not what is being
			// checked.
			Assert.Equal(new[] { saved.CMActivities.Current.NoteID, second }.OrderBy(g => g),
				PXSelect<TALNEMEXActivityDocs>.Select(saved).RowCast<TALNEMEXActivityDocs>().Select(d => d.ActivityNoteID).OrderBy(g => g));
		}

		[Fact]
		public void ClassCannotChangeOnceSet()
		{
			var fresh = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
			// An inserted, unsaved activity still lets its class be chosen.
			Assert.True(fresh.CMActivities.Cache.GetStateExt<TALNEMEXActivity.classID>(fresh.CMActivities.Insert()).Enabled);

			NewActivity(11);
			var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
			var act = graph.CMActivities.Current = Assert.Single(Activities());
			// Once saved, the class is disabled, and the next step shows the graph also refuses
			// the value, not just the UI.
			Assert.False(graph.CMActivities.Cache.GetStateExt<TALNEMEXActivity.classID>(act).Enabled);
			graph.CMActivities.Cache.SetValueExt<TALNEMEXActivity.classID>(act, 13);
			Assert.Equal(11, act.ClassID);
		}

		[Fact]
		public void ContactFillsThePhoneOrToAddressOnlyWhenEmpty()
		{
			// PhoneToCall is assigned directly, without events, so the contact handler sees the
			// preset value when ContactID is set through SetValueExt.
			TALNEMEXActivity WithContact(int classID, string phone = null)
			{
				var graph = NewActivity(classID);
				var act = graph.CMActivities.Current;
				act.PhoneToCall = phone;
				graph.CMActivities.Cache.SetValueExt<TALNEMEXActivity.contactID>(act, contact);
				return act;
			}
			// Each WithContact call builds a new activity. The phone class takes the contact's
			// Phone1 and leaves MailTo empty.
			Assert.Equal(("555-0101", null), (WithContact(11).PhoneToCall, WithContact(11).MailTo));
			Assert.Equal("555-9999", WithContact(11, "555-9999").PhoneToCall);
			// The email class (13) takes the contact's EMail instead. The fax class (14) fills no
			// mail address.
			Assert.Equal(("paula@cust.example", null), (WithContact(13).MailTo, WithContact(13).PhoneToCall));
			Assert.Null(WithContact(14).MailTo);
		}

		[Fact]
		public void CompletedActivityIsReadOnly()
		{
			// Class 10 is the task class. Complete stamps BusinessDate and saves.
			NewActivity(10, "ACT001").Actions["Complete"].Press();

			var graph = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
			var act = graph.CMActivities.Current = Assert.Single(Activities());
			Assert.Equal(BusinessDate, act.CompletedDate);
			// A completed activity has its body disabled, and updates are blocked on both the
			// activity and its document rows.
			Assert.False(graph.CMActivities.Cache.GetStateExt<TALNEMEXActivity.body>(act).Enabled);
			Assert.False(graph.CMActivities.Cache.AllowUpdate);
			Assert.False(graph.RelatedDocsInvc.Cache.AllowUpdate);

			// An open activity shown next on the same screen is editable again.
			var open = graph.CMActivities.Current = NewActivity(11).CMActivities.Current;
			// The locks are recomputed for whichever activity is current, so moving Current back
			// to an open one unlocks both caches.
			Assert.True(graph.CMActivities.Cache.GetStateExt<TALNEMEXActivity.body>(open).Enabled);
			Assert.True(graph.CMActivities.Cache.AllowUpdate);
			Assert.True(graph.RelatedDocsInvc.Cache.AllowUpdate);
		}

		[Fact]
		public void TemplateReplacesOrIsAppended()
		{
			// The subject placeholder is filled from the customer's AcctName; the body has no
			// placeholder.
			Save(new Notification { Name = "REMIND", Subject = "Hi ((Customer.AcctName))", Body = "Please pay.", NTo = "ar@cust.example" });
			var graph = NewActivity(13);
			var act = graph.CMActivities.Current;
			act.Subject = "Draft";
			act.MailTo = "paula@cust.example";
			graph.NotificationInfo.Current.NotificationName = "REMIND";

			graph.NotificationInfo.Current.AppendText = true;
			// The load is confirmed with OK before each press.
			PXHost.DialogAnswer = WebDialogResult.OK;
			graph.Actions["LoadEmailSource"].Press();
			// Appending joins the subjects with no separator ("Draft" + "Hi Activity Customer"),
			// joins the addresses with ';', and the empty body takes the template body.
			Assert.Equal(("DraftHi Activity Customer", "paula@cust.example;ar@cust.example", "Please pay."), (act.Subject, act.MailTo, act.Body));

			graph.NotificationInfo.Current.AppendText = false;
			PXHost.DialogAnswer = WebDialogResult.OK;
			graph.Actions["LoadEmailSource"].Press();
			// Replacing drops the draft subject and the typed address. MailCc stays null because
			// the template has none.
			Assert.Equal(("Hi Activity Customer", "ar@cust.example", null), (act.Subject, act.MailTo, act.MailCc));
		}

		[Fact]
		public void SendQueuesTheMailWithAnInvoiceReportAndCompletesTheActivity()
		{
			// The user's email matches this second account (identity 2), and the mail is expected
			// to use it rather than the setup's default account 1.
			Save(new Users { PKID = UserID, Username = "admin", Email = "admin@example.com" }, new EMailAccount { Address = "admin@example.com" });
			var graph = NewActivity(13, "ACT001");
			graph.CMActivities.Current.MailTo = "ar@cust.example";
			graph.Actions["Send"].Press();

			var mail = (CRSMEmail)Assert.Single(PXGraph.CreateInstance<CREmailActivityMaint>().Message.Select());
			// The mail is queued as PreProcess and is not sent by this action.
			Assert.Equal(("admin@example.com", 2, "ar@cust.example", MailStatusListAttribute.PreProcess), (mail.MailFrom, mail.MailAccountID, mail.MailTo, mail.MPStatus));
			var files = PXGraph.CreateInstance<UploadFileMaintenance>();
			var file = (UploadFile)Assert.Single(files.Files.Select());
			Assert.Equal("Invoice ACT001.PDF", file.Name);
			// The attachment is the setup's DefaultInvoice report rendered for ACT001, and one
			// file is linked to both the mail and the activity.
			Assert.StartsWith("Report AR641000 (PDF)", System.Text.Encoding.UTF8.GetString(((UploadFileRevision)Assert.Single(files.Revisions.Select())).Data));
			var mailCache = PXGraph.CreateInstance<CREmailActivityMaint>().Message.Cache;
			Assert.Equal(new[] { file.FileID.Value }, PXNoteAttribute.GetFileNotes(mailCache, mail));
			var act = Assert.Single(Activities());
			Assert.Equal(new[] { file.FileID.Value }, PXNoteAttribute.GetFileNotes(graph.CMActivities.Cache, act));
			// With auto-complete on, the sent activity gets both the completed date and the
			// COMPLETED status.
			Assert.Equal((BusinessDate, "COMPLETED"), (act.CompletedDate, act.Status));

			// Without the setup's auto-complete the sent activity is completed but keeps its status.
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			TALNEMEXSetup row = setup.SetupRecord.Select();
			row.AutoCompleteSentEmailActivities = false;
			setup.SetupRecord.Update(row);
			setup.Actions["Save"].Press();
			NewActivity(13).Actions["Send"].Press();
			var second = Activities().Single(a => a.NoteID != act.NoteID);
			Assert.Equal((BusinessDate, "OPEN"), (second.CompletedDate, second.Status));

			// A setup saved before its invoice report was required: the send fails, shows the error and queues no mail.
			row.DefaultInvoice = null;
			// Switching off the persisting check lets the null report be saved past its PXDefault.
			PXDefaultAttribute.SetPersistingCheck<TALNEMEXSetup.defaultInvoice>(setup.SetupRecord.Cache, row, PXPersistingCheck.Nothing);
			setup.SetupRecord.Update(row);
			setup.Actions["Save"].Press();
			Assert.StartsWith("Unable to call", Assert.ThrowsAny<Exception>(() => NewActivity(13, "ACT001").Actions["Send"].Press()).Message);
			// The count stays at the two mails queued earlier in this test, so the failed send
			// added none.
			Assert.Equal(2, PXGraph.CreateInstance<CREmailActivityMaint>().Message.Select().RowCast<CRSMEmail>().Count(m => m.MPStatus == MailStatusListAttribute.PreProcess));
		}

		[Fact]
		public void FollowUpCopiesTheOpenDocumentsOnlyWhenAnsweredYes()
		{
			var graph = NewActivity(11, "ACT001", "ACT002");
			// Answering No leaves the first activity uncompleted and creates no copy.
			PXHost.DialogAnswer = WebDialogResult.No;
			graph.Actions["CompleteAndFollowUp"].Press();
			Assert.Null(Assert.Single(Activities()).CompletedDate);

			PXHost.DialogAnswer = WebDialogResult.Yes;
			// Yes completes the original and redirects to a new activity that copies the class and
			// starts on BusinessDate.
			var copy = Redirect<TALNEMEXActivityEntry>(graph, "CompleteAndFollowUp").CMActivities.Current;
			var all = Activities();
			Assert.Equal(2, all.Length);
			Assert.Equal(BusinessDate, all.Single(a => a.NoteID != copy.NoteID).CompletedDate);
			Assert.Equal((11, null, BusinessDate), (copy.ClassID, copy.CompletedDate, copy.StartDate));
			var docs = PXSelect<TALNEMEXActivityDocs, Where<TALNEMEXActivityDocs.activityNoteID, Equal<Required<TALNEMEXActivityDocs.activityNoteID>>>>.Select(graph, copy.NoteID);
			// Only ACT001 is copied, because ACT002 is closed.
			Assert.Equal("ACT001", ((TALNEMEXActivityDocs)Assert.Single(docs)).RefNbr);
		}

		[Fact]
		public void DeleteRemovesTheActivityAndItsDocuments()
		{
			// Both the activity and its ACT001 link row must be gone after Delete.
			NewActivity(12, "ACT001").Actions["Delete"].Press();
			Assert.Empty(Activities());
			Assert.Empty(PXSelect<TALNEMEXActivityDocs>.Select(PXGraph.CreateInstance<PXGraph>()));
		}

		[Fact]
		public void ViewDocOpensTheInvoice()
		{
			// With a single linked document, ViewDoc opens that invoice in the invoice entry
			// graph.
			var invoice = Redirect<ARInvoiceEntry>(NewActivity(11, "ACT001"), "ViewDoc").Document.Current;
			Assert.Equal(("INV", "ACT001"), (invoice.DocType, invoice.RefNbr));
		}

		[Fact]
		public void AddPromiseCreatesANumberedPromiseWithTheUsersCollector()
		{
			var graph = NewActivity(11, "ACT001");
			// ContactID is set on the unsaved current row, and the promise still takes it.
			graph.CMActivities.Current.ContactID = contact;
			var promise = Redirect<TALNEMEXPromiseEntry>(graph, "AddPromise").Promises.Current;
			// PRO000001 is the first number of the PROMISE sequence from the setup. Collector is
			// the test user linked to the customer in the constructor.
			Assert.Equal(("PRO000001", customer, contact, UserID, "Open"), (promise.PromiseID, promise.CustomerID, promise.ContactID, promise.Collector, promise.Status));
		}

		[Fact]
		public void PromisesForOneOrAllDocumentsTakeTheirBalances()
		{
			// With no document selected, no promise is made.
			var none = NewActivity(11);
			// No exception means no redirect happened.
			none.Actions["AddPromiseForOne"].Press();
			Assert.Empty(none.Promises.Select());

			var graph = NewActivity(11, "ACT001", "ACT002");
			graph.RelatedDocsInvc.Current = graph.RelatedDocsInvc.Select().RowCast<TALNEMEXActivityDocs>().First(d => d.RefNbr == "ACT001");
			var one = Redirect<TALNEMEXPromiseEntry>(graph, "AddPromiseForOne").Promises.Current;
			// A promise for one document pays that document's DocBal (500) with type "PI".
			Assert.Equal(("ACT001", 500m, "PI", UserID), (one.RefNbr, one.PayAmount, one.Type, one.Collector));

			// No redirect is expected here. One promise is added per linked document, including
			// the settled ACT002 with 0.
			graph.Actions["AddPromiseForAll"].Press();
			var all = graph.Promises.Select().RowCast<TALNEMEXPromises>().Where(p => p.PromiseID != one.PromiseID).OrderBy(p => p.RefNbr);
			Assert.Equal(new[] { ("ACT001", 500m), ("ACT002", 0m) }, all.Select(p => (p.RefNbr, p.PayAmount.Value)));
		}

		[Fact]
		public void ListAndCloseProcessShowTheLicenceRowWithoutALicence()
		{
			NewActivity(11, "ACT001");
			// The graph is not licensed, so the saved activity is hidden behind the licence row.
			var list = PXGraph.CreateInstance<TALNEMEXActivityListInq>().CMActivities.Select().RowCast<TALNEMEXActivityInquiry>();
			Assert.Equal(LicenceMessage, Assert.Single(list).Subject);
			var check = PXGraph.CreateInstance<TALNEMEXCloseActivitiesProcess>().ActivityToCheck.Select().RowCast<TALNEMEXActivityInquiry>();
			Assert.Equal(LicenceMessage, Assert.Single(check).Subject);
		}

		[Fact]
		public void ListShowsActivitiesNewestFirstWithOwnerAndDocuments()
		{
			var boss = new PX.Objects.CR.Standalone.EPEmployee { AcctCD = "BOSS", AcctName = "Bea Boss" };
			// The boss is saved first so its BAccountID exists for ADA's SupervisorID.
			Save(new Users { PKID = UserID, Username = "admin", FullName = "Ada Admin" }, boss);
			Save(new PX.Objects.CR.Standalone.EPEmployee { AcctCD = "ADA", UserID = UserID, SupervisorID = boss.BAccountID });
			Save(Invoice("ACT003", "N", 300m));
			var older = NewActivity(10, "ACT001", "ACT003").CMActivities.Current;
			var newer = NewActivity(11).CMActivities.Current;
			// Each saved activity is updated in a fresh graph to set distinct start dates, with
			// day 2 newer, and the test user as owner.
			foreach (var (act, day) in new[] { (older, 1), (newer, 2) })
			{
				var g = PXGraph.CreateInstance<TALNEMEXActivityEntry>();
				act.StartDate = new DateTime(2025, 3, day);
				act.OwnerID = UserID;
				g.CMActivities.Update(act);
				g.Actions["Save"].Press();
			}

			var list = Licensed(PXGraph.CreateInstance<TALNEMEXActivityListInq>());
			var rows = list.CMActivities.Select().RowCast<TALNEMEXActivityInquiry>().ToList();
			// Rows are ordered by start date, newest first.
			Assert.Equal(new[] { newer.NoteID, older.NoteID }, rows.Select(r => r.NoteID));
			// OwnerName comes from the owner's Users.FullName and ReportsTo from the supervisor's
			// AcctName. Invoices lists the numbers joined with ", ", and Balance is the sum of the
			// balances: 500 + 300 = 800.
			Assert.Equal(("Ada Admin", "Bea Boss", "ACT001, ACT003", 800m, UserID), (rows[1].OwnerName, rows[1].ReportsTo, rows[1].Invoices, rows[1].Balance, rows[1].CollectorID));
			// An activity with no documents gets null for both, not an empty string or 0.
			Assert.Equal((null, null), (rows[0].Invoices, rows[0].Balance));
			// Without a graph nothing is looked up, and the rows still come back.
			var joined = PXSelectJoin<TALNEMEXActivityInquiry, LeftJoin<Users, On<Users.pKID, Equal<TALNEMEXActivity.ownerID>>,
				LeftJoin<PX.Objects.CR.Standalone.EPEmployee, On<PX.Objects.CR.Standalone.EPEmployee.userID, Equal<Users.pKID>>,
				LeftJoin<BAccountR, On<BAccountR.bAccountID, Equal<PX.Objects.CR.Standalone.EPEmployee.supervisorID>>>>>>.Select(list);
			// The join alone still supplies the owner's name, but the invoice list needs the graph
			// and stays null.
			var bare = Collections.Common.TALNEMEXCommon.GetCustomActivitiyList(joined, null).Single(r => r.NoteID == older.NoteID);
			Assert.Equal(("Ada Admin", null), (bare.OwnerName, bare.Invoices));
			// The documents panel follows the selected activity.
			list.CMActivities.Current = rows[1];
			Assert.Equal("ACT001,ACT003", string.Join(",", list.ActivityDocs.Select().RowCast<TALNEMEXActivityDocs>().Select(d => d.RefNbr).OrderBy(n => n)));
		}

		[Fact]
		public void ListCreatesActivitiesOfEachClassForTheUser()
		{
			// Classes 10 to 12 redirect to an unsaved activity. The email (13) and fax (14)
			// classes are saved before the redirect.
			foreach (var (action, classID, saved) in new[] { ("NewTask", 10, false), ("NewPhone", 11, false), ("NewActivity", 12, false), ("NewEmailActivity", 13, true), ("NewFaxActivity", 14, true) })
			{
				var act = Redirect<TALNEMEXActivityEntry>(PXGraph.CreateInstance<TALNEMEXActivityListInq>(), action).CMActivities.Current;
				Assert.Equal((classID, UserID, BusinessDate), (act.ClassID, act.OwnerID, act.StartDate));
				Assert.Equal(saved, Activities().Any(a => a.NoteID == act.NoteID));
			}
		}

		[Fact]
		public void ListOpensAndCompletesTheSelectedActivity()
		{
			NewActivity(11);
			var list = Licensed(PXGraph.CreateInstance<TALNEMEXActivityListInq>());
			list.CMActivities.Current = list.CMActivities.Select().RowCast<TALNEMEXActivityInquiry>().Single();
			// Each open action redirects to the screen for the selected row's customer or
			// collector.
			Assert.Equal(customer, Redirect<TALNEMEXCollectionMangerInq>(list, "OpenCollections").Filter.Current.CustomerID);
			Assert.Equal(customer, Redirect<CustomerMaint>(list, "OpenCustomer").CurrentCustomer.Current.BAccountID);
			Assert.Equal(UserID, Redirect<TALNEMEXCollectorMaint>(list, "OpenCollector").Collectors.Current.UserID);
			// CompleteActivity completes the list's current row, and the change is persisted.
			list.Actions["CompleteActivity"].Press();
			Assert.Equal(BusinessDate, Assert.Single(Activities()).CompletedDate);
		}

		[Fact]
		public void CloseCompletesActivitiesWhoseDocumentsAreSettledOrGone()
		{
			// This activity's only invoice is settled, so the process should complete it.
			var settled = NewActivity(11, "ACT002").CMActivities.Current.NoteID;
			var open = NewActivity(11, "ACT001").CMActivities.Current.NoteID;
			// One open invoice is enough to keep an activity open.
			var mixed = NewActivity(11, "ACT001", "ACT002").CMActivities.Current.NoteID;
			Save(Invoice("ACT003", "N", 500m));
			var gone = NewActivity(11, "ACT003").CMActivities.Current.NoteID;
			var host = PXGraph.CreateInstance<PXGraph>();
			// ACT003 is deleted after it has been linked, so its activity points to an invoice
			// that no longer exists.
			host.Caches[typeof(ARInvoice)].Delete(PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>>>.Select(host, "ACT003").TopFirst);
			host.Persist();

			Licensed(PXGraph.CreateInstance<TALNEMEXCloseActivitiesProcess>()).Actions["ProcessAll"].Press();
			var done = Activities().Where(a => a.CompletedDate != null).Select(a => a.NoteID);
			Assert.Equal(new[] { settled, gone }.OrderBy(g => g), done.OrderBy(g => g));
			// Each of the four activities is checked once, whether or not it gets completed.
			Assert.Equal(4, PXHost.ProcessingMessages.Count(m => m.Message == "Activity Checked"));
		}
	}
}
