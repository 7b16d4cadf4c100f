// Stand-in for the ERP host: BQL interfaces, typed fields, constants and fluent comparisons (marker types). Not the host's code.
using System;

namespace PX.Data
{
	public interface IBqlTable { }
	public interface IBqlOperand { }
	public interface IBqlField : IBqlOperand { }
	public interface IBqlWhere { }
	public interface IBqlJoin { }
	public interface IBqlAggregate { }
	public interface IBqlParameter : IBqlOperand { }
	/// <summary>Constants expose their value without knowing its type.</summary>
	public interface IBqlConstant : IBqlOperand { object Value { get; } }

	// Classic constants.
	public sealed class True : BQL.BqlBool.Constant<True> { public True() : base(true) { } }
	public sealed class False : BQL.BqlBool.Constant<False> { public False() : base(false) { } }
	public sealed class Null : IBqlConstant { public object Value => null; }
	public sealed class Zero : BQL.BqlInt.Constant<Zero> { public Zero() : base(0) { } }
	public sealed class decimal0 : BQL.BqlDecimal.Constant<decimal0> { public decimal0() : base(0m) { } }
	public abstract class Constant<TValue> : IBqlConstant
	{
		public readonly TValue Value;
		protected Constant(TValue value) { Value = value; }
		object IBqlConstant.Value => Value;
	}

	// Fluent parameters (@P.AsInt ...), reachable from a file importing only PX.Data.
	public abstract class P
	{
		public sealed class AsInt : IBqlParameter { }
		public sealed class AsString : IBqlParameter { }
		public sealed class AsGuid : IBqlParameter { }
		public sealed class AsDateTime : IBqlParameter { }
		public sealed class AsDecimal : IBqlParameter { }
	}
}

namespace PX.Data.BQL
{
	public interface IBqlDataType { }
	public interface IBqlString : IBqlDataType { }
	public interface IBqlInt : IBqlDataType { }
	public interface IBqlGuid : IBqlDataType { }
	public interface IBqlBool : IBqlDataType { }
	public interface IBqlDateTime : IBqlDataType { }
	public interface IBqlDecimal : IBqlDataType { }
	public interface IBqlByteArray : IBqlDataType { }

	/// <summary>Fluent comparisons on any operand: X.IsEqual&lt;Y&gt;, X.IsNull, X.Desc ...</summary>
	public abstract class BqlOperand<TSelf> : IBqlOperand
	{
		/// <summary>
		/// Only these fluent comparisons exist in this stub, and Desc is the only sort marker; the
		/// host's fluent operands also offer others, such as IsGreater, IsLess, IsNull and Asc.
		/// </summary>
		public sealed class IsEqual<T> : FbqlCondition<IsEqual<T>> { }
		public sealed class IsNotEqual<T> : FbqlCondition<IsNotEqual<T>> { }
		public sealed class IsGreaterEqual<T> : FbqlCondition<IsGreaterEqual<T>> { }
		public sealed class IsLessEqual<T> : FbqlCondition<IsLessEqual<T>> { }
		public sealed class IsIn<T> : FbqlCondition<IsIn<T>> { }
		public sealed class IsNotNull : FbqlCondition<IsNotNull> { }
		public sealed class Desc { }
	}

	/// <summary>Fluent condition; And/Or nest (type nesting is grouping).</summary>
	public abstract class FbqlCondition<TSelf> : IBqlWhere
	{
		public sealed class And<T> : FbqlCondition<And<T>> { }
		public sealed class Or<T> : FbqlCondition<Or<T>> { }
	}

	public abstract class BqlType<TType, TValue> where TType : IBqlDataType
	{
		public abstract class Field<TSelf> : BqlOperand<TSelf>, IBqlField where TSelf : Field<TSelf> { }
		public abstract class Constant<TSelf> : BqlOperand<TSelf>, IBqlConstant where TSelf : Constant<TSelf>
		{
			public readonly TValue Value;
			protected Constant(TValue value) { Value = value; }
			object IBqlConstant.Value => Value;
		}
	}
	public abstract class BqlString : BqlType<IBqlString, string> { }
	public abstract class BqlInt : BqlType<IBqlInt, int> { }
	public abstract class BqlGuid : BqlType<IBqlGuid, Guid> { }
	public abstract class BqlBool : BqlType<IBqlBool, bool> { }
	public abstract class BqlDateTime : BqlType<IBqlDateTime, DateTime> { }
	public abstract class BqlDecimal : BqlType<IBqlDecimal, decimal> { }
	public abstract class BqlByteArray : BqlType<IBqlByteArray, byte[]> { }

	/// <summary>Brackets group a fluent condition.</summary>
	public sealed class Brackets<T> : FbqlCondition<Brackets<T>> { }
}
