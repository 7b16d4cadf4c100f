// Stand-in for the ERP host: branches, the company, GL batches and the journal screen. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.GL
{
	/// <summary>
	/// Branch, Company and Batch keep only their keys and a few fields here, whereas the host's
	/// tables carry many more columns.
	/// </summary>
	[Serializable]
	[PXCacheName("Branch")]
	public class Branch : IBqlTable
	{
		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Branch ID", Visible = false)]
		public virtual int? BranchID { get; set; }
		#endregion
		#region BranchCD
		public abstract class branchCD : PX.Data.BQL.BqlString.Field<branchCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Branch")]
		public virtual string BranchCD { get; set; }
		#endregion
		#region AcctName
		public abstract class acctName : PX.Data.BQL.BqlString.Field<acctName> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Branch Name")]
		public virtual string AcctName { get; set; }
		#endregion
		#region Active
		public abstract class active : PX.Data.BQL.BqlBool.Field<active> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? Active { get; set; }
		#endregion
	}

	/// <summary>The company (one row).</summary>
	[Serializable]
	[PXCacheName("Company")]
	public class Company : IBqlTable
	{
		#region CompanyCD
		public abstract class companyCD : PX.Data.BQL.BqlString.Field<companyCD> { }
		[PXDBString(128, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Company")]
		public virtual string CompanyCD { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Batch")]
	public class Batch : IBqlTable
	{
		#region Module
		public abstract class module : PX.Data.BQL.BqlString.Field<module> { }
		[PXDBString(2, IsKey = true, IsFixed = true)]
		[PXDefault]
		public virtual string Module { get; set; }
		#endregion
		#region BatchNbr
		public abstract class batchNbr : PX.Data.BQL.BqlString.Field<batchNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDefault]
		public virtual string BatchNbr { get; set; }
		#endregion
	}

	public static class BatchModule
	{
		public const string AR = "AR";
		public class moduleAR : PX.Data.BQL.BqlString.Constant<moduleAR> { public moduleAR() : base(AR) { } }
	}

	/// <summary>The journal transactions screen.</summary>
	public class JournalEntry : PXGraph<JournalEntry, Batch>
	{
		public PXSelect<Batch, Where<Batch.module, Equal<Optional<Batch.module>>>> BatchModule;
	}
}
