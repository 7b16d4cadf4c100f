/*
 * Checks the company DSO process against documents seeded by the constructor: two active branches,
 * one inactive branch, and receivables of several types, ages and statuses. Run selects the only
 * company, processes it and reloads it. The history readers return company and branch rows in
 * creation order, so index 0 belongs to the first run. The expected figures equal the open balance
 * divided by the amount invoiced within the period, times the period's days. Documents dated after
 * the business date, unreleased documents and payments count in neither sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvinix.CM;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.GL;
using Xunit;

namespace CollectionsManagement.Tests
{
	/// <summary>The company DSO calculation. Business date 2025-03-14; DSO periods 90, 180 and 365 days.</summary>
	public class DsoTests : TestBase
	{
		static T Save<T>(T row) where T : class, IBqlTable, new()
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			row = (T)graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
			return row;
		}

		static int Branch(string cd, bool active = true) => Save(new Branch { BranchCD = cd, Active = active }).BranchID.Value;

		/// <summary>
		/// Writes ARRegister rows directly, setting only the fields the calculation reads. By
		/// default a document is open (status N) and released.
		/// </summary>
		static void Doc(int branch, string type, string nbr, string date, decimal amount, decimal balance, string status = "N", bool released = true)
			=> Save(new ARRegister { DocType = type, RefNbr = nbr, BranchID = branch, DocDate = DateTime.Parse(date), OrigDocAmt = amount, DocBal = balance, Status = status, Released = released });

		/// <summary>
		/// Changes a stored document's balance. A zero balance also sets status C, so the document
		/// drops out of the open total.
		/// </summary>
		static void Pay(string nbr, decimal balance)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var doc = PXSelect<ARRegister, Where<ARRegister.refNbr, Equal<Required<ARRegister.refNbr>>>>.Select(graph, nbr).RowCast<ARRegister>().Single();
			(doc.DocBal, doc.Status) = (balance, balance == 0m ? "C" : "N");
			graph.Caches[typeof(ARRegister)].Update(doc);
			graph.Persist();
		}

		readonly int east, west;

		public DsoTests()
		{
			Save(new TALNEMEXSetup());
			Save(new Company { CompanyCD = "Alvinix" });
			east = Branch("EAST");
			west = Branch("WEST");
			// Inactive, so it gets no branch history row.
			Branch("SHUT", false);
			// Counted back from the business date: E1 is 30 days old, E2 is 103 days old and paid
			// off, and W1 is 286 days old. W2 falls six days after the business date, W3 is
			// unreleased and on hold, and W4 is a payment. Only E1 and W1, 1000 each, count as
			// open.
			Doc(east, "INV", "E1", "2025-02-12", 1000m, 1000m);
			Doc(east, "INV", "E2", "2024-12-01", 3000m, 0m, "C");
			Doc(west, "DRM", "W1", "2024-06-01", 1000m, 1000m);
			Doc(west, "INV", "W2", "2025-03-20", 900m, 900m);
			Doc(west, "INV", "W3", "2025-03-01", 800m, 800m, "H", false);
			Doc(west, "PMT", "W4", "2025-03-01", 700m, 700m);
		}

		/// <summary>
		/// Selects the company through SetValueExt and Update so Process picks it up, and fails if
		/// processing recorded an error. Returns the company as a fresh graph reads it, with the
		/// stored last-calculation date.
		/// </summary>
		static TALNEMEXCompanyInquiry Run()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXCalculateCompanyDSOProcess>();
			var company = Assert.Single(graph.Companies.Select().RowCast<TALNEMEXCompanyInquiry>());
			graph.Companies.Cache.SetValueExt<TALNEMEXCompanyInquiry.selected>(company, true);
			graph.Companies.Update(company);
			graph.Actions["Process"].Press();
			Assert.Null(PXHost.LastOperationError);
			return PXGraph.CreateInstance<TALNEMEXCalculateCompanyDSOProcess>().Companies.Select().RowCast<TALNEMEXCompanyInquiry>().Single();
		}

		static List<TALNEMEXCompanyDSOCalculatioHistory> CompanyRows() => PXSelect<TALNEMEXCompanyDSOCalculatioHistory>
			.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<TALNEMEXCompanyDSOCalculatioHistory>().OrderBy(r => r.CreatedDateTime).ToList();

		static List<TALNEMEXBranchDSOCalculatioHistory> BranchRows() => PXSelect<TALNEMEXBranchDSOCalculatioHistory>
			.Select(PXGraph.CreateInstance<PXGraph>()).RowCast<TALNEMEXBranchDSOCalculatioHistory>().OrderBy(r => r.CreatedDateTime).ToList();

		static (decimal?, decimal?, decimal?) Figures(TALNEMEXCompanyDSOCalculatioHistory r) => (r.Period1DSO, r.Period2DSO, r.Period3DSO);
		static (decimal?, decimal?, decimal?) Figures(TALNEMEXBranchDSOCalculatioHistory r) => (r.Period1DSO, r.Period2DSO, r.Period3DSO);

		[Fact]
		public void RunSavesCompanyAndActiveBranchFigures()
		{
			var before = Assert.Single(PXGraph.CreateInstance<TALNEMEXCalculateCompanyDSOProcess>().Companies.Select().RowCast<TALNEMEXCompanyInquiry>());
			Assert.Equal("Alvinix", before.CompanyCD);
			Assert.Null(before.DSOLastCalculationDate);

			var after = Run();

			// Open 2000 (E1, W1); invoiced 1000 / 4000 / 5000 within 90 / 180 / 365 days.
			var company = Assert.Single(CompanyRows());
			Assert.Equal((180m, 90m, 146m, true), (company.Period1DSO, company.Period2DSO, company.Period3DSO, company.IsTheLatestCalculation));
			Assert.Equal(company.CreatedDateTime, after.DSOLastCalculationDate);
			var branches = BranchRows().ToDictionary(r => r.BranchID.Value);
			Assert.Equal(new[] { east, west }, branches.Keys.OrderBy(b => b));
			// East has 1000 open against 1000, 4000 and 4000 invoiced: 90 × 1000/1000 = 90, 180 ×
			// 1000/4000 = 45, and 365 × 1000/4000 = 91.25.
			Assert.Equal((90m, 45m, 91.25m), Figures(branches[east]));
			// W1 is older than 180 days, so the invoiced amount of the first two periods is zero.
			Assert.Equal((0m, 0m, 365m), Figures(branches[west]));
			Assert.All(branches.Values, b => Assert.True(b.IsTheLatestCalculation));
		}

		[Fact]
		public void SecondRunSupersedesTheFirst()
		{
			Run();
			// E1 drops to 500 open, and a new active branch with no documents is added before the
			// second run.
			Pay("E1", 500m);
			int north = Branch("NORTH");

			var after = Run();

			var companies = CompanyRows();
			// Only the newest company row keeps the latest flag. The open total is now 1500: 90 ×
			// 1500/1000 = 135, 180 × 1500/4000 = 67.5, and 365 × 1500/5000 = 109.5.
			Assert.Equal(new bool?[] { false, true }, companies.Select(c => c.IsTheLatestCalculation));
			Assert.Equal((135m, 67.5m, 109.5m), Figures(companies[1]));
			Assert.Equal(companies[1].CreatedDateTime, after.DSOLastCalculationDate);
			var latest = BranchRows().Where(b => b.IsTheLatestCalculation == true).ToList();
			Assert.Equal(new[] { east, west, north }, latest.Select(b => b.BranchID.Value).OrderBy(b => b));
			// The first run left two branch rows and the second adds three. Earlier rows stay
			// stored, just no longer flagged as latest.
			Assert.Equal(5, BranchRows().Count);
			// East now has 500 open: 90 × 500/1000 = 45 and 180 × 500/4000 = 22.5.
			Assert.Equal((45m, 22.5m), (latest.Single(b => b.BranchID == east).Period1DSO, latest.Single(b => b.BranchID == east).Period2DSO));
			// A branch with no history yet gets its first calculation.
			Assert.Equal((0m, 0m, 0m), Figures(latest.Single(b => b.BranchID == north)));
		}

		[Fact]
		public void DsoIsZeroWhenNothingIsOpenOrInvoicedOrThePeriodIsEmpty()
		{
			var graph = PXGraph.CreateInstance<TALNEMEXCalculateCompanyDSOProcess>();
			// Each case returns zero instead of dividing by zero or failing: a null argument, and
			// 30 days at West, where nothing is invoiced in that window because W2 is dated later.
			Assert.Equal(0m, graph.GetDSO(null));
			Assert.Equal(0m, graph.GetDSO(30, west));
			// Once E1 is fully paid East has nothing open, and a branch without documents has
			// nothing invoiced.
			Pay("E1", 0m);
			Assert.Equal(0m, graph.GetDSO(90, east));
			Assert.Equal(0m, graph.GetDSO(90, Branch("EMPTY")));
		}
	}
}
