// Stand-in for the ERP host: in-memory database, DAC metadata and transaction scopes. Not the host's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PX.Data
{
	/// <summary>One stored row: field name -> value, tagged with the DAC type that wrote it.</summary>
	internal sealed class Record
	{
		public Type Tag;
		public Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
	}

	internal sealed class Table
	{
		public List<Record> Rows = new List<Record>();
		public Dictionary<string, long> Identity = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>The in-memory database: one table per root DAC.</summary>
	public static class PXDatabase
	{
		static readonly object _lock = new object();
		static Dictionary<Type, Table> _tables = new Dictionary<Type, Table>();
		[ThreadStatic] static List<List<Action>> _undo;

		/// <summary>Empties the database (tests, host start).</summary>
		public static void Reset()
		{
			lock (_lock) _tables = new Dictionary<Type, Table>();
			_undo = null;
			PXNoteAttribute.Reset();
		}

		internal static Table GetTable(Type dac)
		{
			var root = DacInfo.Get(dac).Root;
			lock (_lock)
			{
				if (!_tables.TryGetValue(root, out var t)) _tables[root] = t = new Table();
				return t;
			}
		}

		internal static void LogUndo(Action undo)
		{
			if (_undo != null && _undo.Count > 0) _undo[_undo.Count - 1].Add(undo);
		}
		internal static void BeginScope() { (_undo ??= new List<List<Action>>()).Add(new List<Action>()); }
		internal static void EndScope(bool commit)
		{
			var level = _undo[_undo.Count - 1];
			_undo.RemoveAt(_undo.Count - 1);
			if (commit) { if (_undo.Count > 0) _undo[_undo.Count - 1].AddRange(level); }
			else for (int i = level.Count - 1; i >= 0; i--) level[i]();
		}

		internal static void InsertRecord(Table t, Record r)
		{
			t.Rows.Add(r);
			LogUndo(() => t.Rows.Remove(r));
		}
		internal static void UpdateRecord(Record r, Dictionary<string, object> values)
		{
			var old = new Dictionary<string, object>(r.Values, StringComparer.OrdinalIgnoreCase);
			foreach (var kv in values) r.Values[kv.Key] = kv.Value;
			LogUndo(() => r.Values = old);
		}
		internal static void DeleteRecord(Table t, Record r)
		{
			int i = t.Rows.IndexOf(r);
			if (i < 0) return;
			t.Rows.RemoveAt(i);
			LogUndo(() => t.Rows.Insert(Math.Min(i, t.Rows.Count), r));
		}
		internal static long NextIdentity(Table t, string field)
		{
			t.Identity.TryGetValue(field, out var v);
			if (v == 0) v = t.Rows.Select(r => r.Values.TryGetValue(field, out var x) && x != null ? Convert.ToInt64(x) : 0).DefaultIfEmpty(0).Max();
			t.Identity[field] = ++v;
			return v;
		}
		// Links a row instance to the record it was read from (for keyless DACs).
		internal static readonly ConditionalWeakTable<object, Record> Origin = new ConditionalWeakTable<object, Record>();

	}

	/// <summary>Rolls back what was written inside it unless Complete() ran.</summary>
	public class PXTransactionScope : IDisposable
	{
		bool _completed, _disposed;
		public PXTransactionScope() { PXDatabase.BeginScope(); }
		public void Complete() { _completed = true; }
		public void Dispose() { if (_disposed) return; _disposed = true; PXDatabase.EndScope(_completed); }
	}
	/// <summary>
	/// Dispose does nothing here, so this scope has no effect in this stub. On the host, it keeps
	/// one database connection open for the calls made inside it.
	/// </summary>
	public class PXConnectionScope : IDisposable { public void Dispose() { } }
	/// <summary>
	/// The constructor arguments are ignored and the scope does nothing, so reads inside it are
	/// unchanged in this stub. On the host, this scope alters how branch restrictions apply to the
	/// rows read inside it.
	/// </summary>
	public class PXReadBranchRestrictedScope : IDisposable { public PXReadBranchRestrictedScope(params object[] args) { } public void Dispose() { } }

	/// <summary>A DAC field: property, BQL class, attributes.</summary>
	internal sealed class FieldMeta
	{
		public string Name;
		public PropertyInfo Prop;
		public Type Owner;           // DAC or cache extension declaring the property
		public Type BqlType;         // nested BQL class, may be null
		public List<PXEventSubscriberAttribute> Attributes = new List<PXEventSubscriberAttribute>();
		public bool IsDB, IsKey;
		public Type BqlField;        // projection source column
		public bool IsExtension => Owner != null && typeof(PXCacheExtension).IsAssignableFrom(Owner);
		public Type ValueType => Nullable.GetUnderlyingType(Prop.PropertyType) ?? Prop.PropertyType;

		public object Get(object row)
		{
			if (row == null) return null;
			var target = IsExtension ? PXCacheExtension.Get(row, Owner) : row;
			if (target == null) return null;
			if (!Prop.DeclaringType.IsInstanceOfType(target)) return DacInfo.Get(target.GetType()).Field(Name) is FieldMeta o && o != this ? o.Get(target) : null;
			return Prop.GetValue(target);
		}
		public void Set(object row, object value)
		{
			if (row == null || !Prop.CanWrite) return;
			var target = IsExtension ? PXCacheExtension.Get(row, Owner) : row;
			if (target == null) return;
			if (!Prop.DeclaringType.IsInstanceOfType(target)) { if (DacInfo.Get(target.GetType()).Field(Name) is FieldMeta o && o != this) o.Set(target, value); return; }
			var v = Convert(value, Prop.PropertyType);
			if (v != null && !ValueType.IsInstanceOfType(v)) throw new PXSetPropertyException($"The value '{value}' is not valid for '{Name}'.");
			Prop.SetValue(target, v);
		}
		public static object Convert(object value, Type t)
		{
			if (value == null) return null;
			var u = Nullable.GetUnderlyingType(t) ?? t;
			if (u.IsInstanceOfType(value)) return value;
			if (u == typeof(Guid)) return value is string gs ? (gs.Length == 0 ? null : (object)Guid.Parse(gs)) : value;
			if (value is string s && s.Length == 0 && u != typeof(string)) return null;
			if (u.IsEnum) return Enum.ToObject(u, value);
			try { return System.Convert.ChangeType(value, u, System.Globalization.CultureInfo.InvariantCulture); }
			catch { return value; }
		}
	}

	/// <summary>Metadata of a DAC type: fields (with extension fields), root table, projection.</summary>
	internal sealed class DacInfo
	{
		static readonly Dictionary<Type, DacInfo> _cache = new Dictionary<Type, DacInfo>();
		public Type Type, Root, Effective;
		public List<FieldMeta> Fields = new List<FieldMeta>();
		public Dictionary<string, FieldMeta> ByName = new Dictionary<string, FieldMeta>(StringComparer.OrdinalIgnoreCase);
		public List<Type> Extensions = new List<Type>();
		public Type ProjectionCommand;
		public bool IsVirtual;
		List<FieldMeta> _keys;
		// The key fields identify a row in caches and tables, as on the host.
		public List<FieldMeta> Keys => _keys ??= Fields.Where(f => f.IsKey).ToList();
		public FieldMeta Field(string name) => name != null && ByName.TryGetValue(name, out var f) ? f : null;

		internal static void Forget() { lock (_cache) _cache.Clear(); }
		public static DacInfo Get(Type t)
		{
			lock (_cache)
			{
				if (_cache.TryGetValue(t, out var d)) return d;
				d = new DacInfo { Type = t };
				_cache[t] = d;
				d.Build();
				return d;
			}
		}

		void Build()
		{
			var chain = new List<Type>();
			for (var b = Type; b != null && typeof(IBqlTable).IsAssignableFrom(b); b = b.BaseType) chain.Insert(0, b);
			Root = chain.Count > 0 ? chain[0] : Type;
			var proj = Type.GetCustomAttribute<PXProjectionAttribute>(true);
			if (proj != null) ProjectionCommand = proj.Select;
			IsVirtual = Type.GetCustomAttribute<PXVirtualAttribute>(true) != null;
			foreach (var level in chain) AddFields(level, level);
			foreach (var ext in PXCacheExtension.ExtensionsOf(Type))
			{
				Extensions.Add(ext);
				var echain = new List<Type>();
				for (var b = ext; b != null && b != typeof(object) && !b.IsGenericType; b = b.BaseType) echain.Insert(0, b);
				foreach (var e in echain) AddFields(e, ext);
			}
			// Effective type: nearest type declaring a DB field of its own (BAccountR -> BAccount).
			Effective = Root;
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				var lvl = chain[i];
				if (lvl == Root || Fields.Any(f => f.IsDB && f.Owner == lvl && f.Prop.DeclaringType == lvl && !IsRedeclared(f, lvl)))
				{ Effective = lvl; break; }
			}
			if (ProjectionCommand != null) Effective = Type;
		}

		bool IsRedeclared(FieldMeta f, Type lvl)
		{
			var b = lvl.BaseType;
			return b != null && b.GetProperty(f.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
		}

		void AddFields(Type level, Type owner)
		{
			var props = level.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			var order = props.OrderBy(p => p.MetadataToken);
			foreach (var p in order)
			{
				if (p.GetIndexParameters().Length > 0) continue;
				var attrs = p.GetCustomAttributes(typeof(PXEventSubscriberAttribute), true).Cast<PXEventSubscriberAttribute>().ToList();
				var bql = FindBqlClass(owner, p.Name);
				if (attrs.Count == 0 && bql == null) continue;
				var expanded = new List<PXEventSubscriberAttribute>();
				foreach (var a in attrs) expanded.AddRange(a.Expand());
				if (ByName.TryGetValue(p.Name, out var existing))
				{
					existing.Prop = p;
					if (attrs.Count > 0) existing.Attributes = expanded;
					if (bql != null) existing.BqlType = bql;
					existing.Owner = owner;
					Classify(existing);
					continue;
				}
				var f = new FieldMeta { Name = p.Name, Prop = p, Owner = owner, BqlType = bql, Attributes = expanded };
				Classify(f);
				Fields.Add(f);
				ByName[p.Name] = f;
			}
		}

		static void Classify(FieldMeta f)
		{
			var db = f.Attributes.OfType<PXDBFieldAttribute>().FirstOrDefault();
			f.IsDB = db != null && !f.Attributes.Any(a => a is PXDBScalarAttribute);
			f.IsKey = f.Attributes.OfType<PXFieldAttributeBase>().Any(a => a.IsKey) || f.Attributes.OfType<PXNoteAttribute>().Any(a => a.IsKey);
			f.BqlField = db?.BqlField;
			if (f.IsExtension && f.Owner.GetCustomAttribute<PXVirtualAttribute>(true) != null) f.IsDB = false;
		}

		static Type FindBqlClass(Type owner, string name)
		{
			for (var t = owner; t != null && t != typeof(object); t = t.BaseType)
				foreach (var n in t.GetNestedTypes(BindingFlags.Public))
					if (string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase) && typeof(IBqlField).IsAssignableFrom(n)) return n;
			return null;
		}

		/// <summary>Whether a stored record belongs to this DAC's rows.</summary>
		public bool Sees(Record r) => Effective.IsAssignableFrom(r.Tag);

		public static string Norm(object v) => v is string s ? s.TrimEnd().ToUpperInvariant() : v?.ToString() ?? "\0";
		public bool SameKey(object a, object b) => Keys.Count > 0 && Keys.All(k => Norm(k.Get(a)) == Norm(k.Get(b)));
		public bool RecordMatches(Record r, object row) => Keys.Count > 0 && Keys.Where(k => k.IsDB).All(k => Norm(r.Values.TryGetValue(k.Name, out var v) ? v : null) == Norm(k.Get(row)));
	}
}
