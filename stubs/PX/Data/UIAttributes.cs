// Stand-in for the ERP host: UI field state, selectors, value lists and the declarative (marker) attributes. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public enum PXUIVisibility { Visible = 3, SelectorVisible = 7 }
	public enum PXCacheRights { Denied, Select, Update, Insert, Delete }
	public enum PXErrorLevel { Undefined, Warning, Error, RowInfo, RowWarning, RowError }
	public enum PXEntryStatus { Notchanged, Updated, Inserted, Deleted, InsertedDeleted, Held }
	public enum PXDBOperation { Update = 1, Insert = 2, Delete = 3 }
	public enum PXTranStatus { Open, Completed, Aborted }
	public enum PXClearOption { ClearAll }
	public enum MergeMethod { Replace, Append, Merge }

	/// <summary>The state of a field as the host's UI sees it (read by the example host and tests).</summary>
	public class PXFieldState
	{
		public string Name, DisplayName, Error;
		public bool Enabled = true;
		public object Value;
	}

	/// <summary>UI settings of a field; Set* calls store state per cache (row == null) or per row.</summary>
	public class PXUIFieldAttribute : PXEventSubscriberAttribute
	{
		public string DisplayName { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public bool Required { get; set; }
		public PXUIVisibility Visibility { get; set; } = PXUIVisibility.Visible;
		public PXCacheRights MapEnableRights { get; set; }
		public PXCacheRights MapViewRights { get; set; }

		static void Set(PXCache cache, object row, string field, Action<PXCache.RowUI> set, Action<PXUIFieldAttribute> setAttr)
		{
			if (cache == null) return;
			if (field == null) { foreach (var f in cache.Meta.Fields) Set(cache, row, f.Name, set, setAttr); return; }
			if (row == null) foreach (var a in cache.GetAttributes(field).OfType<PXUIFieldAttribute>()) setAttr(a);
			else set(cache.RowState(row, field));
		}
		public static void SetEnabled(PXCache cache, object row, string field, bool enabled) => Set(cache, row, field, s => s.Enabled = enabled, a => a.Enabled = enabled);
		public static void SetEnabled<TField>(PXCache cache, object row, bool enabled = true) where TField : IBqlField => SetEnabled(cache, row, typeof(TField).Name, enabled);
		/// <summary>
		/// The body is empty, so this stub ignores the call and the field keeps its visibility; the
		/// host's SetVisible changes whether the field is shown, for the whole cache when row is
		/// null or for that row alone.
		/// </summary>
		public static void SetVisible<TField>(PXCache cache, object row, bool visible = true) where TField : IBqlField { }
		public static void SetDisplayName(PXCache cache, string field, string name) => Set(cache, null, field, s => { }, a => a.DisplayName = name);
		public static void SetDisplayName<TField>(PXCache cache, string name) where TField : IBqlField => SetDisplayName(cache, typeof(TField).Name, name);
		public static void SetError(PXCache cache, object row, string field, string error)
		{
			if (row == null) return;
			var s = cache.RowState(row, field);
			s.Error = string.IsNullOrEmpty(error) ? null : error;
		}
		public static void SetError<TField>(PXCache cache, object row, string error) where TField : IBqlField => SetError(cache, row, typeof(TField).Name, error);
		public static string GetDisplayName(PXCache cache, string field) => cache.GetAttributes(field).OfType<PXUIFieldAttribute>().Select(a => a.DisplayName).FirstOrDefault() ?? cache.Meta.Field(field)?.Name;
		public static string GetDisplayName<TField>(PXCache cache) where TField : IBqlField => GetDisplayName(cache, typeof(TField).Name);
	}

	/// <summary>Selector: converts a typed substitute key to the key and checks the value exists (when typed by a user).</summary>
	public class PXSelectorAttribute : PXEventSubscriberAttribute, IPXFieldVerifyingSubscriber, IPXFieldUpdatingSubscriber
	{
		protected Type _Type;
		public Type SubstituteKey { get; set; }
		public Type DescriptionField { get; set; }
		public bool Filterable { get; set; }
		public bool CacheGlobal { get; set; }
		public string[] Headers { get; set; }
		/// <summary>
		/// Only the search type is kept; the column field types are dropped in this stub, while the
		/// host uses them as the columns shown in the selector's lookup.
		/// </summary>
		public PXSelectorAttribute(Type type, params Type[] fieldList) { _Type = type; }

		// The field of the search that holds the key value.
		Type KeyField
		{
			get
			{
				if (typeof(IBqlField).IsAssignableFrom(_Type)) return _Type;
				var c = BqlInterpreter.Compile(BqlInterpreter.CommandOf(_Type));
				return c.SearchField ?? c.Main.GetNestedTypes().FirstOrDefault(n => DacInfo.Get(c.Main).Field(n.Name)?.IsKey == true);
			}
		}
		protected virtual IEnumerable<object> Records(PXCache sender, object row)
		{
			var cmdType = typeof(IBqlField).IsAssignableFrom(_Type) ? typeof(Search<>).MakeGenericType(_Type) : _Type;
			return BqlInterpreter.Select(sender.Graph, BqlInterpreter.CommandOf(cmdType), new object[0], row, true).Select(BqlInterpreter.Main);
		}
		public virtual void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e)
		{
			if (SubstituteKey == null || !(e.NewValue is string s)) return;
			var key = KeyField;
			var f = sender.Meta.Field(_FieldName);
			if (f != null && f.ValueType == typeof(string) && key == SubstituteKey) return;
			var hit = Records(sender, e.Row).FirstOrDefault(r => string.Equals(DacInfo.Get(r.GetType()).Field(SubstituteKey.Name)?.Get(r)?.ToString(), s, StringComparison.OrdinalIgnoreCase));
			if (hit != null) e.NewValue = DacInfo.Get(hit.GetType()).Field(key.Name)?.Get(hit);
			else if (f != null && f.ValueType != typeof(string))
			{
				e.NewValue = PXFieldAttributeBase.ParseText(s, f.ValueType);
				if (e.NewValue is string) throw new PXSetPropertyException($"'{PXUIFieldAttribute.GetDisplayName(sender, _FieldName) ?? _FieldName}' cannot be found in the system.");
			}
		}
		public virtual void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
		{
			if (!e.ExternalCall || e.NewValue == null || e.NewValue is string s0 && s0.Length == 0) return;
			var key = KeyField;
			if (key == null) return;
			// A selector over the row's own key lets a new value be typed: it starts a new record.
			if (sender.Meta.Field(_FieldName)?.IsKey == true && key.DeclaringType.IsAssignableFrom(sender.GetItemType())) return;
			if (!Records(sender, e.Row).Any(r => DacInfo.Norm(DacInfo.Get(r.GetType()).Field(key.Name)?.Get(r)) == DacInfo.Norm(e.NewValue)))
				throw new PXSetPropertyException($"'{PXUIFieldAttribute.GetDisplayName(sender, _FieldName) ?? _FieldName}' cannot be found in the system.");
		}
		public static object Select(PXCache cache, object row, string field)
		{
			var sel = cache.GetAttributes(field).OfType<PXSelectorAttribute>().FirstOrDefault();
			if (sel == null || row == null) return null;
			var v = cache.GetValue(row, field);
			var key = sel.KeyField;
			return sel.Records(cache, row).FirstOrDefault(r => DacInfo.Norm(DacInfo.Get(r.GetType()).Field(key.Name)?.Get(r)) == DacInfo.Norm(v));
		}
	}

	/// <summary>Selector whose records come from the derived attribute's GetRecords().</summary>
	public class PXCustomSelectorAttribute : PXSelectorAttribute
	{
		public PXCustomSelectorAttribute(Type type, params Type[] fieldList) : base(type, fieldList) { }
		protected override IEnumerable<object> Records(PXCache sender, object row)
		{
			var m = GetType().GetMethod("GetRecords", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return base.Records(sender, row);
			return ((IEnumerable)m.Invoke(this, null)).Cast<object>().Select(o => o is PXResult r ? r[0] : o).ToList();
		}
	}

	/// <summary>Restricts a selector (checked with the selector).</summary>
	public class PXRestrictorAttribute : PXEventSubscriberAttribute
	{
		/// <summary>
		/// Every argument is ignored, so this stub restricts nothing and never raises the message;
		/// in the host the Where condition narrows the selector's records, and a value that fails
		/// it is rejected with that message.
		/// </summary>
		public PXRestrictorAttribute(Type where, string message, params Type[] pars) { }
	}

	public class PXStringListAttribute : PXEventSubscriberAttribute, IPXFieldSelectingSubscriber
	{
		protected string[] _AllowedValues = new string[0];
		protected string[] _AllowedLabels = new string[0];
		public PXStringListAttribute() { }
		public PXStringListAttribute(string[] allowedValues, string[] allowedLabels) { _AllowedValues = allowedValues; _AllowedLabels = allowedLabels; }
		/// <summary>
		/// Empty in this stub, so the field state gets no allowed values or labels; the host's list
		/// attribute puts them into the state during FieldSelecting.
		/// </summary>
		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e) { }
	}
	public class PXIntListAttribute : PXEventSubscriberAttribute, IPXFieldSelectingSubscriber
	{
		protected int[] _AllowedValues = new int[0];
		protected string[] _AllowedLabels = new string[0];
		public PXIntListAttribute() { }
		public PXIntListAttribute(int[] allowedValues, string[] allowedLabels) { _AllowedValues = allowedValues; _AllowedLabels = allowedLabels; }
		/// <summary>
		/// Empty here as well, unlike the host, which puts the allowed integer values and their
		/// labels into the field state.
		/// </summary>
		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e) { }
	}

	// Declarative attributes (read by the stand-in where noted).
	[AttributeUsage(AttributeTargets.Class)] public class PXCacheNameAttribute : Attribute { public string Name; public PXCacheNameAttribute(string name) { Name = name; } }
	[AttributeUsage(AttributeTargets.Class)] public class PXPrimaryGraphAttribute : Attribute { public Type[] Graphs; public PXPrimaryGraphAttribute(Type graph) { Graphs = new[] { graph }; } }
	[AttributeUsage(AttributeTargets.Class)] public class PXVirtualAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)] public class PXVirtualDACAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class PXProjectionAttribute : Attribute
	{
		public Type Select;
		public PXProjectionAttribute(Type select) { Select = select; }
		/// <summary>
		/// The persistent table list is dropped in this stub; the host uses it to choose which
		/// tables of the projection are saved.
		/// </summary>
		public PXProjectionAttribute(Type select, Type[] persistent) { Select = select; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class PXTableAttribute : Attribute { public PXTableAttribute(params Type[] links) { } public bool IsOptional { get; set; } }
	[AttributeUsage(AttributeTargets.Class)] public class PXBreakInheritanceAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class PXFilterableAttribute : Attribute { public PXFilterableAttribute(params Type[] t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class PXImportAttribute : Attribute { public PXImportAttribute(Type primary) { } }
	[AttributeUsage(AttributeTargets.Field)] public class PXViewNameAttribute : Attribute { public string Name; public PXViewNameAttribute(string name) { Name = name; } }
	[AttributeUsage(AttributeTargets.Field)] public class PXCopyPasteHiddenViewAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)] public class PXCopyPasteHiddenFieldsAttribute : Attribute { public PXCopyPasteHiddenFieldsAttribute(params Type[] fields) { } }
	[AttributeUsage(AttributeTargets.Method)] public class PXMergeAttributesAttribute : Attribute { public MergeMethod Method { get; set; } = MergeMethod.Append; }
	[AttributeUsage(AttributeTargets.Property)] public class PXPersonalDataFieldAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Property)] public class PXMassMergableFieldAttribute : Attribute { }
	/// <summary>Marks a base-currency field (no conversion in the stand-in).</summary>
	public class PXBaseCuryAttribute : PXEventSubscriberAttribute { }
	/// <summary>Property filled at CreateInstance with an implementation found in the loaded assemblies.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)] public class InjectDependencyAttribute : Attribute { }

	// Buttons.
	public enum PXSpecialButtonType { Cancel, Refresh, RefreshNoSave, ActivitiesFolder, EntityActionsFolder }
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
	public class PXButtonAttribute : Attribute
	{
		public PXSpecialButtonType SpecialType { get; set; }
		public PXSpecialButtonType OnClosingPopup { get; set; }
		public string Tooltip { get; set; }
		public string ImageKey { get; set; }
		public bool ShortcutCtrl { get; set; }
		public bool ShortcutShift { get; set; }
		public char ShortcutChar { get; set; }
	}
	public class PXLookupButtonAttribute : PXButtonAttribute { }
	public class PXEditDetailButtonAttribute : PXButtonAttribute { }
	public class PXDeleteButtonAttribute : PXButtonAttribute { }
	public class PXSendMailButtonAttribute : PXButtonAttribute { }
}

namespace PX.Data.MassProcess
{
	public static class MassProcessFieldKind { }
}
namespace PX.Data.ReferentialIntegrity.Attributes
{
	public static class ReferentialIntegrityCheck { }
}
namespace PX.Data.DependencyInjection
{
	public static class DependencyRegistry { }
}
namespace PX.Common
{
	[AttributeUsage(AttributeTargets.Class)] public class PXLocalizableAttribute : Attribute { public PXLocalizableAttribute(string prefix = null) { } }
}
