// Stand-in for the ERP host: the branch field (an int holding BranchID, picked and typed by BranchCD). Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.GL
{
	/// <summary>A branch ID field: a DB int with a selector on Branch whose typed key is BranchCD.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class)]
	public class BranchAttribute : PXAggregateAttribute
	{
		readonly PXDBIntAttribute _field = new PXDBIntAttribute();
		readonly PXUIFieldAttribute _ui = new PXUIFieldAttribute { DisplayName = "Branch" };
		readonly PXSelectorAttribute _selector = new PXSelectorAttribute(typeof(Search<Branch.branchID>),
			typeof(Branch.branchCD), typeof(Branch.acctName))
		{
			SubstituteKey = typeof(Branch.branchCD),
			DescriptionField = typeof(Branch.acctName)
		};

		public BranchAttribute()
		{
			// The selector comes first: it turns a typed BranchCD into the ID before the int field parses text.
			_Attributes.Add(_selector);
			_Attributes.Add(_field);
			_Attributes.Add(_ui);
		}

		public bool IsKey { get => _field.IsKey; set => _field.IsKey = value; }
	}
}
