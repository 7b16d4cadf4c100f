/*
 * Exercises the promise entry and promise checker graphs against one customer with two open
 * invoices, both set up in the constructor. Rows that only feed a test are written through plain
 * graphs by Save and Pay. Promises go through the entry graph's field events in NewPromise, so
 * their defaults, numbering and clearing rules run. Check calls the checker's private CheckPromise
 * by reflection on a freshly read row. License switches on the licence value held inside the
 * processing delegate, so ProcessAll tests call it after creating the checker and before pressing
 * the action.
 */
using System;
using System.Linq;
using System.Reflection;
using Alvinix.CM;
using Collections.Plugin;
using PX.Data;
using PX.Objects.AR;
using Xunit;

namespace CollectionsManagement.Tests
{
	public class PromiseTests : TestBase
	{
		// Promises count payments dated from the day they are made.
		static readonly DateTime Today = DateTime.Today;
		/// <summary>
		/// BAccountID of the PROMCUST customer created in the constructor; every promise, payment
		/// and invoice in these tests belongs to it.
		/// </summary>
		readonly int customer;

		public PromiseTests()
		{
			// The setup row names PROMISE as the promise sequence, and UpdateDatabase then creates
			// that numbering. It hands out PRO000001, PRO000002 and so on, as the numbering tests
			// expect.
			var setup = PXGraph.CreateInstance<TALNEMEXSetupMtce>();
			setup.SetupRecord.Insert(new TALNEMEXSetup { PromiseSeq = "PROMISE", DefaultEmailAccount = 1 });
			setup.Actions["Save"].Press();
			new TALNEMEXCollectionsPlugin().UpdateDatabase();
			customer = NewCustomer("PROMCUST");
			// INV001 for 300 and INV002 for 100, dated before today, are the invoices that invoice
			// promises and payment applications refer to.
			Save(new ARInvoice { DocType = "INV", RefNbr = "INV001", CustomerID = customer, Status = "N", DocDate = Today.AddDays(-30), CuryOrigDocAmt = 300m },
				new ARInvoice { DocType = "INV", RefNbr = "INV002", CustomerID = customer, Status = "N", DocDate = Today.AddDays(-20), CuryOrigDocAmt = 100m });
		}

		/// <summary>
		/// Inserts each row into the cache for its own type on one shared graph and persists them
		/// together, so no entry graph's events run.
		/// </summary>
		static void Save(params object[] rows)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			foreach (var row in rows) graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
		}

		static int NewCustomer(string cd)
		{
			var row = new Customer { AcctCD = cd, AcctName = cd };
			// BAccountID is read after Save because the key is filled in when the row is
			// persisted.
			Save(row);
			return row.BAccountID.Value;
		}

		/// <summary>
		/// Saves a payment dated day days from today, with status C unless another is given. When
		/// appliedTo names an invoice, a second row records applied as applied to that invoice,
		/// which is what invoice promises count.
		/// </summary>
		void Pay(string nbr, int day, decimal amount, string status = "C", string appliedTo = null, decimal applied = 0m, bool voided = false)
		{
			Save(new ARPayment { DocType = "PMT", RefNbr = nbr, CustomerID = customer, Status = status, Voided = voided, DocDate = Today.AddDays(day), CuryOrigDocAmt = amount });
			if (appliedTo != null) Save(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = nbr, AdjdDocType = "INV", AdjdRefNbr = appliedTo, CuryAdjdAmt = applied });
		}

		/// <summary>
		/// Fields are set with SetValueExt in this order because the entry graph clears the
		/// reference when the type or customer changes, so customer and type come before refNbr.
		/// The returned row carries the PromiseID assigned on save.
		/// </summary>
		TALNEMEXPromises NewPromise(string type, decimal amount, int payByDay, string refNbr = null)
		{
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			var cache = graph.Promises.Cache;
			var row = graph.Promises.Insert();
			cache.SetValueExt<TALNEMEXPromises.customerID>(row, customer);
			cache.SetValueExt<TALNEMEXPromises.type>(row, type);
			cache.SetValueExt<TALNEMEXPromises.docType>(row, "INV");
			cache.SetValueExt<TALNEMEXPromises.refNbr>(row, refNbr);
			cache.SetValueExt<TALNEMEXPromises.payAmount>(row, amount);
			cache.SetValueExt<TALNEMEXPromises.payByDate>(row, Today.AddDays(payByDay));
			graph.Promises.Update(row);
			graph.Actions["Save"].Press();
			return row;
		}

		/// <summary>
		/// Reads the promise back through a new entry graph, so assertions see the stored row
		/// rather than the instance NewPromise returned.
		/// </summary>
		static TALNEMEXPromises Saved(string id) => PXGraph.CreateInstance<TALNEMEXPromiseEntry>().Promises.Search<TALNEMEXPromises.promiseID>(id);

		// The check of one promise, which the licence check precedes.
		static string Check(TALNEMEXPromises promise) => (string)typeof(TALNEMEXPromiseChecker).GetMethod("CheckPromise", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(PXGraph.CreateInstance<TALNEMEXPromiseChecker>(), new object[] { Saved(promise.PromiseID) });

		// The checker's process delegate captured the licence answer when the graph was built; a test
		// sets that captured value, found through the delegates the processing view holds.
		static void License(object target)
		{
			// Walks every instance field declared on the object's type and its bases and sets any
			// field named isLicensed to true. It also follows each delegate field that has a
			// target into that target, which reaches the closure holding the checker's captured
			// licence answer.
			for (var type = target.GetType(); type != null; type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (field.Name == "isLicensed") field.SetValue(target, true);
					else if (field.GetValue(target) is Delegate d && d.Target != null) License(d.Target);
		}

		[Fact]
		public void SaveNumbersThePromiseFromThePromiseSequence()
		{
			// Two saves in a row draw consecutive numbers. The first is then read back to show
			// customer, amount and pay-by date stored as entered, Status Open, Broken false and a
			// creation stamp.
			var first = NewPromise("PM", 250m, 10);
			var second = NewPromise("PM", 100m, 10);

			Assert.Equal(("PRO000001", "PRO000002"), (first.PromiseID, second.PromiseID));
			var saved = Saved("PRO000001");
			Assert.Equal((customer, "Open", false, 250m, Today.AddDays(10)), (saved.CustomerID.Value, saved.Status, saved.Broken.Value, saved.PayAmount.Value, saved.PayByDate.Value));
			Assert.NotNull(saved.CreatedByDateTime);
		}

		[Fact]
		public void RefusedSaveGivesTheDrawnNumberBack()
		{
			// No customer is set, so Save fails with the required-field message and the PromiseID
			// stays <NEW>. Once the customer is added, the same row gets PRO000001, so the refused
			// save used up no number.
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			var row = graph.Promises.Insert();
			graph.Promises.Cache.SetValueExt<TALNEMEXPromises.payAmount>(row, 10m);
			graph.Promises.Cache.SetValueExt<TALNEMEXPromises.payByDate>(row, Today.AddDays(10));
			graph.Promises.Update(row);
			Assert.Equal("'Customer' cannot be empty.", Assert.ThrowsAny<PXException>(() => graph.Actions["Save"].Press()).Message);
			Assert.Equal("<NEW>", row.PromiseID);

			graph.Promises.Cache.SetValueExt<TALNEMEXPromises.customerID>(row, customer);
			graph.Promises.Update(row);
			graph.Actions["Save"].Press();
			Assert.Equal(("PRO000001", "PRO000002"), (row.PromiseID, NewPromise("PM", 100m, 10).PromiseID));
		}

		[Fact]
		public void ReferenceIsForInvoicePromisesOnlyAndClearedByTypePaymentOrANewCustomer()
		{
			// RefNbr is disabled while the type is not PI. Setting type PM clears it to an empty
			// string, setting the same customer again keeps it, and a different customer clears
			// it.
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			var cache = graph.Promises.Cache;
			var row = graph.Promises.Insert();
			cache.SetValueExt<TALNEMEXPromises.customerID>(row, customer);
			Assert.False(cache.GetStateExt<TALNEMEXPromises.refNbr>(row).Enabled);
			cache.SetValueExt<TALNEMEXPromises.type>(row, "PI");
			cache.SetValueExt<TALNEMEXPromises.docType>(row, "INV");
			cache.SetValueExt<TALNEMEXPromises.refNbr>(row, "INV001");
			Assert.True(cache.GetStateExt<TALNEMEXPromises.refNbr>(row).Enabled);

			cache.SetValueExt<TALNEMEXPromises.type>(row, "PM");
			Assert.Equal("", row.RefNbr);

			cache.SetValueExt<TALNEMEXPromises.type>(row, "PI");
			cache.SetValueExt<TALNEMEXPromises.refNbr>(row, "INV001");
			cache.SetValueExt<TALNEMEXPromises.customerID>(row, customer);
			Assert.Equal("INV001", row.RefNbr);
			cache.SetValueExt<TALNEMEXPromises.customerID>(row, NewCustomer("OTHER"));
			Assert.Equal("", row.RefNbr);
		}

		[Fact]
		public void ClosedPromiseCannotBeChangedOrDeleted()
		{
			var open = NewPromise("PM", 100m, 10);
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			// Closed is stored through the entry graph, so a fresh graph later reads it as a saved
			// closed promise.
			TALNEMEXPromises closed = graph.Promises.Search<TALNEMEXPromises.promiseID>(NewPromise("PM", 100m, 10).PromiseID);
			graph.Promises.Cache.SetValueExt<TALNEMEXPromises.status>(closed, TALNEMEXPromiseStatus.Closed);
			graph.Promises.Update(closed);
			graph.Actions["Save"].Press();

			graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			// Reading the status state for a row sets the view's AllowUpdate and AllowDelete for
			// that row. The flags follow the last row read, so reading the open promise after the
			// closed one turns them back to true.
			graph.Promises.Cache.GetStateExt<TALNEMEXPromises.status>((TALNEMEXPromises)graph.Promises.Search<TALNEMEXPromises.promiseID>(closed.PromiseID));
			Assert.Equal((false, false), (graph.Promises.AllowUpdate, graph.Promises.AllowDelete));
			graph.Promises.Cache.GetStateExt<TALNEMEXPromises.status>((TALNEMEXPromises)graph.Promises.Search<TALNEMEXPromises.promiseID>(open.PromiseID));
			Assert.Equal((true, true), (graph.Promises.AllowUpdate, graph.Promises.AllowDelete));
		}

		[Fact]
		public void CollectorIsTheUserWhenCollectorOfTheCustomerElseTheCustomersFirstCollector()
		{
			// Carl's key sorts first, and Carl is linked first: the customer's first collector either way.
			Guid carl = new Guid("00000000-0000-0000-0000-000000000001"), dora = new Guid("00000000-0000-0000-0000-000000000002");
			// NOCOLL has no collector link, and OTHER is linked only to the second user.
			int other = NewCustomer("OTHER"), none = NewCustomer("NOCOLL");
			Save(new TALNEMEXCollectors { UserID = carl }, new TALNEMEXCollectors { UserID = dora },
				new TALNEMEXCollectorCustomer { UserID = carl, CustomerID = customer }, new TALNEMEXCollectorCustomer { UserID = dora, CustomerID = customer },
				new TALNEMEXCollectorCustomer { UserID = dora, CustomerID = other });
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();

			// A user linked to the customer gets itself back. A user not linked to it, including
			// UserID, which no customer is linked to here, gets the customer's first collector. A
			// customer with no collector gives null.
			Assert.Equal(carl, graph.GetCollectorFromUser(carl, customer));
			Assert.Equal(dora, graph.GetCollectorFromUser(dora, customer));
			Assert.Equal(dora, graph.GetCollectorFromUser(carl, other));
			Assert.Equal(carl, graph.GetCollectorFromUser(UserID, customer));
			Assert.Null(graph.GetCollectorFromUser(carl, none));
		}

		[Fact]
		public void CheckerListsOpenPromisesAndRefusesWithoutLicence()
		{
			var a = NewPromise("PM", 100m, 5);
			var b = NewPromise("PI", 300m, 5, "INV001");
			// This payment applies INV001 in full, which would fulfil promise b, yet the
			// unlicensed run below must leave it open.
			Pay("PMT001", 1, 300m, appliedTo: "INV001", applied: 300m);

			var checker = PXGraph.CreateInstance<TALNEMEXPromiseChecker>();
			// Both promises are listed in creation order, and setting the filter's promiseID
			// narrows the list to that promise alone.
			Assert.Equal(new[] { a.PromiseID, b.PromiseID }, checker.Promises.Select().RowCast<TALNEMEXPromises>().Select(p => p.PromiseID));
			checker.Filter.Cache.SetValueExt<TALNEMEXPromiseCheckFilter.promiseID>(checker.Filter.Current, b.PromiseID);
			Assert.Equal(b.PromiseID, Assert.Single(checker.Promises.Select().RowCast<TALNEMEXPromises>()).PromiseID);

			// Without License, the single filtered row gets a row error carrying the licence
			// message. The promise is left Open, with LastChecked still null.
			checker.Actions["ProcessAll"].Press();
			var (_, level, message) = Assert.Single(PXHost.ProcessingMessages);
			Assert.Equal((PXErrorLevel.RowError, "No valid Collections Management license key was found, please correct."), (level, message));
			var saved = Saved(b.PromiseID);
			Assert.Equal(("Open", null), (saved.Status, saved.LastChecked));
		}

		[Fact]
		public void CheckerClosesFulfilledAndFlagsBrokenPromises()
		{
			// By business day 10 the invoice promise has its 300 applied and closes. The 1000
			// promise due on day 5 has only the 300 payment, so it is flagged broken but stays
			// Open, and the one due on day 20 stays open.
			var fulfilled = NewPromise("PI", 300m, 5, "INV001");
			var broken = NewPromise("PM", 1000m, 5);
			var pending = NewPromise("PM", 1000m, 20);
			Pay("PMT001", 1, 300m, appliedTo: "INV001", applied: 300m);
			PXHost.Accessinfo.BusinessDate = Today.AddDays(10);

			var checker = PXGraph.CreateInstance<TALNEMEXPromiseChecker>();
			License(checker.Promises);
			checker.Actions["ProcessAll"].Press();

			Assert.Equal(new[] { "Promise fulfilled", "Promise broken", "Promise open" }, PXHost.ProcessingMessages.Select(m => m.Item3));
			Assert.Equal(new[] { ("Closed", false), ("Open", true), ("Open", false) },
				new[] { fulfilled, broken, pending }.Select(p => Saved(p.PromiseID)).Select(p => (p.Status, p.Broken.Value)));
			// Every processed promise gets LastChecked set to the business date, and afterwards
			// only promises still Open remain in the checker's list.
			Assert.All(new[] { fulfilled, broken, pending }, p => Assert.Equal(Today.AddDays(10), Saved(p.PromiseID).LastChecked));
			Assert.Equal(new[] { broken.PromiseID, pending.PromiseID }, checker.Promises.Select().RowCast<TALNEMEXPromises>().Select(p => p.PromiseID));
		}

		[Fact]
		public void APromiseThatFailsToSaveLeavesTheNextOnesToBeSaved()
		{
			var first = NewPromise("PM", 100m, 5);
			// A promise saved before its amount was required.
			var graph = PXGraph.CreateInstance<TALNEMEXPromiseEntry>();
			// PayAmount is cleared and its required check switched off for this one row, so it
			// saves with no amount. The checker then leaves it Open, yet the promise after it is
			// still closed.
			TALNEMEXPromises legacy = graph.Promises.Search<TALNEMEXPromises.promiseID>(NewPromise("PM", 100m, 5).PromiseID);
			legacy.PayAmount = null;
			PXDefaultAttribute.SetPersistingCheck<TALNEMEXPromises.payAmount>(graph.Promises.Cache, legacy, PXPersistingCheck.Nothing);
			graph.Promises.Update(legacy);
			graph.Actions["Save"].Press();
			var last = NewPromise("PM", 100m, 5);
			// The one payment of 100 fulfils both other payment promises, since a payment promise
			// counts the customer's payments, not applications.
			Pay("PMT001", 1, 100m);

			var checker = PXGraph.CreateInstance<TALNEMEXPromiseChecker>();
			License(checker.Promises);
			checker.Actions["ProcessAll"].Press();

			Assert.Equal(new[] { "Closed", "Open", "Closed" }, new[] { first, legacy, last }.Select(p => Saved(p.PromiseID).Status));
		}

		[Fact]
		public void PaymentPromiseCountsTheCustomersPaymentsAndInvoicePromiseOnlyWhatIsAppliedToTheInvoice()
		{
			var pm = NewPromise("PM", 1000m, 5);
			var pi = NewPromise("PI", 300m, 5, "INV001");
			// The payment promise counts PMT001, PMT002, PMT003 and PMT008: 300 + 100 + 40 + 20 =
			// 460. Left out are status H, the voided PMT004, PMT006 dated past the pay-by day and
			// PMT007 dated before the promise.
			Pay("PMT001", 1, 300m, "C", "INV001", 200m);
			Pay("PMT002", 2, 100m, "N", "INV002", 100m);
			Pay("PMT003", 3, 40m, "N", "INV001", 40m);
			Pay("PMT004", 2, 50m, "V", "INV001", 50m, voided: true);
			Pay("PMT005", 2, 60m, "H", "INV001", 60m);
			Pay("PMT006", 6, 70m, "C", "INV001", 70m);
			Pay("PMT007", -1, 80m, "C", "INV001", 80m);
			Pay("PMT008", 0, 20m, "C", "INV001", 20m);

			var checker = PXGraph.CreateInstance<TALNEMEXPromiseChecker>();
			Assert.Equal(460m, checker.CalculateAmtReceived(Saved(pm.PromiseID)));
			// The invoice promise adds only amounts applied to INV001 from those same payments,
			// 200 + 40 + 20 = 260, so PMT002's application to INV002 does not count.
			Assert.Equal(260m, checker.CalculateAmtReceived(Saved(pi.PromiseID)));
		}

		[Fact]
		public void PromiseIsOpenUpToItsPayByDateBrokenAfterAndCompleteOncePaid()
		{
			// 100 of 150 is paid on day 1, so the promise is OPEN on the pay-by day and BROKEN a
			// day later. Once 50 more dated day 5 arrives it is COMPLETE, even though the business
			// date is already past the pay-by day.
			var promise = NewPromise("PM", 150m, 5);
			Pay("PMT001", 1, 100m);

			PXHost.Accessinfo.BusinessDate = Today.AddDays(5);
			Assert.Equal("OPEN", Check(promise));
			PXHost.Accessinfo.BusinessDate = Today.AddDays(6);
			Assert.Equal("BROKEN", Check(promise));
			Pay("PMT002", 5, 50m);
			Assert.Equal("COMPLETE", Check(promise));
		}
	}
}
