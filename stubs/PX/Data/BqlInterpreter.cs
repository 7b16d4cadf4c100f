// Stand-in for the ERP host: the one BQL interpreter; it walks a command's generic type arguments and evaluates it in memory. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace PX.Data
{
	/// <summary>A command given as its table and clause types (views, fluent chains).</summary>
	internal sealed class PartsCommand : BqlCommand
	{
		public Type Main; public Type[] Parts;
		public PartsCommand(Type main, Type[] parts) { Main = main; Parts = parts; }
	}

	internal static class BqlInterpreter
	{
		/// <summary>A parameter not given (Optional&lt;&gt; then reads Current).</summary>
		public static readonly object Missing = new object();
		#region Query model
		internal abstract class Operand { }
		sealed class FieldOp : Operand { public Type Field; public string Name; public Type Dac; }
		sealed class ConstOp : Operand { public object Value; }
		sealed class ParamOp : Operand { public int Index; public Type OptionalField; }
		sealed class CurrentOp : Operand { public Type Field; }
		internal abstract class Cond { }
		sealed class CmpCond : Cond { public Operand A; public string Op; public Operand B; }
		sealed class AndCond : Cond { public List<Cond> Items = new List<Cond>(); }
		sealed class OrCond : Cond { public List<Cond> Items = new List<Cond>(); }
		internal sealed class Join { public string Kind; public Type Table; public Cond On; }
		internal sealed class Query
		{
			public Type Main, SearchField;
			public List<Join> Joins = new List<Join>();
			public List<Cond> Wheres = new List<Cond>();
			public List<(Operand op, bool desc)> Order = new List<(Operand, bool)>();
			public List<(string kind, Operand op)> Aggs = new List<(string, Operand)>();
			public int ParamCount;
			public List<Type> Tables => new[] { Main }.Concat(Joins.Select(j => j.Table)).ToList();
		}
		#endregion

		#region Compile
		static readonly Dictionary<object, Query> _compiled = new Dictionary<object, Query>();
		static string Name(Type t) { var n = t.Name; int i = n.IndexOf('`'); return i < 0 ? n : n.Substring(0, i); }
		static Type[] Args(Type t) => t.IsGenericType ? t.GetGenericArguments() : Type.EmptyTypes;

		public static Type FieldDac(Type field)
		{
			var d = field.DeclaringType;
			if (d == null) return null;
			return typeof(PXCacheExtension).IsAssignableFrom(d) ? PXCacheExtension.BaseDac(d) : d;
		}

		public static BqlCommand CommandOf(Type t)
		{
			// Commands are answered differently from the host, which translates BQL into SQL run
			// by the database. Here the command's generic type arguments are walked into a Query
			// model. Rows are then read whole from each table, joined and filtered in memory by
			// Filter and Eval.
			if (typeof(BqlCommand).IsAssignableFrom(t)) return (BqlCommand)Activator.CreateInstance(t);
			if (typeof(IBqlField).IsAssignableFrom(t)) return new PartsCommand(FieldDac(t), Type.EmptyTypes) { };
			var fl = FluentFrom(t);
			if (fl != null) return fl;
			throw new PXException("Not a BQL command: " + t);
		}
		static BqlCommand FluentFrom(Type t)
		{
			for (var b = t; b != null; b = b.BaseType)
				if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(FbqlSelect<,>)) return FluentCommand(b.GetGenericArguments()[0]);
			return null;
		}
		public static BqlCommand FluentCommand(Type chain)
		{
			var parts = new List<Type>();
			var t = chain;
			while (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(FChain<,>)) { parts.Insert(0, Args(t)[1]); t = Args(t)[0]; }
			return new PartsCommand(Args(t)[0], parts.ToArray());
		}

		public static Query Compile(Type cmdType) => Compile(CommandOf(cmdType));
		public static Query Compile(BqlCommand cmd)
		{
			object key = cmd is PartsCommand p0 ? (object)string.Join("|", new[] { p0.Main }.Concat(p0.Parts).Select(t => t.AssemblyQualifiedName)) : cmd.GetType();
			if (cmd.ExtraWheres.Count == 0) lock (_compiled) if (_compiled.TryGetValue(key, out var hit)) return hit;
			Type main; IEnumerable<Type> parts;
			if (cmd is PartsCommand pc) { main = pc.Main; parts = pc.Parts; }
			else { var a = Args(cmd.GetType()); main = a[0]; parts = a.Skip(1); }
			var q = new Query();
			int next = 0;
			if (typeof(IBqlField).IsAssignableFrom(main)) { q.SearchField = main; main = FieldDac(main); }
			q.Main = main;
			foreach (var p in parts.Concat(cmd.ExtraWheres)) AddPart(q, p, ref next);
			q.ParamCount = next;
			if (cmd.ExtraWheres.Count == 0) lock (_compiled) _compiled[key] = q;
			return q;
		}

		static void AddPart(Query q, Type p, ref int next)
		{
			var n = Name(p);
			if (typeof(IBqlTable).IsAssignableFrom(p)) return; // filter DAC of processing views
			if (p.IsGenericType && p.GetGenericTypeDefinition() == typeof(FJoin<,,>))
			{
				var a = Args(p);
				q.Joins.Add(new Join { Kind = Name(a[0]) == "FLeft" ? "Left" : "Inner", Table = a[1], On = ParseCond(a[2], ref next) });
				return;
			}
			if (p.IsGenericType && p.GetGenericTypeDefinition() == typeof(FWhere<>)) { q.Wheres.Add(ParseCond(Args(p)[0], ref next)); return; }
			if (p.IsGenericType && p.GetGenericTypeDefinition() == typeof(FAggregate<>)) { ParseAgg(q, Args(p)[0]); return; }
			if (n == "FOrder") { foreach (var s in Args(p)) ParseSort(q, s); return; }
			if (typeof(IBqlJoin).IsAssignableFrom(p)) { ParseJoin(q, p, ref next); return; }
			if (n == "OrderBy") { ParseSort(q, Args(p)[0]); return; }
			if (n == "Aggregate") { ParseAgg(q, Args(p)[0]); return; }
			if (typeof(IBqlWhere).IsAssignableFrom(p)) { q.Wheres.Add(ParseCond(p, ref next)); return; }
			if (typeof(IBqlAggregate).IsAssignableFrom(p)) { ParseAgg(q, p); return; }
		}

		static void ParseJoin(Query q, Type j, ref int next)
		{
			var n = Name(j); var a = Args(j);
			q.Joins.Add(new Join { Kind = n.StartsWith("Left") ? "Left" : "Inner", Table = a[0], On = ParseCond(a[1], ref next) });
			if (a.Length > 2) ParseJoin(q, a[2], ref next);
		}

		static void ParseSort(Query q, Type s)
		{
			var n = Name(s); var a = Args(s);
			if (s.IsNested && s.DeclaringType != null && s.DeclaringType.IsGenericType && s.DeclaringType.GetGenericTypeDefinition() == typeof(BqlOperand<>))
			{ q.Order.Add((Field(a[0]), n == "Desc")); return; }
			if (n == "Asc" || n == "Desc")
			{
				int dummy = 0;
				q.Order.Add((ParseOperand(a[0], ref dummy), n == "Desc"));
				if (a.Length > 1) ParseSort(q, a[1]);
			}
		}

		static void ParseAgg(Query q, Type t)
		{
			var n = Name(t); var a = Args(t);
			if (n == "To") { foreach (var x in a) ParseAgg(q, x); return; }
			if (n == "Aggregate") { ParseAgg(q, a[0]); return; }
			q.Aggs.Add((n, Field(a[0])));
			if (a.Length > 1) ParseAgg(q, a[1]);
		}

		static FieldOp Field(Type f) => new FieldOp { Field = f, Name = f.Name, Dac = FieldDac(f) };

		static bool IsFluentCond(Type t, out Type outer)
		{
			outer = t.IsNested ? t.DeclaringType : null;
			return outer != null && outer.IsGenericType && (outer.GetGenericTypeDefinition() == typeof(BqlOperand<>) || outer.GetGenericTypeDefinition() == typeof(FbqlCondition<>));
		}

		public static Cond ParseCond(Type t, ref int next)
		{
			var n = Name(t); var a = Args(t);
			if (n == "Brackets") return ParseCond(a[0], ref next);
			if (IsFluentCond(t, out var outer))
			{
				if (outer.GetGenericTypeDefinition() == typeof(FbqlCondition<>))
				{
					var left = ParseCond(a[0], ref next);
					var right = ParseCond(a[1], ref next);
					if (n == "And") { var c = new AndCond(); c.Items.Add(left); c.Items.Add(right); return c; }
					var o = new OrCond(); o.Items.Add(left); o.Items.Add(right); return o;
				}
				var lhs = ParseOperand(a[0], ref next);
				switch (n)
				{
					case "IsNotNull": return new CmpCond { A = lhs, Op = "IsNotNull" };
					default: return new CmpCond { A = lhs, Op = n.Substring(2), B = ParseOperand(a[1], ref next) };
				}
			}
			// Classic chain: connectors in order, AND binds before OR.
			var items = new List<(bool or, Cond c)>();
			ParseChain(t, items, false, ref next);
			var ors = new OrCond();
			AndCond cur = null;
			foreach (var (or, c) in items)
			{
				if (cur == null || or) { cur = new AndCond(); ors.Items.Add(cur); }
				cur.Items.Add(c);
			}
			return ors.Items.Count == 1 ? (Cond)ors.Items[0] : ors;
		}

		static void ParseChain(Type t, List<(bool, Cond)> acc, bool or, ref int next)
		{
			var n = Name(t); var a = Args(t);
			switch (n)
			{
				case "Where": case "On": case "And": case "Or":
					or = n == "Or";
					if (a.Length == 1) { acc.Add((or, ParseCond(a[0], ref next))); return; }
					acc.Add((or, Compare(a[0], a[1], ref next)));
					if (a.Length > 2) ParseChain(a[2], acc, false, ref next);
					return;
				case "Where2":
					acc.Add((false, ParseCond(a[0], ref next)));
					ParseChain(a[1], acc, false, ref next);
					return;
				default:
					acc.Add((or, ParseCond(t, ref next)));
					return;
			}
		}

		static Cond Compare(Type operand, Type cmp, ref int next)
		{
			var lhs = ParseOperand(operand, ref next);
			var n = Name(cmp); var a = Args(cmp);
			if (n == "IsNull" || n == "IsNotNull") return new CmpCond { A = lhs, Op = n };
			return new CmpCond { A = lhs, Op = n, B = ParseOperand(a[0], ref next) };
		}

		public static Operand ParseOperand(Type t, ref int next)
		{
			var n = Name(t); var a = Args(t);
			if (t == typeof(Null)) return new ConstOp();
			if (typeof(IBqlConstant).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				return new ConstOp { Value = ((IBqlConstant)Activator.CreateInstance(t)).Value };
			if (typeof(IBqlField).IsAssignableFrom(t)) return Field(t);
			switch (n)
			{
				case "Current": return new CurrentOp { Field = a[0] };
				case "Required": return new ParamOp { Index = next++ };
				case "Optional": return new ParamOp { Index = next++, OptionalField = a[0] };
			}
			if (typeof(IBqlParameter).IsAssignableFrom(t)) return new ParamOp { Index = next++ };
			// Computed operands that the host's BQL accepts, such as arithmetic operators, throw
			// here. Only constants, fields, Current, Required, Optional and other IBqlParameter
			// types are turned into operands.
			throw new PXException("Unsupported BQL operand: " + t);
		}
		#endregion

		#region Evaluate
		sealed class Ctx
		{
			public PXGraph Graph; public List<Type> Tables; public object[] Tuple; public object[] Pars; public object Outer;
		}

		static object Value(Operand o, Ctx c)
		{
			switch (o)
			{
				case ConstOp k: return k.Value;
				case ParamOp p:
					if (p.Index < c.Pars.Length && c.Pars[p.Index] != Missing) return c.Pars[p.Index];
					return p.OptionalField != null ? CurrentValue(p.OptionalField, c) : null;
				case CurrentOp cu: return CurrentValue(cu.Field, c);
				case FieldOp f:
					int i = TableIndex(c.Tables, f.Dac);
					if (i >= 0) return Get(c.Tuple[i], f.Name);
					if (c.Outer != null && Related(c.Outer.GetType(), f.Dac)) return Get(c.Outer, f.Name);
					return CurrentValue(f.Field, c);
			}
			return null;
		}
		static bool Related(Type rowType, Type dac) => dac != null && (dac.IsAssignableFrom(rowType) || rowType.IsAssignableFrom(dac));
		static int TableIndex(List<Type> tables, Type dac)
		{
			if (dac == null) return -1;
			int i = tables.IndexOf(dac);
			if (i >= 0) return i;
			i = tables.FindIndex(t => t.IsSubclassOf(dac));
			if (i >= 0) return i;
			return tables.FindIndex(t => dac.IsSubclassOf(t));
		}
		static object CurrentValue(Type field, Ctx c)
		{
			var dac = FieldDac(field);
			if (c.Outer != null && dac.IsInstanceOfType(c.Outer)) return Get(c.Outer, field.Name);
			var cache = c.Graph?.Caches[dac];
			if (cache == null) return null;
			// The current row of a derived DAC's cache answers for its base DAC.
			var current = cache.Current ?? c.Graph.Caches.Values.FirstOrDefault(d => d.GetItemType().IsSubclassOf(dac) && d.Current != null)?.Current;
			return Get(current, field.Name);
		}
		internal static object Get(object row, string field) => row == null ? null : DacInfo.Get(row.GetType()).Field(field)?.Get(row);

		static bool Eval(Cond cond, Ctx c)
		{
			switch (cond)
			{
				case AndCond a: return a.Items.All(i => Eval(i, c));
				case OrCond o: return o.Items.Any(i => Eval(i, c));
				case CmpCond k:
					var x = Value(k.A, c);
					switch (k.Op)
					{
						case "IsNull": return x == null;
						case "IsNotNull": return x != null;
					}
					var y = Value(k.B, c);
					switch (k.Op)
					{
						case "In":
							var set = y is IEnumerable e && !(y is string) ? e.Cast<object>().ToList() : new List<object> { y };
							return x != null && set.Any(v => Cmp(x, v) == 0);
						case "Like":
							if (x == null || y == null) return false;
							var rx = "^" + Regex.Escape(y.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
							return Regex.IsMatch(x.ToString(), rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
					}
					var r = Cmp(x, y);
					if (r == null) return false;
					switch (k.Op)
					{
						case "Equal": return r == 0;
						case "NotEqual": return r != 0;
						case "Greater": return r > 0;
						case "GreaterEqual": return r >= 0;
						case "Less": return r < 0;
						case "LessEqual": return r <= 0;
					}
					throw new PXException("Unsupported comparison " + k.Op);
			}
			return true;
		}

		/// <summary>SQL-like comparison: null when either side is null; strings case- and trailing-space-insensitive.</summary>
		internal static int? Cmp(object x, object y)
		{
			if (x == null || y == null) return null;
			if (x is string || y is string) return string.Compare(x.ToString().TrimEnd(), y.ToString().TrimEnd(), StringComparison.OrdinalIgnoreCase);
			if (IsNumber(x) && IsNumber(y)) return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
			if (x is bool bx && y is bool by) return bx.CompareTo(by);
			if (IsNumber(x) && y is bool b2) return Convert.ToDecimal(x).CompareTo(b2 ? 1m : 0m);
			if (x is IComparable cx && x.GetType() == y.GetType()) return cx.CompareTo(y);
			return x.Equals(y) ? 0 : string.CompareOrdinal(x.ToString(), y.ToString());
		}
		static bool IsNumber(object o) => o is int || o is long || o is short || o is byte || o is decimal || o is double || o is float;
		#endregion

		#region Read
		/// <summary>Rows of a DAC read from the database (copies), with RowSelecting raised.</summary>
		public static List<object> ReadTable(PXGraph graph, Type dac, bool raw = false)
		{
			var info = DacInfo.Get(dac);
			if (info.IsVirtual && info.ProjectionCommand == null) return new List<object>();
			if (info.ProjectionCommand != null && !raw) return ReadProjection(graph, info);
			var table = PXDatabase.GetTable(dac);
			var list = new List<object>();
			foreach (var rec in table.Rows.ToList())
			{
				if (!info.Sees(rec) && !(raw && info.ProjectionCommand != null)) continue;
				list.Add(Materialize(graph, info, rec, raw));
			}
			return list;
		}
		static object Materialize(PXGraph graph, DacInfo info, Record rec, bool raw)
		{
			var row = Activator.CreateInstance(info.Type);
			foreach (var f in info.Fields)
				if (f.IsDB && (f.BqlField == null || raw) && rec.Values.TryGetValue(f.Name, out var v)) f.Set(row, v);
			PXDatabase.Origin.AddOrUpdate(row, rec);
			if (!raw) graph?.Caches[info.Type].RaiseRowSelecting(row, false);
			return row;
		}
		static List<object> ReadProjection(PXGraph graph, DacInfo info)
		{
			var q = Compile(info.ProjectionCommand);
			var tuples = Run(graph, q, new object[0], null, null, q.Main == info.Type);
			var list = new List<object>();
			foreach (var t in tuples)
			{
				var row = Activator.CreateInstance(info.Type);
				foreach (var f in info.Fields)
				{
					if (!f.IsDB && f.BqlField == null) continue;
					if (f.BqlField != null)
					{
						int i = TableIndex(q.Tables, FieldDac(f.BqlField));
						if (i >= 0) f.Set(row, Get(t[i], f.BqlField.Name));
					}
					else f.Set(row, Get(t[0], f.Name));
				}
				if (PXDatabase.Origin.TryGetValue(t[0], out var rec)) PXDatabase.Origin.AddOrUpdate(row, rec);
				graph?.Caches[info.Type].RaiseRowSelecting(row, false);
				list.Add(row);
			}
			return list;
		}
		/// <summary>The database copy of a row, found by key (or by the record it was read from).</summary>
		public static object ReadByKey(PXGraph graph, Type dac, object row)
		{
			var info = DacInfo.Get(dac);
			var rows = ReadTable(graph, dac);
			if (PXDatabase.Origin.TryGetValue(row, out var rec))
			{
				var hit = rows.FirstOrDefault(r => PXDatabase.Origin.TryGetValue(r, out var r2) && r2 == rec);
				if (hit != null) return hit;
			}
			return info.Keys.Count == 0 ? null : rows.FirstOrDefault(r => info.SameKey(r, row));
		}
		#endregion

		#region Select
		/// <summary>Runs a command: tuples of (main, joined...) rows. With a cache, the main rows are merged with its changes.</summary>
		public static List<object[]> Select(PXGraph graph, BqlCommand cmd, object[] pars, object outer, bool merge)
		{
			var q = Compile(cmd);
			var cache = merge ? graph?.Caches[q.Main] : null;
			// Filter and virtual caches hold their rows only in the cache.
			var none = cache != null && (graph.VirtualCaches.Contains(q.Main) || q.Main == typeof(AccessInfo)) ? new object[0] : null;
			return Run(graph, q, pars ?? new object[0], outer, cache, false, none);
		}
		public static object Main(object[] tuple) => tuple[0];

		/// <summary>Whether a given main row meets the command (joins and conditions), e.g. a parent of a child row.</summary>
		public static bool Matches(PXGraph graph, BqlCommand cmd, object mainRow, object outer)
			=> Run(graph, Compile(cmd), new object[0], outer, null, false, new[] { mainRow }).Count > 0;

		static List<object[]> Run(PXGraph graph, Query q, object[] pars, object outer, PXCache merge, bool rawMain, IEnumerable<object> mainOverride = null)
		{
			var ctx = new Ctx { Graph = graph, Tables = q.Tables, Pars = pars, Outer = outer };
			var tuples = Filter(graph, q, ctx, mainOverride ?? ReadTable(graph, q.Main, rawMain));
			if (merge != null)
			{
				// Database rows that met the command are replaced by the cache's copies; changed and inserted rows are evaluated again.
				var merged = new List<object[]>();
				var taken = new HashSet<object>(ReferenceEqualityComparer.Instance);
				foreach (var t in tuples)
				{
					var held = merge.Hold(t[0], out var deleted);
					if (deleted) continue;
					var st = merge.GetStatus(held);
					if (st == PXEntryStatus.Updated || st == PXEntryStatus.Inserted) continue;
					t[0] = held; taken.Add(held); merged.Add(t);
				}
				var changed = merge.Cached.Cast<object>().Where(r => q.Main.IsInstanceOfType(r) && !taken.Contains(r)
					&& (merge.GetStatus(r) == PXEntryStatus.Updated || merge.GetStatus(r) == PXEntryStatus.Inserted)).ToList();
				merged.AddRange(Filter(graph, q, ctx, changed));
				tuples = merged;
			}
			if (q.Aggs.Count > 0) tuples = Aggregate(q, tuples, ctx);
			return Sort(q, tuples, ctx);
		}

		// Joins and conditions over the given main rows.
		static List<object[]> Filter(PXGraph graph, Query q, Ctx ctx, IEnumerable<object> mainRows)
		{
			var tables = q.Tables;
			var tuples = mainRows.Select(r => { var t = new object[tables.Count]; t[0] = r; return t; }).ToList();
			for (int k = 0; k < q.Joins.Count && tuples.Count > 0; k++)
			{
				var j = q.Joins[k]; int idx = k + 1;
				// Each join reads every row of the joined table and tests the On condition against
				// each tuple, unlike a database join. With 100 main rows and 50 joined rows, the
				// condition is evaluated 5000 times.
				var rows = ReadTable(graph, j.Table);
				var next = new List<object[]>();
				foreach (var t in tuples)
				{
					bool any = false;
					foreach (var r in rows)
					{
						t[idx] = r;
						ctx.Tuple = t;
						if (j.On == null || Eval(j.On, ctx)) { next.Add((object[])t.Clone()); any = true; }
					}
					t[idx] = null;
					if (!any && j.Kind == "Left") { var e = (object[])t.Clone(); e[idx] = Activator.CreateInstance(j.Table); next.Add(e); }
				}
				tuples = next;
			}
			return tuples.Where(t => { ctx.Tuple = t; return q.Wheres.All(w => Eval(w, ctx)); }).ToList();
		}

		static List<object[]> Aggregate(Query q, List<object[]> tuples, Ctx ctx)
		{
			if (tuples.Count == 0) return tuples;
			var groupOps = q.Aggs.Where(a => a.kind == "GroupBy").Select(a => a.op).ToList();
			var groups = tuples.GroupBy(t => { ctx.Tuple = t; return string.Join("\u0001", groupOps.Select(o => DacInfo.Norm(Value(o, ctx)))); });
			var result = new List<object[]>();
			foreach (var g in groups)
			{
				var rows = g.ToList();
				var first = rows[0];
				var agg = first.Select(o => { if (o == null) return null; var c = Activator.CreateInstance(o.GetType()); PXCache.CopyValues(o, c); return c; }).ToArray();
				var done = new HashSet<(int, string)>();
				foreach (var (kind, op) in q.Aggs)
				{
					if (kind == "GroupBy" || !(op is FieldOp f)) continue;
					int i = TableIndex(ctx.Tables, f.Dac);
					if (i < 0) continue;
					done.Add((i, f.Name.ToLowerInvariant()));
					var vals = rows.Select(r => Get(r[i], f.Name)).Where(v => v != null).ToList();
					object v;
					switch (kind)
					{
						case "Sum": v = vals.Count == 0 ? null : (object)vals.Sum(x => Convert.ToDecimal(x)); break;
						case "Min": v = vals.Count == 0 ? null : vals.Aggregate((a, b) => Cmp(a, b) <= 0 ? a : b); break;
						default: v = vals.Count == 0 ? null : vals.Aggregate((a, b) => Cmp(a, b) >= 0 ? a : b); break;
					}
					DacInfo.Get(agg[i].GetType()).Field(f.Name)?.Set(agg[i], v);
				}
				// Fields neither grouped nor aggregated take their maximum.
				for (int i = 0; i < agg.Length; i++)
				{
					if (agg[i] == null) continue;
					foreach (var fm in DacInfo.Get(agg[i].GetType()).Fields)
					{
						if (done.Contains((i, fm.Name.ToLowerInvariant())) || groupOps.OfType<FieldOp>().Any(o => string.Equals(o.Name, fm.Name, StringComparison.OrdinalIgnoreCase) && TableIndex(ctx.Tables, o.Dac) == i)) continue;
						if (!fm.Prop.CanWrite) continue;
						var vals = rows.Select(r => fm.Get(r[i])).Where(x => x != null).ToList();
						if (vals.Count > 0) fm.Set(agg[i], vals.Aggregate((a, b) => Cmp(a, b) >= 0 ? a : b));
					}
				}
				result.Add(agg);
			}
			return result;
		}

		static List<object[]> Sort(Query q, List<object[]> tuples, Ctx ctx)
		{
			var order = q.Order.ToList();
			if (order.Count == 0) order = DacInfo.Get(q.Main).Keys.Select(k => ((Operand)new FieldOp { Name = k.Name, Dac = q.Main }, false)).ToList();
			if (order.Count == 0) return tuples;
			var keyed = tuples.Select((t, i) => { ctx.Tuple = t; return (t, i, keys: order.Select(o => Value(o.op, ctx)).ToArray()); }).ToList();
			keyed.Sort((a, b) =>
			{
				for (int k = 0; k < order.Count; k++)
				{
					var x = a.keys[k]; var y = b.keys[k];
					int r = x == null ? (y == null ? 0 : -1) : y == null ? 1 : Cmp(x, y) ?? 0;
					if (r != 0) return order[k].desc ? -r : r;
				}
				return a.i.CompareTo(b.i);
			});
			return keyed.Select(k => k.t).ToList();
		}
		#endregion

		#region Attribute helpers
		/// <summary>A default/scalar source: constant, another cache's Current field, or a search (first row's search field).</summary>
		public static object EvaluateSource(PXCache cache, object row, Type source, Type sourceField)
		{
			if (typeof(IBqlConstant).IsAssignableFrom(source) && !source.IsAbstract) return ((IBqlConstant)Activator.CreateInstance(source)).Value;
			if (typeof(IBqlField).IsAssignableFrom(source))
			{
				var dac = FieldDac(source);
				if (row != null && dac.IsInstanceOfType(row)) return Get(row, source.Name);
				var c = cache.Graph.Caches[dac];
				var cur = c.Current;
				if (cur == null)
				{
					var any = Select(cache.Graph, new PartsCommand(dac, Type.EmptyTypes), null, row, true).FirstOrDefault();
					cur = any?[0];
				}
				return Get(cur, source.Name);
			}
			var cmd = CommandOf(source);
			var q = Compile(cmd);
			var hit = Select(cache.Graph, cmd, null, row, false).FirstOrDefault();
			if (hit == null) return null;
			var fld = sourceField ?? q.SearchField;
			if (fld == null) return null;
			int i = TableIndex(q.Tables, FieldDac(fld));
			return Get(hit[Math.Max(i, 0)], fld.Name);
		}
		/// <summary>A formula operand for a row: field, constant or Selector&lt;key, field&gt;.</summary>
		public static object EvaluateOperand(PXCache cache, object row, Type formula)
		{
			var n = Name(formula); var a = Args(formula);
			if (n == "Selector")
			{
				var sel = PXSelectorAttribute.Select(cache, row, a[0].Name);
				return sel == null ? null : Get(sel, a[1].Name);
			}
			int next = 0;
			var op = ParseOperand(formula, ref next);
			return Value(op, new Ctx { Graph = cache.Graph, Tables = new List<Type> { cache.GetItemType() }, Tuple = new[] { row }, Pars = new object[0] });
		}
		/// <summary>Fields of the row's DAC a formula depends on.</summary>
		public static IEnumerable<Type> FieldsOf(Type formula, Type dac)
		{
			if (typeof(IBqlField).IsAssignableFrom(formula)) { if (Related(dac, FieldDac(formula))) yield return formula; yield break; }
			var n = Name(formula);
			var args = Args(formula);
			if (n == "Selector") { yield return args[0]; yield break; }
			if (n == "Current") yield break;
			foreach (var x in args) foreach (var f in FieldsOf(x, dac)) yield return f;
		}
		#endregion
	}
}
