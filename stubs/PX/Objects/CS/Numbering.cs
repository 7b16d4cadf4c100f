// Stand-in for the ERP host: numbering sequences and their screen. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.CS
{
	[Serializable]
	[PXCacheName("Numbering")]
	public class Numbering : IBqlTable
	{
		#region NumberingID
		public abstract class numberingID : PX.Data.BQL.BqlString.Field<numberingID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Numbering ID")]
		public virtual string NumberingID { get; set; }
		#endregion
		#region Descr
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Descr { get; set; }
		#endregion
		#region UserNumbering
		/// <summary>When true the user types the number; nothing is drawn.</summary>
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Manual Numbering")]
		public virtual bool? UserNumbering { get; set; }
		#endregion
		#region NewSymbol
		/// <summary>The placeholder a new document shows until it is saved and numbered.</summary>
		[PXDBString(15, IsUnicode = true)]
		[PXDefault("<NEW>")]
		[PXUIField(DisplayName = "New Number Symbol")]
		public virtual string NewSymbol { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Numbering Sequence")]
	public class NumberingSequence : IBqlTable
	{
		#region NumberingID
		public abstract class numberingID : PX.Data.BQL.BqlString.Field<numberingID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXDBDefault(typeof(Numbering.numberingID))]
		[PXParent(typeof(Select<Numbering, Where<Numbering.numberingID, Equal<Current<NumberingSequence.numberingID>>>>))]
		public virtual string NumberingID { get; set; }
		#endregion
		#region NumberingSEQ
		public abstract class numberingSEQ : PX.Data.BQL.BqlInt.Field<numberingSEQ> { }
		[PXDBIdentity(IsKey = true)]
		public virtual int? NumberingSEQ { get; set; }
		#endregion
		#region StartDate
		public abstract class startDate : PX.Data.BQL.BqlDateTime.Field<startDate> { }
		/// <summary>The sequence serves documents dated on or after this date.</summary>
		[PXDBDate]
		[PXDefault]
		[PXUIField(DisplayName = "Effective Date")]
		public virtual DateTime? StartDate { get; set; }
		#endregion
		#region StartNbr
		[PXDBString(15, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Start Number")]
		public virtual string StartNbr { get; set; }
		#endregion
		#region EndNbr
		[PXDBString(15, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "End Number")]
		public virtual string EndNbr { get; set; }
		#endregion
		#region LastNbr
		/// <summary>The number drawn last (the start number minus one before the first draw).</summary>
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Last Number")]
		public virtual string LastNbr { get; set; }
		#endregion
		#region WarnNbr
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Warning Number")]
		public virtual string WarnNbr { get; set; }
		#endregion
		#region NbrStep
		[PXDBInt]
		[PXDefault(1)]
		[PXUIField(DisplayName = "Numbering Step")]
		public virtual int? NbrStep { get; set; }
		#endregion
	}

	/// <summary>The numbering sequences screen.</summary>
	public class NumberingMaint : PXGraph<NumberingMaint, Numbering>
	{
		public PXSelect<Numbering> Header;
		public PXSelect<NumberingSequence, Where<NumberingSequence.numberingID, Equal<Current<Numbering.numberingID>>>> Sequence;
	}
}
