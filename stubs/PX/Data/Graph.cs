// Stand-in for the ERP host: graphs (views, actions, caches, handler binding, persist) and graph extensions. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace PX.Data
{
	public class PXCacheCollection : IEnumerable<KeyValuePair<Type, PXCache>>
	{
		readonly PXGraph _graph;
		readonly List<KeyValuePair<Type, PXCache>> _list = new List<KeyValuePair<Type, PXCache>>();
		internal PXCacheCollection(PXGraph graph) { _graph = graph; }
		public PXCache this[Type t]
		{
			get
			{
				if (t == null) return null;
				foreach (var kv in _list) if (kv.Key == t) return kv.Value;
				var c = (PXCache)Activator.CreateInstance(typeof(PXCache<>).MakeGenericType(t), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new object[] { _graph, t }, null);
				foreach (var kv in _list) if (kv.Key == t) return kv.Value; // created while attaching
				_list.Add(new KeyValuePair<Type, PXCache>(t, c));
				return c;
			}
		}
		public bool ContainsKey(Type t) => _list.Any(kv => kv.Key == t);
		public IEnumerable<PXCache> Values => _list.Select(kv => kv.Value).ToList();
		public IEnumerator<KeyValuePair<Type, PXCache>> GetEnumerator() => _list.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class PXViewCollection : Dictionary<string, PXView>
	{
		public PXViewCollection() : base(StringComparer.OrdinalIgnoreCase) { }
		public new PXView this[string name] { get => TryGetValue(name, out var v) ? v : null; set => base[name] = value; }
	}

	public class PXActionCollection : Dictionary<string, PXAction>
	{
		readonly PXGraph _graph;
		internal PXActionCollection(PXGraph graph) : base(StringComparer.OrdinalIgnoreCase) { _graph = graph; }
		public new PXAction this[string name] { get => TryGetValue(name, out var v) ? v : null; set => base[name] = value; }
		public void PressSave() { var a = this["Save"]; if (a != null) a.Press(); else _graph.Persist(); }
		public void PressCancel() => this["Cancel"]?.Press();
	}

	/// <summary>Graph-level event collection (graph.RowSelected.AddHandler(type, handler)).</summary>
	public sealed class PXRowEvents<TDelegate> where TDelegate : Delegate
	{
		readonly PXGraph _g; readonly EvKind _k;
		internal PXRowEvents(PXGraph g, EvKind k) { _g = g; _k = k; }
		/// <summary>
		/// Only this non-generic AddHandler exists in this stub. The host's event collections also
		/// have AddHandler&lt;TTable&gt; and RemoveHandler.
		/// </summary>
		public void AddHandler(Type table, TDelegate handler) => _g.AddRuntimeHandler(table, null, _k, handler);
	}

	public class PXGraph
	{
		sealed class HandlerReg { public string DacName; public Type Dac; public string Field; public EvKind Kind; public Action<PXCache, PXEventArgs> Fn; public bool FromExtension; }
		sealed class AttachedReg { public string DacName; public string Field; public List<PXEventSubscriberAttribute> Attrs; public MergeMethod Method; }

		readonly List<HandlerReg> _handlers = new List<HandlerReg>();
		readonly List<AttachedReg> _attached = new List<AttachedReg>();
		readonly List<(Type parent, Type child, PXParentAttribute attr)> _children = new List<(Type, Type, PXParentAttribute)>();
		internal readonly List<PXGraphExtension> Extensions = new List<PXGraphExtension>();
		internal readonly HashSet<Type> VirtualCaches = new HashSet<Type>();
		internal bool InPersist;

		public PXCacheCollection Caches { get; }
		public PXViewCollection Views { get; }
		public PXActionCollection Actions { get; }
		public AccessInfo Accessinfo => PXHost.Accessinfo;
		public string PrimaryView { get; set; }
		public Type PrimaryItemType => Views[PrimaryView ?? ""]?.GetItemType();

		/// <summary>
		/// Only RowSelected is exposed as a graph-level event collection in this stub. Host graphs
		/// also expose others, such as RowUpdated and FieldUpdated.
		/// </summary>
		public PXRowEvents<PXRowSelected> RowSelected { get; }

		public PXGraph()
		{
			Caches = new PXCacheCollection(this);
			Views = new PXViewCollection();
			Actions = new PXActionCollection(this);
			RowSelected = new PXRowEvents<PXRowSelected>(this, EvKind.RowSelected);
			Caches[typeof(AccessInfo)].CurrentProvider = () => Accessinfo;
			Build();
		}

		public static TGraph CreateInstance<TGraph>() where TGraph : PXGraph, new() => (TGraph)CreateInstance(typeof(TGraph));
		public static PXGraph CreateInstance(Type graphType)
		{
			PXGraph g;
			try { g = (PXGraph)Activator.CreateInstance(graphType); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			foreach (var ext in g.Extensions) ext.Initialize();
			return g;
		}

		/// <summary>All rows of a DAC (database merged with this graph's cache).</summary>
		public IEnumerable<T> Select<T>() where T : class, IBqlTable, new() => new PXView(this, false, new PartsCommand(typeof(T), Type.EmptyTypes)).SelectMulti().Select(o => o is PXResult r ? (T)r[0] : (T)o).ToList();
		public TExt GetExtension<TExt>() where TExt : PXGraphExtension => Extensions.OfType<TExt>().FirstOrDefault();

		#region Build
		static IEnumerable<MethodInfo> Methods(Type t) => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => !m.IsSpecialName);
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (var b = t; b != null && b != typeof(object); b = b.BaseType) chain.Insert(0, b);
			var byName = new Dictionary<string, FieldInfo>();
			var order = new List<string>();
			foreach (var lvl in chain)
				foreach (var f in lvl.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
				{
					if (!byName.ContainsKey(f.Name)) order.Add(f.Name);
					byName[f.Name] = f;
				}
			return order.Select(n => byName[n]);
		}

		void Build()
		{
			var owners = new List<object> { this };
			foreach (var et in GraphExtensionTypes(GetType()))
			{
				var ext = (PXGraphExtension)Activator.CreateInstance(et);
				ext.SetBase(this);
				Extensions.Add(ext);
				owners.Add(ext);
			}
			foreach (var o in owners) RegisterHandlers(o, o != this);
			foreach (var o in owners)
				foreach (var f in Fields(o.GetType()).Where(f => typeof(PXSelectBase).IsAssignableFrom(f.FieldType)))
				{
					if (f.GetCustomAttribute<PXVirtualDACAttribute>() != null) { var it = ItemTypeOf(f.FieldType); if (it != null) VirtualCaches.Add(it); }
					var view = (PXSelectBase)Activator.CreateInstance(f.FieldType, this);
					f.SetValue(o, view);
					view.View.Name = f.Name;
					Views[f.Name] = view.View;
					var del = FindMethod(owners, f.Name, m => typeof(IEnumerable).IsAssignableFrom(m.ReturnType));
					if (del != null) view.View.SetDelegate(del.Value.target, del.Value.method);
					PrimaryView ??= f.Name;
				}
			foreach (var o in owners)
				foreach (var f in Fields(o.GetType()).Where(f => typeof(PXAction).IsAssignableFrom(f.FieldType)))
				{
					var existing = f.GetValue(o) as PXAction;
					var action = existing ?? (PXAction)Activator.CreateInstance(f.FieldType, this, f.Name);
					action.Name = f.Name;
					f.SetValue(o, action);
					Actions[f.Name] = action;
					if (!action.HasBuiltInHandler)
					{
						var h = FindMethod(owners, f.Name, m => m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(PXAdapter));
						if (h != null) action.Bind(h.Value.target, h.Value.method);
					}
				}
			foreach (var view in Views.Values.ToList()) _ = view.Cache;
			foreach (var o in owners) InjectDependencies(o);
		}

		static Type ItemTypeOf(Type viewType)
		{
			for (var t = viewType; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PXSelectBase<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static (object target, MethodInfo method)? FindMethod(List<object> owners, string name, Func<MethodInfo, bool> ok)
		{
			for (int i = owners.Count - 1; i >= 0; i--)
			{
				var m = Methods(owners[i].GetType()).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && ok(x) && !(x.DeclaringType.Namespace ?? "").StartsWith("PX.Data"));
				if (m != null) return (owners[i], m);
			}
			return null;
		}

		static List<Type> GraphExtensionTypes(Type graph)
		{
			var list = new List<Type>();
			foreach (var t in TypeScan.All())
			{
				if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(PXGraphExtension).IsAssignableFrom(t)) continue;
				var g = PXGraphExtension.GraphOf(t);
				if (g == null || !g.IsAssignableFrom(graph)) continue;
				var m = t.GetMethod("IsActive", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (m != null && !(bool)m.Invoke(null, null)) continue;
				list.Add(t);
			}
			return list;
		}

		void RegisterHandlers(object owner, bool isExt)
		{
			var chain = new List<Type>();
			for (var b = owner.GetType(); b != null && b != typeof(PXGraph) && b != typeof(PXGraphExtension) && b != typeof(object); b = b.BaseType) chain.Insert(0, b);
			var seen = new HashSet<string>();
			foreach (var lvl in chain)
				foreach (var m in lvl.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					var sig = m.Name + "(" + string.Join(",", ps.Select(p => p.ParameterType.FullName)) + ")";
					if (!seen.Add(sig)) continue;
					var impl = m; // virtual dispatch reaches overrides
					if (m.Name == "_" && ps.Length == 1 && typeof(Events.Base).IsAssignableFrom(ps[0].ParameterType)) { RegisterTyped(owner, impl, ps[0].ParameterType, isExt); continue; }
					var parts = m.Name.Split('_');
					if (parts.Length < 2 || !Enum.TryParse<EvKind>(parts[parts.Length - 1], out var kind)) continue;
					bool fieldEvent = !kind.ToString().StartsWith("Row");
					if (fieldEvent && parts.Length < 3) continue;
					string dac = fieldEvent ? string.Join("_", parts.Take(parts.Length - 2)) : string.Join("_", parts.Take(parts.Length - 1));
					string field = fieldEvent ? parts[parts.Length - 2] : null;
					if (kind == EvKind.CacheAttached)
					{
						var attrs = m.GetCustomAttributes(typeof(PXEventSubscriberAttribute), true).Cast<PXEventSubscriberAttribute>().SelectMany(a => a.Expand()).ToList();
						_attached.Add(new AttachedReg { DacName = dac, Field = field, Attrs = attrs, Method = m.GetCustomAttribute<PXMergeAttributesAttribute>()?.Method ?? MergeMethod.Replace });
						continue;
					}
					if (ps.Length < 2 || ps[0].ParameterType != typeof(PXCache) || !typeof(PXEventArgs).IsAssignableFrom(ps[1].ParameterType)) continue;
					var target = owner; var method = impl; var extra = ps.Length;
					_handlers.Add(new HandlerReg { DacName = dac, Field = field, Kind = kind, FromExtension = isExt, Fn = (c, e) => Invoke(method, target, extra == 2 ? new object[] { c, e } : new object[] { c, e, null }) });
				}
		}

		void RegisterTyped(object owner, MethodInfo m, Type argType, bool isExt)
		{
			var a = argType.GetGenericArguments();
			var proto = (Events.Base)Activator.CreateInstance(argType);
			var kind = proto.Kind;
			Type dac; string field = null;
			if (kind.ToString().StartsWith("Row")) dac = a[0];
			else if (a.Length == 2) { dac = a[0]; field = a[1].Name; }
			else { dac = BqlInterpreter.FieldDac(a[0]); field = a[0].Name; }
			_handlers.Add(new HandlerReg
			{
				Dac = dac, Field = field, Kind = kind, FromExtension = isExt,
				Fn = (c, e) => { var ev = (Events.Base)Activator.CreateInstance(argType); ev._cache = c; ev._args = e; Invoke(m, owner, new object[] { ev }); }
			});
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal void AddRuntimeHandler(Type dac, string field, EvKind kind, Delegate handler)
		{
			var reg = new HandlerReg { Dac = dac, Field = field, Kind = kind, Fn = (c, e) => Invoke(handler.Method, handler.Target, new object[] { c, e }) };
			_handlers.Add(reg);
			if (Caches.ContainsKey(dac)) Caches[dac].AddHandler(kind, field, reg.Fn, false);
		}

		bool Matches(Type dac, string dacName, Type cacheType) => dac != null ? dac == cacheType : string.Equals(dacName, cacheType.Name, StringComparison.Ordinal);

		internal void BindHandlers(PXCache cache)
		{
			var t = cache.GetItemType();
			foreach (var h in _handlers.Where(h => Matches(h.Dac, h.DacName, t)).ToList())
			{
				bool ing = h.Kind.ToString().EndsWith("ing");
				cache.AddHandler(h.Kind, h.Field, h.Fn, false, ing && h.FromExtension);
			}
		}

		internal void ApplyCacheAttached(Type dac, string field, List<PXEventSubscriberAttribute> attrs)
		{
			foreach (var a in _attached.Where(x => Matches(null, x.DacName, dac) && string.Equals(x.Field, field, StringComparison.OrdinalIgnoreCase)))
			{
				var fresh = a.Attrs.Select(x => x.Clone(PXAttributeLevel.Cache)).ToList();
				if (a.Method == MergeMethod.Replace) { attrs.Clear(); attrs.AddRange(fresh); }
				else if (a.Method == MergeMethod.Append) attrs.AddRange(fresh);
				else foreach (var x in fresh) { attrs.RemoveAll(y => y.GetType() == x.GetType()); attrs.Add(x); }
			}
		}

		void InjectDependencies(object owner)
		{
			foreach (var p in owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (p.GetCustomAttribute<InjectDependencyAttribute>() == null) continue;
				var impl = TypeScan.All().FirstOrDefault(t => !t.IsAbstract && !t.IsInterface && p.PropertyType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
				if (impl == null) continue;
				var setter = p.GetSetMethod(true) ?? p.DeclaringType.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetSetMethod(true);
				setter?.Invoke(owner, new[] { Activator.CreateInstance(impl) });
			}
		}
		#endregion

		#region Parent/child, persist, clear
		internal void RegisterChild(Type parent, Type child, PXParentAttribute attr) { if (!_children.Any(c => c.child == child && c.attr.GetType() == attr.GetType() && c.parent == parent)) _children.Add((parent, child, attr)); }
		internal void CascadeDelete(PXCache parentCache, object parent)
		{
			foreach (var (p, child, attr) in _children.ToList())
			{
				if (!p.IsAssignableFrom(parentCache.GetItemType())) continue;
				var cc = Caches[child];
				var rows = BqlInterpreter.ReadTable(this, child).Select(r => cc.Locate(r) ?? r).Concat(cc.InsertedRows).Distinct().ToList();
				foreach (var r in rows)
					if (cc.GetStatus(r) != PXEntryStatus.Deleted && attr.IsChildOf(cc, r, parent)) cc.Delete(r);
			}
		}

		bool IsPersistable(PXCache c) => !VirtualCaches.Contains(c.GetItemType()) && !c.Meta.IsVirtual && c.Meta.Fields.Any(f => f.IsDB);

		List<PXCache> PersistOrder()
		{
			var caches = Caches.Values.Where(IsPersistable).ToList();
			var deps = caches.ToDictionary(c => c, c => c.GetAllAttributes().Select(a =>
				a is PXParentAttribute pa ? pa.ParentType : a is PXDBDefaultAttribute dd ? BqlInterpreter.FieldDac((Type)typeof(PXDBDefaultAttribute).GetField("_source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dd)) : null)
				.Where(t => t != null && t != c.GetItemType()).ToList());
			var result = new List<PXCache>();
			var visiting = new HashSet<PXCache>();
			void Visit(PXCache c)
			{
				if (result.Contains(c) || !visiting.Add(c)) return;
				foreach (var d in deps[c]) foreach (var p in caches.Where(x => d.IsAssignableFrom(x.GetItemType()))) Visit(p);
				result.Add(c);
			}
			foreach (var c in caches) Visit(c);
			return result;
		}

		/// <summary>Saves every changed cache in one transaction: inserts/updates parents first, deletes children first.</summary>
		public virtual void Persist()
		{
			var order = PersistOrder().Where(c => c.HasWork).ToList();
			if (order.Count == 0) return;
			foreach (var c in order) c.ResetRemap();
			InPersist = true;
			try
			{
				using (var ts = new PXTransactionScope())
				{
					foreach (var c in order) { c.Persist(PXDBOperation.Insert); c.Persist(PXDBOperation.Update); }
					for (int i = order.Count - 1; i >= 0; i--) order[i].Persist(PXDBOperation.Delete);
					ts.Complete();
				}
			}
			catch
			{
				InPersist = false;
				foreach (var c in order) c.Persisted(true);
				throw;
			}
			InPersist = false;
			foreach (var c in order) c.Persisted(false);
		}
		public virtual void Clear() { foreach (var c in Caches.Values) c.Clear(); }
		/// <summary>
		/// The option is ignored and every cache is cleared. On the host, the option changes what
		/// is cleared; for example, ClearQueriesOnly drops only cached query results.
		/// </summary>
		public virtual void Clear(PXClearOption option) => Clear();
		#endregion
	}

	public class PXGraph<TGraph> : PXGraph where TGraph : PXGraph { }

	/// <summary>A record-entry graph: standard buttons on the primary DAC.</summary>
	public class PXGraph<TGraph, TPrimary> : PXGraph<TGraph> where TGraph : PXGraph where TPrimary : class, IBqlTable, new()
	{
		/// <summary>
		/// Only Save, Cancel, Delete, First and Next are declared here. The host's record-entry
		/// graph also declares Insert, Previous, Last and CopyPaste.
		/// </summary>
		public PXSave<TPrimary> Save;
		public PXCancel<TPrimary> Cancel;
		public PXDelete<TPrimary> Delete;
		public PXFirst<TPrimary> First;
		public PXNext<TPrimary> Next;
		public PXGraph()
		{
			PrimaryView = Views.FirstOrDefault(v => v.Value.GetItemType() == typeof(TPrimary)).Key ?? PrimaryView;
		}
	}

	public abstract class PXGraphExtension
	{
		internal PXGraph _graph;
		internal virtual void SetBase(PXGraph g) => _graph = g;
		public virtual void Initialize() { }
		internal static Type GraphOf(Type ext)
		{
			for (var t = ext; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PXGraphExtension<>)) return t.GetGenericArguments()[0];
			return null;
		}
	}
	public abstract class PXGraphExtension<TGraph> : PXGraphExtension where TGraph : PXGraph
	{
		public TGraph Base => (TGraph)_graph;
		public static bool IsActive() => true;
	}
}
