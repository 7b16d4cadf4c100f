// Stand-in for the ERP host: AR applications, lines and customer balances. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.AR
{
	/// <summary>An application of a payment (adjusting document) to an invoice (adjusted document).</summary>
	[Serializable]
	[PXCacheName("Application")]
	public class ARAdjust : IBqlTable
	{
		#region AdjgDocType
		/// <summary>
		/// This stub keys an application on these payment and document fields plus AdjdLineNbr. The
		/// host's ARAdjust also keys on AdjNbr, so there one payment can hold several applications
		/// to the same document line. Here a second such application has the same key as the first.
		/// </summary>
		public abstract class adjgDocType : PX.Data.BQL.BqlString.Field<adjgDocType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXUIField(DisplayName = "Payment Type")]
		public virtual string AdjgDocType { get; set; }
		#endregion
		#region AdjgRefNbr
		public abstract class adjgRefNbr : PX.Data.BQL.BqlString.Field<adjgRefNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Payment Nbr.")]
		public virtual string AdjgRefNbr { get; set; }
		#endregion
		#region AdjdDocType
		public abstract class adjdDocType : PX.Data.BQL.BqlString.Field<adjdDocType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXUIField(DisplayName = "Document Type")]
		public virtual string AdjdDocType { get; set; }
		#endregion
		#region AdjdRefNbr
		public abstract class adjdRefNbr : PX.Data.BQL.BqlString.Field<adjdRefNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string AdjdRefNbr { get; set; }
		#endregion
		#region AdjdLineNbr
		public abstract class adjdLineNbr : PX.Data.BQL.BqlInt.Field<adjdLineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Line Nbr.")]
		public virtual int? AdjdLineNbr { get; set; }
		#endregion
		#region DisplayDocType
		/// <summary>The document shown on the application line: the adjusted one.</summary>
		[PXString(3, IsFixed = true)]
		[PXUIField(DisplayName = "Doc. Type", Enabled = false)]
		public virtual string DisplayDocType { get { return AdjdDocType; } set { } }
		#endregion
		#region DisplayRefNbr
		[PXString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Doc. Nbr.", Enabled = false)]
		public virtual string DisplayRefNbr { get { return AdjdRefNbr; } set { } }
		#endregion
		#region AdjBatchNbr
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Batch Nbr.")]
		public virtual string AdjBatchNbr { get; set; }
		#endregion
		#region CuryAdjdAmt
		public abstract class curyAdjdAmt : PX.Data.BQL.BqlDecimal.Field<curyAdjdAmt> { }
		/// <summary>
		/// In this stub this is a plain four-decimal value with no currency info behind it. In the
		/// host, the currency attribute also keeps the base-currency amount in step with it.
		/// </summary>
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Amount Paid")]
		public virtual decimal? CuryAdjdAmt { get; set; }
		#endregion
		#region Released
		public abstract class released : PX.Data.BQL.BqlBool.Field<released> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Released")]
		public virtual bool? Released { get; set; }
		#endregion
	}

	/// <summary>A line of an AR document.</summary>
	[Serializable]
	[PXCacheName("AR Transaction")]
	public class ARTran : IBqlTable
	{
		#region TranType
		public abstract class tranType : PX.Data.BQL.BqlString.Field<tranType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		public virtual string TranType { get; set; }
		#endregion
		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		public virtual string RefNbr { get; set; }
		#endregion
		#region LineNbr
		public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion
	}

	/// <summary>Running balances of a customer per branch.</summary>
	[Serializable]
	[PXCacheName("Customer Balance")]
	public class ARBalances : IBqlTable
	{
		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBInt(IsKey = true)]
		[PXDefault(0)]
		public virtual int? BranchID { get; set; }
		#endregion
		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[Customer(IsKey = true)]
		[PXDefault]
		public virtual int? CustomerID { get; set; }
		#endregion
		#region CurrentBal
		public abstract class currentBal : PX.Data.BQL.BqlDecimal.Field<currentBal> { }
		[PXDBDecimal(4)]
		public virtual decimal? CurrentBal { get; set; }
		#endregion
		#region UnreleasedBal
		public abstract class unreleasedBal : PX.Data.BQL.BqlDecimal.Field<unreleasedBal> { }
		[PXDBDecimal(4)]
		public virtual decimal? UnreleasedBal { get; set; }
		#endregion
		#region TotalOpenOrders
		public abstract class totalOpenOrders : PX.Data.BQL.BqlDecimal.Field<totalOpenOrders> { }
		[PXDBDecimal(4)]
		public virtual decimal? TotalOpenOrders { get; set; }
		#endregion
		#region TotalShipped
		public abstract class totalShipped : PX.Data.BQL.BqlDecimal.Field<totalShipped> { }
		[PXDBDecimal(4)]
		public virtual decimal? TotalShipped { get; set; }
		#endregion
		#region TotalPrepayments
		public abstract class totalPrepayments : PX.Data.BQL.BqlDecimal.Field<totalPrepayments> { }
		[PXDBDecimal(4)]
		public virtual decimal? TotalPrepayments { get; set; }
		#endregion
		#region OldInvoiceDate
		public abstract class oldInvoiceDate : PX.Data.BQL.BqlDateTime.Field<oldInvoiceDate> { }
		[PXDBDate]
		public virtual DateTime? OldInvoiceDate { get; set; }
		#endregion
		#region LastInvoiceDate
		[PXDBDate]
		public virtual DateTime? LastInvoiceDate { get; set; }
		#endregion
	}
}
