/*
 * Holds unbound, memory-only filter values: an origin and a target collector user, an optional
 * customer class, and a flag for removing customers from the origin. Both collector pickers list
 * only users flagged as collectors. The target list leaves out whichever user is currently chosen
 * as origin.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using System;

namespace Alvinix.CM
{
    [Serializable]
    [PXCacheName("TALNEMEXReassingCollectorFilter")]
    [PXVirtual()]
    public sealed class TALNEMEXReassingCollectorFilter : IBqlTable
    {
        #region OriginCollectorId
        public abstract class originCollectorId : PX.Data.BQL.BqlGuid.Field<originCollectorId>
        {
        }
        /// <summary>
        /// The stored value is the user's GUID, while the field shows the username, and the lookup
        /// lists first name, last name and email; Required marks the field on screen.
        /// </summary>
        [PXGuid]
        [PXUIField(DisplayName = "Origin Collector", Required = true)]
        [PXSelector(
            typeof(Search2<Users.pKID,
                InnerJoin<TALNEMEXCollectors, On<TALNEMEXCollectors.userID, Equal<Users.pKID>,
                    And<TALNEMEXCollectors.collector, Equal<True>>>>>),
            typeof(Users.firstName),
            typeof(Users.lastName),
            typeof(Users.email),
            SubstituteKey = typeof(Users.username))]
        public Guid? OriginCollectorId
        {
            get;
            set;
        }
        #endregion

        #region TargetCollectorId
        public abstract class targetCollectorId : PX.Data.BQL.BqlGuid.Field<targetCollectorId>
        {
        }
        /// <summary>
        /// Current&lt;originCollectorId&gt; reads the filter's chosen origin, so the same user
        /// cannot be both origin and target; the field starts disabled.
        /// </summary>
        [PXGuid]
        [PXUIField(DisplayName = "Target Collector", Required = true, Enabled = false)]
        [PXSelector(
            typeof(Search2<Users.pKID,
                InnerJoin<TALNEMEXCollectors, On<TALNEMEXCollectors.userID, Equal<Users.pKID>,
                    And<TALNEMEXCollectors.collector, Equal<True>>>>,
                Where<Users.pKID, NotEqual<Current<originCollectorId>>>>),
            typeof(Users.firstName),
            typeof(Users.lastName),
            typeof(Users.email),
            SubstituteKey = typeof(Users.username))]
        public Guid? TargetCollectorId
        {
            get;
            set;
        }
        #endregion

        #region CustomerClass
        public abstract class customerClass : PX.Data.BQL.BqlString.Field<TALNEMEXReassingCollectorFilter.customerClass>
        {
        }
        /// <summary>
        /// CacheGlobal keeps the class list in a shared cache, and the class description appears
        /// beside the selected code.
        /// </summary>
        [PXString]
        [PXUIField(DisplayName = "Customer Class")]
        [PXSelector(typeof(CustomerClass.customerClassID), CacheGlobal = true, DescriptionField = typeof(CustomerClass.descr))]
        public string CustomerClass
        {
            get;
            set;
        }
        #endregion

        #region RemoveCustomersFromOrigin
        public abstract class removeCustomersFromOrigin : PX.Data.BQL.BqlBool.Field<removeCustomersFromOrigin>
        {
        }
        /// <summary>
        /// Defaults to false when the filter row is created.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Remove Customers from Origin Collector")]
        public bool? RemoveCustomersFromOrigin
        {
            get;
            set;
        }
        #endregion
    }
}
