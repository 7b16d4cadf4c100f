// Stand-in for the ERP host: recipient kinds of a mailing. Not the host's code.
using PX.Data;

namespace PX.Objects.CS
{
	public static class NotificationContactType
	{
		public const string Primary = "P";
		public const string Billing = "B";
		public const string Shipping = "S";
		public const string Contact = "C";
		public const string Employee = "E";

		public class contact : PX.Data.BQL.BqlString.Constant<contact> { public contact() : base(Contact) { } }
		public class employee : PX.Data.BQL.BqlString.Constant<employee> { public employee() : base(Employee) { } }

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute() : base(
				new[] { Primary, Billing, Shipping, Contact, Employee },
				new[] { "Primary", "Billing", "Shipping", "Contact", "Employee" }) { }
		}
	}
}
