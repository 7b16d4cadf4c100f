// Stand-in for the ERP host: the row cache (insert/update/delete with events, persist) and cache extensions. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PX.Data
{
	public delegate void PXRowSelected(PXCache sender, PXRowSelectedEventArgs e);

	public abstract class PXCache
	{
		internal sealed class Item { public object Row; public PXEntryStatus Status; public object Snapshot; public HashSet<string> Raised = new HashSet<string>(StringComparer.OrdinalIgnoreCase); }
		sealed class Handler { public Action<PXCache, PXEventArgs> Fn; public bool FromAttribute; }
		// A row's own UI state: Enabled null = as the field's (cache-level) attribute says.
		internal sealed class RowUI { public bool? Enabled; public string Error; }

		internal readonly DacInfo Meta;
		readonly List<Item> _items = new List<Item>();
		readonly Dictionary<string, List<PXEventSubscriberAttribute>> _attrs = new Dictionary<string, List<PXEventSubscriberAttribute>>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<(EvKind, string), List<Handler>> _handlers = new Dictionary<(EvKind, string), List<Handler>>();
		readonly ConditionalWeakTable<object, Dictionary<string, RowUI>> _rowStates = new ConditionalWeakTable<object, Dictionary<string, RowUI>>();
		readonly ConditionalWeakTable<object, Dictionary<string, PXPersistingCheck>> _checks = new ConditionalWeakTable<object, Dictionary<string, PXPersistingCheck>>();
		readonly Dictionary<string, Dictionary<string, object>> _remap = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
		readonly List<(Item item, PXDBOperation op, object before)> _persisted = new List<(Item, PXDBOperation, object)>();
		internal bool Standalone;
		int _tempId;
		object _current;
		bool _inSelected;
		internal Func<object> CurrentProvider;

		public PXGraph Graph { get; }
		public bool AllowInsert { get; set; } = true;
		public bool AllowUpdate { get; set; } = true;
		public bool AllowDelete { get; set; } = true;
		public string DisplayName => Meta.Type.GetCustomAttribute<PXCacheNameAttribute>()?.Name ?? Meta.Type.Name;

		protected PXCache(PXGraph graph, Type itemType)
		{
			Graph = graph;
			Meta = DacInfo.Get(itemType);
			foreach (var f in Meta.Fields)
			{
				var list = f.Attributes.Select(a => a.Clone(PXAttributeLevel.Cache)).ToList();
				graph?.ApplyCacheAttached(itemType, f.Name, list);
				_attrs[f.Name] = list;
				foreach (var a in list) { a.Attach(this, f.Name); Subscribe(a, f.Name); }
			}
			foreach (var l in _attrs.Values.ToList()) foreach (var a in l) a.CacheAttached(this);
			graph?.BindHandlers(this);
		}

		public abstract Type GetItemType();

		#region Events plumbing
		void Subscribe(PXEventSubscriberAttribute a, string field)
		{
			if (a is IPXFieldDefaultingSubscriber fd) AddFieldHandler(EvKind.FieldDefaulting, field, (c, e) => fd.FieldDefaulting(c, (PXFieldDefaultingEventArgs)e), true);
			if (a is IPXFieldUpdatingSubscriber fu) AddFieldHandler(EvKind.FieldUpdating, field, (c, e) => fu.FieldUpdating(c, (PXFieldUpdatingEventArgs)e), true);
			if (a is IPXFieldVerifyingSubscriber fv) AddFieldHandler(EvKind.FieldVerifying, field, (c, e) => fv.FieldVerifying(c, (PXFieldVerifyingEventArgs)e), true);
			if (a is IPXFieldUpdatedSubscriber fud) AddFieldHandler(EvKind.FieldUpdated, field, (c, e) => fud.FieldUpdated(c, (PXFieldUpdatedEventArgs)e), true);
			if (a is IPXFieldSelectingSubscriber fs) AddFieldHandler(EvKind.FieldSelecting, field, (c, e) => fs.FieldSelecting(c, (PXFieldSelectingEventArgs)e), true);
			if (a is IPXRowSelectingSubscriber rs) AddHandler(EvKind.RowSelecting, null, (c, e) => rs.RowSelecting(c, (PXRowSelectingEventArgs)e), true);
			if (a is IPXRowSelectedSubscriber rsd) AddHandler(EvKind.RowSelected, null, (c, e) => rsd.RowSelected(c, (PXRowSelectedEventArgs)e), true);
			if (a is IPXRowInsertingSubscriber ri) AddHandler(EvKind.RowInserting, null, (c, e) => ri.RowInserting(c, (PXRowInsertingEventArgs)e), true);
			if (a is IPXRowInsertedSubscriber rid) AddHandler(EvKind.RowInserted, null, (c, e) => rid.RowInserted(c, (PXRowInsertedEventArgs)e), true);
			if (a is IPXRowUpdatingSubscriber ru) AddHandler(EvKind.RowUpdating, null, (c, e) => ru.RowUpdating(c, (PXRowUpdatingEventArgs)e), true);
			if (a is IPXRowUpdatedSubscriber rud) AddHandler(EvKind.RowUpdated, null, (c, e) => rud.RowUpdated(c, (PXRowUpdatedEventArgs)e), true);
			if (a is IPXRowDeletingSubscriber rd) AddHandler(EvKind.RowDeleting, null, (c, e) => rd.RowDeleting(c, (PXRowDeletingEventArgs)e), true);
			if (a is IPXRowDeletedSubscriber rdd) AddHandler(EvKind.RowDeleted, null, (c, e) => rdd.RowDeleted(c, (PXRowDeletedEventArgs)e), true);
			if (a is IPXRowPersistingSubscriber rp) AddHandler(EvKind.RowPersisting, null, (c, e) => rp.RowPersisting(c, (PXRowPersistingEventArgs)e), true);
			if (a is IPXRowPersistedSubscriber rpd) AddHandler(EvKind.RowPersisted, null, (c, e) => rpd.RowPersisted(c, (PXRowPersistedEventArgs)e), true);
		}
		internal void AddFieldHandler(EvKind kind, string field, Action<PXCache, PXEventArgs> fn, bool fromAttribute) => AddHandler(kind, field, fn, fromAttribute);
		internal void AddHandler(EvKind kind, string field, Action<PXCache, PXEventArgs> fn, bool fromAttribute, bool first = false)
		{
			var key = (kind, field?.ToLowerInvariant() ?? "");
			if (!_handlers.TryGetValue(key, out var l)) _handlers[key] = l = new List<Handler>();
			var h = new Handler { Fn = fn, FromAttribute = fromAttribute };
			if (first) l.Insert(0, h); else l.Add(h);
		}
		static bool Cancelled(PXEventArgs e) => e.GetType().GetProperty("Cancel")?.GetValue(e) is bool b && b;
		internal void Raise(EvKind kind, string field, PXEventArgs e)
		{
			if (!_handlers.TryGetValue((kind, field?.ToLowerInvariant() ?? ""), out var l)) return;
			bool ing = kind.ToString().EndsWith("ing");
			// -ing events: graph handlers before attributes; -ed events: attributes first.
			var ordered = ing ? l.Where(h => !h.FromAttribute).Concat(l.Where(h => h.FromAttribute)) : l.Where(h => h.FromAttribute).Concat(l.Where(h => !h.FromAttribute));
			foreach (var h in ordered.ToList())
			{
				h.Fn(this, e);
				if (ing && Cancelled(e)) break;
			}
		}
		public void RaiseRowSelected(object row)
		{
			if (_inSelected) return;
			_inSelected = true;
			try { Raise(EvKind.RowSelected, null, new PXRowSelectedEventArgs(row)); }
			finally { _inSelected = false; }
		}
		internal void RaiseRowSelecting(object row, bool readOnly) => Raise(EvKind.RowSelecting, null, new PXRowSelectingEventArgs(row));
		public bool RaiseFieldDefaulting(string field, object row, out object newValue)
		{
			var e = new PXFieldDefaultingEventArgs(row, null);
			Raise(EvKind.FieldDefaulting, field, e);
			newValue = e.NewValue;
			return !e.Cancel;
		}
		public bool RaiseExceptionHandling(string field, object row, object newValue, Exception exception)
		{
			var e = new PXExceptionHandlingEventArgs(row, newValue, exception);
			Raise(EvKind.ExceptionHandling, field, e);
			if (row != null && field != null)
			{
				var s = RowState(row, field);
				s.Error = exception?.Message;
				if (string.IsNullOrEmpty(s.Error)) s.Error = null;
			}
			return !e.Cancel;
		}
		public bool RaiseExceptionHandling<TField>(object row, object newValue, Exception exception) where TField : IBqlField => RaiseExceptionHandling(typeof(TField).Name, row, newValue, exception);
		#endregion

		#region Attributes and UI state
		internal IEnumerable<PXEventSubscriberAttribute> GetAllAttributes() => _attrs.Values.SelectMany(l => l);
		public List<PXEventSubscriberAttribute> GetAttributes(string field) => field != null && _attrs.TryGetValue(field, out var l) ? l : new List<PXEventSubscriberAttribute>();
		internal RowUI RowState(object row, string field)
		{
			var d = _rowStates.GetValue(row, _ => new Dictionary<string, RowUI>(StringComparer.OrdinalIgnoreCase));
			if (!d.TryGetValue(field, out var s)) d[field] = s = new RowUI();
			return s;
		}
		/// <summary>The field's UI state for a row (after RowSelected), as the host's screen shows it.</summary>
		public PXFieldState GetStateExt(object row, string field)
		{
			// This stub builds the state only from the PXUIField attribute and the row's own
			// enabled and error state, read after RowSelected, and never raises FieldSelecting,
			// although FieldSelecting handlers are registered. The host's GetStateExt raises
			// FieldSelecting to build the field state, so handlers and attributes that shape the
			// state there have no effect here.
			if (row != null) RaiseRowSelected(row);
			var ui = GetAttributes(field).OfType<PXUIFieldAttribute>().FirstOrDefault();
			var st = new PXFieldState { Name = field, DisplayName = ui?.DisplayName ?? field, Enabled = ui?.Enabled ?? true, Value = row == null ? null : GetValue(row, field) };
			if (row != null && _rowStates.TryGetValue(row, out var d) && d.TryGetValue(field, out var s))
			{ st.Enabled = s.Enabled ?? st.Enabled; st.Error = s.Error; }
			return st;
		}
		public PXFieldState GetStateExt<TField>(object row) where TField : IBqlField => GetStateExt(row, typeof(TField).Name);
		internal PXPersistingCheck? GetPersistingCheck(object row, string field) => row != null && _checks.TryGetValue(row, out var d) && d.TryGetValue(field, out var c) ? c : (PXPersistingCheck?)null;
		internal void SetPersistingCheck(object row, string field, PXPersistingCheck check) => _checks.GetValue(row, _ => new Dictionary<string, PXPersistingCheck>(StringComparer.OrdinalIgnoreCase))[field] = check;
		internal int NextTempIdentity() => --_tempId;
		internal bool TryRemap(string field, object old, out object value)
		{
			value = null;
			return _remap.TryGetValue(field, out var m) && m.TryGetValue(DacInfo.Norm(old), out value);
		}
		#endregion

		#region Values
		FieldMeta F(string field) => Meta.Field(field);
		public object GetValue(object row, string field)
		{
			if (row == null) return null;
			var f = F(field) ?? DacInfo.Get(row.GetType()).Field(field);
			if (f != null) return f.Get(row);
			return row.GetType().GetProperty(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(row);
		}
		public void SetValue(object row, string field, object value) { if (row != null) (F(field) ?? DacInfo.Get(row.GetType()).Field(field))?.Set(row, value); }
		public void SetValue<TField>(object row, object value) where TField : IBqlField => SetValue(row, typeof(TField).Name, value);

		/// <summary>Sets a value as a user types it: FieldUpdating, FieldVerifying (a PXSetPropertyException keeps the old value and is rethrown), FieldUpdated.</summary>
		public void SetValueExt(object row, string field, object value)
		{
			var f = F(field);
			if (row == null || f == null) return;
			var old = f.Get(row);
			var eu = new PXFieldUpdatingEventArgs(row, value);
			Raise(EvKind.FieldUpdating, field, eu);
			var nv = eu.NewValue;
			try
			{
				var ev = new PXFieldVerifyingEventArgs(row, nv, true);
				Raise(EvKind.FieldVerifying, field, ev);
				nv = ev.NewValue;
			}
			catch (PXSetPropertyException ex)
			{
				RaiseExceptionHandling(field, row, nv, ex);
				throw;
			}
			RaiseExceptionHandling(field, row, nv, null);
			f.Set(row, nv);
			var it = Find(row);
			if (it != null && ReferenceEquals(it.Row, row)) it.Raised.Add(field);
			Raise(EvKind.FieldUpdated, field, new PXFieldUpdatedEventArgs(row, old));
		}
		public void SetValueExt<TField>(object row, object value) where TField : IBqlField => SetValueExt(row, typeof(TField).Name, value);
		public void SetDefaultExt(object row, string field)
		{
			var f = F(field);
			if (row == null || f == null) return;
			var old = f.Get(row);
			RaiseFieldDefaulting(field, row, out var nv);
			var eu = new PXFieldUpdatingEventArgs(row, nv);
			Raise(EvKind.FieldUpdating, field, eu);
			var ev = new PXFieldVerifyingEventArgs(row, eu.NewValue, false);
			Raise(EvKind.FieldVerifying, field, ev);
			f.Set(row, ev.NewValue);
			Raise(EvKind.FieldUpdated, field, new PXFieldUpdatedEventArgs(row, old));
		}

		public object CreateCopy(object row)
		{
			if (row == null) return null;
			var copy = Activator.CreateInstance(row.GetType());
			CopyValues(row, copy);
			return copy;
		}
		internal static void CopyValues(object from, object to)
		{
			var common = from.GetType().IsInstanceOfType(to) ? from.GetType() : to.GetType().IsInstanceOfType(from) ? to.GetType() : null;
			if (common == null) { foreach (var f in DacInfo.Get(to.GetType()).Fields) f.Set(to, DacInfo.Get(from.GetType()).Field(f.Name)?.Get(from)); return; }
			foreach (var p in common.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null) p.SetValue(to, p.GetValue(from));
			foreach (var ext in DacInfo.Get(common).Extensions) PXCacheExtension.CopyExt(from, to, ext);
			if (PXDatabase.Origin.TryGetValue(from, out var rec)) PXDatabase.Origin.AddOrUpdate(to, rec);
		}
		public TExt GetExtension<TExt>(object row) where TExt : PXCacheExtension => row == null ? null : (TExt)PXCacheExtension.Get(row, typeof(TExt));
		#endregion

		#region Items
		Item Find(object row)
		{
			if (row == null) return null;
			var it = _items.FirstOrDefault(i => ReferenceEquals(i.Row, row));
			if (it != null) return it;
			if (Meta.Keys.Count > 0 && Meta.Keys.All(k => k.Get(row) != null)) return _items.FirstOrDefault(i => Meta.SameKey(i.Row, row));
			if (Meta.Keys.Count == 0 && PXDatabase.Origin.TryGetValue(row, out var rec))
				return _items.FirstOrDefault(i => PXDatabase.Origin.TryGetValue(i.Row, out var r2) && r2 == rec);
			return null;
		}
		public object Locate(object row) { var it = Find(row); return it == null || it.Status == PXEntryStatus.Deleted || it.Status == PXEntryStatus.InsertedDeleted ? null : it.Row; }
		internal object LocateAny(object row, out PXEntryStatus status) { var it = Find(row); status = it?.Status ?? PXEntryStatus.Notchanged; return it?.Row; }
		/// <summary>Puts a row read from the database into the cache (unless held already); returns the cached instance.</summary>
		internal object Hold(object row, out bool deleted)
		{
			deleted = false;
			var it = Find(row);
			if (it != null) { deleted = it.Status == PXEntryStatus.Deleted || it.Status == PXEntryStatus.InsertedDeleted; return it.Row; }
			_items.Add(new Item { Row = row, Status = PXEntryStatus.Notchanged, Snapshot = CreateCopy(row) });
			return row;
		}
		internal IEnumerable<object> InsertedRows => _items.Where(i => i.Status == PXEntryStatus.Inserted).Select(i => i.Row);

		public object Current
		{
			get => _current ?? CurrentProvider?.Invoke();
			set => _current = value;
		}
		internal object RawCurrent => _current;
		public IEnumerable Inserted => _items.Where(i => i.Status == PXEntryStatus.Inserted).Select(i => i.Row).ToList();
		public IEnumerable Updated => _items.Where(i => i.Status == PXEntryStatus.Updated).Select(i => i.Row).ToList();
		public IEnumerable Cached => _items.Where(i => i.Status != PXEntryStatus.InsertedDeleted).Select(i => i.Row).ToList();
		public PXEntryStatus GetStatus(object row) => Find(row)?.Status ?? PXEntryStatus.Notchanged;
		public void SetStatus(object row, PXEntryStatus status)
		{
			var it = Find(row);
			if (it == null) _items.Add(it = new Item { Row = row, Snapshot = CreateCopy(row) });
			it.Status = status;
		}
		public void Clear() { _items.Clear(); _current = null; _persisted.Clear(); }
		/// <summary>Forgets the rows read unchanged, so the next select reads them afresh.</summary>
		public void ClearQueryCache() => _items.RemoveAll(i => i.Status == PXEntryStatus.Notchanged);
		#endregion

		#region Insert / Update / Delete
		public List<string> Keys => Meta.Keys.Select(f => f.Name).ToList();
		public virtual object CreateInstance() => Activator.CreateInstance(Meta.Type);
		public object Insert() => Insert(CreateInstance());
		public virtual object Insert(object row)
		{
			if (row == null) return null;
			foreach (var f in Meta.Fields)
			{
				if (f.Get(row) != null || !f.Prop.CanWrite) continue;
				if (!RaiseFieldDefaulting(f.Name, row, out var nv) && nv == null) continue;
				if (nv == null) continue;
				var eu = new PXFieldUpdatingEventArgs(row, nv);
				Raise(EvKind.FieldUpdating, f.Name, eu);
				try
				{
					var ev = new PXFieldVerifyingEventArgs(row, eu.NewValue, false);
					Raise(EvKind.FieldVerifying, f.Name, ev);
					f.Set(row, ev.NewValue);
				}
				catch (PXSetPropertyException ex) { RaiseExceptionHandling(f.Name, row, eu.NewValue, ex); }
			}
			var ei = new PXRowInsertingEventArgs(row);
			Raise(EvKind.RowInserting, null, ei);
			if (ei.Cancel) return null;
			var existing = Meta.Keys.Count > 0 && Meta.Keys.All(k => k.Get(row) != null) ? _items.FirstOrDefault(i => Meta.SameKey(i.Row, row)) : null;
			Item item;
			if (existing != null)
			{
				if (existing.Status != PXEntryStatus.Deleted && existing.Status != PXEntryStatus.InsertedDeleted) return null;
				existing.Row = row;
				existing.Status = existing.Status == PXEntryStatus.Deleted ? PXEntryStatus.Updated : PXEntryStatus.Inserted;
				item = existing;
			}
			else _items.Add(item = new Item { Row = row, Status = PXEntryStatus.Inserted });
			Current = row;
			Raise(EvKind.RowInserted, null, new PXRowInsertedEventArgs(row));
			item.Snapshot = CreateCopy(row);
			item.Raised.Clear();
			return row;
		}
		public virtual object Update(object row)
		{
			if (row == null) return null;
			var item = Find(row);
			if (item == null)
			{
				var db = BqlInterpreter.ReadByKey(Graph, Meta.Type, row);
				if (db == null) return Insert(row);
				_items.Add(item = new Item { Row = db, Status = PXEntryStatus.Notchanged, Snapshot = CreateCopy(db) });
			}
			if (item.Status == PXEntryStatus.Deleted || item.Status == PXEntryStatus.InsertedDeleted) return null;
			var old = item.Snapshot ?? CreateCopy(item.Row);
			if (!ReferenceEquals(row, item.Row)) CopyValues(row, item.Row);
			var target = item.Row;
			foreach (var f in Meta.Fields)
			{
				var ov = f.Get(old); var nv = f.Get(target);
				if (Equals(ov, nv) || item.Raised.Contains(f.Name)) continue;
				try
				{
					var ev = new PXFieldVerifyingEventArgs(target, nv, false);
					Raise(EvKind.FieldVerifying, f.Name, ev);
					if (!Equals(ev.NewValue, nv)) f.Set(target, ev.NewValue);
				}
				catch (PXSetPropertyException ex) { f.Set(target, ov); RaiseExceptionHandling(f.Name, target, nv, ex); continue; }
				Raise(EvKind.FieldUpdated, f.Name, new PXFieldUpdatedEventArgs(target, ov));
			}
			var eu = new PXRowUpdatingEventArgs(old);
			Raise(EvKind.RowUpdating, null, eu);
			if (eu.Cancel) { CopyValues(old, target); item.Raised.Clear(); return null; }
			if (item.Status == PXEntryStatus.Notchanged || item.Status == PXEntryStatus.Held) item.Status = PXEntryStatus.Updated;
			Current = target;
			Raise(EvKind.RowUpdated, null, new PXRowUpdatedEventArgs(target));
			item.Snapshot = CreateCopy(target);
			item.Raised.Clear();
			return target;
		}
		public virtual object Delete(object row)
		{
			if (row == null) return null;
			var item = Find(row);
			if (item == null)
			{
				var db = BqlInterpreter.ReadByKey(Graph, Meta.Type, row);
				if (db == null) return null;
				_items.Add(item = new Item { Row = db, Status = PXEntryStatus.Notchanged, Snapshot = CreateCopy(db) });
			}
			if (item.Status == PXEntryStatus.Deleted || item.Status == PXEntryStatus.InsertedDeleted) return null;
			var ed = new PXRowDeletingEventArgs(item.Row);
			Raise(EvKind.RowDeleting, null, ed);
			if (ed.Cancel) return null;
			item.Status = item.Status == PXEntryStatus.Inserted ? PXEntryStatus.InsertedDeleted : PXEntryStatus.Deleted;
			if (ReferenceEquals(_current, item.Row)) _current = null;
			Raise(EvKind.RowDeleted, null, new PXRowDeletedEventArgs(item.Row));
			Graph?.CascadeDelete(this, item.Row);
			return item.Row;
		}
		#endregion

		#region Persist
		/// <summary>Writes the rows of one operation; RowPersisting may cancel a row, RowPersisted follows.</summary>
		public virtual int Persist(PXDBOperation operation)
		{
			var status = operation == PXDBOperation.Insert ? PXEntryStatus.Inserted : operation == PXDBOperation.Update ? PXEntryStatus.Updated : operation == PXDBOperation.Delete ? PXEntryStatus.Deleted : (PXEntryStatus)(-1);
			int n = 0;
			foreach (var item in _items.Where(i => i.Status == status).ToList()) { PersistItem(item, operation); n++; }
			if (Graph == null || !Graph.InPersist || Standalone) Persisted(false);
			return n;
		}
		public void Persist(object row, PXDBOperation operation)
		{
			var item = Find(row) ?? new Item { Row = row };
			PersistItem(item, operation);
			if (Graph == null || !Graph.InPersist || Standalone) Persisted(false);
		}
		public void PersistUpdated(object row) => Persist(row, PXDBOperation.Update);

		/// <summary>A row whose save throws gets its values back (a drawn number is undone with the transaction).</summary>
		void PersistItem(Item item, PXDBOperation op)
		{
			var copy = CreateCopy(item.Row);
			try { PersistItem(item, op, copy); }
			catch { CopyValues(copy, item.Row); throw; }
		}
		void PersistItem(Item item, PXDBOperation op, object copy)
		{
			var row = item.Row;
			var before = Meta.Fields.Where(f => f.IsDB).ToDictionary(f => f.Name, f => f.Get(row), StringComparer.OrdinalIgnoreCase);
			var ep = new PXRowPersistingEventArgs(op, row);
			Raise(EvKind.RowPersisting, null, ep);
			if (!ep.Cancel)
			{
				// Here rows are written to the in-process tables that PXDatabase keeps, and
				// identity values come from PXDatabase.NextIdentity. The host writes through its
				// database instead, and the database assigns identity values.
				var table = PXDatabase.GetTable(Meta.Type);
				var cols = Meta.Fields.Where(f => f.IsDB && f.BqlField == null).ToList();
				Record rec = FindRecord(table, row);
				if (op == PXDBOperation.Delete) { if (rec != null) PXDatabase.DeleteRecord(table, rec); }
				else
				{
					foreach (var f in cols)
						if (f.Attributes.Any(a => a is PXDBIdentityAttribute) && (f.Get(row) == null || Convert.ToInt64(f.Get(row)) <= 0))
							f.Set(row, PXDatabase.NextIdentity(table, f.Name));
					var values = cols.ToDictionary(f => f.Name, f => f.Get(row), StringComparer.OrdinalIgnoreCase);
					if (op == PXDBOperation.Insert)
					{
						var dupe = table.Rows.FirstOrDefault(r => Meta.Sees(r) && Meta.RecordMatches(r, row));
						if (dupe != null) throw new PXException($"Another process has added the '{DisplayName}' record. Your changes will be lost.");
						rec = new Record { Tag = Meta.ProjectionCommand != null ? Meta.Type : Meta.Effective };
						foreach (var kv in values) rec.Values[kv.Key] = kv.Value;
						PXDatabase.InsertRecord(table, rec);
					}
					else if (rec != null) PXDatabase.UpdateRecord(rec, values);
					else
					{
						rec = new Record { Tag = Meta.ProjectionCommand != null ? Meta.Type : Meta.Effective };
						foreach (var kv in values) rec.Values[kv.Key] = kv.Value;
						PXDatabase.InsertRecord(table, rec);
					}
					PXDatabase.Origin.AddOrUpdate(row, rec);
				}
				// Remember renumbered values (identity, auto-numbers) for children's PXDBDefault.
				foreach (var kv in before)
				{
					var now = Meta.Field(kv.Key).Get(row);
					if (kv.Value != null && !Equals(kv.Value, now))
					{
						if (!_remap.TryGetValue(kv.Key, out var m)) _remap[kv.Key] = m = new Dictionary<string, object>();
						m[DacInfo.Norm(kv.Value)] = now;
					}
				}
			}
			Raise(EvKind.RowPersisted, null, new PXRowPersistedEventArgs(row, op, PXTranStatus.Open, null));
			_persisted.Add((item, op, copy));
		}
		Record FindRecord(Table table, object row)
		{
			if (PXDatabase.Origin.TryGetValue(row, out var rec) && table.Rows.Contains(rec)) return rec;
			if (Meta.Keys.Count == 0) return null;
			return table.Rows.FirstOrDefault(r => Meta.Sees(r) && Meta.RecordMatches(r, row));
		}
		/// <summary>Ends a persist: RowPersisted with the transaction status; committed rows become unchanged.</summary>
		public virtual void Persisted(bool isAborted)
		{
			var list = _persisted.ToList();
			_persisted.Clear();
			foreach (var (item, op, before) in list)
			{
				Raise(EvKind.RowPersisted, null, new PXRowPersistedEventArgs(item.Row, op, isAborted ? PXTranStatus.Aborted : PXTranStatus.Completed, null));
				if (isAborted) { CopyValues(before, item.Row); continue; } // numbering undone with the transaction
				if (op == PXDBOperation.Delete) _items.Remove(item);
				else if (_items.Contains(item)) { item.Status = PXEntryStatus.Notchanged; item.Snapshot = CreateCopy(item.Row); }
			}
			if (!isAborted) _items.RemoveAll(i => i.Status == PXEntryStatus.InsertedDeleted);
		}
		internal void ResetRemap() => _remap.Clear();
		internal bool HasWork => _items.Any(i => i.Status == PXEntryStatus.Inserted || i.Status == PXEntryStatus.Updated || i.Status == PXEntryStatus.Deleted);
		#endregion
	}

	public class PXCache<TNode> : PXCache where TNode : class, IBqlTable, new()
	{
		public PXCache(PXGraph graph) : base(graph, typeof(TNode)) { Standalone = true; }
		internal PXCache(PXGraph graph, Type type) : base(graph, type) { }
		public override Type GetItemType() => Meta.Type;
		public static TNode CreateCopy(TNode item) { if (item == null) return null; var c = (TNode)Activator.CreateInstance(item.GetType()); CopyValues(item, c); return c; }
		public static TExtension GetExtension<TExtension>(TNode row) where TExtension : PXCacheExtension<TNode> => (TExtension)PXCacheExtension.Get(row, typeof(TExtension));
	}

	/// <summary>Cache extension: extra fields of a DAC, kept with each row instance.</summary>
	public abstract class PXCacheExtension
	{
		static readonly ConditionalWeakTable<object, Dictionary<Type, PXCacheExtension>> _ext = new ConditionalWeakTable<object, Dictionary<Type, PXCacheExtension>>();
		static readonly Dictionary<Type, List<Type>> _byDac = new Dictionary<Type, List<Type>>();
		internal object _base;
		internal static void Forget() { lock (_byDac) _byDac.Clear(); }
		internal static PXCacheExtension Get(object row, Type extType)
		{
			var d = _ext.GetOrCreateValue(row);
			lock (d)
			{
				if (!d.TryGetValue(extType, out var e))
				{
					e = (PXCacheExtension)Activator.CreateInstance(extType);
					e._base = row;
					d[extType] = e;
				}
				return e;
			}
		}
		internal static void CopyExt(object from, object to, Type ext)
		{
			var a = Get(from, ext); var b = Get(to, ext);
			foreach (var p in ext.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) p.SetValue(b, p.GetValue(a));
		}
		internal static Type BaseDac(Type ext)
		{
			for (var t = ext; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PXCacheExtension<>)) return t.GetGenericArguments()[0];
			return null;
		}
		/// <summary>Active extensions (IsActive() true or absent) of a DAC or of its base DACs.</summary>
		internal static List<Type> ExtensionsOf(Type dac)
		{
			lock (_byDac)
			{
				if (_byDac.TryGetValue(dac, out var l)) return l;
				l = TypeScan.All().Where(t => !t.IsAbstract && typeof(PXCacheExtension).IsAssignableFrom(t) && BaseDac(t) is Type b && b.IsAssignableFrom(dac) && IsActive(t)).ToList();
				_byDac[dac] = l;
				return l;
			}
		}
		internal static bool IsActive(Type t)
		{
			var m = t.GetMethod("IsActive", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
			return m == null || (bool)m.Invoke(null, null);
		}
	}
	public abstract class PXCacheExtension<Table> : PXCacheExtension where Table : class, IBqlTable
	{
		protected Table Base => (Table)_base;
	}

	public static class PXCacheExtensionMethods
	{
		public static TExt GetExtension<TExt>(this IBqlTable row) where TExt : PXCacheExtension => row == null ? null : (TExt)PXCacheExtension.Get(row, typeof(TExt));
	}

	/// <summary>Types of the loaded assemblies (for cache/graph extensions and dependency injection).</summary>
	internal static class TypeScan
	{
		static List<Type> _all;
		static TypeScan()
		{
			// A newly loaded assembly may bring cache or graph extensions: forget what was scanned.
			AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { if (!Skip(e.LoadedAssembly)) { _all = null; PXCacheExtension.Forget(); DacInfo.Forget(); } };
		}
		public static IEnumerable<Type> All()
		{
			var all = _all;
			if (all != null) return all;
			all = new List<Type>();
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (Skip(a)) continue;
				try { all.AddRange(a.GetTypes()); } catch (ReflectionTypeLoadException e) { all.AddRange(e.Types.Where(t => t != null)); }
			}
			return _all = all;
		}
		static bool Skip(Assembly a)
		{
			if (a.IsDynamic) return true;
			var n = a.GetName().Name;
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit") || n.StartsWith("testhost");
		}
	}
}
