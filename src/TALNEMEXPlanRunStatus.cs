/*
 * Defines the plan run status list. The codes N, C and E are stored in the field, and each is
 * shown with the label from TALNEMEXMessages at the same position. BQL constants let queries
 * compare a status field against each code.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.FA;
using PX.Objects.IN;
using PX.Objects.CR;
using PX.Objects.SO;
using PX.TM;
using PX.Objects.CA;
using PX.SM;

using static Alvinix.CM.TALNEMEXMessages;

namespace Alvinix.CM
{
    public class TALNEMEXPlanRunStatus : PXStringListAttribute
    {
        public const string New = "N";
        public const string Calculated = "C";
        public const string Executed = "E";

        public TALNEMEXPlanRunStatus() : base(
            new string[] {
                New,
                Calculated,
                Executed
            },
            new string[] {
                PlanRunStatusNew,
                PlanRunStatusCalculated,
                PlanRunStatusExecuted
            })
        {

        }
        #region AP_PlanRunStatus
        /// <summary>
        /// Wraps New ("N") for BQL; it is named newStatus because new is a reserved word in C# and
        /// cannot name a class.
        /// </summary>
        public class newStatus : BqlType<IBqlString, string>.Constant<newStatus>
        {
            public newStatus() : base(New) { }
        }
        public class calculated : BqlType<IBqlString, string>.Constant<calculated>
        {
            public calculated() : base(Calculated) { }
        }
        public class executed : BqlType<IBqlString, string>.Constant<executed>
        {
            public executed() : base(Executed) { }
        }
        #endregion
    }
}
