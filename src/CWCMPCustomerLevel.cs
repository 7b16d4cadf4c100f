using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
	/// <summary>
	/// Constructor passes no values, so this list shows no entries by itself; only the constants
	/// below are usable.
	/// </summary>
	public class CWCMPCustomerLevel : PXStringListAttribute
	{
		public const string Parent = "P";
		public const string Child = "C";
	

		public CWCMPCustomerLevel()
		{
		}
		#region CM_PromiseStatus
		public class parent : BqlType<IBqlString, string>.Constant<parent> 
		{
			public parent() : base(Parent) {}
		}
		public class child : BqlType<IBqlString, string>.Constant<child> 
		{
			public child() : base(Child) {}
		}
		#endregion
	}
}
