/*
 * Stores, per customer, the collections plan it follows, a default collections contact chosen from
 * that customer's own contacts, and when a plan was last run for it, along with audit, timestamp
 * and note columns. CustomerID is the only key, so a customer has at most one row and so at most
 * one plan at a time. PlanID has no PXDefault, so a row can be saved with no plan.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A customer taken into collections: its plan and its collections contact. One row per
    /// customer.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCustomer")]
    public class TALNEMEXCustomer : IBqlTable
    {
        #region CustomerID
        /// <summary>
        /// As the sole key, CustomerID makes the row one per customer. PXDefault with no value sets
        /// nothing on insert, but its save-time check rejects a row whose customer is still empty.
        /// </summary>
        [Customer(DisplayName = "Customer", IsKey = true, DescriptionField = typeof(Customer.acctName))]
        [PXDefault()]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region PlanID
        /// <summary>
        /// The lookup lists plans with their description and floor. Nothing makes the field
        /// required.
        /// </summary>
        [PXDBString(20, IsUnicode = true)]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>), typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Plan")]
        public virtual string PlanID { get; set; }
        public abstract class planID : PX.Data.BQL.BqlString.Field<planID> { }
        #endregion
        #region DefaultCollContactID
        /// <summary>
        /// The lookup offers only contacts whose business account is this row's customer, read
        /// through Current&lt;customerID&gt;. The customer therefore has to be set before a contact
        /// can be picked from the list.
        /// </summary>
        [PXDBInt]
        [PXSelector(typeof(Search<Contact.contactID, Where<Contact.bAccountID, Equal<Current<customerID>>>>), DescriptionField = typeof(Contact.displayName))]
        [PXUIField(DisplayName = "Collections Contact")]
        public virtual int? DefaultCollContactID { get; set; }
        public abstract class defaultCollContactID : PX.Data.BQL.BqlInt.Field<defaultCollContactID> { }
        #endregion
        #region LastPlanRunDate
        /// <summary>
        /// PreserveTime keeps the time of day as well as the date. The field is read-only on
        /// screen.
        /// </summary>
        [PXDBDate(PreserveTime = true)]
        [PXUIField(DisplayName = "Last Plan Run Date", Enabled = false)]
        public virtual DateTime? LastPlanRunDate { get; set; }
        public abstract class lastPlanRunDate : PX.Data.BQL.BqlDateTime.Field<lastPlanRunDate> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The framework fills the audit columns from here down. It sets the created ones when the
        /// row is first saved and the last-modified ones on every save.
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
        /// This is the row version used for optimistic concurrency: saving a copy of the row read
        /// before someone else's update fails. The property is tstamp and the BQL class is Tstamp.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// This generates the note id that notes and attached files of this customer row hang on.
        /// </summary>
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
}
