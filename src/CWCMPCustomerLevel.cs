/*
 * Defines the customer level drop-down list. Three one-letter codes are stored in the field, and
 * each is paired by position with a display label. BQL constants are provided for use in queries.
 */
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
	/// <summary>
	/// Customer level list: Parent, Child or None.
	/// </summary>
	public class CWCMPCustomerLevel : PXStringListAttribute
	{
		public const string Parent = "P";
		public const string Child = "C";
		public const string None = "N";

		public CWCMPCustomerLevel() : base(new[] { Parent, Child, None }, new[] { "Parent", "Child", "None" })
		{
		}
		#region CM_CustomerLevel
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
