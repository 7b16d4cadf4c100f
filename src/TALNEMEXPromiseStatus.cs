/*
 * Defines the promise status list with BQL constants. Unlike the other lists here, the stored
 * value is the full word, so the database holds "Open" or "Closed" itself.
 */
using PX.Data;
using PX.Data.BQL;
using PX.SM;

namespace Alvinix.CM
{
	public class TALNEMEXPromiseStatus : PXStringListAttribute
	{
		public const string Open = "Open";
		public const string Closed = "Closed";
		
		public TALNEMEXPromiseStatus() : base
			(
				new[] { Open, Closed },
				new[] { "Open", "Closed" }
			)
		{
		}
		#region CM_PromiseStatus
		public class open : BqlType<IBqlString, string>.Constant<open> 
		{
			public open() : base(Open) {}
		}
		public class closed : BqlType<IBqlString, string>.Constant<closed> 
		{
			public closed() : base(Closed) {}
		}
		#endregion
	}
}
