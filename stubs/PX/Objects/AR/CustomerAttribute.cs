// Stand-in for the ERP host: the customer field (an int holding BAccountID, picked and typed by AcctCD). Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.AR
{
	/// <summary>
	/// A customer ID field: a DB int with a selector on Customer whose typed key is AcctCD, so a typed
	/// account code becomes the BAccountID and an unknown customer is refused.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class)]
	public class CustomerAttribute : PXAggregateAttribute
	{
		readonly PXDBIntAttribute _field = new PXDBIntAttribute();
		readonly PXUIFieldAttribute _ui = new PXUIFieldAttribute { DisplayName = "Customer", Visibility = PXUIVisibility.SelectorVisible };
		readonly PXSelectorAttribute _selector = new PXSelectorAttribute(typeof(Search<Customer.bAccountID>),
			typeof(Customer.acctCD), typeof(Customer.acctName))
		{
			SubstituteKey = typeof(Customer.acctCD),
			DescriptionField = typeof(Customer.acctName)
		};

		public CustomerAttribute()
		{
			// The selector comes first: it turns a typed AcctCD into the ID before the int field parses text.
			_Attributes.Add(_selector);
			_Attributes.Add(_field);
			_Attributes.Add(_ui);
		}

		public bool IsKey { get => _field.IsKey; set => _field.IsKey = value; }
		public string DisplayName { get => _ui.DisplayName; set => _ui.DisplayName = value; }
		public bool Enabled { get => _ui.Enabled; set => _ui.Enabled = value; }
		public Type DescriptionField { get => _selector.DescriptionField; set => _selector.DescriptionField = value; }
	}
}
