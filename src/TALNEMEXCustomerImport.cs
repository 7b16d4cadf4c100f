/*
 * Holds uploaded rows, each pairing a collector user with a customer, one of that customer's
 * contacts and a plan. ImportID is a database identity and the only key, so the same collector and
 * customer may appear in several rows. Imported is stored, starts false and is read-only on
 * screen. Selected is not stored and marks rows only for as long as they stay in the cache.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// An uploaded collector/customer/plan row waiting to be imported; Imported is set once it has
    /// been.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCustomerImport")]
    public class TALNEMEXCustomerImport : IBqlTable
    {
        #region ImportID
        /// <summary>
        /// The database numbers each new row. Until it is saved, the row carries a temporary
        /// identity value.
        /// </summary>
        [PXDBIdentity(IsKey = true)]
        [PXUIField(DisplayName = "Import ID", Visible = false)]
        public virtual int? ImportID { get; set; }
        public abstract class importID : PX.Data.BQL.BqlInt.Field<importID> { }
        #endregion
        #region UserID
        /// <summary>
        /// PXDBGuid(false) leaves the value empty on insert instead of generating a Guid.
        /// SubstituteKey makes the lookup show and accept the username, not the Guid, and it lists
        /// first name, last name and email beside it.
        /// </summary>
        [PXDBGuid(false)]
        [PXSelector(typeof(Search<Users.pKID>),
            typeof(Users.firstName), typeof(Users.lastName), typeof(Users.email), SubstituteKey = typeof(Users.username))]
        [PXUIField(DisplayName = "Collector")]
        public virtual Guid? UserID { get; set; }
        public abstract class userID : PX.Data.BQL.BqlGuid.Field<userID> { }
        #endregion
        #region CustomerID
        /// <summary>
        /// Unlike TALNEMEXCustomer, this field is neither a key nor required. An import row can
        /// therefore be saved without a customer.
        /// </summary>
        [Customer(DescriptionField = typeof(Customer.acctName))]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region DefaultContactID
        /// <summary>
        /// Only contacts of this row's own customer are offered (Current&lt;customerID&gt;).
        /// TALNEMEXCustomer has a column with the same lookup, named DefaultCollContactID there.
        /// </summary>
        [PXDBInt]
        [PXSelector(typeof(Search<Contact.contactID, Where<Contact.bAccountID, Equal<Current<customerID>>>>), DescriptionField = typeof(Contact.displayName))]
        [PXUIField(DisplayName = "Collections Contact")]
        public virtual int? DefaultContactID { get; set; }
        public abstract class defaultContactID : PX.Data.BQL.BqlInt.Field<defaultContactID> { }
        #endregion
        #region PlanID
        /// <summary>
        /// This uses the same plan lookup as TALNEMEXCustomer.PlanID. It is optional and holds up
        /// to 20 characters.
        /// </summary>
        [PXDBString(20, IsUnicode = true)]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>), typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Plan")]
        public virtual string PlanID { get; set; }
        public abstract class planID : PX.Data.BQL.BqlString.Field<planID> { }
        #endregion
        #region Imported
        /// <summary>
        /// PXDefault(false) stores false on insert. The field cannot be edited on screen.
        /// </summary>
        [PXDBBool]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Imported", Enabled = false)]
        public virtual bool? Imported { get; set; }
        public abstract class imported : PX.Data.BQL.BqlBool.Field<imported> { }
        #endregion
        #region Selected
        /// <summary>
        /// PXBool binds no column, so the value lives only in the cache. PXUnboundDefault sets it
        /// back to false each time a row is read from the database, so a selection does not survive
        /// a reload.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Selected")]
        public virtual bool? Selected { get; set; }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The framework fills these audit columns: the created ones on the first save, the
        /// last-modified ones on every save.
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
        /// This row version makes a save fail when the row was changed by someone else after it was
        /// read.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
}
