/*
 * xUnit tests that edit the collections setup and reason-code records through graph caches, press
 * Save or Cancel, and check what remains. Saved values are re-read through a new graph instance,
 * and the base class resets host state and the signed-in user before each test.
 */
using System.Linq;
using Alvinix.CM;
using PX.Data;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class SetupTests : TestBase
	{
		[Fact]
		public void SetupIsSavedWithDefaultDsoPeriods()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			var row = graph.SetupRecord.Insert();
			graph.SetupRecord.Cache.SetValueExt<TALNEMEXSetup.aging1>(row, 30);
			graph.SetupRecord.Cache.SetValueExt<TALNEMEXSetup.aging2>(row, 60);
			graph.SetupRecord.Update(row);
			graph.Actions["Save"].Press();

			// A new graph has an empty cache, so this reads what Save wrote. DSO periods 90, 180
			// and 365 are never set here, so they must come from defaults.
			TALNEMEXSetup saved = PXGraph.CreateInstance<TALNEMEXSetupMtce>().SetupRecord.Select();
			Assert.Equal((30, 60, 90, 180, 365), (saved.Aging1, saved.Aging2, saved.DSOPeriod1, saved.DSOPeriod2, saved.DSOPeriod3));
		}

		[Fact]
		public void AgingBucketMustExceedThePriorOne()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			var cache = graph.SetupRecord.Cache;
			var row = graph.SetupRecord.Insert();
			cache.SetValueExt<TALNEMEXSetup.aging1>(row, 30);
			cache.SetValueExt<TALNEMEXSetup.aging2>(row, 60);

			// Setting 30 after aging1 is 30 is refused because the value must be strictly greater,
			// and the row keeps its earlier 60.
			var refused = Assert.Throws<PXSetPropertyException>(() => cache.SetValueExt<TALNEMEXSetup.aging2>(row, 30));
			Assert.Equal("Aging Buckets must have value greater than prior bucket.", refused.Message);
			Assert.Equal(60, row.Aging2);

			// Zero passes the check even though it is below aging1's 30.
			cache.SetValueExt<TALNEMEXSetup.aging2>(row, 0);
			Assert.Equal(0, row.Aging2);

			// A bucket can be cleared.
			cache.SetValueExt<TALNEMEXSetup.aging2>(row, null);
			cache.SetValueExt<TALNEMEXSetup.aging3>(row, null);
			cache.SetValueExt<TALNEMEXSetup.aging4>(row, null);
			Assert.Equal((null, null, null), (row.Aging2, row.Aging3, row.Aging4));
		}

		[Fact]
		public void ReasonCodesAreSavedWithAuditFields()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXReasonCodeEntry>();
			graph.ReasonCodes.Insert(new TALNEMEXReasonCodes { ReasonCode = "DISPUTE", Description = "Invoice disputed", Active = true });
			graph.ReasonCodes.Insert(new TALNEMEXReasonCodes { ReasonCode = "CASHFLOW", Description = "Short of cash", Active = true });
			graph.Actions["Save"].Press();

			var codes = PXGraph.CreateInstance<TALNEMEXReasonCodeEntry>().ReasonCodes.Select().RowCast<TALNEMEXReasonCodes>().ToList();
			Assert.Equal(new[] { "CASHFLOW", "DISPUTE" }, codes.Select(c => c.ReasonCode).OrderBy(c => c));
			// UserID is the user the base class signs in, so each saved row records its creator.
			Assert.All(codes, c => Assert.Equal(UserID, c.CreatedByID));
			Assert.All(codes, c => Assert.NotNull(c.CreatedDateTime));
		}

		[Fact]
		public void CancelDropsUnsavedChanges()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXReasonCodeEntry>();
			graph.ReasonCodes.Insert(new TALNEMEXReasonCodes { ReasonCode = "DISPUTE", Description = "Invoice disputed" });
			graph.Actions["Save"].Press();

			TALNEMEXReasonCodes saved = graph.ReasonCodes.Select();
			graph.ReasonCodes.Cache.SetValueExt<TALNEMEXReasonCodes.description>(saved, "Changed");
			graph.ReasonCodes.Update(saved);
			graph.ReasonCodes.Insert(new TALNEMEXReasonCodes { ReasonCode = "CASHFLOW" });
			// Before saving, Select returns the cache's rows too: the edited DISPUTE row and the
			// new CASHFLOW row.
			Assert.Equal(2, graph.ReasonCodes.Select().Count);

			graph.Actions["Cancel"].Press();
			var rows = graph.ReasonCodes.Select().RowCast<TALNEMEXReasonCodes>().ToList();
			// Cancel discards the edit and the insert, leaving only the saved row with its
			// original description.
			Assert.Equal("Invoice disputed", Assert.Single(rows).Description);
		}
	}
}
