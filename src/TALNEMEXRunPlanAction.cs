/*
 * Defines the run plan action list: SE, CA and EX codes are shown with labels from
 * TALNEMEXMessages, plus a BQL constant per code for use in queries.
 */
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
	public class TALNEMEXRunPlanAction : PXStringListAttribute
	{
		/// <summary>
		/// SE carries the "&lt;SELECT&gt;" caption, the one entry worded as a prompt rather than an
		/// action.
		/// </summary>
		public const string Select = "SE";
		public const string Calculate = "CA";
		public const string Execute = "EX";

		public TALNEMEXRunPlanAction() : base(
			new string[] {
				Select,
				Calculate,
				Execute
			},
			new string[] {
				TALNEMEXMessages.PlanRunActionSelect,
				TALNEMEXMessages.PlanRunActionCalculate,
				TALNEMEXMessages.PlanRunActionExecute
			})
		{
		}
		
		#region AP_PlanStepAction
		public class select : BqlType<IBqlString, string>.Constant<select>
		{
			public select() : base(Select) { }
		}
		public class calculate : BqlType<IBqlString, string>.Constant<calculate>
		{
			public calculate() : base(Calculate) { }
		}
		public class execute : BqlType<IBqlString, string>.Constant<execute>
		{
			public execute() : base(Execute) { }
		}
		#endregion
	}
}
