// Stand-in for the ERP host: fluent BQL (SelectFrom<> chains and their views). Not the host's code.
using System;
using System.Collections.Generic;

namespace PX.Data.BQL.Fluent
{
	// Clause markers of a fluent chain: TCmd = FChain<FChain<SelectFromBase<T,..>, clause>, clause> ...
	public sealed class FChain<TPrev, TClause> { }
	public sealed class FJoin<TKind, TTable, TOn> : IBqlJoin { }
	public sealed class FInner { }
	public sealed class FLeft { }
	public sealed class FWhere<TCond> : IBqlWhere { }
	public sealed class FAggregate<TAgg> : IBqlAggregate { }
	public sealed class FOrder<TSort> { }

	public class SelectFromBase<TTable, TJoins> { }

	/// <summary>
	/// Only inner and left joins, Where, Aggregate, AggregateTo and OrderBy can be chained here.
	/// The host's fluent BQL also offers clauses such as RightJoin and FullJoin.
	/// </summary>
	public class FbqlSelect<TCmd, TTable> where TTable : class, IBqlTable, new()
	{
		public class InnerJoin<TJoin> { public class On<TCond> : FbqlSelect<FChain<TCmd, FJoin<FInner, TJoin, TCond>>, TTable> { } }
		public class LeftJoin<TJoin> { public class On<TCond> : FbqlSelect<FChain<TCmd, FJoin<FLeft, TJoin, TCond>>, TTable> { } }
		public class Where<TCond> : FbqlSelect<FChain<TCmd, FWhere<TCond>>, TTable> { }
		public class Aggregate<TAgg> : FbqlSelect<FChain<TCmd, FAggregate<TAgg>>, TTable> { }
		public class AggregateTo<T1> : FbqlSelect<FChain<TCmd, FAggregate<To<T1>>>, TTable> { }
		public class OrderBy<T1> : FbqlSelect<FChain<TCmd, FOrder<T1>>, TTable> { }

		public class View : PXSelectBase<TTable>
		{
			public View(PXGraph graph) : base(graph, BqlInterpreter.FluentCommand(typeof(TCmd)), false) { }
			public static PXResultset<TTable> Select(PXGraph graph, params object[] pars) => new View(graph).Select(pars);
		}
		public class ProcessingView : PXProcessingBase<TTable>
		{
			public ProcessingView(PXGraph graph) : base(graph, BqlInterpreter.FluentCommand(typeof(TCmd))) { }
		}
	}

	public class SelectFrom<TTable> : FbqlSelect<SelectFromBase<TTable, TypeArrayOf<IFbqlJoin>.Empty>, TTable> where TTable : class, IBqlTable, new() { }
}
