// Stand-in for the ERP host: classic BQL marker types and BqlCommand. Not the host's code.
using System;
using System.Collections.Generic;
using PX.Data.BQL;

namespace PX.Data
{
	/// <summary>A BQL command: its type is read by the interpreter; WhereAnd adds conditions.</summary>
	public abstract class BqlCommand
	{
		internal List<Type> ExtraWheres = new List<Type>();
		/// <summary>
		/// WhereAnd differs from the host here. The host's WhereAnd gives a command of a new type
		/// with the condition built into it. This stub keeps the command's type, shallow-copies the
		/// command and appends the condition to its own copy of ExtraWheres, which Compile reads
		/// after the command's own clauses.
		/// </summary>
		public BqlCommand WhereAnd(Type where)
		{
			var c = (BqlCommand)MemberwiseClone();
			c.ExtraWheres = new List<Type>(ExtraWheres) { where };
			return c;
		}
		public static Type GetItemType(Type field) => BqlInterpreter.FieldDac(field);
		public static BqlCommand CreateInstance(Type command) => (BqlCommand)Activator.CreateInstance(command);
	}
	/// <summary>Builds a Where of the field equal to any of n parameters.</summary>
	public static class InHelper<TField> where TField : IBqlField
	{
		public static Type Create(int count)
		{
			Type cmp = typeof(Equal<>).MakeGenericType(typeof(Required<>).MakeGenericType(typeof(TField)));
			if (count <= 0) return typeof(Where<,,>).MakeGenericType(typeof(True), typeof(Equal<False>), typeof(And<True, Equal<True>>));
			Type chain = null;
			for (int i = count - 1; i >= 1; i--)
				chain = chain == null ? typeof(Or<,>).MakeGenericType(typeof(TField), cmp) : typeof(Or<,,>).MakeGenericType(typeof(TField), cmp, chain);
			return chain == null ? typeof(Where<,>).MakeGenericType(typeof(TField), cmp) : typeof(Where<,,>).MakeGenericType(typeof(TField), cmp, chain);
		}
	}
	public interface IFbqlJoin { }
	public sealed class TypeArrayOf<T> { public sealed class Empty { } }
	public class Select<T1> : BqlCommand { }
	public class Select<T1, T2> : BqlCommand { }
	public class Select<T1, T2, T3> : BqlCommand { }
	public class Select2<T1, T2> : BqlCommand { }
	public class Select2<T1, T2, T3> : BqlCommand { }
	public class Select2<T1, T2, T3, T4> : BqlCommand { }
	public class Search<T1> : BqlCommand { }
	public class Search<T1, T2> : BqlCommand { }
	public class Search<T1, T2, T3> : BqlCommand { }
	public class Search2<T1, T2> : BqlCommand { }
	public class Search2<T1, T2, T3> : BqlCommand { }
	public sealed class InnerJoin<T1, T2> : IBqlJoin { }
	public sealed class InnerJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class LeftJoin<T1, T2> : IBqlJoin { }
	public sealed class LeftJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class On<T1> : IBqlWhere { }
	public sealed class On<T1, T2> : IBqlWhere { }
	public sealed class On<T1, T2, T3> : IBqlWhere { }
	public sealed class Where<T1> : IBqlWhere { }
	public sealed class Where<T1, T2> : IBqlWhere { }
	public sealed class Where<T1, T2, T3> : IBqlWhere { }
	public sealed class And<T1> : IBqlWhere { }
	public sealed class And<T1, T2> : IBqlWhere { }
	public sealed class And<T1, T2, T3> : IBqlWhere { }
	public sealed class Or<T1> : IBqlWhere { }
	public sealed class Or<T1, T2> : IBqlWhere { }
	public sealed class Or<T1, T2, T3> : IBqlWhere { }
	public sealed class Where2<T1, T2> : IBqlWhere { }
	public sealed class Equal<T1> { }
	public sealed class NotEqual<T1> { }
	public sealed class Greater<T1> { }
	public sealed class GreaterEqual<T1> { }
	public sealed class Less<T1> { }
	public sealed class LessEqual<T1> { }
	public sealed class Like<T1> { }
	public sealed class In<T1> { }
	public sealed class IsNull { }
	public sealed class IsNotNull { }
	public sealed class Current<T1> : IBqlParameter { }
	public sealed class Required<T1> : IBqlParameter { }
	public sealed class Optional<T1> : IBqlParameter { }
	public sealed class OrderBy<T1> { }
	public sealed class Asc<T1> { }
	public sealed class Asc<T1, T2> { }
	public sealed class Desc<T1> { }
	public sealed class Aggregate<T1> : IBqlAggregate { }
	public sealed class GroupBy<T1> : IBqlAggregate { }
	public sealed class GroupBy<T1, T2> : IBqlAggregate { }
	public sealed class Sum<T1> : IBqlAggregate { }
	public sealed class Sum<T1, T2> : IBqlAggregate { }
	public sealed class Min<T1> : IBqlAggregate { }
	public sealed class Max<T1> : IBqlAggregate { }
	public sealed class To<T1> : IBqlAggregate { }
	public sealed class To<T1, T2, T3> : IBqlAggregate { }
	public sealed class Default<T1> { }
	public sealed class Selector<T1, T2> : IBqlOperand { }
}
