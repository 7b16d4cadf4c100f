// Stand-in for the ERP host: business accounts (customers, employees and their parents). Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.CR
{
	/// <summary>A business account. Customer and employee rows are rows of this table.</summary>
	[Serializable]
	[PXCacheName("Business Account")]
	public class BAccount : IBqlTable
	{
		#region BAccountID
		public abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Account ID", Visible = false)]
		public virtual int? BAccountID { get; set; }
		#endregion
		#region AcctCD
		public abstract class acctCD : PX.Data.BQL.BqlString.Field<acctCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Account ID")]
		public virtual string AcctCD { get; set; }
		#endregion
		#region AcctName
		public abstract class acctName : PX.Data.BQL.BqlString.Field<acctName> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Account Name")]
		public virtual string AcctName { get; set; }
		#endregion
		#region ParentBAccountID
		public abstract class parentBAccountID : PX.Data.BQL.BqlInt.Field<parentBAccountID> { }
		[PXSelector(typeof(Search<BAccountR.bAccountID>), SubstituteKey = typeof(BAccountR.acctCD))]
		[PXDBInt]
		[PXUIField(DisplayName = "Parent Account")]
		public virtual int? ParentBAccountID { get; set; }
		#endregion
		#region DefContactID
		public abstract class defContactID : PX.Data.BQL.BqlInt.Field<defContactID> { }
		[PXDBInt]
		[PXSelector(typeof(Search<Contact.contactID>), SubstituteKey = typeof(Contact.displayName))]
		[PXUIField(DisplayName = "Default Contact")]
		public virtual int? DefContactID { get; set; }
		#endregion
		#region Status
		[PXDBString(1, IsFixed = true)]
		[PXDefault("A")]
		[PXUIField(DisplayName = "Status")]
		public virtual string Status { get; set; }
		#endregion
		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	/// <summary>A second alias of BAccount for joins; declares no field of its own, so it reads every BAccount row.</summary>
	[Serializable]
	[PXCacheName("Business Account")]
	public class BAccountR : BAccount
	{
		public new abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		public new abstract class acctCD : PX.Data.BQL.BqlString.Field<acctCD> { }
		public new abstract class acctName : PX.Data.BQL.BqlString.Field<acctName> { }
	}
}

namespace PX.Objects.CR.Standalone
{
	/// <summary>An employee: a business account row with the employee's user and supervisor.</summary>
	[Serializable]
	[PXCacheName("Employee")]
	public class EPEmployee : BAccount
	{
		#region UserID
		public abstract class userID : PX.Data.BQL.BqlGuid.Field<userID> { }
		[PXDBGuid(false)]
		[PXUIField(DisplayName = "Employee Login")]
		public virtual Guid? UserID { get; set; }
		#endregion
		#region SupervisorID
		public abstract class supervisorID : PX.Data.BQL.BqlInt.Field<supervisorID> { }
		/// <summary>The BAccountID of the employee this one reports to.</summary>
		[PXDBInt]
		[PXUIField(DisplayName = "Reports To")]
		public virtual int? SupervisorID { get; set; }
		#endregion
	}
}

namespace PX.Objects.EP
{
	/// <summary>The employee as the EP module names it; the same rows as CR.Standalone.EPEmployee.</summary>
	[Serializable]
	[PXCacheName("Employee")]
	public class EPEmployee : PX.Objects.CR.Standalone.EPEmployee
	{
		public new abstract class acctCD : PX.Data.BQL.BqlString.Field<acctCD> { }
		public new abstract class parentBAccountID : PX.Data.BQL.BqlInt.Field<parentBAccountID> { }
		public new abstract class defContactID : PX.Data.BQL.BqlInt.Field<defContactID> { }
	}
}
