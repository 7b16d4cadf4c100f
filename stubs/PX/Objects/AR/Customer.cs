// Stand-in for the ERP host: customers, customer classes and credit terms. Not the host's code.
using System;
using PX.Data;
using PX.Objects.CR;

namespace PX.Objects.AR
{
	/// <summary>A customer: a BAccount row with the customer's own fields.</summary>
	[Serializable]
	[PXCacheName("Customer")]
	public class Customer : BAccount
	{
		public new abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		public new abstract class acctCD : PX.Data.BQL.BqlString.Field<acctCD> { }
		public new abstract class acctName : PX.Data.BQL.BqlString.Field<acctName> { }
		public new abstract class parentBAccountID : PX.Data.BQL.BqlInt.Field<parentBAccountID> { }
		public new abstract class defContactID : PX.Data.BQL.BqlInt.Field<defContactID> { }
		public new abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }

		#region CustomerClassID
		public abstract class customerClassID : PX.Data.BQL.BqlString.Field<customerClassID> { }
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Customer Class")]
		public virtual string CustomerClassID { get; set; }
		#endregion
		#region TermsID
		/// <summary>
		/// This stub accepts any text here. In the host, TermsID carries a selector on the Terms
		/// table, so only existing terms are accepted.
		/// </summary>
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Terms")]
		public virtual string TermsID { get; set; }
		#endregion
		#region DefBillContactID
		public abstract class defBillContactID : PX.Data.BQL.BqlInt.Field<defBillContactID> { }
		[PXDBInt]
		[PXSelector(typeof(Search<Contact.contactID>), SubstituteKey = typeof(Contact.displayName))]
		[PXUIField(DisplayName = "Billing Contact")]
		public virtual int? DefBillContactID { get; set; }
		#endregion
		#region OverrideBillContact
		/// <summary>When false the billing contact is the account's own default contact.</summary>
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Override")]
		public virtual bool? OverrideBillContact { get; set; }
		#endregion
		#region CreditRule
		[PXDBString(1, IsFixed = true)]
		[PXDefault(CreditRuleTypes.CS_NO_CHECKING)]
		[PXUIField(DisplayName = "Credit Verification")]
		public virtual string CreditRule { get; set; }
		#endregion
		#region CreditLimit
		/// <summary>
		/// In this stub this is a plain four-decimal value. In the host it is a base-currency
		/// amount.
		/// </summary>
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Credit Limit")]
		public virtual decimal? CreditLimit { get; set; }
		#endregion
		#region SharedCreditCustomerID
		public abstract class sharedCreditCustomerID : PX.Data.BQL.BqlInt.Field<sharedCreditCustomerID> { }
		/// <summary>The customer whose credit this one shares (itself when it shares with nobody).</summary>
		[PXDBInt]
		[PXUIField(DisplayName = "Shared Credit Customer")]
		public virtual int? SharedCreditCustomerID { get; set; }
		#endregion
		#region SharedCreditChild
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Share Credit With Parent")]
		public virtual bool? SharedCreditChild { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Customer Class")]
	public class CustomerClass : IBqlTable
	{
		#region CustomerClassID
		public abstract class customerClassID : PX.Data.BQL.BqlString.Field<customerClassID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Class ID")]
		public virtual string CustomerClassID { get; set; }
		#endregion
		#region Descr
		public abstract class descr : PX.Data.BQL.BqlString.Field<descr> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Descr { get; set; }
		#endregion
	}
}

namespace PX.Objects.AR.Override
{
	/// <summary>Customer seen from the credit side (balances are grouped by its SharedCreditCustomerID); the same rows as Customer.</summary>
	[Serializable]
	public class Customer : PX.Objects.AR.Customer
	{
		public new abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		public new abstract class sharedCreditCustomerID : PX.Data.BQL.BqlInt.Field<sharedCreditCustomerID> { }
	}
}

namespace PX.Objects.CS
{
	[Serializable]
	[PXCacheName("Credit Terms")]
	public class Terms : IBqlTable
	{
		#region TermsID
		public abstract class termsID : PX.Data.BQL.BqlString.Field<termsID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Terms ID")]
		public virtual string TermsID { get; set; }
		#endregion
		#region Descr
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Descr { get; set; }
		#endregion
	}
}
