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
		public delegate void ProcessItemDelegate<TGraph>(TGraph graph, Table item) where TGraph : PXGraph, new();

		sealed class Run { public List<object> Rows; public int Current = -1; public HashSet<int> Reported = new HashSet<int>(); }
		[ThreadStatic] static Run _run;

		Action<List<Table>> _process;
		Action<Table, int> _processItem;
		string _selected = "Selected";

		protected PXProcessingBase(PXGraph graph, BqlCommand command) : base(graph, command, false)
		{
			var process = new PXProcessAction<Table>(graph, "Process", this, false);
			var all = new PXProcessAction<Table>(graph, "ProcessAll", this, true);
			if (!graph.Actions.ContainsKey("Process")) graph.Actions["Process"] = process;
			if (!graph.Actions.ContainsKey("ProcessAll")) graph.Actions["ProcessAll"] = all;
		}

		public void SetProcessDelegate(ProcessListDelegate handler) { _process = l => handler(l); _processItem = null; }
		public void SetProcessDelegate<TGraph>(ProcessItemDelegate<TGraph> handler) where TGraph : PXGraph, new()
		{
			TGraph g = null;
			_processItem = (r, i) => handler(i == 0 || g == null ? (g = PXGraph.CreateInstance<TGraph>()) : g, r);
			_process = null;
		}
		public void SetSelected<TField>() where TField : IBqlField => _selected = typeof(TField).Name;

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
				// Both kinds of delegate run synchronously inside this call, unlike the host,
				// which starts processing as a background long operation. Failures are not thrown
				// but land in PXHost.ProcessingMessages and PXHost.LastOperationError.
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
		public static void SetWarning(int index, string message) => Add(index, PXErrorLevel.RowWarning, message);
		public static void SetError(int index, string message) => Add(index, PXErrorLevel.RowError, message);
		public static void SetError(string message) => Add(Cur, PXErrorLevel.RowError, message);
		public static void SetError(Exception e) => Add(Cur, PXErrorLevel.RowError, e.Message);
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
	}
	public class PXProcessing<T, W> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W) })) { }
	}
	public class PXProcessing<T, W, O> : PXProcessingBase<T> where T : class, IBqlTable, new()
	{
		public PXProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(O) })) { }
	}
	public class PXFilteredProcessing<T, F> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] {  })) { PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
	}
	public class PXFilteredProcessing<T, F, W> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessing(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(W) })) { PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
	}
	public class PXFilteredProcessingJoin<T, F, J, W> : PXProcessingBase<T> where T : class, IBqlTable, new() where F : class, IBqlTable, new()
	{
		public PXFilteredProcessingJoin(PXGraph graph) : base(graph, new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W) })) { PXFilter<F>.Provide(graph.Caches[typeof(F)]); graph.VirtualCaches.Add(typeof(F)); }
	}
}
