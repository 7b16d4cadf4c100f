/*
 * Drives the collections plan screens: plan maintenance, the plan run screen and the calculation
 * process. Each test works against customers linked to a plan, each with an open released invoice
 * overdue by a set number of days. A run is numbered when saved. CalculatePlan then picks a step
 * for each customer from its overdue days and writes one line per customer, after which the run's
 * status moves from N to C and its counts are summed. Lines can be deleted, and an executed run's
 * lines are locked. The constructor saves the setup with the run numbering and default email
 * account, runs the plugin's database update and saves the REMIND notification that email steps
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvinix.CM;
using Collections.Plugin;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class PlanTests : TestBase
	{
		public PlanTests()
		{
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			setup.SetupRecord.Insert(new TALNEMEXSetup { TALNEMEXPlanRunSeq = "COLLECTION", DefaultEmailAccount = 1 });
			setup.Actions["Save"].Press();
			new TALNEMEXCollectionsPlugin().UpdateDatabase();
			Save(new Notification { Name = "REMIND", Subject = "Please pay" });
		}

		/// <summary>
		/// Each row goes through a bare graph's cache for its runtime type, and all of them are
		/// persisted together.
		/// </summary>
		static void Save(params object[] rows)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			foreach (var row in rows) graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
		}

		// A customer on the plan with an open released invoice the given days overdue.
		static int Customer(string cd, string plan, int overdue, decimal balance = 100m, int? bill = null, int? primary = null, int? coll = null)
		{
			// The customer's ID is read back from this same object after Save. A TALNEMEXCustomer
			// row then ties the customer to the plan and holds its default collections contact.
			var customer = new Customer { AcctCD = cd, AcctName = cd, DefBillContactID = bill, DefContactID = primary };
			Save(customer);
			Save(new TALNEMEXCustomer { CustomerID = customer.BAccountID, PlanID = plan, DefaultCollContactID = coll });
			Invoice(customer.BAccountID.Value, cd, overdue, balance);
			return customer.BAccountID.Value;
		}

		/// <summary>
		/// The invoice number is the prefix plus the days, so C1 overdue 10 gives C110, and the due
		/// date sits that many days before today.
		/// </summary>
		static void Invoice(int customer, string nbr, int overdue, decimal balance) => Save(new ARInvoice { DocType = "INV", RefNbr = nbr + overdue,
			CustomerID = customer, Status = "N", Released = true, DueDate = DateTime.Today.AddDays(-overdue), DocBal = balance });

		static int Contact(string name)
		{
			var contact = new Contact { DisplayName = name, EMail = name + "@example.com" };
			Save(contact);
			return contact.ContactID.Value;
		}

		static void SavePlan(TALNEMEXPlan plan)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			graph.CMPlan.Insert(plan);
			graph.Actions["Save"].Press();
		}

		static TALNEMEXPlanRunMaint NewRun(string plan)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
			graph.PlanRun.Insert(new TALNEMEXPlanRunHeader { CMPlanID = plan });
			// Saving assigns the run number from the setup sequence; the first run in each test is
			// COL000001.
			graph.Actions["Save"].Press();
			return graph;
		}

		// The calculation behind Calculate Plan and behind the processing screen's licence check.
		static List<TALNEMEXPlanRunDetails> Calculate(string plan)
		{
			var graph = NewRun(plan);
			PXGraph.CreateInstance<TALNEMEXCalculatePlanProcess>().CalculatePlan(graph, graph.PlanRun.Current);
			// Lines are sorted by customer ID to give a stable order.
			return graph.PlanRunDetails.Select().RowCast<TALNEMEXPlanRunDetails>().OrderBy(d => d.CustomerID).ToList();
		}

		static TALNEMEXPlanRunMaint Open(string refNbr)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
			// Searching by run number makes that header current, so its details load.
			graph.PlanRun.Current = graph.PlanRun.Search<TALNEMEXPlanRunHeader.planRefNbr>(refNbr);
			return graph;
		}

		[Fact]
		public void PlanIsSavedWithItsStepsAndNavigated()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			var cache = graph.CMPlan.Cache;
			var plan = graph.CMPlan.Insert();
			// Values go through SetValueExt so field handlers and defaults run as they do on the
			// screen.
			cache.SetValueExt<TALNEMEXPlan.cMPlanID>(plan, "B");
			cache.SetValueExt<TALNEMEXPlan.Activity1Days>(plan, 1);
			cache.SetValueExt<TALNEMEXPlan.Activity1DaysMax>(plan, 30);
			cache.SetValueExt<TALNEMEXPlan.activeStep1>(plan, true);
			cache.SetValueExt<TALNEMEXPlan.Activity1Template>(plan, "REMIND");
			cache.SetValueExt<TALNEMEXPlan.Activity2Type>(plan, "TASK");
			cache.SetValueExt<TALNEMEXPlan.Activity2Note>(plan, "Call them");
			cache.SetValueExt<TALNEMEXPlan.Activity2Grace>(plan, 5);
			graph.CMPlan.Update(plan);
			graph.Actions["Save"].Press();
			// Plan A is saved after B, yet First and Next return A and then B, so navigation
			// follows plan ID order.
			SavePlan(new TALNEMEXPlan { CMPlanID = "A" });

			graph = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			graph.Actions["First"].Press();
			Assert.Equal("A", graph.CMPlan.Current.CMPlanID);
			graph.Actions["Next"].Press();
			var saved = graph.CMPlan.Current;
			// Unset fields come back with their defaults: STOP after the last step and EMAIL as
			// step 1's type. Step 2 stays inactive.
			Assert.Equal(("B", "STOP", 1, 30, "EMAIL", "REMIND", true), (saved.CMPlanID, saved.afterLast, saved.activity1Days, saved.activity1DaysMax, saved.activity1Type, saved.activity1Template, saved.ActiveStep1));
			Assert.Equal(("TASK", "Call them", 5, false), (saved.activity2Type, saved.activity2Note, saved.activity2Grace, saved.ActiveStep2));
		}

		[Fact]
		public void ActiveEmailStepWithoutTemplateIsRefusedOnSave()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPlanMaint>();
			var plan = graph.CMPlan.Insert(new TALNEMEXPlan { CMPlanID = "P", ActiveStep3 = true, activity3Type = "EMAIL" });
			// An active EMAIL step with no template is rejected on save; deactivating the step
			// lets the same plan save.
			Assert.Equal("'Template' cannot be empty.", Assert.ThrowsAny<PXException>(() => graph.Actions["Save"].Press()).Message);

			graph.CMPlan.Cache.SetValueExt<TALNEMEXPlan.activeStep3>(plan, false);
			graph.CMPlan.Update(plan);
			graph.Actions["Save"].Press();
			Assert.NotNull(PXGraph.CreateInstance<TALNEMEXPlanMaint>().CMPlan.Search<TALNEMEXPlan.cMPlanID>("P").TopFirst);
		}

		[Fact]
		public void PlanRunIsNumberedThenCalculatedAndSummed()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "PHONE", activity1Note = "Call",
				ActiveStep2 = true, activity2Days = 31, activity2DaysMax = 60, activity2Type = "TASK", activity2Note = "Chase",
				ActiveStep3 = true, activity3Days = 61, activity3DaysMax = 90, activity3Type = "NOTE", activity3Note = "Noted" });
			// One phone call, two tasks, three notes: each count tells its type apart.
			foreach (var (cd, days) in new[] { ("C1", 10), ("C2", 40), ("C3", 45), ("C4", 70), ("C5", 75), ("C6", 80) })
				Customer(cd, "P", days);

			var graph = NewRun("P");
			var run = graph.PlanRun.Current;
			Assert.Equal(("COL000001", "N"), (run.PlanRefNbr, run.Status));
			// Executing a run that has not been calculated leaves it at N.
			graph.Actions["ExecutePlan"].Press();
			Assert.Equal("N", Open("COL000001").PlanRun.Current.Status);

			graph.Actions["CalculatePlan"].Press();
			Assert.Null(PXHost.LastOperationError);
			run = Open("COL000001").PlanRun.Current;
			// Step windows 1–30, 31–60 and 61–90 give C1 a phone call, C2 and C3 tasks, and C4 to
			// C6 notes. The follow-up count matches the two tasks.
			Assert.Equal(("C", 6, 1, 3, 0, 2), (run.Status, run.CustomerCount, run.PhoneCount, run.NoteCount, run.EmailCount, run.FollowUpCount));

			graph = Open("COL000001");
			// Recalculating the reopened run replaces its lines rather than adding to them, so
			// there are still six.
			graph.Actions["CalculatePlan"].Press();
			Assert.Equal(6, Open("COL000001").PlanRunDetails.Select().Count);
		}

		[Fact]
		public void CalculationWithoutResultsLeavesNothingSaved()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "NOTE", activity1Note = "Noted" });
			// 45 days falls outside step 1's 1–30 window, so no line is made; the error leaves the
			// run at N with no details.
			Customer("C1", "P", 45);

			var graph = NewRun("P");
			graph.Actions["CalculatePlan"].Press();
			Assert.Equal("Plan calculation didn't generate any results", PXHost.LastOperationError?.Message);
			var run = Open("COL000001");
			Assert.Equal("N", run.PlanRun.Current.Status);
			Assert.Empty(run.PlanRunDetails.Select());
		}

		[Fact]
		public void SelectedLinesAreDeletedAndDeletingTheLastPutsTheRunBackToNew()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "NOTE", activity1Note = "Noted" });
			Customer("C1", "P", 10);
			Customer("C2", "P", 20);
			NewRun("P").Actions["CalculatePlan"].Press();

			// The first pass deletes one of the two lines and the second deletes the last. The
			// customer count follows, and the status returns to N only at zero lines.
			foreach (var left in new[] { 1, 0 })
			{
				var graph = Open("COL000001");
				var line = graph.PlanRunDetails.Select().RowCast<TALNEMEXPlanRunDetails>().First();
				graph.PlanRunDetails.Cache.SetValueExt<TALNEMEXPlanRunDetails.selected>(line, true);
				graph.PlanRunDetails.Update(line);
				graph.Actions["DeleteSelectedLines"].Press();
				graph.Actions["Save"].Press();
				var run = Open("COL000001");
				Assert.Equal((left, left == 0 ? "N" : "C"), (run.PlanRunDetails.Select().Count, run.PlanRun.Current.Status));
				Assert.Equal(left, run.PlanRun.Current.CustomerCount);
			}
		}

		[Fact]
		public void LinesOfAnExecutedRunAreReadOnlyButThoseOfTheNextRunAreNot()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P" });
			var graph = NewRun("P");
			// The first run is marked executed directly; the second stays N, and Next moves from
			// the first to the second.
			graph.PlanRun.Current.Status = TALNEMEXPlanRunHeader.status.Executed;
			graph.PlanRun.Update(graph.PlanRun.Current);
			graph.Actions["Save"].Press();
			NewRun("P");

			graph = Open("COL000001");
			foreach (var (status, editable) in new[] { ("E", false), ("N", true) })
			{
				graph.PlanRun.Cache.GetStateExt(graph.PlanRun.Current, nameof(TALNEMEXPlanRunHeader.CMPlanID));
				Assert.Equal((status, editable, editable, editable), (graph.PlanRun.Current.Status, graph.PlanRunDetails.AllowInsert, graph.PlanRunDetails.AllowUpdate, graph.PlanRunDetails.AllowDelete));
				graph.Actions["Next"].Press();
			}
		}

		[Fact]
		public void LineOpensCollectionsButNoActivityBeforeExecution()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "NOTE", activity1Note = "Noted" });
			var customer = Customer("C1", "P", 10);
			var graph = NewRun("P");
			// With no line current the inquiry opens without a customer.
			Assert.Null(((TALNEMEXCollectionMangerInq)Assert.Throws<PXRedirectRequiredException>(() => graph.Actions["OpenCollectionManagement"].Press()).Graph).Filter.Current.CustomerID);
			graph.Actions["CalculatePlan"].Press();
			graph = Open("COL000001");
			graph.PlanRunDetails.Current = graph.PlanRunDetails.Select();

			// Before execution the line has no activity to open, but the inquiry still opens on
			// the line's customer.
			Assert.Equal("You must execute the plan first to access the activity",
				Assert.ThrowsAny<PXException>(() => graph.Actions["OpenActivity"].Press()).Message);
			var redirect = Assert.Throws<PXRedirectRequiredException>(() => graph.Actions["OpenCollectionManagement"].Press());
			Assert.Equal(customer, ((TALNEMEXCollectionMangerInq)redirect.Graph).Filter.Current.CustomerID);
		}

		[Fact]
		public void ProcessingScreenListsPlansAndIsRefusedWithoutLicence()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "A", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "NOTE", activity1Note = "Noted" });
			SavePlan(new TALNEMEXPlan { CMPlanID = "B" });
			Customer("C1", "A", 10);

			var graph = PXGraph.CreateInstance<TALNEMEXCalculatePlanProcess>();
			// With no filter set, both plans are listed; setting the filter narrows the list to A.
			Assert.Equal(2, graph.Plans.Select().Count);
			graph.Filter.Current.CMPlanID = "A";
			Assert.Equal("A", Assert.Single(graph.Plans.Select().RowCast<TALNEMEXPlan>()).CMPlanID);

			// Processing goes through the licence check, which refuses here, so no run is created.
			graph.Actions["ProcessAll"].Press();
			Assert.Contains(PXHost.ProcessingMessages, m => m.Item3 == "No valid Collections Management license key was found, please correct.");
			Assert.Empty(PXGraph.CreateInstance<TALNEMEXPlanRunMaint>().PlanRun.Select());
		}

		[Fact]
		public void HighestActiveStepCoveringTheOldestDocumentAtOrAboveTheFloorIsChosen()
		{
			// Steps 1 and 2 overlap on 20..30; step 3 covers everything but is inactive.
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", PlanFloor = 50m,
				ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "PHONE", activity1Note = "Call", activity1FUPDays = 2,
				ActiveStep2 = true, activity2Days = 20, activity2DaysMax = 60, activity2Type = "TASK", activity2Note = "Chase", activity2FUPDays = 4,
				ActiveStep3 = false, activity3Days = 0, activity3DaysMax = 999, activity3Type = "NOTE", activity3Note = "Never" });
			var early = Customer("C1", "P", 10);
			var overlap = Customer("C2", "P", 25);
			Customer("C3", "P", 90);
			Customer("C4", "P", 10, balance: 49m);
			var floored = Customer("C5", "P", 15);
			Invoice(floored, "SMALL", 40, 20m);

			// C1 at 10 days fits only step 1, and C2 at 25 fits steps 1 and 2 and gets step 2. C3
			// at 90 fits only the inactive step 3, and C4's 49 is below the floor of 50. C5's
			// invoice of 20 that is 40 days overdue is below the floor, so its invoice of 100 at
			// 15 days decides the step.
			var lines = Calculate("P");
			Assert.Equal(new[] { (early, 1, "PHONE", "Call", 2, 10), (overlap, 2, "TASK", "Chase", 4, 25), (floored, 1, "PHONE", "Call", 2, 15) },
				lines.Select(l => (l.CustomerID.Value, l.Step.Value, l.ActivityType, l.ActivitySubject, l.ActivityFUPDays.Value, l.LateDays.Value)));
			// Lines were written, so the run's status is C.
			Assert.Equal("C", Open("COL000001").PlanRun.Current.Status);
		}

		[Fact]
		public void GraceDaysAndStopAfterTheLastStepSkipCustomers()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", afterLast = "STOP",
				ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 90, activity1Type = "NOTE", activity1Note = "Noted", activity1Grace = 7 });
			SavePlan(new TALNEMEXPlan { CMPlanID = "R", afterLast = "REPEAT",
				ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 90, activity1Type = "NOTE", activity1Note = "Noted" });
			var recent = Customer("C1", "P", 10);
			var due = Customer("C2", "P", 10);
			var stopped = Customer("C3", "P", 10);
			var repeated = Customer("C4", "R", 10);
			// Step 1 of plan P allows 7 grace days, so C1's activity 6 days ago holds it back
			// while C2's, 7 days ago, does not. C3 has already run the last step of a STOP plan,
			// whereas C4's plan R repeats.
			Save(new TALNEMEXActivity { CustomerID = recent, PlanID = "P", PlanStep = 1, PlanDate = DateTime.Today.AddDays(-6), Subject = "x" },
				new TALNEMEXActivity { CustomerID = due, PlanID = "P", PlanStep = 1, PlanDate = DateTime.Today.AddDays(-7), Subject = "x" },
				new TALNEMEXCustomerPlanExecution { CMPlanID = "P", CustomerID = stopped, LastExecutedStep = 1 },
				new TALNEMEXCustomerPlanExecution { CMPlanID = "R", CustomerID = repeated, LastExecutedStep = 1 });

			Assert.Equal(new int?[] { due }, Calculate("P").Select(l => l.CustomerID));
			Assert.Equal(new int?[] { repeated }, Calculate("R").Select(l => l.CustomerID));
		}

		[Fact]
		public void EmailGoesToRecipientsByContactTypeWithHiddenInBccElseBillingPrimaryThenCollectionsContact()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "EMAIL", activity1Template = "REMIND" });
			var to = Contact("to");
			var bcc = Contact("bcc");
			var bill = Contact("bill");
			var primary = Contact("primary");
			var coll = Contact("coll");
			var withRecipients = Customer("C1", "P", 10, bill: bill, primary: to);
			Customer("C2", "P", 10, bill: bill, primary: primary, coll: coll);
			Customer("C3", "P", 10, primary: primary, coll: coll);
			Customer("C4", "P", 10, coll: coll);

			var customers = PXGraph.CreateInstance<CustomerMaint>();
			customers.BAccount.Current = customers.BAccount.Search<Customer.bAccountID>(withRecipients);
			var ext = customers.GetExtension<TALNEMEXCustomerMaintExt>();
			// C1 gets a recipient list for REMIND with three entries: its primary contact, a
			// contact marked hidden, and billing.
			ext.TALNEMEXCollectionRecipient.Insert(new TALNEMEXRecipient { MailingID = "M1", NotificationID = "REMIND" });
			ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet { ContactType = "P" });
			ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet { ContactType = "C", ContactID = bcc, Hidden = true });
			// Billing, with the billing contact overridden: the separate billing contact.
			ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet { ContactType = "B" });
			customers.BAccount.Current.OverrideBillContact = true;
			customers.BAccount.Update(customers.BAccount.Current);
			customers.Actions["Save"].Press();

			// C1 sends to its primary and billing contacts, with the hidden contact in BCC. C2,
			// with no list, falls back to billing; C3, with no billing contact, to primary; and C4
			// to the collections contact.
			var lines = Calculate("P");
			Assert.Equal(new[] { ("to@example.com;bill@example.com", "bcc@example.com"), ("bill@example.com", null), ("primary@example.com", null), ("coll@example.com", null) },
				lines.Select(l => (l.EmailTo, l.BccTo)));
			// The subject is taken from the REMIND notification.
			Assert.All(lines, l => Assert.Equal(("EMAIL", "Please pay", "REMIND"), (l.ActivityType, l.ActivitySubject, l.ActivityTemplate)));
		}

		[Fact]
		public void EmailStepWithMissingTemplateStopsTheCalculation()
		{
			SavePlan(new TALNEMEXPlan { CMPlanID = "P", ActiveStep1 = true, activity1Days = 1, activity1DaysMax = 30, activity1Type = "EMAIL", activity1Template = "GONE" });
			Customer("C1", "P", 10);
			// GONE names no saved notification, so the calculation stops with an error on step 1.
			Assert.Equal("Notfication template is missing for step 1", Assert.ThrowsAny<PXException>(() => Calculate("P")).Message);
		}
	}
}
