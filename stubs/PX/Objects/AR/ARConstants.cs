// Stand-in for the ERP host: AR document types, statuses and customer code lists. Not the host's code.
using PX.Data;

namespace PX.Objects.AR
{
	public static class ARDocType
	{
		public const string Invoice = "INV";
		public const string DebitMemo = "DRM";
		public const string CreditMemo = "CRM";
		public const string Payment = "PMT";
		public const string Prepayment = "PPM";
		public const string Refund = "REF";
		public const string VoidRefund = "VRF";
		public const string VoidPayment = "RPM";
		public const string SmallBalanceWO = "SMB";

		public class invoice : PX.Data.BQL.BqlString.Constant<invoice> { public invoice() : base(Invoice) { } }
		public class debitMemo : PX.Data.BQL.BqlString.Constant<debitMemo> { public debitMemo() : base(DebitMemo) { } }
		public class creditMemo : PX.Data.BQL.BqlString.Constant<creditMemo> { public creditMemo() : base(CreditMemo) { } }
		public class payment : PX.Data.BQL.BqlString.Constant<payment> { public payment() : base(Payment) { } }
		public class prepayment : PX.Data.BQL.BqlString.Constant<prepayment> { public prepayment() : base(Prepayment) { } }
	}

	/// <summary>Invoice-side document types.</summary>
	public static class ARInvoiceType
	{
		public const string Invoice = ARDocType.Invoice;
		public const string DebitMemo = ARDocType.DebitMemo;
		public const string CreditMemo = ARDocType.CreditMemo;

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute() : base(
				new[] { Invoice, DebitMemo, CreditMemo },
				new[] { "Invoice", "Debit Memo", "Credit Memo" }) { }
		}
	}

	public static class ARDocStatus
	{
		public const string Hold = "H";
		public const string Balanced = "B";
		public const string Voided = "V";
		public const string Scheduled = "S";
		public const string Open = "N";
		public const string Closed = "C";
		public const string PendingPrint = "P";
		public const string PendingEmail = "E";
		public const string CreditHold = "R";
		public const string PendingApproval = "D";

		public class open : PX.Data.BQL.BqlString.Constant<open> { public open() : base(Open) { } }
		public class closed : PX.Data.BQL.BqlString.Constant<closed> { public closed() : base(Closed) { } }

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute() : base(
				new[] { Hold, Balanced, Voided, Scheduled, Open, Closed, PendingPrint, PendingEmail, CreditHold, PendingApproval },
				new[] { "On Hold", "Balanced", "Voided", "Scheduled", "Open", "Closed", "Pending Print", "Pending Email", "Credit Hold", "Pending Approval" }) { }
		}
	}

	public static class CustomerStatus
	{
		public const string Active = "A";
		public const string Hold = "H";
		public const string CreditHold = "C";
		public const string Inactive = "I";

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute() : base(
				new[] { Active, Hold, CreditHold, Inactive },
				new[] { "Active", "On Hold", "Credit Hold", "Inactive" }) { }
		}
	}

	/// <summary>Credit verification rules of a customer.</summary>
	public static class CreditRuleTypes
	{
		/// <summary>
		/// Unlike the host's CreditRuleTypes, this stub defines no days-past-due rule of its own.
		/// It has only the credit-limit, both and no-checking codes.
		/// </summary>
		public const string CS_CREDIT_LIMIT = "C";
		public const string CS_BOTH = "B";
		public const string CS_NO_CHECKING = "N";
	}
}
