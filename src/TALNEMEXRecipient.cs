/*
 * Holds a customer's collections mailings. Each is identified by a MailingID within the customer
 * and carries the template to use and an active flag. CustomerID is copied from the current
 * Customer row, and PXParent ties each mailing to that customer, so deleting the customer deletes
 * its mailings. TALNEMEXRecipientDet lines attach to a mailing in the same way, by customer and
 * mailing id.
 */
using PX.Data;
using PX.Objects.AR;
using PX.SM;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A collections mailing of a customer: the notification template it applies to. Its
    /// recipients are the TALNEMEXRecipientDet rows.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXRecipient")]
    public class TALNEMEXRecipient : IBqlTable
    {
        #region CustomerID
        /// <summary>
        /// This hidden key part is copied from the current Customer's bAccountID on insert. On
        /// save, PXDBDefault also carries over a customer key that the database renumbered, so
        /// mailings can be added to a customer that has not been saved yet.
        /// </summary>
        [PXDBInt(IsKey = true)]
        [PXDBDefault(typeof(Customer.bAccountID))]
        [PXParent(typeof(Select<Customer, Where<Customer.bAccountID, Equal<Current<customerID>>>>))]
        [PXUIField(DisplayName = "Customer", Visible = false)]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region MailingID
        /// <summary>
        /// This is the second key part: free text of up to 30 characters, required on save. The
        /// same MailingID may be used by different customers.
        /// </summary>
        [PXDBString(30, IsUnicode = true, IsKey = true)]
        [PXDefault()]
        [PXUIField(DisplayName = "Mailing ID")]
        public virtual string MailingID { get; set; }
        public abstract class mailingID : PX.Data.BQL.BqlString.Field<mailingID> { }
        #endregion
        #region NotificationID
        /// <summary>
        /// Holds the notification template's name.
        /// </summary>
        [PXDBString(255, IsUnicode = true)]
        [PXSelector(typeof(Search<Notification.name>))]
        [PXUIField(DisplayName = "Template")]
        public virtual string NotificationID { get; set; }
        /// <summary>
        /// The column holds up to 255 characters and is not required, so a mailing can be saved
        /// without a template.
        /// </summary>
        public abstract class notificationID : PX.Data.BQL.BqlString.Field<notificationID> { }
        #endregion
        #region ActiveMailing
        /// <summary>
        /// New mailings start active.
        /// </summary>
        [PXDBBool]
        [PXDefault(true)]
        [PXUIField(DisplayName = "Active")]
        public virtual bool? ActiveMailing { get; set; }
        public abstract class activeMailing : PX.Data.BQL.BqlBool.Field<activeMailing> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The framework fills the audit columns below: created values on the first save,
        /// last-modified values on every save.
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
        /// This row version makes saving a stale copy of the mailing fail.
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
