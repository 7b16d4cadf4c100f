// Stand-in for the ERP host: processing views (Selected rows, Process/ProcessAll, per-row messages). Not the host's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	/// <summary>A processing view: lists rows with a Selected flag and runs the process delegate on Process/ProcessAll.</summary>
	public abstract class PXProcessingBase<Table> : PXSelectBase<Table> where Table : class, IBqlTable, new()
	{
		public delegate void ProcessListDelegate(List<Table> list);
		public delegate void ProcessItemDelegate(Table item);
		public delegate void ProcessItemDelegate<TGraph>(TGraph graph, Table item) where TGraph : PXGraph, new();

		sealed class Run { public List<object> Rows; public int Current = -1; public HashSet<int> Reported = new HashSet<int>(); }
		[ThreadStatic] static Run _run;

		Action<List<Table>> _process;
		Action<Table, int> _processItem;
		string _selected = "Selected";
		internal Type FilterType;

		protected PXProcessingBase(PXGraph graph, BqlCommand command) : base(graph, command, false)
		{
			var process = new PXProcessAction<Table>(graph, "Process", this, false);
			var all = new PXProcessAction<Table>(graph, "ProcessAll", this, true);
			if (!graph.Actions.ContainsKey("Process")) graph.Actions["Process"] = process;
			if (!graph.Actions.ContainsKey("ProcessAll")) graph.Actions["ProcessAll"] = all;
		}

		public void SetProcessDelegate(ProcessListDelegate handler) { _process = l => handler(l); _processItem = null; }
		public void SetProcessDelegate(ProcessItemDelegate handler) { _processItem = (r, i) => handler(r); _process = null; }
		public void SetProcessDelegate<TGraph>(ProcessItemDelegate<TGraph> handler) where TGraph : PXGraph, new()
		{
			TGraph g = null;
			_processItem = (r, i) => handler(i == 0 || g == null ? (g = PXGraph.CreateInstance<TGraph>()) : g, r);
			_process = null;
		}
		public void SetSelected<TField>() where TField : IBqlField => _selected = typeof(TField).Name;
		public void SetProcessCaption(string caption) => View.Graph.Actions["Process"]?.SetCaption(caption);
		public void SetProcessAllCaption(string caption) => View.Graph.Actions["ProcessAll"]?.SetCaption(caption);
		public void SetProcessVisible(bool visible) => View.Graph.Actions["Process"]?.SetVisible(visible);
		public void SetProcessAllVisible(bool visible) => View.Graph.Actions["ProcessAll"]?.SetVisible(visible);
		public void SetProcessEnabled(bool enabled) => View.Graph.Actions["Process"]?.SetEnabled(enabled);
		public void SetProcessAllEnabled(bool enabled) => View.Graph.Actions["ProcessAll"]?.SetEnabled(enabled);
		public void SetProcessTooltip(string tooltip) { }
		public void SetProcessAllTooltip(string tooltip) { }

		/// <summary>Runs the delegate on the selected (or all) rows; messages go to PXHost.ProcessingMessages.</summary>
		internal void Process(bool all)
		{
			PXHost.ProcessingMessages.Clear();
			PXHost.LastOperationError = null;
			var cache = Cache;
			var rows = Select().Select(r => (Table)r).Where(r => r != null).ToList();
			if (!all) rows = rows.Where(r => cache.GetValue(r, _selected) as bool? == true).ToList();
			var saved = _run;
			_run = new Run { Rows = rows.Cast<object>().ToList() };
			try
			{
				if (_process != null) _process(rows);
				else if (_processItem != null)
					for (int i = 0; i < rows.Count; i++)
					{
						_run.Current = i;
						try
						{
							_processItem(rows[i], i);
							if (!_run.Reported.Contains(i)) Add(i, PXErrorLevel.RowInfo, "The record has been processed successfully.");
						}
						catch (Exception ex) { Add(i, PXErrorLevel.RowError, ex.Message); PXHost.LastOperationError = ex; }
					}
			}
			catch (Exception ex)
			{
				PXHost.ProcessingMessages.Add((null, PXErrorLevel.Error, ex.Message));
				PXHost.LastOperationError = ex;
			}
			finally { _run = saved; }
			cache.Clear();
		}

		static void Add(int index, PXErrorLevel level, string message)
		{
			var row = _run != null && index >= 0 && index < _run.Rows.Count ? _run.Rows[index] : null;
			if (_run != null && index >= 0) _run.Reported.Add(index);
			PXHost.ProcessingMessages.Add((row, level, message));
		}
		static int Cur => _run?.Current ?? -1;
		public static void SetInfo(int index, string message) => Add(index, PXErrorLevel.RowInfo, message);
		public static void SetInfo(string message) => Add(Cur, PXErrorLevel.RowInfo, message);
		public static void SetWarning(int index, string message) => Add(index, PXErrorLevel.RowWarning, message);
		public static void SetWarning(string message) => Add(Cur, PXErrorLevel.RowWarning, message);
		public static void SetWarning(int index, Exception e) => Add(index, PXErrorLevel.RowWarning, e.Message);
		public static void SetError(int index, string message) => Add(index, PXErrorLevel.RowError, message);
		public static void SetError(int index, Exception e) => Add(index, PXErrorLevel.RowError, e.Message);
		public static void SetError(string message) => Add(Cur, PXErrorLevel.RowError, message);
		public static void SetError(Exception e) => Add(Cur, PXErrorLevel.RowError, e.Message);
		public static void SetProcessed() { }
		public static void SetCurrentItem(object item) { if (_run != null) _run.Current = _run.Rows.IndexOf(item); }
	}

	internal sealed class PXProcessAction<Table> : PXAction<Table> where Table : class, IBqlTable, new()
	{
		readonly PXProcessingBase<Table> _view; readonly bool _all;
		public PXProcessAction(PXGraph graph, string name, PXProcessingBase<Table> view, bool all) : base(graph, name) { _view = view; _all = all; }
		internal override bool HasBuiltInHandler => true;
		protected override System.Collections.IEnumerable Handler(PXAdapter adapter) { _view.Process(_all); return adapter.Get(); }
	}

	public class PXProcessing<T> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] {  })) { }
		public PXProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXProcessing<T, W> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W) })) { }
		public PXProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXProcessing<T, W, O> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(O) })) { }
		public PXProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXProcessingJoin<T, J> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J) })) { }
		public PXProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXProcessingJoin<T, J, W> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W) })) { }
		public PXProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXProcessingJoin<T, J, W, O> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W), typeof(O) })) { }
		public PXProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessing<T, F> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] {  })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessing<T, F, W> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessing<T, F, W, O> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(O) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessing(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessingJoin<T, F, J> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessingJoin<T, F, J, W> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessingJoin<T, F, J, W, O> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W), typeof(O) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessingJoin(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
	public class PXFilteredProcessingOrderBy<T, F, O> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessingOrderBy(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(O) })) { FilterType = typeof(F); PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
		public PXFilteredProcessingOrderBy(PXGraph graph, Delegate handler) : this(graph) { if (handler != null) View = new PXView(graph, false, View.BqlSelect, handler); }
	}
}
