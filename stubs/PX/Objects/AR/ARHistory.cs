// Stand-in for the ERP host: customer history per financial period. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.AR
{
	/// <summary>A customer's AR activity in one financial period (per branch and account).</summary>
	[Serializable]
	[PXCacheName("AR History")]
	public class ARHistory : IBqlTable
	{
		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? BranchID { get; set; }
		#endregion
		#region AccountID
		public abstract class accountID : PX.Data.BQL.BqlInt.Field<accountID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? AccountID { get; set; }
		#endregion
		#region SubID
		public abstract class subID : PX.Data.BQL.BqlInt.Field<subID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? SubID { get; set; }
		#endregion
		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? CustomerID { get; set; }
		#endregion
		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		/// <summary>The period as yyyyMM (e.g. "202401").</summary>
		[PXDBString(6, IsKey = true, IsFixed = true)]
		public virtual string FinPeriodID { get; set; }
		#endregion
		#region FinPtdSales
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		public virtual decimal? FinPtdSales { get; set; }
		#endregion
	}

	/// <summary>For each period, the last period up to it in which the customer's history has a row.</summary>
	[Serializable]
	[PXCacheName("AR History by Period")]
	public class BaseARHistoryByPeriod : IBqlTable
	{
		#region BranchID
		/// <summary>
		/// This stub reads these rows as a plain table of their own, so LastActivityPeriod holds
		/// only what was stored. In the host, the class is a projection that computes it from
		/// ARHistory and the financial periods.
		/// </summary>
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? BranchID { get; set; }
		#endregion
		#region AccountID
		public abstract class accountID : PX.Data.BQL.BqlInt.Field<accountID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? AccountID { get; set; }
		#endregion
		#region SubID
		public abstract class subID : PX.Data.BQL.BqlInt.Field<subID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? SubID { get; set; }
		#endregion
		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? CustomerID { get; set; }
		#endregion
		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		[PXDBString(6, IsKey = true, IsFixed = true)]
		public virtual string FinPeriodID { get; set; }
		#endregion
		#region LastActivityPeriod
		public abstract class lastActivityPeriod : PX.Data.BQL.BqlString.Field<lastActivityPeriod> { }
		[PXDBString(6, IsFixed = true)]
		public virtual string LastActivityPeriod { get; set; }
		#endregion
	}
}
