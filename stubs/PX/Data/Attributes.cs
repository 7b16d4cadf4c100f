// Stand-in for the ERP host: the event-subscriber attribute model and the field attributes. Not the host's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public interface IPXFieldDefaultingSubscriber { void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e); }
	public interface IPXFieldUpdatingSubscriber { void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e); }
	public interface IPXFieldVerifyingSubscriber { void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e); }
	public interface IPXFieldUpdatedSubscriber { void FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e); }
	public interface IPXFieldSelectingSubscriber { void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e); }
	public interface IPXRowSelectingSubscriber { void RowSelecting(PXCache sender, PXRowSelectingEventArgs e); }
	public interface IPXRowSelectedSubscriber { void RowSelected(PXCache sender, PXRowSelectedEventArgs e); }
	public interface IPXRowInsertingSubscriber { void RowInserting(PXCache sender, PXRowInsertingEventArgs e); }
	public interface IPXRowInsertedSubscriber { void RowInserted(PXCache sender, PXRowInsertedEventArgs e); }
	public interface IPXRowUpdatingSubscriber { void RowUpdating(PXCache sender, PXRowUpdatingEventArgs e); }
	public interface IPXRowUpdatedSubscriber { void RowUpdated(PXCache sender, PXRowUpdatedEventArgs e); }
	public interface IPXRowDeletingSubscriber { void RowDeleting(PXCache sender, PXRowDeletingEventArgs e); }
	public interface IPXRowDeletedSubscriber { void RowDeleted(PXCache sender, PXRowDeletedEventArgs e); }
	public interface IPXRowPersistingSubscriber { void RowPersisting(PXCache sender, PXRowPersistingEventArgs e); }
	public interface IPXRowPersistedSubscriber { void RowPersisted(PXCache sender, PXRowPersistedEventArgs e); }

	public enum PXAttributeLevel { Cache }

	/// <summary>Base of every field attribute; the cache calls its subscriber methods in event order.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Parameter | AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PXEventSubscriberAttribute : Attribute
	{
		protected string _FieldName;
		protected Type _BqlTable;
		protected PXGraph _Graph;
		public string FieldName { get => _FieldName; set => _FieldName = value; }
		public virtual void CacheAttached(PXCache sender) { }
		public virtual PXEventSubscriberAttribute Clone(PXAttributeLevel level) => (PXEventSubscriberAttribute)MemberwiseClone();
		internal virtual IEnumerable<PXEventSubscriberAttribute> Expand() { yield return this; }
		internal void Attach(PXCache cache, string field)
		{
			_FieldName = field; _BqlTable = cache.GetItemType(); _Graph = cache.Graph;
		}
	}

	/// <summary>An attribute made of several attributes (expanded per field).</summary>
	public abstract class PXAggregateAttribute : PXEventSubscriberAttribute
	{
		protected List<PXEventSubscriberAttribute> _Attributes = new List<PXEventSubscriberAttribute>();
		internal override IEnumerable<PXEventSubscriberAttribute> Expand()
		{
			yield return this;
			foreach (var a in _Attributes) foreach (var x in a.Expand()) yield return x;
		}
		public override PXEventSubscriberAttribute Clone(PXAttributeLevel level)
		{
			var c = (PXAggregateAttribute)base.Clone(level);
			c._Attributes = _Attributes.ToList();
			return c;
		}
	}

	/// <summary>Common base of bound and unbound field attributes: key flag, value conversion.</summary>
	public abstract class PXFieldAttributeBase : PXEventSubscriberAttribute, IPXFieldUpdatingSubscriber
	{
		public virtual bool IsKey { get; set; }
		public virtual void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e)
		{
			var f = sender.Meta.Field(_FieldName);
			if (f != null && e.NewValue is string s && f.ValueType != typeof(string))
				e.NewValue = ParseText(s, f.ValueType);
		}
		internal static object ParseText(string s, Type t)
		{
			s = s.Trim();
			if (s.Length == 0) return null;
			var ci = System.Globalization.CultureInfo.InvariantCulture;
			try
			{
				if (t == typeof(Guid)) return Guid.Parse(s);
				if (t == typeof(bool)) return s == "1" || bool.Parse(s);
				if (t == typeof(DateTime)) return DateTime.Parse(s, ci);
				return Convert.ChangeType(s, t, ci);
			}
			catch (FormatException) { return s; } // left for a selector to convert
			catch (OverflowException) { return s; }
		}
	}

	public class PXDBFieldAttribute : PXFieldAttributeBase
	{
		public virtual Type BqlField { get; set; }
	}
	public class PXDBStringAttribute : PXDBFieldAttribute
	{
		protected int _Length = -1;
		public PXDBStringAttribute() { }
		public PXDBStringAttribute(int length) { _Length = length; }
		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }
	}
	public class PXDBTextAttribute : PXDBStringAttribute { }
	public class PXDBIntAttribute : PXDBFieldAttribute { }
	public class PXDBBoolAttribute : PXDBFieldAttribute { }
	public class PXDBBinaryAttribute : PXDBFieldAttribute { public PXDBBinaryAttribute() { } }
	public class PXDBDecimalAttribute : PXDBFieldAttribute
	{
		public PXDBDecimalAttribute() { }
		/// <summary>
		/// This stub ignores the precision, so values keep every decimal place they are given. The
		/// host's PXDBDecimal rounds each value to that number of places.
		/// </summary>
		public PXDBDecimalAttribute(int precision) { }
	}
	public class PXDBDateAttribute : PXDBFieldAttribute
	{
		public bool PreserveTime { get; set; }
		public string InputMask { get; set; }
		public override void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e)
		{
			base.FieldUpdating(sender, e);
			if (!PreserveTime && e.NewValue is DateTime d) e.NewValue = d.Date;
		}
	}
	public class PXDBGuidAttribute : PXDBFieldAttribute, IPXFieldDefaultingSubscriber
	{
		readonly bool _generate;
		public PXDBGuidAttribute() { }
		public PXDBGuidAttribute(bool withDefaulting) { _generate = withDefaulting; }
		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) { if (_generate && e.NewValue == null) e.NewValue = NewSequentialGuid(); }
		static int _sequence;
		/// <summary>Generated keys rise in the order they are made, as the host's sequential ids do.</summary>
		internal static Guid NewSequentialGuid() => new Guid(System.Threading.Interlocked.Increment(ref _sequence), 0, 0, new byte[8]);
	}
	public class PXDBGuidNotNullAttribute : PXDBGuidAttribute { public PXDBGuidNotNullAttribute() : base(true) { } }

	/// <summary>Identity: a negative temporary value on insert, the next number on persist.</summary>
	public class PXDBIdentityAttribute : PXDBIntAttribute, IPXFieldDefaultingSubscriber
	{
		public void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) { e.NewValue = sender.NextTempIdentity(); e.Cancel = true; }
	}
	public class PXDBTimestampAttribute : PXDBFieldAttribute, IPXRowPersistingSubscriber
	{
		public void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			// This stub writes the current clock ticks into the stamp on insert and update. In the
			// host, the timestamp is the row version the database assigns when it writes the row.
			if (e.Operation != PXDBOperation.Delete) sender.SetValue(e.Row, _FieldName, BitConverter.GetBytes(DateTime.UtcNow.Ticks));
		}
	}

	// Audit fields: defaulted on insert, refreshed on persist.
	public abstract class PXAuditAttributeHelper
	{
		internal static object Value(string kind, PXCache sender)
		{
			var a = sender.Graph?.Accessinfo ?? PXHost.Accessinfo;
			switch (kind)
			{
				case "user": return a.UserID;
				case "screen": return a.ScreenID;
				default: return DateTime.Now;
			}
		}
	}
	public class PXDBCreatedByIDAttribute : PXDBGuidAttribute, IPXRowPersistingSubscriber
	{
		public override void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) => e.NewValue = PXAuditAttributeHelper.Value("user", sender);
		public void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation == PXDBOperation.Insert && sender.GetValue(e.Row, _FieldName) == null) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("user", sender)); }
	}
	public class PXDBLastModifiedByIDAttribute : PXDBCreatedByIDAttribute, IPXRowPersistingSubscriber
	{
		public new void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation != PXDBOperation.Delete) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("user", sender)); }
	}
	public class PXDBCreatedByScreenIDAttribute : PXDBStringAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		public PXDBCreatedByScreenIDAttribute() : base(8) { }
		public void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) => e.NewValue = PXAuditAttributeHelper.Value("screen", sender);
		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation == PXDBOperation.Insert && sender.GetValue(e.Row, _FieldName) == null) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("screen", sender)); }
	}
	public class PXDBLastModifiedByScreenIDAttribute : PXDBCreatedByScreenIDAttribute
	{
		public override void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation != PXDBOperation.Delete) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("screen", sender)); }
	}
	public class PXDBCreatedDateTimeAttribute : PXDBDateAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		public PXDBCreatedDateTimeAttribute() { PreserveTime = true; }
		public void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) => e.NewValue = PXAuditAttributeHelper.Value("date", sender);
		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation == PXDBOperation.Insert && sender.GetValue(e.Row, _FieldName) == null) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("date", sender)); }
	}
	public class PXDBLastModifiedDateTimeAttribute : PXDBCreatedDateTimeAttribute
	{
		public override void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { if (e.Operation != PXDBOperation.Delete) sender.SetValue(e.Row, _FieldName, PXAuditAttributeHelper.Value("date", sender)); }
	}

	// Unbound field attributes.
	public class PXStringAttribute : PXFieldAttributeBase
	{
		protected int _Length = -1;
		public PXStringAttribute() { }
		public PXStringAttribute(int length) { _Length = length; }
		public bool IsUnicode { get; set; }
		public bool IsFixed { get; set; }
		public string InputMask { get; set; }
	}
	public class PXIntAttribute : PXFieldAttributeBase { }
	public class PXBoolAttribute : PXFieldAttributeBase { }
	public class PXGuidAttribute : PXFieldAttributeBase { }
	public class PXDecimalAttribute : PXFieldAttributeBase
	{
		public PXDecimalAttribute() { }
		/// <summary>
		/// As with PXDBDecimal here, this stub ignores the precision. The host rounds unbound
		/// decimal values to the given number of places.
		/// </summary>
		public PXDecimalAttribute(int precision) { }
	}
	public class PXDateAttribute : PXFieldAttributeBase { public string InputMask { get; set; } }
	public class PXDateAndTimeAttribute : PXDateAttribute { }

	/// <summary>Note ID: generated on insert; notes and file links kept per note id.</summary>
	public class PXNoteAttribute : PXDBGuidAttribute, IPXRowPersistingSubscriber
	{
		/// <summary>
		/// This stub keeps notes and file links in process-wide dictionaries, shared by every graph
		/// and lost when the process ends. The host stores them in database tables keyed by the
		/// note id.
		/// </summary>
		static readonly Dictionary<Guid, string> _notes = new Dictionary<Guid, string>();
		static readonly Dictionary<Guid, Guid[]> _files = new Dictionary<Guid, Guid[]>();
		public PXNoteAttribute() : base(true) { }
		public Type DescriptionField { get; set; }
		public void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation != PXDBOperation.Delete && sender.GetValue(e.Row, _FieldName) == null) sender.SetValue(e.Row, _FieldName, PXDBGuidAttribute.NewSequentialGuid());
		}
		internal static void Reset() { lock (_notes) { _notes.Clear(); _files.Clear(); } }
		static Guid? NoteID(PXCache cache, object row)
		{
			if (row == null) return null;
			var f = cache.Meta.Fields.FirstOrDefault(x => cache.GetAttributes(x.Name).OfType<PXNoteAttribute>().Any());
			if (f == null) return null;
			var v = (Guid?)f.Get(row);
			if (v == null) { v = PXDBGuidAttribute.NewSequentialGuid(); f.Set(row, v); }
			return v;
		}
		public static string GetNote(PXCache cache, object row) { var id = NoteID(cache, row); lock (_notes) return id != null && _notes.TryGetValue(id.Value, out var s) ? s : null; }
		public static void SetNote(PXCache cache, object row, string note) { var id = NoteID(cache, row); if (id != null) lock (_notes) _notes[id.Value] = note; }
		public static string GetPopupNote(PXCache cache, object row) => null;
		public static Guid[] GetFileNotes(PXCache cache, object row) { var id = NoteID(cache, row); lock (_notes) return id != null && _files.TryGetValue(id.Value, out var f) ? f : new Guid[0]; }
		public static void SetFileNotes(PXCache cache, object row, params Guid[] fileIDs) { var id = NoteID(cache, row); if (id != null) lock (_notes) _files[id.Value] = fileIDs ?? new Guid[0]; }
	}

	public enum PXPersistingCheck { Null, NullOrBlank, Nothing }

	/// <summary>Default value: constant, typed constant, a field of another cache's Current, or a BQL search.</summary>
	public class PXDefaultAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		protected object _Constant;
		protected Type _SourceType;
		public PXPersistingCheck PersistingCheck { get; set; } = PXPersistingCheck.Null;
		public PXDefaultAttribute() { }
		public PXDefaultAttribute(object constant) { _Constant = constant; }
		public PXDefaultAttribute(TypeCode converter, string constant) { _Constant = Convert.ChangeType(constant, converter, System.Globalization.CultureInfo.InvariantCulture); }
		public PXDefaultAttribute(Type sourceType) { _SourceType = sourceType; }

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			object v = (_SourceType != null ? BqlInterpreter.EvaluateSource(sender, e.Row, _SourceType, null) : null) ?? _Constant;
			if (v != null) e.NewValue = v;
		}
		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation == PXDBOperation.Delete) return;
			var check = sender.GetPersistingCheck(e.Row, _FieldName) ?? PersistingCheck;
			if (check == PXPersistingCheck.Nothing) return;
			var v = sender.GetValue(e.Row, _FieldName);
			if (v == null || (check == PXPersistingCheck.NullOrBlank && v is string s && s.Trim().Length == 0))
			{
				var name = PXUIFieldAttribute.GetDisplayName(sender, _FieldName) ?? _FieldName;
				var msg = $"'{name}' cannot be empty.";
				sender.RaiseExceptionHandling(_FieldName, e.Row, v, new PXSetPropertyException(msg));
				throw new PXRowPersistingException(_FieldName, v, msg);
			}
		}
		public static void SetPersistingCheck<TField>(PXCache cache, object row, PXPersistingCheck check) where TField : IBqlField
			=> SetPersistingCheck(cache, typeof(TField).Name, row, check);
		public static void SetPersistingCheck(PXCache cache, string field, object row, PXPersistingCheck check)
		{
			if (row == null) foreach (var a in cache.GetAttributes(field).OfType<PXDefaultAttribute>()) a.PersistingCheck = check;
			else cache.SetPersistingCheck(row, field, check);
		}
	}
	/// <summary>Default for unbound fields, applied on insert and when a row is read.</summary>
	public class PXUnboundDefaultAttribute : PXDefaultAttribute, IPXRowSelectingSubscriber
	{
		public PXUnboundDefaultAttribute() { PersistingCheck = PXPersistingCheck.Nothing; }
		public PXUnboundDefaultAttribute(object constant) : base(constant) { PersistingCheck = PXPersistingCheck.Nothing; }
		public PXUnboundDefaultAttribute(TypeCode converter, string constant) : base(converter, constant) { PersistingCheck = PXPersistingCheck.Nothing; }
		public PXUnboundDefaultAttribute(Type sourceType) : base(sourceType) { PersistingCheck = PXPersistingCheck.Nothing; }
		public void RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
		{
			if (e.Row != null && sender.GetValue(e.Row, _FieldName) == null)
			{
				var a = new PXFieldDefaultingEventArgs(e.Row, null);
				FieldDefaulting(sender, a);
				sender.SetValue(e.Row, _FieldName, a.NewValue);
			}
		}
		public override void RowPersisting(PXCache sender, PXRowPersistingEventArgs e) { }
	}

	/// <summary>Default from the parent cache's Current; renumbered parent keys are carried to the child on persist.</summary>
	public class PXDBDefaultAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		readonly Type _source;
		public PXPersistingCheck PersistingCheck { get; set; } = PXPersistingCheck.Null;
		public PXDBDefaultAttribute(Type sourceType) { _source = sourceType; }
		public void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			var pc = sender.Graph.Caches[BqlInterpreter.FieldDac(_source)];
			if (pc.Current != null) e.NewValue = pc.GetValue(pc.Current, _source.Name);
		}
		public void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation == PXDBOperation.Delete) return;
			var pc = sender.Graph.Caches[BqlInterpreter.FieldDac(_source)];
			var v = sender.GetValue(e.Row, _FieldName);
			if (v != null && pc.TryRemap(_source.Name, v, out var nv)) sender.SetValue(e.Row, _FieldName, nv);
			else if (v == null && pc.Current != null) sender.SetValue(e.Row, _FieldName, pc.GetValue(pc.Current, _source.Name));
			if (PersistingCheck != PXPersistingCheck.Nothing && sender.GetValue(e.Row, _FieldName) == null)
				throw new PXRowPersistingException(_FieldName, null, $"'{PXUIFieldAttribute.GetDisplayName(sender, _FieldName) ?? _FieldName}' cannot be empty.");
		}
	}

	/// <summary>Links a child row to its parent; deleting the parent deletes its children.</summary>
	public class PXParentAttribute : PXEventSubscriberAttribute
	{
		public Type ParentSelect { get; }
		public bool LeaveChildren { get; set; }
		public PXParentAttribute(Type selectParent) { ParentSelect = selectParent; }
		public Type ParentType => BqlInterpreter.Compile(ParentSelect).Main;
		public override void CacheAttached(PXCache sender) { if (!LeaveChildren) sender.Graph.RegisterChild(ParentType, sender.GetItemType(), this); }
		internal bool IsChildOf(PXCache childCache, object child, object parent)
			=> BqlInterpreter.Matches(childCache.Graph, BqlInterpreter.CommandOf(ParentSelect), parent, child);
	}

	/// <summary>Formula: Default&lt;F&gt; re-defaults when F changes; other formulas are computed by the interpreter.</summary>
	public class PXFormulaAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber
	{
		readonly Type _formula;
		public PXFormulaAttribute(Type formula) { _formula = formula; }
		bool IsDefault => _formula.IsGenericType && _formula.GetGenericTypeDefinition().Name.StartsWith("Default`");
		public override void CacheAttached(PXCache sender)
		{
			var deps = IsDefault ? _formula.GetGenericArguments() : BqlInterpreter.FieldsOf(_formula, sender.GetItemType()).ToArray();
			foreach (var d in deps)
				sender.AddFieldHandler(EvKind.FieldUpdated, d.Name, (c, e) =>
				{
					if (IsDefault) c.SetDefaultExt(e.Row, _FieldName);
					else c.SetValueExt(e.Row, _FieldName, BqlInterpreter.EvaluateOperand(c, e.Row, _formula));
				}, false);
		}
		public void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			if (!IsDefault && e.NewValue == null) e.NewValue = BqlInterpreter.EvaluateOperand(sender, e.Row, _formula);
		}
	}

	/// <summary>Value computed by a BQL search when the row is read.</summary>
	public class PXDBScalarAttribute : PXEventSubscriberAttribute, IPXRowSelectingSubscriber
	{
		readonly Type _search;
		public PXDBScalarAttribute(Type search) { _search = search; }
		public void RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
		{
			if (e.Row != null) sender.SetValue(e.Row, _FieldName, BqlInterpreter.EvaluateSource(sender, e.Row, _search, null));
		}
	}
}
