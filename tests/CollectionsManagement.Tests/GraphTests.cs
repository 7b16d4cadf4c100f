/*
 * Smoke-tests the add-on's graphs. After a setup record is saved, it creates every non-abstract
 * PXGraph type in the add-on assembly, plus CustomerMaint and ContactMaint, and selects each of
 * their views once. It then checks that the customer extension attaches to CustomerMaint and that
 * the contact screen gains its collections contact view.
 */
using System;
using System.Linq;
using Alvinix.CM;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class GraphTests : TestBase
	{
		/// <summary>Every screen of the add-on, and the host screens it extends, starts and reads its views.</summary>
		[Fact]
		public void EveryGraphStartsAndReadsItsViews()
		{
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			setup.SetupRecord.Insert();
			setup.Actions["Save"].Press();
			var graphs = typeof(TALNEMEXSetupMtce).Assembly.GetTypes()
				.Where(t => typeof(PXGraph).IsAssignableFrom(t) && !t.IsAbstract)
				.Concat(new[] { typeof(CustomerMaint), typeof(ContactMaint) }).ToList();
			Assert.Contains(typeof(TALNEMEXCollectionMangerInq), graphs);
			foreach (Type type in graphs)
			{
				PXGraph graph = PXGraph.CreateInstance(type);
				// CustomerMaint gets a customer row first, so its views read with a current
				// account.
				if (graph is CustomerMaint customers)
					customers.BAccount.Insert(new Customer { AcctCD = "C1", AcctName = "Customer" });
				foreach (PXView view in graph.Views.Values.ToList())
					view.SelectMulti();
			}
			Assert.NotNull(PXGraph.CreateInstance<CustomerMaint>().GetExtension<TALNEMEXCustomerMaintExt>());
			Assert.True(PXGraph.CreateInstance<ContactMaint>().Views.ContainsKey("TALNEMEXCurrentPrimaryCollContact"));
		}
	}
}
