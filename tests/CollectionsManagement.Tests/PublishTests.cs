/*
 * Runs the plugin's database update, as a publish would, over data shaped like older installations
 * and checks what it adds or fills. Save writes rows through a plain graph and can leave named
 * columns NULL by turning off their required checks. Publish returns only the log lines written
 * during its own call, so each test compares the messages of one update. Together the tests show
 * that defaults are added only when a setup row exists, that values already set are kept, and that
 * a second update logs nothing new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvinix.CM;
using Collections.Plugin;
using Customization;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.SM;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class PublishTests : TestBase
	{
		/// <summary>Saves a row as the host's data; the named fields are left NULL, as in rows saved before the column existed.</summary>
		internal static T Save<T>(T row, params string[] nullFields) where T : class, IBqlTable
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var cache = graph.Caches[typeof(T)];
			// The row Insert returns is kept, so keys and defaults set during insert and persist
			// reach the caller.
			row = (T)cache.Insert(row);
			foreach (var field in nullFields)
			{
				cache.SetValue(row, field, null);
				// Clearing the value of a required field is not enough to save it, so its
				// persisting check is also turned off for this row.
				PXDefaultAttribute.SetPersistingCheck(cache, field, row, PXPersistingCheck.Nothing);
			}
			graph.Persist();
			return row;
		}

		static List<string> Publish()
		{
			// Counts the existing log entries first, so the returned list holds only what this
			// update wrote.
			int logged = CustomizationPlugin.Log.Count;
			new TALNEMEXCollectionsPlugin().UpdateDatabase();
			return CustomizationPlugin.Log.Skip(logged).ToList();
		}

		static List<T> All<T>() where T : class, IBqlTable, new()
			=> PXSelect<T>.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<T>().ToList();

		static TALNEMEXSetup Setup() => All<TALNEMEXSetup>().Single();

		/// <summary>Old plan runs were numbered by hand under a numbering of their own.</summary>
		static void SaveOldRuns(params string[] refNbrs)
		{
			// UserNumbering makes the numbering manual, so the runs below keep the reference
			// numbers given here; each is saved with Status NULL.
			Save(new Numbering { NumberingID = "OLDRUNS", UserNumbering = true });
			foreach (var nbr in refNbrs) Save(new TALNEMEXPlanRunHeader { PlanRefNbr = nbr, CMPlanID = "OLD" }, "Status");
		}

		[Fact]
		public void PublishCreatesDefaultsAndFillsWhatIsMissing()
		{
			// The setup references OLDRUNS for plan runs and keeps Aging1 at 30. It leaves Aging4,
			// the three DSO periods and the promise sequence NULL for the update to fill.
			Save(new TALNEMEXSetup { TALNEMEXPlanRunSeq = "OLDRUNS", Aging1 = 30 }, "Aging4", "DSOPeriod1", "DSOPeriod2", "DSOPeriod3", "PromiseSeq");
			var mailbox = Save(new EMailAccount { Description = "Collections" });
			Save(new EMailAccount { Description = "Other" });
			var pat = Save(new Users { Username = "pat", FullName = "Pat Publish" });
			var quinn = Save(new Users { Username = "quinn", FullName = "Quinn Publish" });
			var one = Save(new Customer { AcctCD = "ONE", AcctName = "One" });
			var two = Save(new Customer { AcctCD = "TWO", AcctName = "Two" });
			// One collector row has a stale name and the other has none; the update overwrites
			// both from the user's full name.
			Save(new TALNEMEXCollectors { UserID = pat.PKID, FullName = "Old name" });
			Save(new TALNEMEXCollectors { UserID = quinn.PKID });
			// Customer ONE has two links with IsDefault NULL, while TWO has one NULL link and one
			// already marked default.
			Save(new TALNEMEXCollectorCustomer { UserID = pat.PKID, CustomerID = one.BAccountID }, "IsDefault");
			Save(new TALNEMEXCollectorCustomer { UserID = quinn.PKID, CustomerID = one.BAccountID }, "IsDefault");
			Save(new TALNEMEXCollectorCustomer { UserID = pat.PKID, CustomerID = two.BAccountID }, "IsDefault");
			Save(new TALNEMEXCollectorCustomer { UserID = quinn.PKID, CustomerID = two.BAccountID, IsDefault = true });
			// Plan OLD has its owner-assignment columns NULL; plan SET already carries the
			// default-collector code.
			Save(new TALNEMEXPlan { CMPlanID = "OLD" }, "OwnAsgnLineLevel", "OwnerAssignCd", "Activity1OwnerAssignCd", "Activity8OwnerAssignCd");
			Save(new TALNEMEXPlan { CMPlanID = "SET", OwnerAssignCd = TALNEMEXOwnerAssignCd.DefaultCollector });
			// RUN1 has no details, RUN2 has a detail not yet executed, and RUN3 has an executed
			// detail.
			SaveOldRuns("RUN1", "RUN2", "RUN3");
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "RUN2", CustomerID = one.BAccountID });
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "RUN3", CustomerID = one.BAccountID, ExecutedDate = new DateTime(2025, 3, 1) });

			// Expected are the header line, one insert per missing numbering (COLLECTION and
			// PROMISE) and one template insert. The OLDRUNS numbering is kept without a sequence
			// being added.
			Assert.Equal(new[] { "Collections Plugin - UpdateDatabaseY", "Default Collections Numbering Sequence Inserted",
				"Default Collections Numbering Sequence Inserted", "Default Collections notification template Inserted" }, Publish());

			var sequences = All<NumberingSequence>().OrderBy(s => s.NumberingID).ToList();
			Assert.Equal(new[] { "COLLECTION", "OLDRUNS", "PROMISE" }, All<Numbering>().Select(n => n.NumberingID).OrderBy(n => n));
			Assert.Equal(new[] { ("COLLECTION", "COL000001", "COL999999"), ("PROMISE", "PRO000001", "PRO999999") },
				sequences.Select(s => (s.NumberingID, s.StartNbr, s.EndNbr)));
			var template = Assert.Single(All<Notification>());
			Assert.Equal(("Collections - Upcoming and Past Due Invoices", "TALNEMEX9999"), (template.Name, template.ScreenID));

			var setup = Setup();
			// Missing values become 120, 90, 180 and 365, the Collections mailbox rather than the
			// other account, and PROMISE, while Aging1 keeps 30.
			Assert.Equal((30, 120, 90, 180, 365, mailbox.EmailAccountID, "PROMISE"),
				(setup.Aging1, setup.Aging4, setup.DSOPeriod1, setup.DSOPeriod2, setup.DSOPeriod3, setup.DefaultEmailAccount, setup.PromiseSeq));

			// A run's status comes from its details: none gives N, only unexecuted ones give C,
			// and an executed one gives E.
			Assert.Equal(new[] { ("RUN1", "N"), ("RUN2", "C"), ("RUN3", "E") },
				All<TALNEMEXPlanRunHeader>().OrderBy(h => h.PlanRefNbr).Select(h => (h.PlanRefNbr, h.Status)));

			var links = All<TALNEMEXCollectorCustomer>();
			// Each customer ends with exactly one default link, the existing default on TWO is
			// kept, and no link is left NULL.
			Assert.All(new[] { one.BAccountID, two.BAccountID }, id => Assert.Single(links, l => l.CustomerID == id && l.IsDefault == true));
			Assert.Contains(links, l => l.CustomerID == two.BAccountID && l.UserID == quinn.PKID && l.IsDefault == true);
			Assert.DoesNotContain(links, l => l.IsDefault == null);

			Assert.Equal(new[] { "Pat Publish", "Quinn Publish" }, All<TALNEMEXCollectors>().Select(c => c.FullName).OrderBy(n => n));

			var plans = All<TALNEMEXPlan>().ToDictionary(p => p.CMPlanID);
			// NULL plan columns become false and RAU, while SET keeps DEFT.
			Assert.Equal((false, "RAU", "RAU", "RAU"), (plans["OLD"].OwnAsgnLineLevel, plans["OLD"].OwnerAssignCd, plans["OLD"].Activity1OwnerAssignCd, plans["OLD"].Activity8OwnerAssignCd));
			Assert.Equal("DEFT", plans["SET"].OwnerAssignCd);

			// New plan runs and promises draw their numbers from the sequences.
			var setupGraph = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			setupGraph.SetupRecord.Current = setupGraph.SetupRecord.Select();
			// Switching plan runs to the new COLLECTION sequence lets new runs draw COL000001 and
			// COL000002. A new promise draws PRO000001 from the PROMISE sequence.
			setupGraph.SetupRecord.Cache.SetValueExt<TALNEMEXSetup.talneMexPlanRunSeq>(setupGraph.SetupRecord.Current, "COLLECTION");
			setupGraph.SetupRecord.Update(setupGraph.SetupRecord.Current);
			setupGraph.Actions["Save"].Press();
			var runs = PXGraph.CreateInstance<TALNEMEXPlanRunMaint>();
			var first = runs.PlanRun.Insert(new TALNEMEXPlanRunHeader { CMPlanID = "OLD" });
			runs.Actions["Save"].Press();
			var second = runs.PlanRun.Insert(new TALNEMEXPlanRunHeader { CMPlanID = "OLD" });
			runs.Actions["Save"].Press();
			Assert.Equal(("COL000001", "COL000002"), (first.PlanRefNbr, second.PlanRefNbr));
			var promises = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			var promise = promises.Promises.Insert(new TALNEMEXPromises { CustomerID = one.BAccountID });
			promises.Actions["Save"].Press();
			Assert.Equal("PRO000001", promise.PromiseID);
		}

		[Fact]
		public void WithoutSetupPublishDoesNothing()
		{
			Save(new EMailAccount { Description = "Collections" });
			// With no setup row, only the header line is logged and no numbering or template is
			// created, even though an email account exists.
			Assert.Equal(new[] { "Collections Plugin - UpdateDatabaseY" }, Publish());
			Assert.Empty(All<Numbering>());
			Assert.Empty(All<Notification>());
		}

		[Fact]
		public void PublishGoesOnWithoutAnEmailAccountOrACollectorsUser()
		{
			Save(new TALNEMEXSetup());
			Save(new TALNEMEXCollectors { UserID = Guid.NewGuid(), FullName = "Gone User" });
			// The setup row is empty and the collector's user does not exist, yet the update still
			// adds everything. It leaves DefaultEmailAccount NULL because there is no account, and
			// it keeps the collector's stored name.
			Assert.Equal(new[] { "Collections Plugin - UpdateDatabaseY", "Default Collections Numbering Sequence Inserted",
				"Default Collections Numbering Sequence Inserted", "Default Collections notification template Inserted" }, Publish());
			Assert.Null(Setup().DefaultEmailAccount);
			Assert.Equal("Gone User", All<TALNEMEXCollectors>().Single().FullName);
		}

		[Fact]
		public void RepeatPublishAddsNoDuplicates()
		{
			Save(new TALNEMEXSetup { DefaultEmailAccount = 1 });
			Publish();
			// The second update finds both numberings, their sequences and the template already
			// present. It therefore logs only the header, and the counts stay at two, two and one.
			Assert.Equal(new[] { "Collections Plugin - UpdateDatabaseY" }, Publish());
			Assert.Equal(2, All<Numbering>().Count);
			Assert.Equal(2, All<NumberingSequence>().Count);
			Assert.Single(All<Notification>());
		}

		[Fact]
		public void PartlyFilledDsoPeriodsAreKept()
		{
			// Only DSOPeriod1 is set, so the update keeps 30 and leaves the other two NULL rather
			// than filling them.
			Save(new TALNEMEXSetup { DSOPeriod1 = 30, DefaultEmailAccount = 1 }, "DSOPeriod2", "DSOPeriod3");
			Publish();
			var setup = Setup();
			Assert.Equal((30, (int?)null, (int?)null), (setup.DSOPeriod1, setup.DSOPeriod2, setup.DSOPeriod3));
		}

		[Fact]
		public void AnExecutedDetailMakesTheRunExecutedWhateverItsOrder()
		{
			Save(new TALNEMEXSetup { TALNEMEXPlanRunSeq = "OLDRUNS", DefaultEmailAccount = 1 });
			// Each run has one executed and one unexecuted detail, saved in opposite orders.
			SaveOldRuns("CTHENE", "ETHENC");
			int? customer = Save(new Customer { AcctCD = "ONE", AcctName = "One" }).BAccountID;
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "CTHENE", CustomerID = customer });
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "CTHENE", CustomerID = customer, ExecutedDate = new DateTime(2025, 3, 1) });
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "ETHENC", CustomerID = customer, ExecutedDate = new DateTime(2025, 3, 2) });
			Save(new TALNEMEXPlanRunDetails { PlanRefNbr = "ETHENC", CustomerID = customer });

			Publish();
			// Both runs become E and take their ExecutedDate from the executed detail, so the
			// order in which details were saved does not matter.
			Assert.Equal(new[] { ("CTHENE", "E", (DateTime?)new DateTime(2025, 3, 1)), ("ETHENC", "E", (DateTime?)new DateTime(2025, 3, 2)) },
				All<TALNEMEXPlanRunHeader>().OrderBy(h => h.PlanRefNbr).Select(h => (h.PlanRefNbr, h.Status, h.ExecutedDate)));
		}
	}
}
