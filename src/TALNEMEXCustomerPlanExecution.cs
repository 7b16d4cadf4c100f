/*
 * Tracks, for each plan and customer, how far collections has gone: the number of the last step
 * executed and the plan run that executed it. The key is the pair CMPlanID and CustomerID, so a
 * customer can keep one row for every plan it has been on. TALNEMEXCustomer, by contrast, holds
 * just one plan per customer. PXPrimaryGraph makes TALNEMEXCustomerPlanExecutionMaint the screen
 * opened when a row of this table is navigated to.
 */
using PX.Data;
using PX.Objects.AR;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// The last plan run and step executed for a customer on a plan; one row per plan and
    /// customer.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCustomerPlanExecution")]
    [PXPrimaryGraph(typeof(TALNEMEXCustomerPlanExecutionMaint))]
    public class TALNEMEXCustomerPlanExecution : IBqlTable
    {
        #region CMPlanID
        /// <summary>
        /// This is the first half of the composite key. PXDefault() with no value makes the plan
        /// required when the row is saved. The lookup lists plans with description and floor.
        /// </summary>
        [PXDBString(20, IsUnicode = true, IsKey = true)]
        [PXDefault()]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>), typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Plan")]
        public virtual string CMPlanID { get; set; }
        public abstract class cMPlanID : PX.Data.BQL.BqlString.Field<cMPlanID> { }
        #endregion
        #region CustomerID
        /// <summary>
        /// This is the second half of the key, and it is also required on save.
        /// </summary>
        [Customer(DisplayName = "Customer", IsKey = true)]
        [PXDefault()]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region LastExecutedStep
        /// <summary>
        /// This is a nullable int with no default: null means no step has been recorded. Nothing
        /// here limits the range of step numbers.
        /// </summary>
        [PXDBInt]
        [PXUIField(DisplayName = "Last Executed Step")]
        public virtual int? LastExecutedStep { get; set; }
        public abstract class lastExecutedStep : PX.Data.BQL.BqlInt.Field<lastExecutedStep> { }
        #endregion
        #region LastExecutedPlanRefNbr
        /// <summary>
        /// The lookup offers plan run numbers from TALNEMEXPlanRunHeader.planRefNbr. The column
        /// holds up to 15 characters and is optional.
        /// </summary>
        [PXDBString(15, IsUnicode = true)]
        [PXSelector(typeof(Search<TALNEMEXPlanRunHeader.planRefNbr>))]
        [PXUIField(DisplayName = "Last Executed Plan Run")]
        public virtual string LastExecutedPlanRefNbr { get; set; }
        public abstract class lastExecutedPlanRefNbr : PX.Data.BQL.BqlString.Field<lastExecutedPlanRefNbr> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The framework fills the audit columns below: created values on the first save,
        /// last-modified values on each save.
        /// </summary>
        [PXDBCreatedByID()]
        public virtual Guid? CreatedByID { get; set; }
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        #endregion
        #region CreatedByScreenID
        [PXDBCreatedByScreenID()]
        public virtual string CreatedByScreenID { get; set; }
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        #endregion
        #region CreatedDateTime
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedDateTime { get; set; }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        #endregion
        #region LastModifiedByID
        [PXDBLastModifiedByID()]
        public virtual Guid? LastModifiedByID { get; set; }
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        #endregion
        #region LastModifiedByScreenID
        [PXDBLastModifiedByScreenID()]
        public virtual string LastModifiedByScreenID { get; set; }
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        #endregion
        #region LastModifiedDateTime
        [PXDBLastModifiedDateTime()]
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        #endregion
        #region Tstamp
        /// <summary>
        /// This row version makes saving a stale copy of the row fail.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// This generates the note id that notes and files for this plan and customer pair attach
        /// to.
        /// </summary>
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
}
