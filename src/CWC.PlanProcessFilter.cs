/*
 * Unbound parameters for processing a plan run: a plan run reference, a plan, and the user to run
 * as, which defaults to whoever is signed in.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.GL;
using PX.SM;

namespace Alvinix.CM
{
    [Serializable]
    [PXCacheName("TALNEMEXPlanProcessFilter")]
    public sealed class TALNEMEXPlanProcessFilter : IBqlTable
    {
        #region PlanRefNbr
        /// <summary>
        /// The leading '&gt;' in the mask upper-cases input, which is capped at 15 characters. The
        /// lookup offers only plan runs whose status equals the calculated constant.
        /// </summary>
        [PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXSelector(typeof(Search<TALNEMEXPlanRunHeader.planRefNbr,
            Where<TALNEMEXPlanRunHeader.status, Equal<TALNEMEXPlanRunStatus.calculated>>>),
            typeof(TALNEMEXPlanRunHeader.planRefNbr))]
        [PXUIField(FieldName = "Plan RefNbr")]
        public string PlanRefNbr { get; set; }
        public abstract class planRefNbr : PX.Data.BQL.BqlType<IBqlString, string>.Field<planRefNbr> { }
        #endregion
        #region CMPlanID
        [PXString]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>),
            typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Plan")]
        public string CMPlanID { get; set; }
        public abstract class cMPlanID : PX.Data.BQL.BqlType<IBqlString, string>.Field<cMPlanID> { }
        #endregion
        #region RunAsUser
        /// <summary>
        /// Defaults to the current user's ID. The lookup stores the user GUID but shows and accepts
        /// the username, with first name, last name and e-mail as columns.
        /// </summary>
        [PXGuid]
        [PXDefault(typeof(AccessInfo.userID))]
        [PXSelector(typeof(Search<Users.pKID>),
            typeof(Users.firstName), typeof(Users.lastName), typeof(Users.email), SubstituteKey = typeof(Users.username))]
        [PXUIField(DisplayName = "Run As User")]
        public Guid? RunAsUser { get; set; }
        public abstract class runAsUser : PX.Data.BQL.BqlType<IBqlGuid, Guid>.Field<runAsUser> { }
        #endregion
    }
}
