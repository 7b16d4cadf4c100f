/*
 * Maps how far past due a document is to a step of a collection plan. GetOverdueDays counts whole
 * days from the due date to today, and GetPlanNextStep picks the enabled step whose day range
 * covers that count.
 */
using Alvinix.CM;
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using System;

namespace Collections.Common
{
    public static class TALNEMEXPlanCalculationHelper
    {
        /// <summary>
        /// Steps are checked from 8 down to 1 with inclusive bounds, so where ranges overlap the
        /// higher step wins, for example 10 days with step 2 at 5–15 and step 3 at 10–20 gives 3.
        /// The result is -1 when no active step matches.
        /// </summary>
        public static int GetPlanNextStep(int overdueDays, TALNEMEXPlan plan)
        {
            if (overdueDays >= plan.activity8Days && overdueDays <= plan.activity8DaysMax && plan.ActiveStep8 == true)
                return 8;
            if (overdueDays >= plan.activity7Days && overdueDays <= plan.activity7DaysMax && plan.ActiveStep7 == true)
                return 7;
            if (overdueDays >= plan.activity6Days && overdueDays <= plan.activity6DaysMax && plan.ActiveStep6 == true)
                return 6;
            if (overdueDays >= plan.activity5Days && overdueDays <= plan.activity5DaysMax && plan.ActiveStep5 == true)
                return 5;
            if (overdueDays >= plan.activity4Days && overdueDays <= plan.activity4DaysMax && plan.ActiveStep4 == true)
                return 4;
            if (overdueDays >= plan.activity3Days && overdueDays <= plan.activity3DaysMax && plan.ActiveStep3 == true)
                return 3;
            if (overdueDays >= plan.activity2Days && overdueDays <= plan.activity2DaysMax && plan.ActiveStep2 == true)
                return 2;
            if (overdueDays >= plan.activity1Days && overdueDays <= plan.activity1DaysMax && plan.ActiveStep1 == true)
                return 1;
            return -1;
        }

        public static int GetOverdueDays(DateTime dueDate)
        {
            // Only dates are compared, so a due date of yesterday gives 1 and a future due date
            // gives a negative count.
            return (int)(DateTime.Today - dueDate.Date).TotalDays;
        }
    }
}
