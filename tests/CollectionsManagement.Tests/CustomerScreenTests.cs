/*
 * Exercises the add-on's parts of the host customer and contact screens. Small static helpers seed
 * rows by inserting them into a throwaway graph and persisting them at once, so a screen graph
 * opened later reads them from storage. Each test opens the customer screen on the customer made
 * by the constructor. It then drives the extension's views, field updates and actions, and checks
 * the stored rows, field states, redirects and dialog replies that result.
 */
using System;
using System.Linq;
using Alvinix.CM;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using Xunit;

namespace CollectionsManagement.Tests
{
	/// <summary>The add-on's parts of the host's customer and contact screens.</summary>
	public class CustomerScreenTests : TestBase
	{
		/// <summary>
		/// Inserts through the cache for the row's runtime type and persists right away. The row
		/// the cache hands back is returned, and callers read keys such as BAccountID, ContactID or
		/// NoteID from it.
		/// </summary>
		static T Save<T>(T row) where T : class, IBqlTable, new()
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			row = (T)graph.Caches[row.GetType()].Insert(row);
			graph.Persist();
			return row;
		}

		/// <summary>
		/// The e-mail is the name plus a fixed domain, so later assertions can predict each
		/// recipient's address from the contact's name alone. Returns the new ContactID.
		/// </summary>
		static int Contact(int? account, string name) => Save(new Contact { BAccountID = account, DisplayName = name, EMail = name + "@example.com" }).ContactID.Value;

		static CustomerMaint Open(int customerID, out TALNEMEXCustomerMaintExt ext)
		{
			var graph = PXGraph.CreateInstance<CustomerMaint>();
			// Makes the chosen customer current in the primary view, so the extension's views and
			// handlers run with this customer as context. Single fails if the ID is not found.
			graph.BAccount.Current = graph.BAccount.Select().RowCast<Customer>().Single(c => c.BAccountID == customerID);
			ext = graph.GetExtension<TALNEMEXCustomerMaintExt>();
			return graph;
		}

		/// <summary>
		/// SetValueExt runs the field's handlers, which the tests expect to fill Email or
		/// ContactID. Update then commits the change in the cache, and its result is returned so
		/// calls can be chained.
		/// </summary>
		static TALNEMEXRecipientDet Set<TField>(PXCache cache, TALNEMEXRecipientDet row, object value) where TField : IBqlField
		{
			cache.SetValueExt<TField>(row, value);
			return (TALNEMEXRecipientDet)cache.Update(row);
		}

		readonly int customer;

		/// <summary>
		/// xUnit builds a new instance per test, so every test gets its own customer whose ID the
		/// helpers and seeded rows use.
		/// </summary>
		public CustomerScreenTests() => customer = Save(new Customer { AcctCD = "C1", AcctName = "Customer One" }).BAccountID.Value;

		[Fact]
		public void ActivitiesListTheirDocumentsAndSummedBalance()
		{
			// Two released open invoices, 500 and 200, are linked to the activity below. The other
			// customer's activity makes the single-row assertion also prove that the view filters
			// by the current customer.
			Save(new ARInvoice { DocType = "INV", RefNbr = "INV1", CustomerID = customer, DocBal = 500m, Status = "N", Released = true });
			Save(new ARInvoice { DocType = "INV", RefNbr = "INV2", CustomerID = customer, DocBal = 200m, Status = "N", Released = true });
			var call = Save(new TALNEMEXActivity { ClassID = 11, CustomerID = customer, Subject = "Call" });
			Save(new TALNEMEXActivity { ClassID = 12, CustomerID = Save(new Customer { AcctCD = "C2" }).BAccountID, Subject = "Other customer" });
			Save(new TALNEMEXActivityDocs { ActivityNoteID = call.NoteID, DocType = "INV", RefNbr = "INV1" });
			Save(new TALNEMEXActivityDocs { ActivityNoteID = call.NoteID, DocType = "INV", RefNbr = "INV2" });

			Open(customer, out var ext);
			var row = Assert.Single(ext.TALNEMEXCollectionActivities.Select().RowCast<TALNEMEXActivityInquiry>());
			// Invoices joins the linked reference numbers with a comma and a space, and Balance
			// sums their DocBal: 500 + 200 = 700.
			Assert.Equal(("Call", "INV1, INV2", 700m), (row.Subject, row.Invoices, row.Balance));
		}

		[Fact]
		public void RecipientEmailFollowsItsContactType()
		{
			int office = Contact(customer, "office"), billing = Contact(customer, "billing"), pat = Contact(customer, "pat");
			var graph = Open(customer, out var ext);
			// The default and billing contacts are set on the current customer without Update. The
			// e-mails asserted below show that the recipient handlers read these values from the
			// current row.
			graph.BAccount.Current.DefContactID = office;
			graph.BAccount.Current.DefBillContactID = billing;
			ext.TALNEMEXCollectionRecipient.Insert(new TALNEMEXRecipient { MailingID = "STATEMENT" });
			var cache = ext.TALNEMEXCollectionRecipientDet.Cache;
			// While OverrideBillContact is off, type Billing resolves to the default contact's
			// address, not the billing contact's.
			var det = Set<TALNEMEXRecipientDet.contactType>(cache, ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet()), NotificationContactType.Billing);
			Assert.Equal("office@example.com", det.Email);
			det = Set<TALNEMEXRecipientDet.contactType>(cache, det, NotificationContactType.Primary);
			Assert.Equal("office@example.com", det.Email);
			// Turning the override on changes what the next contact-type change resolves to, as
			// the following assertion shows.
			graph.BAccount.Current.OverrideBillContact = true;
			det = Set<TALNEMEXRecipientDet.contactType>(cache, det, NotificationContactType.Shipping);
			Assert.Equal("billing@example.com", det.Email);

			// Type Contact leaves Email empty until a specific contact is picked.
			det = Set<TALNEMEXRecipientDet.contactType>(cache, det, NotificationContactType.Contact);
			Assert.Null(det.Email);
			// The value given is a display name, not an ID. The field resolves it to the contact's
			// ID and the handler then fills that contact's e-mail.
			det = Set<TALNEMEXRecipientDet.contactID>(cache, det, "pat");
			Assert.Equal((pat, "pat@example.com"), (det.ContactID, det.Email));
			// An employee: the default contact of an employee of the company.
			int company = Save(new BAccount { AcctCD = "COMPANY" }).BAccountID.Value, eve = Contact(company, "eve");
			// ParentBAccountID ties the employee to the company account, and DefContactID points
			// at that company's contact, which the Employee type then resolves by name.
			Save(new PX.Objects.EP.EPEmployee { AcctCD = "EVE", ParentBAccountID = company, DefContactID = eve });
			var emp = Set<TALNEMEXRecipientDet.contactType>(cache, ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet()), NotificationContactType.Employee);
			emp = Set<TALNEMEXRecipientDet.contactID>(cache, emp, "eve");
			Assert.Equal((eve, "eve@example.com"), (emp.ContactID, emp.Email));
			// Persists the header and both detail lines; the reopened screen below reads them back
			// from storage.
			graph.Actions["Save"].Press();

			Open(customer, out ext);
			// The header is made current first so the detail select resolves against it.
			ext.TALNEMEXCollectionRecipient.Current = ext.TALNEMEXCollectionRecipient.Select();
			var saved = ext.TALNEMEXCollectionRecipientDet.Select().RowCast<TALNEMEXRecipientDet>();
			// Both details come back in insertion order, and each carries the header's MailingID
			// even though none was set on the detail rows.
			Assert.Equal(new[] { ("STATEMENT", "pat@example.com"), ("STATEMENT", "eve@example.com") }, saved.Select(d => (d.MailingID, d.Email)));
		}

		[Fact]
		public void RecipientOfTypeContactNeedsAContact()
		{
			var graph = Open(customer, out var ext);
			ext.TALNEMEXCollectionRecipient.Insert(new TALNEMEXRecipient { MailingID = "STATEMENT" });
			var cache = ext.TALNEMEXCollectionRecipientDet.Cache;
			// Choosing type Contact enables ContactID and makes it required. Saving while it is
			// still empty raises the error that names the field.
			var det = Set<TALNEMEXRecipientDet.contactType>(cache, ext.TALNEMEXCollectionRecipientDet.Insert(new TALNEMEXRecipientDet()), NotificationContactType.Contact);
			Assert.True(cache.GetStateExt<TALNEMEXRecipientDet.contactID>(det).Enabled);
			Assert.Equal("'Contact' cannot be empty.", Assert.ThrowsAny<PXException>(() => graph.Actions["Save"].Press()).Message);

			// Switching to Primary disables ContactID and lifts the requirement, so the same line
			// now saves.
			det = Set<TALNEMEXRecipientDet.contactType>(cache, det, NotificationContactType.Primary);
			Assert.False(cache.GetStateExt<TALNEMEXRecipientDet.contactID>(det).Enabled);
			graph.Actions["Save"].Press();
			Assert.Single(PXSelect<TALNEMEXRecipientDet>.Select(graph));
		}

		[Fact]
		public void CollectorLinkIsCreatedOnceAndRemovedAlone()
		{
			var user = Guid.NewGuid();
			int other = Save(new Customer { AcctCD = "C2", AcctName = "Customer Two" }).BAccountID.Value;
			// A link for this collector already exists for another customer, so the checks below
			// can show that it is neither duplicated nor removed.
			Save(new TALNEMEXCollectorCustomer { UserID = user, CustomerID = other });
			PXResultset<TALNEMEXCollectorCustomer> Links(PXGraph g) => PXSelect<TALNEMEXCollectorCustomer>.Select(g);

			var graph = Open(customer, out var ext);
			// Saving the collector on this customer adds a link for this customer.
			var collector = ext.TALNEMEXCustomerCollectors.Insert(new TALNEMEXCollectors { UserID = user });
			graph.Actions["Save"].Press();
			collector.FullName = "Cara";
			ext.TALNEMEXCustomerCollectors.Update(collector);
			graph.Actions["Save"].Press();
			// Saving the updated collector again must not add a second link, so two links remain.
			// The descending sort on the equality puts this customer's link first.
			Assert.Equal(new[] { customer, other }, Links(graph).RowCast<TALNEMEXCollectorCustomer>().Select(l => l.CustomerID.Value).OrderByDescending(c => c == customer));

			graph = Open(customer, out ext);
			// Deleting the collector from this customer removes only this customer's link. The
			// collector row itself, with the name set earlier, stays stored.
			ext.TALNEMEXCustomerCollectors.Delete(Assert.Single(ext.TALNEMEXCustomerCollectors.Select().RowCast<TALNEMEXCollectors>()));
			graph.Actions["Save"].Press();
			Assert.Equal(other, Assert.Single(Links(graph).RowCast<TALNEMEXCollectorCustomer>()).CustomerID);
			Assert.Equal("Cara", Assert.Single(PXSelect<TALNEMEXCollectors>.Select(graph).RowCast<TALNEMEXCollectors>()).FullName);
		}

		[Theory]
		[InlineData("TALNEMEXNewEmailActivity", 13)]
		[InlineData("TALNEMEXNewNote", 12)]
		[InlineData("TALNEMEXNewPhone", 11)]
		[InlineData("TALNEMEXNewTask", 10)]
		public void NewActivityOpensForTheCustomer(string action, int classID)
		{
			var graph = Open(customer, out _);
			// The action does not return normally. It throws a redirect that carries the new
			// activity graph with its current row already filled in.
			var redirect = Assert.Throws<PXRedirectRequiredException>(() => graph.Actions[action].Press());
			var activity = ((TALNEMEXActivityEntry)redirect.Graph).CMActivities.Current;
			// ClassID follows the action as given in the InlineData, the owner is the test's user,
			// and the start date is the business date.
			Assert.Equal((classID, customer, UserID, new DateTime(2025, 3, 14)), (activity.ClassID, activity.CustomerID, activity.OwnerID, activity.StartDate));
		}

		[Fact]
		public void EditAndCompleteActOnTheSelectedActivity()
		{
			Save(new TALNEMEXActivity { ClassID = 10, CustomerID = customer, Subject = "First" });
			Save(new TALNEMEXActivity { ClassID = 10, CustomerID = customer, Subject = "Second" });
			var graph = Open(customer, out var ext);
			// The current row of the activities view is what both the edit and complete actions
			// act on.
			ext.TALNEMEXCollectionActivities.Current = ext.TALNEMEXCollectionActivities.Select().RowCast<TALNEMEXActivityInquiry>().Single(a => a.Subject == "Second");

			var redirect = Assert.Throws<PXRedirectRequiredException>(() => graph.Actions["TALNEMEXEditActivity"].Press());
			Assert.Equal("Second", ((TALNEMEXActivityEntry)redirect.Graph).CMActivities.Current.Subject);
			// Complete stamps only the selected activity with the business date, so the other
			// activity keeps a null CompletedDate.
			graph.Actions["TALNEMEXComplete"].Press();
			var completed = PXSelect<TALNEMEXActivity>.Select(graph).RowCast<TALNEMEXActivity>().ToDictionary(a => a.Subject, a => a.CompletedDate);
			Assert.Equal((null, new DateTime(2025, 3, 14)), (completed["First"], completed["Second"]));
		}

		/// <summary>
		/// Leaves the contact unsaved and returns its graph, so the caller decides when to save.
		/// Both flags go through SetValueExt so their handlers run.
		/// </summary>
		static (ContactMaint, Contact) NewContact(int account, string name, bool collections, bool primary)
		{
			var graph = PXGraph.CreateInstance<ContactMaint>();
			var cache = graph.Contact.Cache;
			var contact = graph.Contact.Insert(new Contact { BAccountID = account, DisplayName = name });
			cache.SetValueExt<TALNEMEXContactExt.usrTALNEMEXCollectionsContact>(contact, collections);
			cache.SetValueExt<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact>(contact, primary);
			return (graph, graph.Contact.Update(contact));
		}

		/// <summary>
		/// Reads the flag through a new graph, so it reflects what is stored, not the caller's
		/// cache. Single fails if display names repeat.
		/// </summary>
		static bool? Primary(string name) => PXSelect<Contact, Where<Contact.displayName, Equal<Required<Contact.displayName>>>>
			.Select(PXGraph.CreateInstance<PXGraph>(), name).RowCast<Contact>().Single().GetExtension<TALNEMEXContactExt>().UsrTALNEMEXPrimaryCollectionsContact;

		[Fact]
		public void PrimaryNeedsACollectionsContact()
		{
			var (graph, contact) = NewContact(customer, "ann", false, false);
			var cache = graph.Contact.Cache;
			// The primary flag stays disabled while the collections flag is off, and it becomes
			// enabled once that flag is set.
			Assert.False(cache.GetStateExt<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact>(contact).Enabled);
			cache.SetValueExt<TALNEMEXContactExt.usrTALNEMEXCollectionsContact>(contact, true);
			cache.SetValueExt<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact>(contact, true);
			Assert.True(cache.GetStateExt<TALNEMEXContactExt.usrTALNEMEXPrimaryCollectionsContact>(contact).Enabled);

			// Clearing the collections flag again also clears primary, so the stored primary flag
			// is false.
			cache.SetValueExt<TALNEMEXContactExt.usrTALNEMEXCollectionsContact>(contact, false);
			graph.Contact.Update(contact);
			graph.Actions["Save"].Press();
			Assert.False(Primary("ann"));
		}

		[Theory]
		[InlineData(WebDialogResult.Yes, false, true)]
		[InlineData(WebDialogResult.No, true, false)]
		public void SecondPrimaryContactAsksWhichStays(WebDialogResult answer, bool oldStays, bool newIsPrimary)
		{
			// The first contact is saved as primary. Saving a second primary contact for the same
			// customer then raises a question.
			NewContact(customer, "ann", true, true).Item1.Actions["Save"].Press();
			var (graph, _) = NewContact(customer, "bob", true, true);
			// Sets the reply the dialog will receive.
			PXHost.DialogAnswer = answer;
			graph.Actions["Save"].Press();

			Assert.StartsWith("There is already a Primary Collections Contact", PXHost.Dialogs.Last().Message);
			// Yes moves the primary flag to the new contact and clears the old one. No keeps the
			// old contact as primary and saves the new one without the flag.
			Assert.Equal((oldStays, newIsPrimary), (Primary("ann"), Primary("bob")));
		}
	}
}
