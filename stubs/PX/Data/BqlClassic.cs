// Stand-in for the ERP host: classic BQL marker types and BqlCommand. Not the host's code.
using System;
using System.Collections.Generic;
using PX.Data.BQL;

namespace PX.Data
{
	/// <summary>A BQL command: its type is read by the interpreter; WhereAnd adds conditions.</summary>
	public abstract class BqlCommand : IBqlSelect
	{
		internal List<Type> ExtraWheres = new List<Type>();
		public BqlCommand WhereAnd(Type where)
		{
			var c = (BqlCommand)MemberwiseClone();
			c.ExtraWheres = new List<Type>(ExtraWheres) { where };
			return c;
		}
		public BqlCommand WhereAnd<TWhere>() where TWhere : IBqlWhere => WhereAnd(typeof(TWhere));
		public static Type GetItemType(Type field) => BqlInterpreter.FieldDac(field);
		public static Type GetItemType<TField>() where TField : IBqlField => GetItemType(typeof(TField));
		public Type GetFirstTable() => BqlInterpreter.Compile(this).Main;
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
	public class Select3<T1, T2> : BqlCommand { }
	public class Select3<T1, T2, T3> : BqlCommand { }
	public class Select4<T1, T2> : BqlCommand { }
	public class Select4<T1, T2, T3> : BqlCommand { }
	public class Select4<T1, T2, T3, T4> : BqlCommand { }
	public class Select5<T1, T2, T3> : BqlCommand { }
	public class Select5<T1, T2, T3, T4> : BqlCommand { }
	public class Select5<T1, T2, T3, T4, T5> : BqlCommand { }
	public class Select6<T1, T2, T3> : BqlCommand { }
	public class Select6<T1, T2, T3, T4> : BqlCommand { }
	public class Select6<T1, T2, T3, T4, T5> : BqlCommand { }
	public class Search<T1> : BqlCommand, IBqlSearch { }
	public class Search<T1, T2> : BqlCommand, IBqlSearch { }
	public class Search<T1, T2, T3> : BqlCommand, IBqlSearch { }
	public class Search2<T1, T2> : BqlCommand, IBqlSearch { }
	public class Search2<T1, T2, T3> : BqlCommand, IBqlSearch { }
	public class Search2<T1, T2, T3, T4> : BqlCommand, IBqlSearch { }
	public class Search3<T1, T2> : BqlCommand, IBqlSearch { }
	public class Search3<T1, T2, T3> : BqlCommand, IBqlSearch { }
	public class Search4<T1, T2> : BqlCommand, IBqlSearch { }
	public class Search4<T1, T2, T3> : BqlCommand, IBqlSearch { }
	public class Search4<T1, T2, T3, T4> : BqlCommand, IBqlSearch { }
	public class Search5<T1, T2, T3> : BqlCommand, IBqlSearch { }
	public class Search5<T1, T2, T3, T4> : BqlCommand, IBqlSearch { }
	public class Search5<T1, T2, T3, T4, T5> : BqlCommand, IBqlSearch { }
	public sealed class InnerJoin<T1, T2> : IBqlJoin { }
	public sealed class InnerJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class LeftJoin<T1, T2> : IBqlJoin { }
	public sealed class LeftJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class RightJoin<T1, T2> : IBqlJoin { }
	public sealed class RightJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class FullJoin<T1, T2> : IBqlJoin { }
	public sealed class FullJoin<T1, T2, T3> : IBqlJoin { }
	public sealed class InnerJoinSingleTable<T1, T2> : IBqlJoin { }
	public sealed class InnerJoinSingleTable<T1, T2, T3> : IBqlJoin { }
	public sealed class LeftJoinSingleTable<T1, T2> : IBqlJoin { }
	public sealed class LeftJoinSingleTable<T1, T2, T3> : IBqlJoin { }
	public sealed class CrossJoin<T1> : IBqlJoin { }
	public sealed class CrossJoin<T1, T2> : IBqlJoin { }
	public sealed class On<T1> : IBqlOn, IBqlWhere { }
	public sealed class On<T1, T2> : IBqlOn, IBqlWhere { }
	public sealed class On<T1, T2, T3> : IBqlOn, IBqlWhere { }
	public sealed class Where<T1> : IBqlWhere { }
	public sealed class Where<T1, T2> : IBqlWhere { }
	public sealed class Where<T1, T2, T3> : IBqlWhere { }
	public sealed class And<T1> : IBqlWhere { }
	public sealed class And<T1, T2> : IBqlWhere { }
	public sealed class And<T1, T2, T3> : IBqlWhere { }
	public sealed class Or<T1> : IBqlWhere { }
	public sealed class Or<T1, T2> : IBqlWhere { }
	public sealed class Or<T1, T2, T3> : IBqlWhere { }
	public sealed class On2<T1, T2> : IBqlOn, IBqlWhere { }
	public sealed class Where2<T1, T2> : IBqlWhere { }
	public sealed class And2<T1, T2> : IBqlWhere { }
	public sealed class Or2<T1, T2> : IBqlWhere { }
	public sealed class Not<T1> : IBqlWhere { }
	public sealed class Exists<T1> : IBqlUnary { }
	public sealed class NotExists<T1> : IBqlUnary { }
	public sealed class Equal<T1> : IBqlComparison { }
	public sealed class NotEqual<T1> : IBqlComparison { }
	public sealed class Greater<T1> : IBqlComparison { }
	public sealed class GreaterEqual<T1> : IBqlComparison { }
	public sealed class Less<T1> : IBqlComparison { }
	public sealed class LessEqual<T1> : IBqlComparison { }
	public sealed class Like<T1> : IBqlComparison { }
	public sealed class NotLike<T1> : IBqlComparison { }
	public sealed class In<T1> : IBqlComparison { }
	public sealed class NotIn<T1> : IBqlComparison { }
	public sealed class In3<T1> : IBqlComparison { }
	public sealed class NotIn3<T1> : IBqlComparison { }
	public sealed class Between<T1, T2> : IBqlComparison { }
	public sealed class NotBetween<T1, T2> : IBqlComparison { }
	public sealed class IsNull : IBqlComparison { }
	public sealed class IsNotNull : IBqlComparison { }
	public sealed class Current<T1> : IBqlParameter { }
	public sealed class Current2<T1> : IBqlParameter { }
	public sealed class Required<T1> : IBqlParameter { }
	public sealed class Optional<T1> : IBqlParameter { }
	public sealed class Optional2<T1> : IBqlParameter { }
	public sealed class Argument<T1> : IBqlParameter { }
	public sealed class OrderBy<T1> : IBqlOrderBy { }
	public sealed class Asc<T1> : IBqlSortColumn { }
	public sealed class Asc<T1, T2> : IBqlSortColumn { }
	public sealed class Desc<T1> : IBqlSortColumn { }
	public sealed class Desc<T1, T2> : IBqlSortColumn { }
	public sealed class Aggregate<T1> : IBqlAggregate { }
	public sealed class GroupBy<T1> : IBqlAggregate { }
	public sealed class GroupBy<T1, T2> : IBqlAggregate { }
	public sealed class Sum<T1> : IBqlAggregate { }
	public sealed class Sum<T1, T2> : IBqlAggregate { }
	public sealed class Min<T1> : IBqlAggregate { }
	public sealed class Min<T1, T2> : IBqlAggregate { }
	public sealed class Max<T1> : IBqlAggregate { }
	public sealed class Max<T1, T2> : IBqlAggregate { }
	public sealed class Count<T1> : IBqlAggregate { }
	public sealed class Count<T1, T2> : IBqlAggregate { }
	public sealed class Avg<T1> : IBqlAggregate { }
	public sealed class Avg<T1, T2> : IBqlAggregate { }
	public sealed class Count : IBqlAggregate { }
	public sealed class To<T1> : IBqlAggregate { }
	public sealed class To<T1, T2> : IBqlAggregate { }
	public sealed class To<T1, T2, T3> : IBqlAggregate { }
	public sealed class To<T1, T2, T3, T4> : IBqlAggregate { }
	public sealed class To<T1, T2, T3, T4, T5> : IBqlAggregate { }
	public sealed class To<T1, T2, T3, T4, T5, T6> : IBqlAggregate { }
	public sealed class To<T1, T2, T3, T4, T5, T6, T7> : IBqlAggregate { }
	public sealed class Default<T1> : IBqlFunction { }
	public sealed class Default<T1, T2> : IBqlFunction { }
	public sealed class Default<T1, T2, T3> : IBqlFunction { }
	public sealed class Selector<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class IsNull<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Add<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Sub<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Mult<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Div<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Switch<T1> : IBqlOperand, IBqlFunction { }
	public sealed class Switch<T1, T2> : IBqlOperand, IBqlFunction { }
	public sealed class Case<T1, T2> : IBqlFunction { }
	public sealed class Case<T1, T2, T3> : IBqlFunction { }
}
