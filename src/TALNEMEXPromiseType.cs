/*
 * Defines the promise type list: PI and PM are stored as two-letter codes and shown through labels
 * from TALNEMEXMessages, with a BQL constant for each code.
 */
using PX.Data;
using PX.Data.BQL;
using PX.SM;

namespace Alvinix.CM
{
	public class TALNEMEXPromiseType : PXStringListAttribute
	{
        public const string PayInvoice = "PI";
		public const string Payment = "PM";

		public TALNEMEXPromiseType() : base(
			new string[] {
				PayInvoice,
				Payment
			},
			new string[] {
				TALNEMEXMessages.PromiseTypeInvoice,
				TALNEMEXMessages.PromiseTypePmt,
			})
		{
		}

		#region CM_PromiseType
		public class payInvoice : BqlType<IBqlString, string>.Constant<payInvoice>
		{
			public payInvoice() : base(PayInvoice) { }
		}
		public class payment : BqlType<IBqlString, string>.Constant<payment>
		{
			public payment() : base(Payment) { }
		}
		#endregion
	}
}
