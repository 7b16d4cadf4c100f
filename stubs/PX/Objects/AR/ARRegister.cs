// Stand-in for the ERP host: AR documents (ARRegister and the invoice/payment rows sharing its table). Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.AR
{
	/// <summary>An AR document. Invoices and payments are rows of this table (ARInvoice/ARPayment derive from it).</summary>
	[Serializable]
	[PXCacheName("AR Document")]
	public class ARRegister : IBqlTable
	{
		#region Selected
		public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
		[PXBool]
		[PXUIField(DisplayName = "Selected")]
		public virtual bool? Selected { get; set; }
		#endregion
		#region DocType
		public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Type")]
		public virtual string DocType { get; set; }
		#endregion
		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string RefNbr { get; set; }
		#endregion
		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PX.Objects.GL.Branch]
		public virtual int? BranchID { get; set; }
		#endregion
		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[Customer]
		public virtual int? CustomerID { get; set; }
		#endregion
		#region Status
		public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
		[PXDBString(1, IsFixed = true)]
		[PXDefault(ARDocStatus.Hold)]
		[ARDocStatus.List]
		[PXUIField(DisplayName = "Status")]
		public virtual string Status { get; set; }
		#endregion
		#region DocDate
		public abstract class docDate : PX.Data.BQL.BqlDateTime.Field<docDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Date")]
		public virtual DateTime? DocDate { get; set; }
		#endregion
		#region DueDate
		public abstract class dueDate : PX.Data.BQL.BqlDateTime.Field<dueDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Due Date")]
		public virtual DateTime? DueDate { get; set; }
		#endregion
		#region ClosedDate
		[PXDBDate]
		[PXUIField(DisplayName = "Closed Date")]
		public virtual DateTime? ClosedDate { get; set; }
		#endregion
		#region DocDesc
		public abstract class docDesc : PX.Data.BQL.BqlString.Field<docDesc> { }
		[PXDBString(150, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string DocDesc { get; set; }
		#endregion
		#region CuryID
		public abstract class curyID : PX.Data.BQL.BqlString.Field<curyID> { }
		[PXDBString(5, IsUnicode = true)]
		[PXUIField(DisplayName = "Currency")]
		public virtual string CuryID { get; set; }
		#endregion
		#region Released
		public abstract class released : PX.Data.BQL.BqlBool.Field<released> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Released")]
		public virtual bool? Released { get; set; }
		#endregion
		#region OpenDoc
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Open")]
		public virtual bool? OpenDoc { get; set; }
		#endregion
		#region Hold
		public abstract class hold : PX.Data.BQL.BqlBool.Field<hold> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Hold")]
		public virtual bool? Hold { get; set; }
		#endregion
		#region Voided
		public abstract class voided : PX.Data.BQL.BqlBool.Field<voided> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Voided")]
		public virtual bool? Voided { get; set; }
		#endregion
		#region OrigDocAmt
		public abstract class origDocAmt : PX.Data.BQL.BqlDecimal.Field<origDocAmt> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? OrigDocAmt { get; set; }
		#endregion
		#region CuryOrigDocAmt
		public abstract class curyOrigDocAmt : PX.Data.BQL.BqlDecimal.Field<curyOrigDocAmt> { }
		/// <summary>
		/// In this stub, CuryOrigDocAmt and CuryDocBal are plain decimals, independent of
		/// OrigDocAmt and DocBal. In the host, the currency attributes derive each base amount from
		/// its currency amount through the document's currency info, so setting one here does not
		/// change the other.
		/// </summary>
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Currency Amount")]
		public virtual decimal? CuryOrigDocAmt { get; set; }
		#endregion
		#region DocBal
		public abstract class docBal : PX.Data.BQL.BqlDecimal.Field<docBal> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Balance")]
		public virtual decimal? DocBal { get; set; }
		#endregion
		#region CuryDocBal
		public abstract class curyDocBal : PX.Data.BQL.BqlDecimal.Field<curyDocBal> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Currency Balance")]
		public virtual decimal? CuryDocBal { get; set; }
		#endregion
	}

	/// <summary>An AR invoice: an ARRegister row with invoice fields of its own.</summary>
	[Serializable]
	[PXCacheName("Invoice")]
	public class ARInvoice : ARRegister
	{
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		public new abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		public new abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		public new abstract class status : PX.Data.BQL.BqlString.Field<status> { }
		public new abstract class docDate : PX.Data.BQL.BqlDateTime.Field<docDate> { }
		public new abstract class dueDate : PX.Data.BQL.BqlDateTime.Field<dueDate> { }
		public abstract class closedDate : PX.Data.BQL.BqlDateTime.Field<closedDate> { }
		public new abstract class docBal : PX.Data.BQL.BqlDecimal.Field<docBal> { }
		public new abstract class curyOrigDocAmt : PX.Data.BQL.BqlDecimal.Field<curyOrigDocAmt> { }

		#region InvoiceNbr
		public abstract class invoiceNbr : PX.Data.BQL.BqlString.Field<invoiceNbr> { }
		[PXDBString(40, IsUnicode = true)]
		[PXUIField(DisplayName = "Customer Order Nbr.")]
		public virtual string InvoiceNbr { get; set; }
		#endregion
		#region ProjectID
		public abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion
		#region PaymentsByLinesAllowed
		public abstract class paymentsByLinesAllowed : PX.Data.BQL.BqlBool.Field<paymentsByLinesAllowed> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Pay by Line")]
		public virtual bool? PaymentsByLinesAllowed { get; set; }
		#endregion
	}

	/// <summary>An AR payment: an ARRegister row.</summary>
	[Serializable]
	[PXCacheName("Payment")]
	public class ARPayment : ARRegister
	{
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		public new abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		public new abstract class docDate : PX.Data.BQL.BqlDateTime.Field<docDate> { }

		// A payment field of its own, so that selecting ARPayment reads payment rows only.
		#region AdjDate
		[PXDBDate]
		[PXUIField(DisplayName = "Application Date")]
		public virtual DateTime? AdjDate { get; set; }
		#endregion
	}
}
