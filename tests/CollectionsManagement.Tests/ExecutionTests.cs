/*
 * Drives collection plan runs from building a run to executing it. The constructor stores setup
 * with aging bounds and a default mail account, runs the plugin's database update, and saves a
 * notification template and a four-step plan with a parent and child customer on it. Run builds a
 * calculated run from the given detail lines and saves it. Execute presses the execute action and
 * reloads the run. The tests then read activities, e-mails, attachments, related documents and
 * per-customer execution records back from storage. Further tests read the template graph's bucket
 * views, the process screen's filter and the execution-record screen's insert and delete rights.
 */
using System;
using System.Linq;
using Alvinix.CM;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class ExecutionTests : TestBase
	{
		/// <summary>
		/// Captured once; every invoice due date below is counted back from it.
		/// </summary>
		static readonly DateTime Today = DateTime.Today;
		readonly int parent, child;

		/// <summary>Setup (buckets 30/60/90/120, 14 upcoming days, default mailbox 1), a plan EXEC of four steps
		/// (TASK 1-30, PHONE 31-60, NOTE 61-90, EMAIL 91-9999), a template, and customer PARENT (with child CHILD) on the plan.</summary>
		public ExecutionTests()
		{
			// As the e-mail assertions show, the first account saved is the setup's default
			// account 1 and the second is account 2, the template's sender.
			Row(new EMailAccount { Address = "collections@example.com" });
			Row(new EMailAccount { Address = "plans@example.com" });
			Row(new PX.Objects.GL.Branch { BranchCD = "MAIN" });
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			setup.SetupRecord.Insert(new TALNEMEXSetup { TALNEMEXPlanRunSeq = "COLLECTION", Aging1 = 30, Aging2 = 60, Aging3 = 90, Aging4 = 120, UpcomingDays = 14, DefaultEmailAccount = 1 });
			setup.Actions["Save"].Press();
			new Collections.Plugin.TALNEMEXCollectionsPlugin().UpdateDatabase();

			// The subject is filled from the customer, and the body from the late and upcoming
			// invoice views. The pipe lets each half be checked on its own.
			Row(new Notification { Name = "REMIND", NFrom = 2, Subject = "Late: ((Customer.AcctName))", Body = "((AllLateInvcs.RefNbr))|((UpcomingInvoices.DocBal))" });
			var plans = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			// Step 3 is left inactive; a line naming step 3 is among the rejected cases. Step 4
			// covers 91 days late and more, with report type A.
			plans.CMPlan.Insert(new TALNEMEXPlan
			{
				CMPlanID = "EXEC", Description = "Execution",
				activity1Days = 1, activity1DaysMax = 30, activity1Type = "TASK", activity1Note = "Check", activity1FUPDays = 3, ActiveStep1 = true,
				activity2Days = 31, activity2DaysMax = 60, activity2Type = "PHONE", activity2Note = "Call", ActiveStep2 = true,
				activity3Days = 61, activity3DaysMax = 90, activity3Type = "NOTE", activity3Note = "Noted", ActiveStep3 = false,
				activity4Days = 91, activity4DaysMax = 9999, activity4Type = "EMAIL", activity4Template = "REMIND", ReportType4 = "A", ActiveStep4 = true,
			});
			plans.Actions["Save"].Press();
			parent = Customer("PARENT");
			child = Customer("CHILD", parent);
		}

		static T Row<T>(T row) where T : class, IBqlTable, new()
		{
			var g = PXGraph.CreateInstance<PXGraph>();
			row = (T)g.Caches[typeof(T)].Insert(row);
			g.Persist();
			return row;
		}

		/// <summary>
		/// Saves the host customer, then enrols it on plan EXEC through the add-on's customer
		/// screen, so every customer made here is on the plan.
		/// </summary>
		static int Customer(string cd, int? parentID = null)
		{
			int id = Row(new Customer { AcctCD = cd, AcctName = cd + " Inc", ParentBAccountID = parentID }).BAccountID.Value;
			var g = PXGraph.CreateInstance<TALNEMEXCustomerMaint>();
			g.CMCustomers.Insert(new TALNEMEXCustomer { CustomerID = id, PlanID = "EXEC" });
			g.Actions["Save"].Press();
			return id;
		}

		/// <summary>
		/// Due dueDaysAgo days before today and dated 30 days before that, so -5 means due in five
		/// days. DocBal and CuryDocBal both take bal, so a bal below OrigDocAmt 100 models a partly
		/// paid invoice.
		/// </summary>
		static void Invoice(int customer, string refNbr, int dueDaysAgo, bool released = true, decimal bal = 100) =>
			Row(new ARInvoice { DocType = "INV", RefNbr = refNbr, CustomerID = customer, BranchID = 1, Status = "N", Released = released,
				DocDate = Today.AddDays(-dueDaysAgo - 30), DueDate = Today.AddDays(-dueDaysAgo), OrigDocAmt = 100, DocBal = bal, CuryDocBal = bal });

		/// <summary>
		/// The defaults make a line that validates and sends. The failure cases change one field at
		/// a time.
		/// </summary>
		static TALNEMEXPlanRunDetails Line(int customer, string type, int step, string subject = "Subject", string to = "ap@example.com") =>
			new TALNEMEXPlanRunDetails { CustomerID = customer, ActivityType = type, Step = step, ActivitySubject = subject, EmailTo = to,
				ActivityTemplate = "REMIND", ActivityReport = "AR641000", ActivityFUPDays = 3 };

		/// <summary>A calculated (C) run of plan EXEC with these lines, saved; the screen graph is returned.</summary>
		static TALNEMEXPlanRunMaint Run(params TALNEMEXPlanRunDetails[] lines)
		{
			// Status is forced to C before saving, so the run is ready to execute with exactly the
			// lines given and nothing calculated.
			var g = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
			var header = g.PlanRun.Current = g.PlanRun.Insert(new TALNEMEXPlanRunHeader { CMPlanID = "EXEC" });
			foreach (var line in lines) g.PlanRunDetails.Insert(line);
			header.Status = "C";
			g.PlanRun.Update(header);
			g.Actions["Save"].Press();
			return g;
		}

		/// <summary>
		/// Clears the last error first, so an error left by an earlier press cannot satisfy a later
		/// assertion. The run is reloaded into a new graph so its status and line dates come from
		/// storage.
		/// </summary>
		static TALNEMEXPlanRunMaint Execute(TALNEMEXPlanRunMaint g)
		{
			PXHost.LastOperationError = null;
			g.Actions["ExecutePlan"].Press();
			var again = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
			again.PlanRun.Current = again.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(g.PlanRun.Current.PlanRefNbr);
			return again;
		}

		static T[] All<T>() where T : class, IBqlTable, new() => PXSelect<T>.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<T>().ToArray();

		static string[] Docs(TALNEMEXActivity a) => PXSelect<TALNEMEXActivityDocs, Where<TALNEMEXActivityDocs.activityNoteID, Equal<Required<TALNEMEXActivityDocs.activityNoteID>>>>
			.Select(PXGraph.CreateInstance<PXGraph>(), a.NoteID).RowCast<TALNEMEXActivityDocs>().Select(d => d.RefNbr).OrderBy(r => r).ToArray();

		/// <summary>
		/// Each template view yields one aggregate row whose RefNbr joins the reference numbers
		/// with &lt;br/&gt;. Sorted splits and orders them because the order is not asserted.
		/// </summary>
		static TALNEMEXLateDocs Late(PXGraph g, string view) => (TALNEMEXLateDocs)g.Views[view].SelectMulti().Single();

		static string Sorted(string brList) => string.Join(",", brList.Split("<br/>", StringSplitOptions.RemoveEmptyEntries).OrderBy(r => r));

		[Fact]
		public void ExecutePlanMakesActivitiesEmailsAndExecutionRecords()
		{
			int task = Customer("TASKER"), phone = Customer("CALLER");
			// The parent has invoices 100 and 45 days late and one due in five days. TASKER's
			// invoices are 10 and 30 days late, and CALLER's is 45.
			Invoice(parent, "P-100", 100);
			Invoice(parent, "P-045", 45);
			Invoice(parent, "P-UP", -5);
			Invoice(task, "T-010", 10);
			Invoice(task, "T-030", 30);
			Invoice(phone, "C-045", 45);

			var run = Execute(Run(Line(parent, "EMAIL", 4), Line(task, "TASK", 1, "Check"), Line(phone, "PHONE", 2, "Call")));

			Assert.Null(PXHost.LastOperationError);
			Assert.Equal("E", run.PlanRun.Current.Status);
			var lines = run.PlanRunDetails.Select().RowCast<TALNEMEXPlanRunDetails>().ToList();
			Assert.All(lines, l => Assert.NotNull(l.ExecutedDate));
			var acts = All<TALNEMEXActivity>().ToDictionary(a => a.NoteID);
			// Class IDs by line type, in line order: email 13, task 10, phone 11. The note created
			// by the second run is 12.
			Assert.Equal(new int?[] { 13, 10, 11 }, lines.OrderBy(l => l.PlanLine).Select(l => acts[l.ActivityCreated].ClassID));
			Assert.All(acts.Values, a => Assert.Equal((UserID, "EXEC", PXHost.Accessinfo.BusinessDate), (a.OwnerID.Value, a.PlanID, a.PlanDate)));

			var mail = acts.Values.Single(a => a.ClassID == 13);
			Assert.Equal(("Late: PARENT Inc", "plans@example.com", "ap@example.com"), (mail.Subject, mail.MailFrom, mail.MailTo));
			Assert.Equal(PXHost.Accessinfo.BusinessDate, mail.CompletedDate);
			// AllLateInvcs lists only overdue invoices, so P-UP is missing here. It shows up
			// instead as the single formatted balance of 100 in the upcoming half.
			Assert.Equal("P-045,P-100", Sorted(mail.Body.Split('|')[0]));
			Assert.Equal(string.Format("{0:C}<br/>", 100m), mail.Body.Split('|')[1]);
			// Report type A: every released open invoice is attached and related; the step window adds nothing more.
			Assert.Equal(new[] { "P-045", "P-100", "P-UP" }, Docs(mail));
			var email = Assert.Single(All<CRSMEmail>());
			// The stored e-mail is pending (P), sent from account 2, the template's sender, with
			// the rendered subject.
			Assert.Equal(("P", 2, "Late: PARENT Inc"), (email.MPStatus, email.MailAccountID, email.Subject));
			var files = PXNoteAttribute.GetFileNotes(PXGraph.CreateInstance<CREmailActivityMaint>().Message.Cache, email);
			// There is one attachment for each of the three related invoices. The same file notes
			// hang on both the e-mail and its activity.
			Assert.Equal(3, files.Length);
			Assert.Equal(files, PXNoteAttribute.GetFileNotes(PXGraph.CreateInstance<TALNEMEXActivityEntry>().CMActivities.Cache, mail));

			var taskAct = acts.Values.Single(a => a.ClassID == 10);
			// The task is due today plus the line's follow-up days, 3.
			Assert.Equal(Today.AddDays(3), taskAct.DueDate.Value.Date);
			// Related documents: days past due inside the step window 1-30, bounds included.
			Assert.Equal(new[] { "T-010", "T-030" }, Docs(taskAct));

			var records = All<TALNEMEXCustomerPlanExecution>().OrderBy(r => r.CustomerID).ToList();
			// There is one execution record per customer, holding the last step executed and the
			// run number.
			Assert.Equal(new[] { (parent, 4), (task, 1), (phone, 2) }, records.Select(r => (r.CustomerID.Value, r.LastExecutedStep.Value)));
			Assert.All(records, r => Assert.Equal(run.PlanRun.Current.PlanRefNbr, r.LastExecutedPlanRefNbr));
			// Every enrolled customer except the child, which had no line, gets a last plan run
			// date.
			Assert.All(All<TALNEMEXCustomer>().Where(c => c.CustomerID != child), c => Assert.NotNull(c.LastPlanRunDate));

			// A second run updates the existing record.
			var second = Execute(Run(Line(task, "NOTE", 2, "Noted")));
			Assert.Equal("E", second.PlanRun.Current.Status);
			var updated = All<TALNEMEXCustomerPlanExecution>().Single(r => r.CustomerID == task);
			Assert.Equal((2, second.PlanRun.Current.PlanRefNbr), (updated.LastExecutedStep.Value, updated.LastExecutedPlanRefNbr));
			// The note activity is stored already completed.
			Assert.NotNull(All<TALNEMEXActivity>().Single(a => a.ClassID == 12).CompletedDate);
		}

		/// <summary>
		/// Each case spoils one field of the second line, and the reported message is prefixed with
		/// that line's number. The last case swaps in an account that is not a customer.
		/// </summary>
		public static TheoryData<Action<TALNEMEXPlanRunDetails>, string> BadLines => new TheoryData<Action<TALNEMEXPlanRunDetails>, string>
		{
			{ l => l.ActivitySubject = "", "Activity Subject cannot be empty" },
			{ l => l.EmailTo = "ap@example.com;not an address", "Email to is not valid" },
			{ l => l.BccTo = "boss@example.com;boss at example", "Bcc to is not valid" },
			{ l => l.Step = 3, "Step number is not valid." },
			{ l => l.ActivityType = "FAX", "Step action is not valid." },
			{ l => l.ActivityTemplate = "GONE", "Notification Template doesn't exist" },
			{ l => l.CustomerID = Row(new BAccount { AcctCD = "VENDOR", AcctName = "Vendor" }).BAccountID, "Customer doesn't exist" },
		};

		[Theory, MemberData(nameof(BadLines))]
		public void ABadLineStopsTheRunAndRollsItBack(Action<TALNEMEXPlanRunDetails> spoil, string message)
		{
			Invoice(parent, "P-100", 100);
			var bad = Line(parent, "EMAIL", 4);
			spoil(bad);
			// The non-customer account is enrolled on the plan as well, so the error reported for
			// it is the customer check.
			if (bad.CustomerID != parent)
			{
				var g = PXGraph.CreateInstance<TALNEMEXCustomerMaint>();
				g.CMCustomers.Insert(new TALNEMEXCustomer { CustomerID = bad.CustomerID, PlanID = "EXEC" });
				g.Actions["Save"].Press();
			}

			var run = Execute(Run(Line(parent, "TASK", 1), bad));

			// The first line is valid, yet nothing from it remains. The status stays C, no line
			// gets an executed date, and no activity or execution record is stored, so the run
			// applies fully or not at all.
			Assert.Equal("Error on detail line 2: " + message, PXHost.LastOperationError?.Message);
			Assert.Equal("C", run.PlanRun.Current.Status);
			Assert.All(run.PlanRunDetails.Select().RowCast<TALNEMEXPlanRunDetails>(), l => Assert.Null(l.ExecutedDate));
			Assert.Empty(All<TALNEMEXActivity>());
			Assert.Empty(All<TALNEMEXCustomerPlanExecution>());
		}

		[Fact]
		public void AFailedSendStopsTheRunAndRollsItBack()
		{
			Invoice(parent, "P-100", 100);
			var bad = Line(parent, "EMAIL", 4);
			// With no report the send fails. The task activity from the first line and any e-mail
			// are rolled back with it.
			bad.ActivityReport = null;

			var run = Execute(Run(Line(parent, "TASK", 1), bad));

			Assert.StartsWith("Unable to call", PXHost.LastOperationError?.Message);
			Assert.Equal("C", run.PlanRun.Current.Status);
			Assert.Empty(All<TALNEMEXActivity>());
			Assert.Empty(All<CRSMEmail>());
		}

		[Theory]
		[InlineData("C", "AR641000 PARENT.PDF")]
		[InlineData("A", "AR641000 PARENT P-045.PDF,AR641000 PARENT P-091.PDF,AR641000 PARENT P-100.PDF")]
		[InlineData("S", "AR641000 PARENT P-091.PDF,AR641000 PARENT P-100.PDF")]
		public void TheStepsReportTypeChoosesTheAttachments(string reportType, string expected)
		{
			// Report type C attaches one customer-level file, A one file per released open
			// invoice, and S only those inside step 4's window, at least 91 days late. The
			// unreleased P-200 and the child's K-100 are attached under no type.
			var plans = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			TALNEMEXPlan plan = plans.CMPlan.Select();
			plan.ReportType4 = reportType;
			plans.CMPlan.Update(plan);
			plans.Actions["Save"].Press();
			// A template without a sender account: the e-mail goes out from the setup's default account.
			var templates = PXGraph.CreateInstance<SMNotificationMaint>();
			var template = templates.Notifications.Select().RowCast<Notification>().Single(n => n.Name == "REMIND");
			template.NFrom = null;
			templates.Notifications.Update(template);
			templates.Actions["Save"].Press();
			Invoice(parent, "P-100", 100);
			Invoice(parent, "P-091", 91);
			Invoice(parent, "P-045", 45);
			Invoice(parent, "P-200", 200, released: false);
			Invoice(child, "K-100", 100);

			Execute(Run(Line(parent, "EMAIL", 4)));

			Assert.Equal(expected, string.Join(",", All<UploadFile>().Select(f => f.Name).OrderBy(n => n)));
			var email = All<CRSMEmail>().Single();
			Assert.Equal(("collections@example.com", 1), (email.MailFrom, email.MailAccountID));
		}

		[Fact]
		public void ExecutePlanProcessListsCalculatedRunsAndKeepsItsLicenceCheck()
		{
			Invoice(parent, "P-100", 100);
			// Two runs stay calculated, and a third is executed, so it drops out of the list.
			string first = Run(Line(parent, "EMAIL", 4)).PlanRun.Current.PlanRefNbr;
			string second = Run(Line(parent, "TASK", 1)).PlanRun.Current.PlanRefNbr;
			Execute(Run(Line(parent, "TASK", 1)));

			var g = PXGraph.CreateInstance<TALNEMEXExecutePlanProcess>();
			string[] Listed() => g.Plans.Select().RowCast<TALNEMEXPlanRunHeader>().Select(h => h.PlanRefNbr).OrderBy(r => r).ToArray();
			Assert.Equal(new[] { first, second }, Listed());
			// Filtering by run number leaves one run, and an unknown plan ID leaves none.
			g.Filter.Current.PlanRefNbr = second;
			Assert.Equal(new[] { second }, Listed());
			g.Filter.Current.PlanRefNbr = null;
			g.Filter.Current.CMPlanID = "OTHER";
			Assert.Empty(Listed());
			g.Filter.Current.CMPlanID = null;

			// ProcessAll logs the license message and executes nothing, so both runs stay listed.
			// The only activity is the one from the run executed earlier.
			g.Actions["ProcessAll"].Press();
			Assert.Contains(PXHost.ProcessingMessages, m => m.Item3 == "No valid Collections Management license key was found, please correct.");
			Assert.Equal(new[] { first, second }, Listed());
			Assert.Single(All<TALNEMEXActivity>());

			// Behind the check, ExecutePlan executes the run; the screen shows it no more.
			g.ExecutePlan(g.Plans.Select().RowCast<TALNEMEXPlanRunHeader>().First(h => h.PlanRefNbr == first));
			// Re-created so the list is read afresh after execution.
			g = PXGraph.CreateInstance<TALNEMEXExecutePlanProcess>();
			Assert.Equal(new[] { second }, Listed());
		}

		[Fact]
		public void TemplateViewsListTheCustomersInvoicesPerBucket()
		{
			// Invoices 10, 45, 75, 100 and 150 days late fall one into each range set by the
			// bounds 30, 60, 90 and 120. The invoice due in five days is within the 14 upcoming
			// days, and the one due in 20 days is beyond them.
			foreach (var (nbr, days) in new[] { ("B0", 10), ("B1", 45), ("B2", 75), ("B3", 100), ("B4", 150), ("UP", -5), ("FAR", -20) })
				Invoice(parent, nbr, days);
			// A credit memo has no due date.
			Row(new ARInvoice { DocType = "CRM", RefNbr = "CM", CustomerID = parent, BranchID = 1, Status = "N", Released = true, DocDate = Today, OrigDocAmt = 100, DocBal = 100, CuryDocBal = 100 });
			// The child's late invoice is partly paid: 40 of 100 is still owed.
			Invoice(child, "K4", 200, bal: 40);
			Invoice(child, "KUP", -3);
			// The host's running balances (kept at release): the full balances add them up.
			Row(new ARBalances { BranchID = 1, CustomerID = parent, CurrentBal = 700 });
			Row(new ARBalances { BranchID = 2, CustomerID = parent, CurrentBal = 50 });
			Row(new ARBalances { BranchID = 1, CustomerID = child, CurrentBal = 200 });

			var g = PXGraph.CreateInstance<TALNEMEXTemplateCustomer>();
			g.Customers.Current = g.Customers.Search<Customer.bAccountID>(parent);
			string Refs(string view) => Sorted(Late(g, view).RefNbr);

			Assert.Equal("B0", Refs("LateInvcs0to1st"));
			Assert.Equal("B1", Refs("LateInvcs1stto2nd"));
			Assert.Equal("B2", Refs("LateInvcs2ndto3rd"));
			Assert.Equal("B3", Refs("LateInvcs3rdto4th"));
			Assert.Equal("B4", Refs("LateInvcsGreater4th"));
			Assert.Equal("UP", Refs("UpcomingInvoices"));
			Assert.Equal("CM", Refs("OpenCreditMemos"));
			Assert.Equal("B4,K4", Refs("LateInvcsGreater4thWithChildren"));
			Assert.Equal("KUP,UP", Refs("UpcomingInvoicesWithChildren"));
			Assert.Equal("B0,B1,B2,B3,B4", Refs("AllLateInvcs"));
			// The parent's late balances add up to 5 × 100 = 500. With children, the child's 40
			// still owed gives 540.
			Assert.Equal(string.Format("{0:C}", 500m), Late(g, "AllLateInvcs").PastDueBalance);
			Assert.Equal(string.Format("{0:C}", 540m), Late(g, "AllLateInvcsWithChildren").PastDueBalance);
			// Full balances add the running balances across branches: 700 + 50 = 750 for the
			// parent, plus the child's 200 for 950.
			Assert.Equal(string.Format("{0:C}", 750m), Late(g, "AllLateInvcs").FullCustomerBalance);
			Assert.Equal(string.Format("{0:C}", 950m), Late(g, "AllLateInvcsWithChildren").FullCustomerBalance);
		}

		[Fact]
		public void InvoiceOnABucketBoundIsInTheBucketItEnds()
		{
			// Due exactly 30, 60, 90 or 120 days ago (the child's too), today, or 14 days ahead.
			foreach (var days in new[] { 0, 30, 60, 90, 120, -14 })
				Invoice(parent, "D" + days, days);
			Invoice(child, "K60", 60);

			var g = PXGraph.CreateInstance<TALNEMEXTemplateCustomer>();
			g.Customers.Current = g.Customers.Search<Customer.bAccountID>(parent);
			string Refs(string view) => Sorted(Late(g, view).RefNbr);
			// A due date exactly on a bound lands in the range that ends there, so 120 days late
			// is in the fourth range and nothing is beyond it. An invoice due today is upcoming
			// rather than late, and one due 14 days ahead is not upcoming.
			Assert.Equal(("D30", "D60", "D90", "D120", "", "D0"),
				(Refs("LateInvcs0to1st"), Refs("LateInvcs1stto2nd"), Refs("LateInvcs2ndto3rd"), Refs("LateInvcs3rdto4th"), Refs("LateInvcsGreater4th"), Refs("UpcomingInvoices")));
			// The child's invoice on the 60-day bound joins the parent's in the matching
			// with-children range.
			Assert.Equal(("D60,K60", "D0"), (Refs("LateInvcs1stto2ndWithChildren"), Refs("UpcomingInvoicesWithChildren")));
			Assert.Equal("D120,D30,D60,D90", Refs("AllLateInvcs"));
		}

		[Theory]
		[InlineData(TALNEMEXCustomerPlanExecutionMaint.pageID, false)]
		[InlineData("CW.CM.20.00", true)]
		public void CustomerPlanExecutionRecordsAreEditedButNotAddedOnTheirScreen(string screenID, bool allowed)
		{
			Invoice(parent, "P-100", 100);
			Execute(Run(Line(parent, "TASK", 1)));
			PXHost.Accessinfo.ScreenID = screenID;

			var g = PXGraph.CreateInstance<TALNEMEXCustomerPlanExecutionMaint>();
			var row = g.CustomerPlanExecution.Current = g.CustomerPlanExecution.Select();
			g.CustomerPlanExecution.Cache.GetStateExt(row, nameof(TALNEMEXCustomerPlanExecution.LastExecutedStep));
			// On the record's own page, insert and delete are off; under another screen ID they
			// stay on.
			Assert.Equal((allowed, allowed), (g.CustomerPlanExecution.AllowInsert, g.CustomerPlanExecution.AllowDelete));

			// Editing the step saves in both cases.
			g.CustomerPlanExecution.Cache.SetValueExt<TALNEMEXCustomerPlanExecution.lastExecutedStep>(row, 2);
			g.CustomerPlanExecution.Update(row);
			g.Actions["Save"].Press();
			Assert.Equal(2, All<TALNEMEXCustomerPlanExecution>().Single().LastExecutedStep);
		}
	}
}
