/*
 * Lists the recipients of one collections mailing. Each line picks a notification contact type
 * and, for some types, one specific contact, and says whether it is active and whether it goes as
 * Bcc. Lines are keyed by customer, mailing id and an identity line number. The first two keys are
 * copied from the current TALNEMEXRecipient, so lines stay with their mailing. The contact lookup
 * is driven by ContactType through TALNEMEXRecipientContactSelector.
 */
using PX.Data;
using PX.Objects.CS;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A recipient of a customer's collections mailing, given by contact type (P, B, S) or by a
    /// chosen contact (C, E).
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXRecipientDet")]
    public class TALNEMEXRecipientDet : IBqlTable
    {
        #region CustomerID
        /// <summary>
        /// This is copied from the current mailing's customer on insert. On save it is refilled,
        /// and follows a renumbered customer key.
        /// </summary>
        [PXDBInt(IsKey = true)]
        [PXDBDefault(typeof(TALNEMEXRecipient.customerID))]
        [PXUIField(DisplayName = "Customer", Visible = false)]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region MailingID
        /// <summary>
        /// This is copied from the current mailing. PXParent matches both customer and mailing id,
        /// so deleting a mailing deletes its lines.
        /// </summary>
        [PXDBString(30, IsUnicode = true, IsKey = true)]
        [PXDBDefault(typeof(TALNEMEXRecipient.mailingID))]
        [PXParent(typeof(Select<TALNEMEXRecipient, Where<TALNEMEXRecipient.customerID, Equal<Current<customerID>>, And<TALNEMEXRecipient.mailingID, Equal<Current<mailingID>>>>>))]
        [PXUIField(DisplayName = "Mailing ID", Visible = false)]
        public virtual string MailingID { get; set; }
        public abstract class mailingID : PX.Data.BQL.BqlString.Field<mailingID> { }
        #endregion
        #region LineNbr
        /// <summary>
        /// The database identity alone already makes each line unique. The customer and mailing
        /// parts of the key group the lines under their mailing. Until a line is saved it carries a
        /// temporary value.
        /// </summary>
        [PXDBIdentity(IsKey = true)]
        [PXUIField(Enabled = false, Visible = false)]
        public virtual int? LineNbr { get; set; }
        public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }
        #endregion
        #region ContactType
        /// <summary>
        /// This is one character from NotificationContactType's list. New lines start as Primary.
        /// </summary>
        [PXDBString(1, IsFixed = true)]
        [NotificationContactType.List]
        [PXDefault(NotificationContactType.Primary)]
        [PXUIField(DisplayName = "Contact Type")]
        public virtual string ContactType { get; set; }
        public abstract class contactType : PX.Data.BQL.BqlString.Field<contactType> { }
        #endregion
        #region ContactID
        /// <summary>
        /// Used, and then required, for contact types C and E only.
        /// </summary>
        [PXDBInt]
        [TALNEMEXRecipientContactSelector(typeof(TALNEMEXRecipientDet.contactType))]
        [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Contact")]
        public virtual int? ContactID { get; set; }
        /// <summary>
        /// The PXDefault on ContactID sets no value. PersistingCheck.Nothing keeps it from blocking
        /// a save while the field is empty. The selector reads the line's contactType to decide
        /// which contacts to offer.
        /// </summary>
        public abstract class contactID : PX.Data.BQL.BqlInt.Field<contactID> { }
        #endregion
        #region Active
        /// <summary>
        /// New lines start active.
        /// </summary>
        [PXDBBool]
        [PXDefault(true)]
        [PXUIField(DisplayName = "Active")]
        public virtual bool? Active { get; set; }
        public abstract class active : PX.Data.BQL.BqlBool.Field<active> { }
        #endregion
        #region Hidden
        /// <summary>
        /// The property is called Hidden but is labelled Bcc on screen. It is false by default.
        /// </summary>
        [PXDBBool]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Bcc")]
        public virtual bool? Hidden { get; set; }
        public abstract class hidden : PX.Data.BQL.BqlBool.Field<hidden> { }
        #endregion
        #region Email
        /// <summary>
        /// Not stored; loaded from the contact when the row is read or its contact changes.
        /// </summary>
        [PXString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Email", Enabled = false)]
        public virtual string Email { get; set; }
        /// <summary>
        /// Email holds up to 255 characters and is read-only on screen.
        /// </summary>
        public abstract class email : PX.Data.BQL.BqlString.Field<email> { }
        #endregion
        #region CreatedByID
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
        /// This row version makes saving a stale copy of the line fail.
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
