// Stand-in for the ERP host: the customer, invoice and payment screens (only the views the add-on uses). Not the host's code.
using PX.Data;

namespace PX.Objects.AR
{
	/// <summary>The customers screen.</summary>
	public class CustomerMaint : PXGraph<CustomerMaint, Customer>
	{
		public PXSelect<Customer> BAccount;
		public PXSelect<Customer, Where<Customer.bAccountID, Equal<Current<Customer.bAccountID>>>> CurrentCustomer;

		/// <summary>
		/// The balances a customer's credit is measured against: the sum of the ARBalances rows of the
		/// customer and of every customer whose <typeparamref name="TSharedField"/> holds its ID.
		/// </summary>
		public static ARBalances GetCustomerBalances<TSharedField>(PXGraph graph, int? customerID)
			where TSharedField : IBqlField
		{
			var total = new ARBalances
			{
				CustomerID = customerID,
				CurrentBal = 0m,
				UnreleasedBal = 0m,
				TotalOpenOrders = 0m,
				TotalShipped = 0m,
				TotalPrepayments = 0m
			};
			foreach (PXResult<ARBalances, Override.Customer> res in PXSelectJoin<ARBalances,
				InnerJoin<Override.Customer, On<Override.Customer.bAccountID, Equal<ARBalances.customerID>>>,
				Where<Override.Customer.bAccountID, Equal<Required<ARBalances.customerID>>,
					Or<TSharedField, Equal<Required<ARBalances.customerID>>>>>.Select(graph, customerID, customerID))
			{
				ARBalances bal = res;
				total.CurrentBal += bal.CurrentBal ?? 0m;
				total.UnreleasedBal += bal.UnreleasedBal ?? 0m;
				total.TotalOpenOrders += bal.TotalOpenOrders ?? 0m;
				total.TotalShipped += bal.TotalShipped ?? 0m;
				total.TotalPrepayments += bal.TotalPrepayments ?? 0m;
				if (bal.OldInvoiceDate != null && (total.OldInvoiceDate == null || bal.OldInvoiceDate < total.OldInvoiceDate))
					total.OldInvoiceDate = bal.OldInvoiceDate;
				if (bal.LastInvoiceDate != null && (total.LastInvoiceDate == null || bal.LastInvoiceDate > total.LastInvoiceDate))
					total.LastInvoiceDate = bal.LastInvoiceDate;
			}
			return total;
		}
	}

	/// <summary>The invoices screen.</summary>
	public class ARInvoiceEntry : PXGraph<ARInvoiceEntry, ARInvoice>
	{
		public PXSelect<ARInvoice, Where<ARInvoice.docType, Equal<Optional<ARInvoice.docType>>>> Document;
	}

	/// <summary>The payments screen.</summary>
	public class ARPaymentEntry : PXGraph<ARPaymentEntry, ARPayment>
	{
		public PXSelect<ARPayment, Where<ARPayment.docType, Equal<Optional<ARPayment.docType>>>> Document;
	}
}
