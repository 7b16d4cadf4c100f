// Stand-in for the ERP host: the PXSelect view family, PXFilter and PXSetup. Not the host's code.
using System;
using System.Linq;

namespace PX.Data
{
	public class PXSelect<T> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		public sealed class Config { }
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] {  });
		public PXSelect(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelect<T, W> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(W) });
		public PXSelect(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelect<T, W, O> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(O) });
		public PXSelect(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelect<T, J, W, O> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W), typeof(O) });
		public PXSelect(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelectJoin<T, J> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(J) });
		public PXSelectJoin(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelectJoin<T, J, W> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W) });
		public PXSelectJoin(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelectJoin<T, J, W, O> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W), typeof(O) });
		public PXSelectJoin(PXGraph graph) : base(graph, Cmd(), false) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}
	public class PXSelectReadonly<T, W> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(W) });
		public PXSelectReadonly(PXGraph graph) : base(graph, Cmd(), true) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, true, Cmd()).SelectMulti(pars));
	}
	public class PXSelectReadonly<T, W, O> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(O) });
		/// <summary>
		/// This class and the two after it have no static Select here, unlike the host's read-only
		/// views, which offer one.
		/// </summary>
		public PXSelectReadonly(PXGraph graph) : base(graph, Cmd(), true) { }
	}
	public class PXSelectReadonly2<T, J, W> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(J), typeof(W) });
		public PXSelectReadonly2(PXGraph graph) : base(graph, Cmd(), true) { }
	}
	public class PXSelectReadonly3<T, O> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(O) });
		public PXSelectReadonly3(PXGraph graph) : base(graph, Cmd(), true) { }
	}
	public class PXSelectGroupBy<T, W, A> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		static BqlCommand Cmd() => new PartsCommand(typeof(T), new Type[] { typeof(W), typeof(A) });
		public PXSelectGroupBy(PXGraph graph) : base(graph, Cmd(), true) { }
		public static PXResultset<T> Select(PXGraph graph, params object[] pars) => PXResultset<T>.From(new PXView(graph, true, Cmd()).SelectMulti(pars));
	}

	/// <summary>Static selects through a view class's Config (PXSelectBase&lt;T, PXSelect&lt;T&gt;.Config&gt;.Select).</summary>
	public abstract class PXSelectBase<Table, TConfig> : PXSelectBase<Table> where Table : class, IBqlTable, new()
	{
		static BqlCommand Cmd() { var a = typeof(TConfig).GetGenericArguments(); return new PartsCommand(a[0], a.Skip(1).ToArray()); }
		public static PXResultset<Table> Select(PXGraph graph, params object[] pars) => PXResultset<Table>.From(new PXView(graph, false, Cmd()).SelectMulti(pars));
	}

	/// <summary>A filter: one row kept in the cache, inserted on first use; never saved.</summary>
	public class PXFilter<T> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		public PXFilter(PXGraph graph) : base(graph, new PartsCommand(typeof(T), Type.EmptyTypes), false)
		{
			graph.VirtualCaches.Add(typeof(T));
			Provide(Cache);
		}
		internal static void Provide(PXCache cache)
		{
			if (cache.CurrentProvider != null) return;
			bool busy = false;
			cache.CurrentProvider = () =>
			{
				if (busy) return null;
				busy = true;
				try { var r = cache.Cached.Cast<object>().FirstOrDefault() ?? cache.Insert(); if (r != null) cache.Current = r; return r; }
				finally { busy = false; }
			};
		}
	}

	/// <summary>Setup record: Current reads the one row; a missing row raises PXSetupNotEnteredException.</summary>
	public class PXSetup<T> : PXSelectBase<T> where T : class, IBqlTable, new()
	{
		public PXSetup(PXGraph graph) : base(graph, new PartsCommand(typeof(T), Type.EmptyTypes), false)
		{
			var cache = Cache;
			var view = View;
			cache.CurrentProvider = () =>
			{
				var r = view.SelectDirect(new object[0]).Select(o => o is PXResult x ? x[0] : o).FirstOrDefault();
				if (r == null) throw new PXSetupNotEnteredException(cache.DisplayName, typeof(T));
				cache.Current = r;
				return r;
			};
		}
	}

}
