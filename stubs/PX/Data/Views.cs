// Stand-in for the ERP host: views (PXView, PXSelectBase), results, actions and the standard buttons. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public class PXFilterRow { public object Value; }

	/// <summary>A query bound to a graph; goes through the view delegate when one is bound.</summary>
	public class PXView
	{
		[ThreadStatic] static int _startRow, _maximumRows;
		[ThreadStatic] static object[] _currents, _parameters, _searches;
		[ThreadStatic] static string[] _sortColumns;
		[ThreadStatic] static bool[] _descendings;
		[ThreadStatic] static PXFilterRow[] _filters;
		public static int StartRow { get => _startRow; set => _startRow = value; }
		public static int MaximumRows { get => _maximumRows; set => _maximumRows = value; }
		public static object[] Currents { get => _currents ?? new object[0]; set => _currents = value; }
		public static object[] Parameters { get => _parameters ?? new object[0]; set => _parameters = value; }
		public static object[] Searches { get => _searches ?? new object[0]; set => _searches = value; }
		public static string[] SortColumns { get => _sortColumns ?? new string[0]; set => _sortColumns = value; }
		public static bool[] Descendings { get => _descendings ?? new bool[0]; set => _descendings = value; }
		public static PXFilterRow[] Filters { get => _filters ?? new PXFilterRow[0]; set => _filters = value; }

		object _delTarget; MethodInfo _delMethod; bool _inDelegate;
		public PXGraph Graph { get; }
		public bool IsReadOnly { get; }
		public BqlCommand BqlSelect { get; private set; }
		public string Name { get; set; }
		public PXView(PXGraph graph, bool isReadOnly, BqlCommand select) { Graph = graph; IsReadOnly = isReadOnly; BqlSelect = select; }
		internal void SetDelegate(object target, MethodInfo m) { _delTarget = target; _delMethod = m; }

		public Type GetItemType() => BqlInterpreter.Compile(BqlSelect).Main;
		public PXCache Cache => Graph.Caches[GetItemType()];
		public void RequestRefresh() { }

		/// <summary>Runs the command itself (no delegate): DAC rows for one table, PXResult for joins.</summary>
		internal List<object> SelectDirect(object[] pars)
		{
			var q = BqlInterpreter.Compile(BqlSelect);
			// A filter's row exists once it is asked for: selecting the filter shows it.
			if (Graph.VirtualCaches.Contains(q.Main)) _ = Graph.Caches[q.Main].Current;
			var tuples = BqlInterpreter.Select(Graph, BqlSelect, pars, null, !IsReadOnly);
			var types = q.Tables;
			var list = tuples.Select(t => types.Count == 1 ? t[0] : (object)PXResult.Create(types, t)).ToList();
			return list;
		}

		public List<object> SelectMulti(params object[] parameters)
		{
			parameters ??= new object[0];
			List<object> list;
			if (_delMethod == null || _inDelegate) list = SelectDirect(parameters);
			else list = RunDelegate(parameters);
			var cache = Cache;
			if (cache.RawCurrent == null && list.Count > 0) cache.Current = list[0] is PXResult r ? r[0] : list[0];
			return list;
		}
		public object SelectSingle(params object[] parameters) => SelectMulti(parameters).FirstOrDefault();
		/// <summary>
		/// This stub ignores currents, searches, sort columns, descending flags, filters, the start
		/// row and the maximum row count, and it sets totalRows to the number of rows returned; the
		/// host's Select uses these to sort, filter and page the result and reports the full count.
		/// </summary>
		public List<object> Select(object[] currents, object[] parameters, object[] searches, string[] sortcolumns, bool[] descendings, PXFilterRow[] filters, ref int startRow, int maximumRows, ref int totalRows)
		{
			var list = _inDelegate || _delMethod == null ? SelectDirect(parameters ?? new object[0]) : RunDelegate(parameters ?? new object[0]);
			totalRows = list.Count;
			return list;
		}

		List<object> RunDelegate(object[] pars)
		{
			var saved = (_startRow, _maximumRows, _currents, _parameters, _searches, _sortColumns, _descendings, _filters);
			_startRow = 0; _maximumRows = 0; _currents = new object[0]; _parameters = pars; _searches = new object[0];
			_sortColumns = new string[0]; _descendings = new bool[0]; _filters = new PXFilterRow[0];
			_inDelegate = true;
			try
			{
				var ps = _delMethod.GetParameters();
				var args = ps.Select((p, i) => i < pars.Length ? FieldMeta.Convert(pars[i], p.ParameterType) : null).ToArray();
				var result = (IEnumerable)PXGraph.Invoke(_delMethod, _delTarget, args);
				var list = new List<object>();
				if (result == null) return list;
				var cache = Cache;
				var main = GetItemType();
				foreach (var o in result)
				{
					if (o == null) continue;
					if (o is PXResult || !main.IsInstanceOfType(o) || cache.Meta.Keys.Count == 0) { list.Add(o); continue; }
					// A row the cache holds as changed wins; otherwise the cached copy takes the fresh values.
					var held = cache.LocateAny(o, out var status);
					if (held == null) { list.Add(cache.Hold(o, out _)); continue; }
					if (status == PXEntryStatus.Deleted || status == PXEntryStatus.InsertedDeleted) continue;
					if (status == PXEntryStatus.Notchanged && !ReferenceEquals(held, o) && held.GetType() == o.GetType()) PXCache.CopyValues(o, held);
					list.Add(held.GetType() == o.GetType() || main.IsInstanceOfType(held) ? held : o);
				}
				return list;
			}
			finally
			{
				_inDelegate = false;
				(_startRow, _maximumRows, _currents, _parameters, _searches, _sortColumns, _descendings, _filters) = saved;
			}
		}

		#region Dialogs
		public WebDialogResult Ask(string message, MessageButtons buttons) => PXHost.Answer(null, message, buttons);
		public WebDialogResult AskExt() => PXHost.Answer(Name, null, MessageButtons.OKCancel);
		#endregion
	}

	public abstract class PXSelectBase
	{
		public PXView View { get; set; }
		public PXCache Cache => View.Cache;
		public bool AllowInsert { get => Cache.AllowInsert; set => Cache.AllowInsert = value; }
		public bool AllowUpdate { get => Cache.AllowUpdate; set => Cache.AllowUpdate = value; }
		public bool AllowDelete { get => Cache.AllowDelete; set => Cache.AllowDelete = value; }
		public WebDialogResult Ask(string message, MessageButtons buttons) => View.Ask(message, buttons);
		public WebDialogResult AskExt() => View.AskExt();
		/// <summary>
		/// refreshRequired is ignored in this stub, so it acts just like AskExt(); the host uses
		/// the flag to decide whether the dialog's data is reloaded before it is shown.
		/// </summary>
		public WebDialogResult AskExt(bool refreshRequired) => View.AskExt();
	}

	public abstract class PXSelectBase<Table> : PXSelectBase where Table : class, IBqlTable, new()
	{
		protected PXSelectBase() { }
		protected PXSelectBase(PXGraph graph, BqlCommand command, bool readOnly) { View = new PXView(graph, readOnly, command); }
		public Table Current { get => (Table)Cache.Current; set => Cache.Current = value; }
		public PXResultset<Table> Select(params object[] parameters) => PXResultset<Table>.From(View.SelectMulti(parameters));
		public Table SelectSingle(params object[] parameters) => Select(parameters);
		public Table Insert() => (Table)Cache.Insert();
		public Table Insert(Table row) => (Table)Cache.Insert(row);
		public Table Update(Table row) => (Table)Cache.Update(row);
		public Table Delete(Table row) => (Table)Cache.Delete(row);
		public void SetValueExt<TField>(object row, object value) where TField : IBqlField => Cache.SetValueExt<TField>(row, value);

		PXResultset<Table> SearchBy(Type[] fields, object[] values, object[] args)
		{
			var q = BqlInterpreter.Compile(View.BqlSelect);
			var cmd = View.BqlSelect;
			foreach (var field in fields)
			{
				// The host matches a search field by its name on the view's rows.
				var f = BqlInterpreter.FieldDac(field).IsAssignableFrom(typeof(Table)) ? field : DacInfo.Get(typeof(Table)).Field(field.Name)?.BqlType ?? field;
				cmd = cmd.WhereAnd(typeof(Where<,>).MakeGenericType(f, typeof(Equal<>).MakeGenericType(typeof(Required<>).MakeGenericType(f))));
			}
			var pars = new object[q.ParamCount + values.Length];
			for (int i = 0; i < q.ParamCount; i++) pars[i] = i < args.Length ? args[i] : null;
			for (int i = args.Length; i < q.ParamCount; i++) pars[i] = BqlInterpreter.Missing;
			for (int i = 0; i < values.Length; i++) pars[q.ParamCount + i] = values[i];
			var view = new PXView(View.Graph, View.IsReadOnly, cmd);
			return PXResultset<Table>.From(view.SelectMulti(pars));
		}
		public PXResultset<Table> Search<F1>(object v1, params object[] args) where F1 : IBqlField => SearchBy(new[] { typeof(F1) }, new[] { v1 }, args);
	}

	/// <summary>One result row: the main DAC row and its joined rows.</summary>
	public abstract class PXResult : IEnumerable
	{
		internal object[] _items = new object[0];
		public object this[int i] => i < _items.Length ? _items[i] : null;
		public object this[Type t] => GetItem(t);
		public object GetItem(Type t) => _items.FirstOrDefault(o => o != null && o.GetType() == t) ?? _items.FirstOrDefault(o => t.IsInstanceOfType(o));
		public T GetItem<T>() where T : class => (T)GetItem(typeof(T));
		public IEnumerator GetEnumerator() => _items.GetEnumerator();
		internal static PXResult Create(List<Type> types, object[] items)
		{
			var defs = new[] { typeof(PXResult<>), typeof(PXResult<,>), typeof(PXResult<,,>), typeof(PXResult<,,,>), typeof(PXResult<,,,,>), typeof(PXResult<,,,,,>), typeof(PXResult<,,,,,,>), typeof(PXResult<,,,,,,,>) };
			var t = defs[Math.Min(types.Count, defs.Length) - 1].MakeGenericType(types.Take(defs.Length).ToArray());
			var r = (PXResult)Activator.CreateInstance(t, true);
			r._items = items.ToArray();
			return r;
		}
	}
	public class PXResult<T1> : PXResult where T1 : class, IBqlTable
	{
		protected PXResult() { }
		public PXResult(T1 i1) { _items = new object[] { i1 }; }
		public static implicit operator T1(PXResult<T1> r) => (T1)r?[0];
	}
	public class PXResult<T1, T2> : PXResult<T1> where T1 : class, IBqlTable where T2 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T2(PXResult<T1, T2> r) => (T2)r?[1];
	}
	public class PXResult<T1, T2, T3> : PXResult<T1, T2> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T3(PXResult<T1, T2, T3> r) => (T3)r?[2];
	}
	public class PXResult<T1, T2, T3, T4> : PXResult<T1, T2, T3> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable where T4 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T4(PXResult<T1, T2, T3, T4> r) => (T4)r?[3];
	}
	public class PXResult<T1, T2, T3, T4, T5> : PXResult<T1, T2, T3, T4> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable where T4 : class, IBqlTable where T5 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T5(PXResult<T1, T2, T3, T4, T5> r) => (T5)r?[4];
	}
	public class PXResult<T1, T2, T3, T4, T5, T6> : PXResult<T1, T2, T3, T4, T5> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable where T4 : class, IBqlTable where T5 : class, IBqlTable where T6 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T6(PXResult<T1, T2, T3, T4, T5, T6> r) => (T6)r?[5];
	}
	public class PXResult<T1, T2, T3, T4, T5, T6, T7> : PXResult<T1, T2, T3, T4, T5, T6> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable where T4 : class, IBqlTable where T5 : class, IBqlTable where T6 : class, IBqlTable where T7 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T7(PXResult<T1, T2, T3, T4, T5, T6, T7> r) => (T7)r?[6];
	}
	public class PXResult<T1, T2, T3, T4, T5, T6, T7, T8> : PXResult<T1, T2, T3, T4, T5, T6, T7> where T1 : class, IBqlTable where T2 : class, IBqlTable where T3 : class, IBqlTable where T4 : class, IBqlTable where T5 : class, IBqlTable where T6 : class, IBqlTable where T7 : class, IBqlTable where T8 : class, IBqlTable
	{
		protected PXResult() { }
		public static implicit operator T8(PXResult<T1, T2, T3, T4, T5, T6, T7, T8> r) => (T8)r?[7];
	}

	public class PXResultset<T0> : List<PXResult<T0>> where T0 : class, IBqlTable, new()
	{
		internal static PXResultset<T0> From(IEnumerable<object> items)
		{
			var rs = new PXResultset<T0>();
			foreach (var o in items)
			{
				if (o is PXResult<T0> r) rs.Add(r);
				else if (o is PXResult pr && pr[0] is T0 m) { var n = new PXResult<T0>(m); n._items = pr._items; rs.Add(n); }
				else if (o is T0 row) rs.Add(new PXResult<T0>(row));
			}
			return rs;
		}
		public T0 TopFirst => Count > 0 ? (T0)this[0] : null;
		public IEnumerable<T> RowCast<T>() where T : class, IBqlTable => this.Select(r => r.GetItem<T>());
		public int RowCount => Count;
		public static implicit operator T0(PXResultset<T0> r) => r == null || r.Count == 0 ? null : (T0)r[0];
		public static explicit operator PXResult<T0>(PXResultset<T0> r) => r == null || r.Count == 0 ? null : r[0];
	}

	public static class PXResultsetExtensions
	{
		public static IEnumerable<T> RowCast<T>(this IEnumerable source) where T : class
		{
			foreach (var o in source) yield return o is PXResult r ? r.GetItem<T>() : o as T;
		}
	}

	/// <summary>Arguments of an action handler; Get() returns the view's current row.</summary>
	public class PXAdapter
	{
		public PXAdapter(PXView view) { View = view; }
		public PXView View { get; }
		public IEnumerable Get()
		{
			var c = View?.Cache.Current;
			return c == null ? new object[0] : new[] { c };
		}
	}

	/// <summary>A button; Press() runs its handler (a graph or extension method bound by name).</summary>
	public abstract class PXAction
	{
		object _target; MethodInfo _method;
		public PXGraph Graph { get; internal set; }
		public string Name { get; internal set; }
		public bool MenuAutoOpen { get; set; }
		protected PXAction(PXGraph graph, string name) { Graph = graph; Name = name; }
		internal virtual bool HasBuiltInHandler => false;
		internal void Bind(object target, MethodInfo method) { _target = target; _method = method; }
		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			if (_method == null) return adapter.Get();
			var r = PXGraph.Invoke(_method, _target, _method.GetParameters().Length == 1 ? new object[] { adapter } : new object[0]);
			return r as IEnumerable ?? adapter.Get();
		}
		public virtual IEnumerable Press(PXAdapter adapter)
		{
			var list = new List<object>();
			foreach (var o in Handler(adapter)) list.Add(o);
			return list;
		}
		// Pressed on a screen that has shown its current row, so RowSelected has run for that row.
		public void Press()
		{
			var view = Graph.Views[Graph.PrimaryView ?? ""];
			if (view?.Cache.Current != null) view.Cache.RaiseRowSelected(view.Cache.Current);
			Press(new PXAdapter(view));
		}
		public void PressButton() => Press();
		/// <summary>
		/// Empty in this stub, so disabling an action changes nothing and Press still runs its
		/// handler; the host's SetEnabled turns the button on or off.
		/// </summary>
		public virtual void SetEnabled(bool enabled) { }
		/// <summary>
		/// Does nothing in this stub, so no menu item is attached; the host adds the given action
		/// to this button's drop-down menu.
		/// </summary>
		public void AddMenuAction(PXAction action) { }
	}
	public class PXAction<TNode> : PXAction where TNode : class, IBqlTable, new()
	{
		public PXAction(PXGraph graph, string name) : base(graph, name) { }
		protected PXCache PrimaryCache => Graph.Caches[typeof(TNode)];
		// A standard button is disabled (and refuses) while the primary cache, after RowSelected of its current row, forbids its operation.
		protected void CheckAllowed(Func<PXCache, bool> allowed)
		{
			var c = PrimaryCache;
			if (c.Current != null) c.RaiseRowSelected(c.Current);
			if (!allowed(c)) throw new PXException($"The {Name} button is disabled.");
		}
	}

	public class PXSave<TNode> : PXAction<TNode> where TNode : class, IBqlTable, new()
	{
		public PXSave(PXGraph graph, string name) : base(graph, name) { }
		internal override bool HasBuiltInHandler => true;
		protected override IEnumerable Handler(PXAdapter adapter) { Graph.Persist(); return adapter.Get(); }
	}
	public class PXCancel<TNode> : PXAction<TNode> where TNode : class, IBqlTable, new()
	{
		public PXCancel(PXGraph graph, string name) : base(graph, name) { }
		internal override bool HasBuiltInHandler => true;
		protected override IEnumerable Handler(PXAdapter adapter) { Graph.Clear(); return adapter.Get(); }
	}
	public class PXDelete<TNode> : PXAction<TNode> where TNode : class, IBqlTable, new()
	{
		public PXDelete(PXGraph graph, string name) : base(graph, name) { }
		internal override bool HasBuiltInHandler => true;
		protected override IEnumerable Handler(PXAdapter adapter)
		{
			var c = PrimaryCache;
			if (c.Current == null) return adapter.Get();
			CheckAllowed(x => x.AllowDelete);
			c.Delete(c.Current);
			Graph.Persist();
			return adapter.Get();
		}
	}
	/// <summary>Navigation over the primary view in key order.</summary>
	public abstract class PXNavigate<TNode> : PXAction<TNode> where TNode : class, IBqlTable, new()
	{
		protected PXNavigate(PXGraph graph, string name) : base(graph, name) { }
		internal override bool HasBuiltInHandler => true;
		protected abstract int Step(int current, int count);
		protected override IEnumerable Handler(PXAdapter adapter)
		{
			var view = adapter.View ?? Graph.Views[Graph.PrimaryView ?? ""];
			if (view == null) return adapter.Get();
			var c = view.Cache;
			var rows = view.SelectMulti().Select(o => o is PXResult r ? r[0] : o).Where(r => c.GetStatus(r) != PXEntryStatus.Inserted).ToList();
			if (rows.Count == 0) return adapter.Get();
			int cur = c.Current == null ? -1 : rows.FindIndex(r => ReferenceEquals(r, c.Current) || c.Meta.SameKey(r, c.Current));
			int next = Step(cur, rows.Count);
			c.Current = rows[Math.Max(0, Math.Min(rows.Count - 1, next))];
			return adapter.Get();
		}
	}
	public class PXFirst<TNode> : PXNavigate<TNode> where TNode : class, IBqlTable, new() { public PXFirst(PXGraph g, string n) : base(g, n) { } protected override int Step(int cur, int count) => 0; }
	public class PXNext<TNode> : PXNavigate<TNode> where TNode : class, IBqlTable, new() { public PXNext(PXGraph g, string n) : base(g, n) { } protected override int Step(int cur, int count) => cur < 0 ? 0 : Math.Min(cur + 1, count - 1); }
}
