// Stand-in for the ERP host: the contacts screen, activities and the attribute answers of a record. Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.CR
{
	/// <summary>The contacts screen.</summary>
	public class ContactMaint : PXGraph<ContactMaint, Contact>
	{
		public PXSelect<Contact> Contact;
	}

	/// <summary>An activity attached to a record (through RefNoteID).</summary>
	[Serializable]
	[PXCacheName("Activity")]
	public class CRActivity : IBqlTable
	{
		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXDBGuid(true, IsKey = true)]
		public virtual Guid? NoteID { get; set; }
		#endregion
		#region RefNoteID
		public abstract class refNoteID : PX.Data.BQL.BqlGuid.Field<refNoteID> { }
		[PXDBGuid(false)]
		public virtual Guid? RefNoteID { get; set; }
		#endregion
		#region Type
		public abstract class type : PX.Data.BQL.BqlString.Field<type> { }
		[PXDBString(5, IsFixed = true)]
		[PXUIField(DisplayName = "Type")]
		public virtual string Type { get; set; }
		#endregion
		#region Subject
		public abstract class subject : PX.Data.BQL.BqlString.Field<subject> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Summary")]
		public virtual string Subject { get; set; }
		#endregion
	}

	/// <summary>An attribute answer of a record, keyed by the record's NoteID.</summary>
	[Serializable]
	[PXCacheName("Attribute Answer")]
	public class CSAnswers : IBqlTable
	{
		#region RefNoteID
		public abstract class refNoteID : PX.Data.BQL.BqlGuid.Field<refNoteID> { }
		[PXDBGuid(false, IsKey = true)]
		public virtual Guid? RefNoteID { get; set; }
		#endregion
		#region AttributeID
		public abstract class attributeID : PX.Data.BQL.BqlString.Field<attributeID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Attribute")]
		public virtual string AttributeID { get; set; }
		#endregion
	}

	/// <summary>The attribute answers of the current <typeparamref name="TEntity"/> row (matched by its NoteID).</summary>
	public class CRAttributeList<TEntity> : PXSelectBase<CSAnswers> where TEntity : class, IBqlTable
	{
		public CRAttributeList(PXGraph graph) : base(graph, Command(), false) { }

		static BqlCommand Command()
		{
			Type noteID = null;
			for (Type t = typeof(TEntity); noteID == null && t != null; t = t.BaseType) noteID = t.GetNestedType("noteID");
			Type where = typeof(Where<,>).MakeGenericType(typeof(CSAnswers.refNoteID),
				typeof(Equal<>).MakeGenericType(typeof(Current<>).MakeGenericType(noteID)));
			return BqlCommand.CreateInstance(typeof(Select<,>).MakeGenericType(typeof(CSAnswers), where));
		}
	}

	/// <summary>Shows the popup note of the selected record next to the field; no behaviour in the stand-in.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class)]
	public class PopupMessageAttribute : PXEventSubscriberAttribute
	{
	}
}
