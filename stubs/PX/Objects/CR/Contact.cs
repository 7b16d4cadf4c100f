// Stand-in for the ERP host: contacts and their code lists. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.CR
{
	/// <summary>
	/// Only the ID, business account, type, name, email and phone fields of a contact are declared
	/// here, while the host's Contact carries many more columns, a NoteID among them.
	/// </summary>
	[Serializable]
	[PXCacheName("Contact")]
	public class Contact : IBqlTable
	{
		#region ContactID
		public abstract class contactID : PX.Data.BQL.BqlInt.Field<contactID> { }
		[PXDBIdentity(IsKey = true)]
		[PXUIField(DisplayName = "Contact ID")]
		public virtual int? ContactID { get; set; }
		#endregion
		#region BAccountID
		public abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		[PXDBInt]
		[PXSelector(typeof(Search<BAccount.bAccountID>), SubstituteKey = typeof(BAccount.acctCD))]
		[PXUIField(DisplayName = "Business Account")]
		public virtual int? BAccountID { get; set; }
		#endregion
		#region ContactType
		public abstract class contactType : PX.Data.BQL.BqlString.Field<contactType> { }
		[PXDBString(2, IsFixed = true)]
		[PXDefault(ContactTypesAttribute.Person)]
		[ContactTypes]
		[PXUIField(DisplayName = "Type")]
		public virtual string ContactType { get; set; }
		#endregion
		#region DisplayName
		public abstract class displayName : PX.Data.BQL.BqlString.Field<displayName> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Display Name")]
		public virtual string DisplayName { get; set; }
		#endregion
		#region EMail
		public abstract class eMail : PX.Data.BQL.BqlString.Field<eMail> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Email")]
		public virtual string EMail { get; set; }
		#endregion
		#region Phone1Type
		[PXDBString(3)]
		[PXDefault(PhoneTypesAttribute.Business1)]
		[PhoneTypes]
		[PXUIField(DisplayName = "Phone 1 Type")]
		public virtual string Phone1Type { get; set; }
		#endregion
		#region Phone1
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "Phone 1")]
		public virtual string Phone1 { get; set; }
		#endregion
		#region Phone2Type
		[PXDBString(3)]
		[PXDefault(PhoneTypesAttribute.Cell)]
		[PhoneTypes]
		[PXUIField(DisplayName = "Phone 2 Type")]
		public virtual string Phone2Type { get; set; }
		#endregion
		#region Phone2
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "Phone 2")]
		public virtual string Phone2 { get; set; }
		#endregion
		#region Phone3Type
		[PXDBString(3)]
		[PXDefault(PhoneTypesAttribute.Home1)]
		[PhoneTypes]
		[PXUIField(DisplayName = "Phone 3 Type")]
		public virtual string Phone3Type { get; set; }
		#endregion
		#region Phone3
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "Phone 3")]
		public virtual string Phone3 { get; set; }
		#endregion
		#region FaxType
		[PXDBString(3)]
		[PXDefault(PhoneTypesAttribute.BusinessFax)]
		[PhoneTypes]
		[PXUIField(DisplayName = "Fax Type")]
		public virtual string FaxType { get; set; }
		#endregion
		#region Fax
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "Fax")]
		public virtual string Fax { get; set; }
		#endregion
	}

	public class ContactTypesAttribute : PXStringListAttribute
	{
		public const string Person = "PN";
		public const string Lead = "LD";
		public const string Employee = "EP";
		public const string BAccountProperty = "AP";

		public ContactTypesAttribute() : base(
			new[] { Person, Lead, Employee, BAccountProperty },
			new[] { "Contact", "Lead", "Employee", "Business Account" }) { }

		public class person : PX.Data.BQL.BqlString.Constant<person> { public person() : base(Person) { } }
		public class bAccountProperty : PX.Data.BQL.BqlString.Constant<bAccountProperty> { public bAccountProperty() : base(BAccountProperty) { } }
	}

	public class PhoneTypesAttribute : PXStringListAttribute
	{
		public const string Business1 = "B1";
		public const string Business2 = "B2";
		public const string Business3 = "B3";
		public const string Cell = "C";
		public const string Home1 = "H1";
		public const string BusinessFax = "BF";
		public const string HomeFax = "HF";

		public PhoneTypesAttribute() : base(
			new[] { Business1, Business2, Business3, Cell, Home1, BusinessFax, HomeFax },
			new[] { "Business 1", "Business 2", "Business 3", "Cell", "Home", "Fax", "Home Fax" }) { }
	}
}
