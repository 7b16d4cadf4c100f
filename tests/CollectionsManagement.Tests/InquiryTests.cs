/*
 * Exercises the collections inquiry graph against rows that small helpers write straight to the
 * database: customers, released AR documents dated relative to today, balances, sales history and
 * a primary collections contact. Each test opens the inquiry through Open, which sets the licence
 * result and the customer filter. It then checks the customer summary, the open-document grid with
 * its aging labels, the activity and promise actions, and derived figures such as aging, DSO,
 * average days to pay and remaining credit. The constructor fixes the business date to today and
 * saves aging bounds of 30, 60, 90 and 120 days, and every expected figure depends on those
 * bounds.
 */
using System;
using System.Linq;
using Alvinix.CM;
using Collections.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.Objects.SO;
using Xunit;

namespace CollectionsManagement.Tests
{
	/// <summary>The collections inquiry. Past Due counts from the machine's clock, so the dates here are relative to today.</summary>
	public class InquiryTests : TestBase
	{
		/// <summary>
		/// Document, due and closing dates are all offsets from this value, so the day counts in
		/// the expected figures stay fixed whatever day the tests run.
		/// </summary>
		static readonly DateTime Today = DateTime.Today;
		const string INV = ARDocType.Invoice, PMT = ARDocType.Payment;

		public InquiryTests()
		{
			// The business date matches the clock date, so figures read from either one agree with
			// the day offsets.
			PXHost.Accessinfo.BusinessDate = Today;
			// The aging bounds drive both the bucket sums and the column and row labels such as ">
			// 30 Days". PromiseSeq names the numbering used when a promise is added.
			Save(new TALNEMEXSetup { Aging1 = 30, Aging2 = 60, Aging3 = 90, Aging4 = 120, PromiseSeq = "PROMISE" });
		}

		/// <summary>
		/// Inserts through a bare graph's cache for the row's runtime type, so defaults and field
		/// handlers apply, then persists. It returns the row the cache holds, and callers read
		/// generated keys such as BAccountID from it.
		/// </summary>
		static T Save<T>(T row) where T : class, IBqlTable, new()
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			row = (T)graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
			return row;
		}

		/// <summary>
		/// Every customer gets terms 30D and, by default, no credit checking. A non-null shares
		/// value makes the customer a shared-credit child of that customer.
		/// </summary>
		static int Customer(string cd, int? parent = null, string rule = CreditRuleTypes.CS_NO_CHECKING, decimal? limit = null, int? shares = null)
			=> Save(new Customer { AcctCD = cd, AcctName = cd, ParentBAccountID = parent, TermsID = "30D", CreditRule = rule, CreditLimit = limit, SharedCreditChild = shares != null, SharedCreditCustomerID = shares }).BAccountID.Value;

		/// <summary>
		/// Builds the DAC matching the document type (invoice, payment or prepayment, otherwise the
		/// base register) and saves it as released. For example, docDays -75 with dueDays -45 gives
		/// a document dated 75 days ago that is 45 days past due. A closedDays value makes it
		/// Closed on that day; without one it stays Open.
		/// </summary>
		static void Doc(int customer, string type, string nbr, int docDays, int? dueDays, decimal amt, decimal bal, int? closedDays = null)
		{
			var doc = type == INV ? new ARInvoice() : type == PMT || type == ARDocType.Prepayment ? new ARPayment() : new ARRegister();
			(doc.CustomerID, doc.DocType, doc.RefNbr, doc.DocDate, doc.DueDate, doc.OrigDocAmt, doc.DocBal, doc.Status, doc.Released, doc.ClosedDate) = (customer, type, nbr,
				Today.AddDays(docDays), dueDays == null ? null : Today.AddDays(dueDays.Value), amt, bal,
				closedDays == null ? ARDocStatus.Open : ARDocStatus.Closed, true, closedDays == null ? null : Today.AddDays(closedDays.Value));
			Save(doc);
		}

		/// <summary>
		/// Writes one ARBalances row on branch 1. Its current, open-order, unreleased and
		/// prepayment amounts feed the balance and remaining-credit figures.
		/// </summary>
		static void Balance(int customer, decimal current, decimal orders = 0m, decimal unreleased = 0m, decimal prepaid = 0m)
			=> Save(new ARBalances { BranchID = 1, CustomerID = customer, CurrentBal = current, TotalOpenOrders = orders, UnreleasedBal = unreleased, TotalPrepayments = prepaid });

		/// <summary>
		/// Flags the new contact as both a collections contact and the primary one through the
		/// contact extension before persisting. The inquiry takes its contact name, phones and
		/// email from this contact.
		/// </summary>
		static void PrimaryContact(int customer, string name, string email = null, string phone1 = null, string phone2 = null, string phone2Type = null)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var cache = graph.Caches[typeof(Contact)];
			var row = (Contact)cache.Insert(new Contact { BAccountID = customer, DisplayName = name, EMail = email, Phone1 = phone1, Phone2 = phone2, Phone2Type = phone2Type });
			var ext = cache.GetExtension<TALNEMEXContactExt>(row);
			(ext.UsrTALNEMEXCollectionsContact, ext.UsrTALNEMEXPrimaryCollectionsContact) = (true, true);
			graph.Persist();
		}

		// The screen with a customer chosen; tests start behind the licence check by setting its result.
		static TALNEMEXCollectionMangerInq Open(int customer, bool children = false, bool licensed = true)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXCollectionMangerInq>();
			// A fresh graph reports unlicensed, so each test sets the result itself; passing
			// licensed false gives the empty screen.
			Assert.False(graph.License.Current.IsLicensed);
			graph.License.Current.IsLicensed = licensed;
			var filter = graph.Filter.Current;
			// SetValueExt runs the filter's field handlers, which fill dependent fields such as
			// Level, before Update commits the row.
			graph.Filter.Cache.SetValueExt<TALNEMEXCollMgrFilter.customerID>(filter, customer);
			graph.Filter.Cache.SetValueExt<TALNEMEXCollMgrFilter.includeChildren>(filter, children);
			graph.Filter.Update(filter);
			return graph;
		}

		static TALNEMEXCustomerInfo Info(int customer, bool children = false) => Open(customer, children).CustInfoQuery.Select();

		/// <summary>
		/// Navigation actions raise a redirect exception, and the target graph is taken from that
		/// exception.
		/// </summary>
		static PXGraph Redirect(PXGraph graph, string action) => Assert.Throws<PXRedirectRequiredException>(() => graph.Actions[action].Press()).Graph;

		static string Bucket(ARRegister doc) => doc.GetExtension<CWCMARRegisterExt>().UsrTALNEMEXAgingBucket;

		[Fact]
		public void CustomerInfoSumsTheParentAndItsChildren()
		{
			Save(new Terms { TermsID = "30D", Descr = "Net 30" });
			int parent = Customer("INQPARENT", rule: CreditRuleTypes.CS_CREDIT_LIMIT, limit: 10000m);
			int child = Customer("INQCHILD", parent);
			Balance(parent, 1800m, orders: 500m);
			Balance(child, 200m);
			// Due dates 45, 75, 100 and 150 days ago put INV1 to INV4 into the four buckets (>30,
			// >60, >90, >120). INV5 is not yet due, and the closed INV6 and INV7 matter only for
			// days to pay.
			Doc(parent, INV, "INV1", -75, -45, 100m, 100m);
			Doc(child, INV, "INV2", -105, -75, 200m, 200m);
			// INV3 is partly paid: 300 of 350 is still owed.
			Doc(parent, INV, "INV3", -130, -100, 350m, 300m);
			Doc(parent, INV, "INV4", -180, -150, 400m, 400m);
			Doc(parent, INV, "INV5", -5, 25, 1000m, 1000m);
			Doc(parent, INV, "INV6", -60, -30, 500m, 0m, -40);
			Doc(child, INV, "INV7", -50, -20, 250m, 0m, -20);
			Doc(parent, PMT, "PMT1", -10, null, 500m, 0m);
			Doc(child, PMT, "PMT2", -3, null, 250m, 0m);
			Save(new SOOrder { OrderType = "SO", OrderNbr = "SO1", CustomerID = child, OrderDate = Today.AddDays(-2) });
			Save(new SOOrder { OrderType = "SO", OrderNbr = "SO2", CustomerID = parent, OrderDate = Today.AddDays(-9) });
			// Writes one sales history row per period: last-year sales come to 700, and
			// year-to-date sales are 300 from the parent plus 50 from the child, 350.
			foreach (var (cust, period, sales) in new[] { (parent, $"{Today.Year - 1}05", 700m), (parent, $"{Today.Year}01", 300m), (child, $"{Today.Year}01", 50m) })
			{
				Save(new ARHistory { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = cust, FinPeriodID = period, FinPtdSales = sales });
				Save(new BaseARHistoryByPeriod { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = cust, FinPeriodID = period, LastActivityPeriod = period });
			}
			PrimaryContact(parent, "Pat Payer", "pat@example.com", "555-1", "555-2", "B2");

			// Refused by the licence server, the screen shows nothing.
			var graph = Open(parent, children: true, licensed: false);
			graph.Filter.Current.AllActivities = true;
			TALNEMEXCustomerInfo info = graph.CustInfoQuery.Select();
			// While unlicensed, the amounts stay null but the phone type keeps its default.
			Assert.Equal((null, null, "B1"), (info.Balance, info.Aging1, info.Phone1Type));
			Assert.Empty(graph.Docs.Select());
			Assert.Empty(graph.CMCustActivities.Select());

			graph.License.Current.IsLicensed = true;
			info = graph.CustInfoQuery.Select();
			// Balance is the two ARBalances current amounts, 1800 + 200 = 2000. Past due is 100 +
			// 200 + 300 + 400 = 1000, and the 150 days past due come from INV4, the oldest.
			Assert.Equal((2000m, 1000m, 150), (info.Balance, info.PastDueBalance, info.DaysPastDue));
			// Each percentage is its bucket over the balance; for example, 100 / 2000 = 5%.
			Assert.Equal(new decimal?[] { 100m, 200m, 300m, 400m, 5m, 10m, 15m, 20m },
				new[] { info.Aging1, info.Aging2, info.Aging3, info.Aging4, info.Aging1Pct, info.Aging2Pct, info.Aging3Pct, info.Aging4Pct });
			// Remaining credit here counts only the parent's own exposure: 10000 − 1800 current −
			// 500 open orders = 7700.
			Assert.Equal(("Net 30", 10000m, "A", 10000m - 1800m - 500m), (info.TermsID, info.CreditLimit, info.CreditStatus, info.RemainingCreditLimit));
			// Last dates take the newest across parent and child: INV5 five days ago, the child's
			// PMT2 three days ago and SO1 two days ago.
			Assert.Equal((500m, Today.AddDays(-5), Today.AddDays(-3), Today.AddDays(-2)), (info.TotalOpenOrder, info.LastInvDate, info.LastPmtDate, info.LastOrdDate));
			// Average days to pay: INV6 took 60 − 40 = 20 days and INV7 took 50 − 20 = 30, which
			// averages 25.
			Assert.Equal((700m, 350m, 25), (info.LastYRSales, info.YTDSales, info.AverageDaysToPay));
			// Contact fields come from the parent's primary collections contact, and
			// ParentCustomerID is the parent itself.
			Assert.Equal(("Pat Payer", "555-1", "B1", "555-2", "B2", "pat@example.com", parent),
				(info.ContactName, info.Phone1, info.Phone1Type, info.Phone2, info.Phone2Type, info.EMail, info.ParentCustomerID));
			var cache = graph.CustInfoQuery.Cache;
			// Column labels are built from the setup's aging bounds.
			Assert.Equal(("> 30 Days", "% over 120 Days", "90 Days"), (PXUIFieldAttribute.GetDisplayName<TALNEMEXCustomerInfo.aging1>(cache),
				PXUIFieldAttribute.GetDisplayName<TALNEMEXCustomerInfo.aging4Pct>(cache), PXUIFieldAttribute.GetDisplayName<TALNEMEXCustomerInfo.dsoPeriod1>(cache)));
		}

		[Fact]
		public void CustomerInfoTakesTheChildrensLastDatesWhenTheParentHasNone()
		{
			int parent = Customer("INQPARENT");
			int child = Customer("INQCHILD", parent);
			Doc(child, INV, "INV1", -50, -20, 250m, 250m);
			Doc(child, PMT, "PMT1", -3, null, 100m, 0m);
			Save(new SOOrder { OrderType = "SO", OrderNbr = "SO1", CustomerID = child, OrderDate = Today.AddDays(-2) });

			// The parent has no documents or orders, so each last date falls back to the child's.
			var info = Info(parent, children: true);
			Assert.Equal((Today.AddDays(-50), Today.AddDays(-3), Today.AddDays(-2)), (info.LastInvDate, info.LastPmtDate, info.LastOrdDate));
		}

		[Fact]
		public void PickingAContactChoosesItsCustomer()
		{
			int other = Customer("INQOTHER");
			int parent = Customer("INQPARENT");
			Customer("INQCHILD", parent);
			int contact = Save(new Contact { BAccountID = parent, DisplayName = "Pat Payer" }).ContactID.Value;

			var graph = Open(other);
			var filter = graph.Filter.Current;
			// Setting the contact replaces the chosen customer with the contact's own account.
			// Because that account has a child, the level becomes Parent.
			graph.Filter.Cache.SetValueExt<TALNEMEXCollMgrFilter.contactID>(filter, contact);
			Assert.Equal((parent, contact, parent, TALNEMEXCustLevel.Parent), (filter.CustomerID, filter.ContactID, graph.CurrentCustomer.Current?.BAccountID, filter.Level));
		}

		[Fact]
		public void DocsListOpenDocumentsWithAgingLabelsAndTheirApplications()
		{
			int parent = Customer("INQPARENT");
			int child = Customer("INQCHILD", parent);
			Doc(parent, INV, "NOTDUE", -1, 29, 10m, 10m);
			Doc(parent, PMT, "PMT1", -2, null, 50m, 50m);
			Doc(parent, ARDocType.Prepayment, "PPM1", -3, null, 20m, 20m);
			// Credit memos and closed documents stay out of the grid, while invoices, payments and
			// prepayments are listed.
			Doc(parent, ARDocType.CreditMemo, "CRM1", -4, null, 10m, 10m);
			Doc(parent, INV, "B30", -41, -31, 10m, 10m);
			Doc(child, INV, "CHILD", -50, -45, 10m, 10m);
			Doc(parent, INV, "B120", -151, -121, 10m, 10m);
			Doc(parent, INV, "CLOSED", -20, -10, 10m, 0m, -5);
			// Records a released application of PMT1 to CLOSED, together with its batch and an SO
			// invoice record, so both navigation actions have a target. The unreleased application
			// to B30 is not listed.
			Save(new ARAdjust { AdjgDocType = PMT, AdjgRefNbr = "PMT1", AdjdDocType = INV, AdjdRefNbr = "CLOSED", AdjBatchNbr = "AR0001", Released = true });
			Save(new PX.Objects.GL.Batch { Module = "AR", BatchNbr = "AR0001" });
			Save(new SOInvoice { DocType = INV, RefNbr = "CLOSED" });
			Save(new ARAdjust { AdjgDocType = PMT, AdjgRefNbr = "PMT1", AdjdDocType = INV, AdjdRefNbr = "B30", Released = false });

			var graph = Open(parent);
			Assert.Equal(new[] { "NOTDUE", "PMT1", "PPM1", "B30", "B120" }, graph.Docs.Select().RowCast<ARRegister>().Select(d => d.RefNbr));
			graph.Filter.Current.IncludeChildren = true;
			var docs = graph.Docs.Select().RowCast<ARRegister>().ToList();
			// Rows run by document date, newest first, and CHILD appears only once children are
			// included.
			Assert.Equal(new[] { "NOTDUE", "PMT1", "PPM1", "B30", "CHILD", "B120" }, docs.Select(d => d.RefNbr));
			// Non-invoice rows and invoices not yet due get no label. B30 (31 days) and CHILD (45
			// days) are over 30, and B120 (121 days) is over 120.
			Assert.Equal(new[] { null, null, null, "> 30 Days", "> 30 Days", "> 120 Days" }, docs.Select(Bucket));
			var (invoice, payment) = (docs[5].GetExtension<CWCMARRegisterExt>(), docs[1].GetExtension<CWCMARRegisterExt>());
			// B120 is 121 days past its due date and 151 days past its document date, while
			// payments carry neither value.
			Assert.Equal((121, 151, null, null), (invoice.UsrTALNEMEXPastDue, invoice.UsrTALNEMEXDaysOld, payment.UsrTALNEMEXPastDue, payment.UsrTALNEMEXDaysOld));
			// The same values appear on the ARInvoice extension when the invoice is read on its
			// own.
			var template = PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>>>.Select(graph, "B120").RowCast<ARInvoice>().Single().GetExtension<CWCMARInvoiceExt>();
			Assert.Equal((121, 151), (template.UsrTALNEMEXPastDue, template.UsrTALNEMEXDaysOld));
			Assert.Equal("Days Old", PXUIFieldAttribute.GetDisplayName<CWCMARInvoiceExt.usrTALNEMEXDaysOld>(graph.Caches[typeof(ARInvoice)]));

			// The applications of the selected payment, and the documents they lead to.
			graph.Docs.Current = docs[0];
			// With an invoice current, the history view is empty and the action only shows a
			// dialog.
			Assert.Empty(graph.Adjustments_History.Select());
			graph.Actions["ShowPmtApplications"].Press();
			Assert.Equal("Can only show Applications for Payments", PXHost.Dialogs.Last().Message);
			graph.Docs.Current = docs[1];
			graph.Actions["ShowPmtApplications"].Press();
			Assert.Equal("Adjustments_History", PXHost.Dialogs.Last().Header);
			// Only the released application of PMT1 is listed.
			graph.Adjustments_History.Current = Assert.Single(graph.Adjustments_History.Select().RowCast<ARAdjust>());
			Assert.Equal("CLOSED", graph.Adjustments_History.Current.AdjdRefNbr);
			Assert.Equal("AR0001", ((PX.Objects.GL.JournalEntry)Redirect(graph, "ViewCurrentBatch")).BatchModule.Current.BatchNbr);
			// The application document opens in SOInvoiceEntry because CLOSED has an SOInvoice
			// record.
			Assert.Equal("CLOSED", Assert.IsType<SOInvoiceEntry>(Redirect(graph, "ViewApplicationDocument")).Document.Current.RefNbr);
		}

		[Fact]
		public void ActionsCreateActivitiesAndPromises()
		{
			int parent = Customer("INQPARENT");
			Doc(parent, INV, "INV1", -40, -10, 100m, 100m);
			Doc(parent, INV, "INV2", -30, 0, 100m, 100m);
			// Makes the test user a collector assigned to this customer. New activities take this
			// user as owner, and the Collectors view lists them.
			Save(new TALNEMEXCollectors { UserID = UserID });
			Save(new TALNEMEXCollectorCustomer { UserID = UserID, CustomerID = parent });
			// Adds the numbering named in setup, so the first promise gets PR0001.
			Save(new Numbering { NumberingID = "PROMISE", NewSymbol = "<NEW>" });
			Save(new NumberingSequence { NumberingID = "PROMISE", NumberingSEQ = 1, StartDate = new DateTime(2000, 1, 1), StartNbr = "PR0001", EndNbr = "PR9999", NbrStep = 1 });
			PrimaryContact(parent, "Pat Payer", "pat@example.com");

			var graph = Open(parent);
			graph.CustInfoQuery.Current = graph.CustInfoQuery.Select();
			var inv = graph.Docs.Select().RowCast<ARRegister>().Single(d => d.RefNbr == "INV1");
			// Marks INV1 as selected, so NewActivity links only that invoice to the new activity.
			graph.Docs.Cache.SetValueExt<ARRegister.selected>(inv, true);
			graph.Docs.Update(inv);
			var note = (TALNEMEXActivityEntry)Redirect(graph, "NewActivity");
			var activity = note.CMActivities.Current;
			Assert.Equal(("INV1", (int)TALNEMEXActClass.Activities, parent, UserID),
				(Assert.Single(note.RelatedDocsInvc.Select().RowCast<TALNEMEXActivityDocs>()).RefNbr, activity.ClassID, activity.CustomerID, activity.OwnerID));
			// Each redirect creates one more activity of another class, which the all-activities
			// check below relies on.
			foreach (var action in new[] { "NewPhone", "NewTask", "NewFaxActivity" })
				Redirect(graph, action);
			var email = (TALNEMEXActivityEntry)Redirect(graph, "NewEmailActivity");
			// The email activity is addressed to the primary collections contact and carries no
			// linked documents.
			Assert.Equal(("pat@example.com", 0), (email.CMActivities.Current.MailTo, email.RelatedDocsInvc.Select().Count));

			// The activities of the invoice selected in Docs, or all of the customer's.
			graph.Docs.Current = inv;
			// With INV1 current and AllActivities off, only the activity linked to INV1 is listed.
			Assert.Equal(activity.NoteID, Assert.Single(graph.CMCustActivities.Select().RowCast<TALNEMEXActivityInquiry>()).NoteID);
			graph.Filter.Current.AllActivities = true;
			var all = graph.CMCustActivities.Select().RowCast<TALNEMEXActivityInquiry>().ToList();
			// Five activities were made, one per action, with class IDs 10 to 14.
			Assert.Equal(new[] { 10, 11, 12, 13, 14 }, all.Select(a => a.ClassID.Value).OrderBy(c => c));
			var task = graph.CMCustActivities.Current = all.Single(a => a.ClassID == (int)TALNEMEXActClass.Tasks);
			Assert.Equal(task.NoteID, ((TALNEMEXActivityEntry)Redirect(graph, "EditActivity")).CMActivities.Current.NoteID);
			// Completing the current activity stamps today's date on it.
			graph.Actions["CompleteActivity"].Press();
			Assert.Equal(Today, graph.CMCustActivities.Select().RowCast<TALNEMEXActivityInquiry>().Single(a => a.NoteID == task.NoteID).CompletedDate);

			Redirect(graph, "AddPromise");
			var promise = graph.Promises.Current = Assert.Single(graph.Promises.Select().RowCast<TALNEMEXPromises>());
			// A new promise starts Open, with no amount and the current user as collector.
			Assert.Equal(("PR0001", UserID, TALNEMEXPromiseStatus.Open, 0m), (promise.PromiseID, promise.Collector, promise.Status, promise.PayAmount));
			Assert.Equal("PR0001", ((TALNEMEXPromiseEntry)Redirect(graph, "EditPromise")).Promises.Current.PromiseID);
			graph.Collectors.Current = Assert.Single(graph.Collectors.Select().RowCast<TALNEMEXCollectors>());
			Assert.Equal(UserID, ((TALNEMEXCollectorMaint)Redirect(graph, "ViewCollector")).Collectors.Current.UserID);
		}

		[Fact]
		public void AgingBucketBoundsAndZeroBalance()
		{
			int cust = Customer("INQSINGLE");
			Balance(cust, 0m);
			// Each document is due exactly the given number of days ago and dated ten days before
			// that. The amounts are distinct powers of two, so each sum shows which documents it
			// holds.
			foreach (var (days, amt) in new[] { (30, 1m), (31, 2m), (60, 4m), (61, 8m), (90, 64m), (120, 16m), (121, 32m) })
				Doc(cust, INV, "D" + days, -days - 10, -days, amt, amt);

			var graph = Open(cust);
			// The expected sums: D30 + D31 = 1 + 2 = 3, D60 + D61 = 4 + 8 = 12, D90 alone = 64,
			// and D120 + D121 = 16 + 32 = 48.
			TALNEMEXCustomerInfo info = graph.CustInfoQuery.Select();
			// A bucket sums the documents due after its upper day count and on or before its lower one.
			Assert.Equal(new decimal?[] { 3m, 12m, 64m, 48m }, new[] { info.Aging1, info.Aging2, info.Aging3, info.Aging4 });
			// A zero balance leaves the percentages unset.
			Assert.Equal((0m, null), (info.Balance, info.Aging1Pct));
			// A document's label is the bucket whose lower day count it exceeds.
			var labels = graph.Docs.Select().RowCast<ARRegister>().ToDictionary(d => d.RefNbr, Bucket);
			// Labels use a strict comparison, so a document exactly 60 days past due is labelled >
			// 30 Days.
			Assert.Equal(new[] { null, "> 30 Days", "> 30 Days", "> 60 Days", "> 60 Days", "> 90 Days", "> 120 Days" },
				new[] { "D30", "D31", "D60", "D61", "D90", "D120", "D121" }.Select(n => labels[n]));
		}

		[Fact]
		public void DsoDividesTheOpenBalanceByTheAmountInvoicedInThePeriod()
		{
			int parent = Customer("INQPARENT");
			int child = Customer("INQCHILD", parent);
			Doc(parent, INV, "A", -10, 20, 20000m, 5000m);
			Doc(parent, INV, "B", -100, -70, 10000m, 0m, -80);
			Doc(parent, ARDocType.DebitMemo, "C", -300, -270, 7500m, 1000m);
			Doc(parent, ARDocType.CreditMemo, "CRM", -5, null, 900m, 900m);
			Doc(child, INV, "K", -5, 25, 20000m, 4000m);

			var info = Info(parent);
			// The open balance is 5000 + 1000 = 6000, since B is closed and the credit memo is not
			// counted. Only A falls in the first 90 days, so 6000 / 20000 × 90 = 27. The later
			// periods apply the same ratio as B and then C are also invoiced within them.
			Assert.Equal(new decimal?[] { 27m, 36m, 58.4m }, new[] { info.DSOPeriod1, info.DSOPeriod2, info.DSOPeriod3 });
			// With children the open balances and the invoiced amounts are totalled before dividing.
			Assert.Equal(22.5m, Info(parent, children: true).DSOPeriod1);
		}

		[Fact]
		public void AverageDaysToPayCountsClosedInvoices()
		{
			int parent = Customer("INQPARENT");
			int child = Customer("INQCHILD", parent);
			int open = Customer("INQOPEN");
			foreach (var (nbr, days) in new[] { ("A", 10), ("B", 20), ("C", 31) })
				Doc(parent, INV, nbr, -100, -70, 10m, 0m, -100 + days);
			Doc(child, INV, "K", -100, -70, 10m, 0m, -61);
			Doc(open, INV, "OPEN", -100, -70, 10m, 10m);

			// The parent's invoices took 10, 20 and 31 days, and 61 / 3 ≈ 20.3 shows as 20. Adding
			// the child's 39 days gives 100 / 4 = 25. A customer with no closed invoice gets no
			// value.
			Assert.Equal((20, 25, null), (Info(parent).AverageDaysToPay, Info(parent, children: true).AverageDaysToPay, Info(open).AverageDaysToPay));
		}

		[Fact]
		public void RemainingCreditIsTheLimitLessTheExposure()
		{
			int limited = Customer("INQLIMIT", rule: CreditRuleTypes.CS_CREDIT_LIMIT, limit: 10000m);
			int notChecked = Customer("INQNOCHECK", limit: 10000m);
			// INQSHARE is a child of INQLIMIT and also shares its credit.
			int sharing = Customer("INQSHARE", limited, CreditRuleTypes.CS_BOTH, 10000m, shares: limited);
			Balance(limited, 4000m, orders: 1000m, unreleased: 500m, prepaid: 200m);
			// A credit limit without credit checking yields 0 remaining credit.
			Balance(notChecked, 4000m);
			Balance(sharing, 1000m);

			// 4000 + 500 + 1000 - 200 of its own and 1000 of the child that shares its credit; a child sharing credit is measured the same way.
			Assert.Equal((3700m, 0m, 3700m), (Info(limited).RemainingCreditLimit, Info(notChecked).RemainingCreditLimit, Info(sharing).RemainingCreditLimit));
		}

		[Fact]
		public void LevelOfParentChildAndSingleCustomer()
		{
			int parent = Customer("INQPARENT");
			int child = Customer("INQCHILD", parent);
			int single = Customer("INQSINGLE");
			PrimaryContact(parent, "Pat Payer");

			// A customer with children is Parent; one with neither parent nor children is None.
			Assert.Equal((TALNEMEXCustLevel.Parent, TALNEMEXCustLevel.None), (Open(parent).Filter.Current.Level, Open(single).Filter.Current.Level));
			var graph = Open(child);
			Assert.Equal(TALNEMEXCustLevel.Child, graph.Filter.Current.Level);
			// A child shows its parent's collections contact.
			TALNEMEXCustomerInfo info = graph.CustInfoQuery.Select();
			Assert.Equal((parent, "Pat Payer"), (info.ParentCustomerID, info.ContactName));
		}
	}
}
