// Stand-in for the ERP host: sales orders and sales invoices (only what the add-on reads). Not the host's code.
using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.SO
{
	[Serializable]
	[PXCacheName("Sales Order")]
	public class SOOrder : IBqlTable
	{
		#region OrderType
		public abstract class orderType : PX.Data.BQL.BqlString.Field<orderType> { }
		[PXDBString(2, IsKey = true, IsFixed = true)]
		[PXDefault("SO")]
		[PXUIField(DisplayName = "Order Type")]
		public virtual string OrderType { get; set; }
		#endregion
		#region OrderNbr
		public abstract class orderNbr : PX.Data.BQL.BqlString.Field<orderNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Order Nbr.")]
		public virtual string OrderNbr { get; set; }
		#endregion
		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Customer")]
		public virtual int? CustomerID { get; set; }
		#endregion
		#region OrderDate
		public abstract class orderDate : PX.Data.BQL.BqlDateTime.Field<orderDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Date")]
		public virtual DateTime? OrderDate { get; set; }
		#endregion
	}

	/// <summary>The sales side of an AR invoice that came from sales orders.</summary>
	[Serializable]
	[PXCacheName("SO Invoice")]
	public class SOInvoice : IBqlTable
	{
		public static class PK
		{
			public static SOInvoice Find(PXGraph graph, string docType, string refNbr)
			{
				return PXSelect<SOInvoice, Where<SOInvoice.docType, Equal<Required<SOInvoice.docType>>,
					And<SOInvoice.refNbr, Equal<Required<SOInvoice.refNbr>>>>>.Select(graph, docType, refNbr);
			}
		}

		#region DocType
		public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXDefault]
		public virtual string DocType { get; set; }
		#endregion
		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDefault]
		public virtual string RefNbr { get; set; }
		#endregion
	}

	/// <summary>The sales invoices screen: the invoices screen for invoices with a sales part.</summary>
	public class SOInvoiceEntry : ARInvoiceEntry
	{
	}
}
