// Stand-in for the ERP host: users, email accounts, site map entries and the system branch view. Not the host's code.
using System;
using PX.Data;

namespace PX.SM
{
	[Serializable]
	[PXCacheName("User")]
	public class Users : IBqlTable
	{
		#region PKID
		public abstract class pKID : PX.Data.BQL.BqlGuid.Field<pKID> { }
		[PXDBGuid(true, IsKey = true)]
		[PXUIField(DisplayName = "User ID", Visible = false)]
		public virtual Guid? PKID { get; set; }
		#endregion
		#region Username
		public abstract class username : PX.Data.BQL.BqlString.Field<username> { }
		[PXDBString(64, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Login")]
		public virtual string Username { get; set; }
		#endregion
		#region FirstName
		public abstract class firstName : PX.Data.BQL.BqlString.Field<firstName> { }
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "First Name")]
		public virtual string FirstName { get; set; }
		#endregion
		#region LastName
		public abstract class lastName : PX.Data.BQL.BqlString.Field<lastName> { }
		[PXDBString(50, IsUnicode = true)]
		[PXUIField(DisplayName = "Last Name")]
		public virtual string LastName { get; set; }
		#endregion
		#region FullName
		public abstract class fullName : PX.Data.BQL.BqlString.Field<fullName> { }
		[PXDBString(100, IsUnicode = true)]
		[PXUIField(DisplayName = "Full Name")]
		public virtual string FullName { get; set; }
		#endregion
		#region Email
		public abstract class email : PX.Data.BQL.BqlString.Field<email> { }
		[PXDBString(128, IsUnicode = true)]
		[PXUIField(DisplayName = "Email")]
		public virtual string Email { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Email Account")]
	public class EMailAccount : IBqlTable
	{
		#region EmailAccountID
		public abstract class emailAccountID : PX.Data.BQL.BqlInt.Field<emailAccountID> { }
		[PXDBIdentity(IsKey = true)]
		[PXUIField(DisplayName = "Email Account ID")]
		public virtual int? EmailAccountID { get; set; }
		#endregion
		#region Description
		public abstract class description : PX.Data.BQL.BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Description { get; set; }
		#endregion
		#region Address
		public abstract class address : PX.Data.BQL.BqlString.Field<address> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Email Address")]
		public virtual string Address { get; set; }
		#endregion
		#region AccountDisplayName
		public abstract class accountDisplayName : PX.Data.BQL.BqlString.Field<accountDisplayName> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Display Name")]
		public virtual string AccountDisplayName { get; set; }
		#endregion
		#region IsActive
		public abstract class isActive : PX.Data.BQL.BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	/// <summary>A screen of the site map (reports have a report launcher URL).</summary>
	[Serializable]
	[PXCacheName("Site Map")]
	public class SiteMap : IBqlTable
	{
		#region ScreenID
		public abstract class screenID : PX.Data.BQL.BqlString.Field<screenID> { }
		[PXDBString(8, IsKey = true, InputMask = "CC.CC.CC.CC")]
		[PXDefault]
		[PXUIField(DisplayName = "Screen ID")]
		public virtual string ScreenID { get; set; }
		#endregion
		#region Title
		public abstract class title : PX.Data.BQL.BqlString.Field<title> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Title")]
		public virtual string Title { get; set; }
		#endregion
		#region Url
		public abstract class url : PX.Data.BQL.BqlString.Field<url> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "URL")]
		public virtual string Url { get; set; }
		#endregion
		#region Graphtype
		public abstract class graphtype : PX.Data.BQL.BqlString.Field<graphtype> { }
		/// <summary>The full name of the graph the screen opens.</summary>
		[PXDBString(255)]
		[PXUIField(DisplayName = "Graph Type")]
		public virtual string Graphtype { get; set; }
		#endregion
	}

	/// <summary>The branch as the system module names it; the same rows as PX.Objects.GL.Branch.</summary>
	[Serializable]
	[PXCacheName("Branch")]
	public class Branch : PX.Objects.GL.Branch
	{
		public new abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
	}
}
