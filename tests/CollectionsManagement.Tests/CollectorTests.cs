/*
 * Covers collector maintenance, import rows and the import process, the reassign-collector process
 * and collections customer maintenance. The helpers save seed rows directly and return their
 * generated keys. Insert sets fields by name through SetValueExt, so entered codes such as "ann"
 * or "ONE" are resolved to the user's PKID or the customer's BAccountID. Results are read back
 * with All, which uses a fresh graph and so sees persisted rows only.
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
	public class CollectorTests : TestBase
	{
		static T Save<T>(T row) where T : class, IBqlTable => PublishTests.Save(row);
		/// <summary>
		/// The full name is the login plus " Full", which the collector row is expected to copy.
		/// </summary>
		static Guid? User(string name) => Save(new Users { Username = name, FullName = name + " Full" }).PKID;
		static int? Customer(string cd, string customerClass = null) => Save(new Customer { AcctCD = cd, AcctName = cd + " Ltd", CustomerClassID = customerClass }).BAccountID;

		static System.Collections.Generic.List<T> All<T>() where T : class, IBqlTable, new()
			=> PXSelect<T>.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<T>().ToList();

		/// <summary>
		/// Inserts a default row, sets each field by name with its events, and returns the row from
		/// Update; callers assert on that row.
		/// </summary>
		static T Insert<T>(PXSelectBase<T> view, params (string Field, object Value)[] values) where T : class, IBqlTable, new()
		{
			var row = view.Insert();
			foreach (var (field, value) in values) view.Cache.SetValueExt(row, field, value);
			return view.Update(row);
		}

		/// <summary>
		/// Saves the import row directly, so the import screen's default-plan logic does not run.
		/// </summary>
		static TALNEMEXCustomerImport Import(Guid? user, int? customer, string plan = null)
			=> Save(new TALNEMEXCustomerImport { UserID = user, CustomerID = customer, PlanID = plan });

		[Fact]
		public void CollectorIsSavedWithItsCustomersAndDeletedWithThem()
		{
			var ann = User("ann");
			var bob = User("bob");
			Save(new CustomerClass { CustomerClassID = "RETAIL" });
			var one = Customer("ONE", "RETAIL");
			Customer("TWO");

			var graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
			Insert(graph.Collectors, ("UserID", "ann"));
			var link = Insert(graph.CollectorCustomers, ("CustomerID", "ONE"));
			// The link takes its UserID from the current collector, and its customer name and
			// class from the customer.
			Assert.Equal((ann, "ONE Ltd", "RETAIL"), (link.UserID, link.CustomerName, link.CustomerClass));
			graph.Actions["Save"].Press();
			Insert(graph.Collectors, ("UserID", "bob"));
			Insert(graph.CollectorCustomers, ("CustomerID", "ONE"));
			Insert(graph.CollectorCustomers, ("CustomerID", "TWO"));
			graph.Actions["Save"].Press();

			graph = PXGraph.CreateInstance<TALNEMEXCollectorMaint>();
			graph.Actions["First"].Press();
			var first = graph.Collectors.Current;
			// Which collector First lands on is not fixed. ann has one customer and bob two, so
			// the expected count follows the first one found.
			Assert.Equal(first.UserID == ann ? 1 : 2, graph.CollectorCustomers.Select().Count);
			graph.Actions["Next"].Press();
			Assert.Equal(new[] { ann, bob }.OrderBy(g => g), new[] { first.UserID, graph.Collectors.Current.UserID }.OrderBy(g => g));
			// The collector row keeps the user's full name.
			Assert.Equal("ann Full", All<TALNEMEXCollectors>().Single(c => c.UserID == ann).FullName);

			graph.Collectors.Current = graph.Collectors.Search<TALNEMEXCollectors.userID>(bob);
			graph.Actions["Delete"].Press();
			graph.Actions["Save"].Press();
			// Deleting bob's collector also deletes both of bob's links on save, while ann's link
			// to ONE stays.
			Assert.Equal(new[] { ann }, All<TALNEMEXCollectors>().Select(c => c.UserID));
			Assert.Equal(new[] { (ann, one) }, All<TALNEMEXCollectorCustomer>().Select(l => (l.UserID, l.CustomerID)));
		}

		[Fact]
		public void ImportRowTakesTheCollectorsDefaultPlan()
		{
			var ann = User("ann");
			User("bob");
			var one = Customer("ONE");
			Save(new TALNEMEXPlan { CMPlanID = "PLAN" });
			Save(new TALNEMEXCollectors { UserID = ann, DefaultPlan = "PLAN" });

			var graph = PXGraph.CreateInstance<TALNEMEXCollectorImport>();
			var row = Insert(graph.ImportRecords, ("UserID", "ann"), ("CustomerID", "ONE"));
			// The plan defaults from the chosen collector's DefaultPlan.
			Assert.Equal("PLAN", row.PlanID);
			// bob has no collector row, so no plan is defaulted.
			Assert.Null(Insert(graph.ImportRecords, ("UserID", "bob")).PlanID);
			graph.Actions["Save"].Press();

			var saved = PXGraph.CreateInstance<TALNEMEXCollectorImport>().ImportRecords.Select().RowCast<TALNEMEXCustomerImport>().ToList();
			Assert.Equal(2, saved.Count);
			// A saved import row starts with Imported false.
			Assert.Contains(saved, r => r.UserID == ann && r.CustomerID == one && r.PlanID == "PLAN" && r.Imported == false);
		}

		[Fact]
		public void ImportProcessCreatesCustomerCollectorAndLinkAndFailingRowsWriteNothing()
		{
			var cid = User("cid");
			var one = Customer("ONE");
			Save(new TALNEMEXPlan { CMPlanID = "PLAN" });
			// DefaultContactID 7 is expected to become the collections customer's
			// DefaultCollContactID.
			var good = Save(new TALNEMEXCustomerImport { UserID = cid, CustomerID = one, DefaultContactID = 7, PlanID = "PLAN" });
			// The collections customer is saved, then the collector fails: the row names no user.
			var bad = Import(null, Customer("TWO"));

			var graph = PXGraph.CreateInstance<TALNEMEXCollectorImportProcess>();
			graph.Actions["ProcessAll"].Press();

			// One message per row, in processing order: info for the good row, then an error for
			// the bad one. Item2 is the level and Item3 the text.
			Assert.Equal(new[] { PXErrorLevel.RowInfo, PXErrorLevel.RowError }, PXHost.ProcessingMessages.Select(m => m.Item2));
			Assert.Equal("'Collector ID' cannot be empty.", PXHost.ProcessingMessages[1].Item3);
			// Only ONE's collections customer remains, so whatever the failing row wrote before
			// its error is not kept.
			var customer = Assert.Single(All<TALNEMEXCustomer>());
			Assert.Equal((one, "PLAN", 7), (customer.CustomerID, customer.PlanID, customer.DefaultCollContactID));
			var collector = Assert.Single(All<TALNEMEXCollectors>());
			Assert.Equal((cid, "PLAN"), (collector.UserID, collector.DefaultPlan));
			Assert.Equal(new[] { (cid, one) }, All<TALNEMEXCollectorCustomer>().Select(l => (l.UserID, l.CustomerID)));
			// The process list keeps only rows that are not yet imported; the good row is marked
			// Imported.
			Assert.Equal(new[] { bad.ImportID }, graph.ImportRecords.Select().RowCast<TALNEMEXCustomerImport>().Select(r => r.ImportID));
			Assert.True(All<TALNEMEXCustomerImport>().Single(r => r.ImportID == good.ImportID).Imported);
		}

		[Fact]
		public void ImportProcessReusesAnExistingCollectorOrCustomer()
		{
			var ann = User("ann");
			var dan = User("dan");
			var one = Customer("ONE");
			var two = Customer("TWO");
			Save(new TALNEMEXPlan { CMPlanID = "PLAN" });
			Save(new TALNEMEXPlan { CMPlanID = "KEEP" });
			// ann's collector and TWO's collections customer already exist with plan KEEP, and the
			// import must not overwrite it.
			Save(new TALNEMEXCollectors { UserID = ann, DefaultPlan = "KEEP" });
			Save(new TALNEMEXCustomer { CustomerID = two, PlanID = "KEEP" });
			Import(ann, one, "PLAN");
			Import(dan, two, "PLAN");

			PXGraph.CreateInstance<TALNEMEXCollectorImportProcess>().Actions["ProcessAll"].Press();

			Assert.All(PXHost.ProcessingMessages, m => Assert.Equal(PXErrorLevel.RowInfo, m.Item2));
			// Only the new customer ONE takes the import's PLAN.
			Assert.Equal(new[] { (one, "PLAN"), (two, "KEEP") }, All<TALNEMEXCustomer>().OrderBy(c => c.CustomerID).Select(c => (c.CustomerID, c.PlanID)));
			// Only the new collector dan takes the import's PLAN as its default plan.
			Assert.Equal(new[] { (ann, "KEEP"), (dan, "PLAN") }.OrderBy(c => c.Item1),
				All<TALNEMEXCollectors>().OrderBy(c => c.UserID).Select(c => (c.UserID, c.DefaultPlan)));
			Assert.Equal(new[] { (ann, one), (dan, two) }.OrderBy(l => l.Item1),
				All<TALNEMEXCollectorCustomer>().OrderBy(l => l.UserID).Select(l => (l.UserID, l.CustomerID)));
		}

		/// <summary>ann works ONE (retail) and TWO (wholesale); bob already works ONE.</summary>
		static (Guid? Ann, Guid? Bob, int? One, int? Two) TwoCollectors()
		{
			var ann = User("ann");
			var bob = User("bob");
			Save(new CustomerClass { CustomerClassID = "RETAIL" });
			Save(new CustomerClass { CustomerClassID = "WHOLE" });
			var one = Customer("ONE", "RETAIL");
			var two = Customer("TWO", "WHOLE");
			Save(new TALNEMEXCollectors { UserID = ann });
			Save(new TALNEMEXCollectors { UserID = bob });
			Save(new TALNEMEXCollectorCustomer { UserID = ann, CustomerID = one });
			Save(new TALNEMEXCollectorCustomer { UserID = ann, CustomerID = two });
			Save(new TALNEMEXCollectorCustomer { UserID = bob, CustomerID = one });
			return (ann, bob, one, two);
		}

		/// <summary>
		/// Returns each (collector, customer) link as a pair for order-independent comparison.
		/// </summary>
		static (Guid?, int?)[] Links() => All<TALNEMEXCollectorCustomer>().Select(l => (l.UserID, l.CustomerID)).ToArray();

		[Fact]
		public void ReassignCopiesTheTickedCustomersOfTheOriginsClass()
		{
			var (ann, bob, one, two) = TwoCollectors();
			var dan = User("dan");
			Save(new TALNEMEXCollectors { UserID = dan });
			var graph = PXGraph.CreateInstance<TALNEMEXReassignCollectorProcess>();
			var filter = graph.Filter.Current;
			// The target is disabled on an empty filter. It is enabled after the origin and the
			// class are set.
			Assert.False(graph.Filter.Cache.GetStateExt<TALNEMEXReassingCollectorFilter.targetCollectorId>(filter).Enabled);
			// The origin can be given as a login; the next test passes the Guid instead.
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.originCollectorId>(filter, "ann");
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.customerClass>(filter, "RETAIL");
			Assert.True(graph.Filter.Cache.GetStateExt<TALNEMEXReassingCollectorFilter.targetCollectorId>(filter).Enabled);
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.targetCollectorId>(filter, "dan");
			graph.Filter.Update(filter);

			var listed = graph.ColletorCustomers.Select().RowCast<TALNEMEXCollectorCustomer>().ToList();
			// The RETAIL class filter leaves only ONE of ann's two customers.
			Assert.Equal(new[] { one }, listed.Select(l => l.CustomerID));
			graph.ColletorCustomers.Cache.SetValueExt<TALNEMEXCollectorCustomer.selected>(listed[0], true);
			graph.ColletorCustomers.Update(listed[0]);
			// Only the ticked rows are processed. The remove-from-origin flag is off, so ann keeps
			// ONE.
			graph.Actions["Process"].Press();

			Assert.Empty(PXHost.ProcessingMessages);
			// Tuples are sorted by their text form so the comparison does not depend on row order.
			Assert.Equal(new[] { (ann, one), (ann, two), (bob, one), (dan, one) }.OrderBy(l => l.ToString()), Links().OrderBy(l => l.ToString()));
		}

		[Fact]
		public void ReassignWarnsOnCustomersTheTargetHasAndRemovesThemFromTheOrigin()
		{
			var (ann, bob, one, two) = TwoCollectors();
			var graph = PXGraph.CreateInstance<TALNEMEXReassignCollectorProcess>();
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.originCollectorId>(graph.Filter.Current, ann);
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.targetCollectorId>(graph.Filter.Current, bob);
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.removeCustomersFromOrigin>(graph.Filter.Current, true);
			// With no class filter, all of ann's customers are processed.
			graph.Actions["ProcessAll"].Press();

			var warning = Assert.Single(PXHost.ProcessingMessages);
			// bob already has ONE, so that row only warns and no second link is made.
			Assert.Equal((PXErrorLevel.RowWarning, "Customer is already assigend to target collector", one),
				(warning.Item2, warning.Item3, ((TALNEMEXCollectorCustomer)warning.Item1).CustomerID));
			// Removal from the origin still applies to the warned row, so ann ends with no links.
			Assert.Equal(new[] { (bob, one), (bob, two) }.OrderBy(l => l.Item2), Links().OrderBy(l => l.Item2));
			// The list shows the origin's customers, and ann now has none.
			Assert.Empty(graph.ColletorCustomers.Select());
		}

		[Fact]
		public void ReassignWithoutTargetIsRefused()
		{
			var ann = TwoCollectors().Ann;
			var graph = PXGraph.CreateInstance<TALNEMEXReassignCollectorProcess>();
			graph.Filter.Cache.SetValueExt<TALNEMEXReassingCollectorFilter.originCollectorId>(graph.Filter.Current, ann);
			graph.Actions["ProcessAll"].Press();

			// The refusal comes as a processing message, and no link is touched.
			Assert.Equal("You must select a target collector", Assert.Single(PXHost.ProcessingMessages).Item3);
			// The three seed links are unchanged.
			Assert.Equal(3, Links().Length);
		}

		[Fact]
		public void CollectionsCustomerIsSavedAndOpensItsContact()
		{
			var one = Customer("ONE");
			Save(new TALNEMEXPlan { CMPlanID = "PLAN" });
			var contact = Save(new Contact { BAccountID = one, DisplayName = "Pat Payables" });

			var graph = PXGraph.CreateInstance<TALNEMEXCustomerMaint>();
			// The contact is given by its ContactID; the customer and the plan are given by their
			// codes.
			Insert(graph.CMCustomers, ("CustomerID", "ONE"), ("PlanID", "PLAN"), ("DefaultCollContactID", contact.ContactID));
			graph.Actions["Save"].Press();
			var saved = Assert.Single(All<TALNEMEXCustomer>());
			Assert.Equal((one, "PLAN", contact.ContactID), (saved.CustomerID, saved.PlanID, saved.DefaultCollContactID));

			graph = PXGraph.CreateInstance<TALNEMEXCustomerMaint>();
			// Assigning the resultset takes its first row, the one saved customer.
			graph.CMCustomers.Current = graph.CMCustomers.Select();
			var redirect = Assert.Throws<PXRedirectRequiredException>(() => graph.Actions["OpenContactScreen"].Press());
			// OpenContactScreen opens the customer's DefaultCollContactID in the contact screen.
			Assert.Equal("Pat Payables", ((ContactMaint)redirect.Graph).Contact.Current.DisplayName);
		}
	}
}
