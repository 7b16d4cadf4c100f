/*
 * Holds one collection activity row. The bound columns are read from and saved to the database.
 * Selected, OwnerName and ReportsTo are unbound and live only in the cache, and the audit and
 * timestamp columns are stamped by the framework when the row is saved. ContactID's selector reads
 * the current CustomerID, so a customer must be set before a contact can be picked. In the example
 * host a script can give OwnerID as "@username"; Value turns that into the user's PKID, and Show
 * prints a matching Guid back as "@username".
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.SM;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A collection activity (task, phone call, note, email or fax) for one customer, keyed by its
    /// note ID. An activity with a completed date is closed.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXActivity")]
    [PXPrimaryGraph(typeof(TALNEMEXActivityEntry))]
    public class TALNEMEXActivity : IBqlTable
    {
        #region NoteID
        /// <summary>
        /// Generated when a row is inserted without one, so a copy with a cleared note ID gets its
        /// own.
        /// </summary>
        [PXNote(IsKey = true)]
        [PXUIField(DisplayName = "Note ID")]
        public virtual Guid? NoteID { get; set; }
        /// <summary>
        /// NoteID carries PXNote, so the host's Format leaves it out of a printout. A script sees
        /// the key only by naming it, as in "show Activities NoteID".
        /// </summary>
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
        #region ClassID
        /// <summary>
        /// Holds a TALNEMEXActivityClass value. TALNEMEXActClass in Collections.Common maps its
        /// members onto the same constants, so casting one of them to int gives a valid ClassID.
        /// </summary>
        [PXDBInt]
        [TALNEMEXActivityClass]
        [PXUIField(DisplayName = "Class")]
        public virtual int? ClassID { get; set; }
        public abstract class classID : PX.Data.BQL.BqlInt.Field<classID> { }
        #endregion
        #region CustomerID
        /// <summary>
        /// ContactID's selector depends on this field through Current&lt;customerID&gt;. Values are
        /// typed pair by pair in script order by the host's Set, so a script should set CustomerID=
        /// before ContactID=.
        /// </summary>
        [Customer(DescriptionField = typeof(Customer.acctName))]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region ContactID
        /// <summary>
        /// Only contacts whose bAccountID equals the current row's CustomerID are offered and
        /// verified. The description shown is the contact's display name.
        /// </summary>
        [PXDBInt]
        [PXSelector(typeof(Search<Contact.contactID, Where<Contact.bAccountID, Equal<Current<customerID>>>>), DescriptionField = typeof(Contact.displayName))]
        [PXUIField(DisplayName = "Contact")]
        public virtual int? ContactID { get; set; }
        public abstract class contactID : PX.Data.BQL.BqlInt.Field<contactID> { }
        #endregion
        #region OwnerID
        /// <summary>
        /// The user types or picks a username (SubstituteKey), while the column stores the user's
        /// PKID. The first name, last name and email columns are shown in the lookup.
        /// </summary>
        [PXDBGuid(false)]
        [PXSelector(typeof(Search<Users.pKID>),
            typeof(Users.firstName), typeof(Users.lastName), typeof(Users.email), SubstituteKey = typeof(Users.username))]
        [PXUIField(DisplayName = "Owner")]
        public virtual Guid? OwnerID { get; set; }
        public abstract class ownerID : PX.Data.BQL.BqlGuid.Field<ownerID> { }
        #endregion
        #region Subject
        [PXDBString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Subject")]
        public virtual string Subject { get; set; }
        public abstract class subject : PX.Data.BQL.BqlString.Field<subject> { }
        #endregion
        #region Body
        [PXDBText(IsUnicode = true)]
        [PXUIField(DisplayName = "Activity Details")]
        public virtual string Body { get; set; }
        public abstract class body : PX.Data.BQL.BqlString.Field<body> { }
        #endregion
        #region MailTo
        /// <summary>
        /// The mail address fields hold lists joined with ";".
        /// </summary>
        [PXDBString(500, IsUnicode = true)]
        [PXUIField(DisplayName = "To")]
        public virtual string MailTo { get; set; }
        /// <summary>
        /// The length limits the whole joined list, not each address. This holds for MailCc,
        /// MailBcc and MailFrom as well.
        /// </summary>
        public abstract class mailTo : PX.Data.BQL.BqlString.Field<mailTo> { }
        #endregion
        #region MailCc
        [PXDBString(500, IsUnicode = true)]
        [PXUIField(DisplayName = "Cc")]
        public virtual string MailCc { get; set; }
        public abstract class mailCc : PX.Data.BQL.BqlString.Field<mailCc> { }
        #endregion
        #region MailBcc
        [PXDBString(500, IsUnicode = true)]
        [PXUIField(DisplayName = "Bcc")]
        public virtual string MailBcc { get; set; }
        public abstract class mailBcc : PX.Data.BQL.BqlString.Field<mailBcc> { }
        #endregion
        #region MailFrom
        [PXDBString(500, IsUnicode = true)]
        [PXUIField(DisplayName = "From")]
        public virtual string MailFrom { get; set; }
        public abstract class mailFrom : PX.Data.BQL.BqlString.Field<mailFrom> { }
        #endregion
        #region PhoneToCall
        /// <summary>
        /// Free text up to 50 characters; nothing here checks the format.
        /// </summary>
        [PXDBString(50, IsUnicode = true)]
        [PXUIField(DisplayName = "Phone To Call")]
        public virtual string PhoneToCall { get; set; }
        public abstract class phoneToCall : PX.Data.BQL.BqlString.Field<phoneToCall> { }
        #endregion
        #region StartDate
        /// <summary>
        /// StartDate and DueDate are plain dates; CompletedDate keeps the time. The host's Show
        /// prints a value whose time of day is zero as yyyy-MM-dd, and any other value as
        /// yyyy-MM-dd HH:mm:ss.
        /// </summary>
        [PXDBDate]
        [PXUIField(DisplayName = "Start Date")]
        public virtual DateTime? StartDate { get; set; }
        public abstract class startDate : PX.Data.BQL.BqlDateTime.Field<startDate> { }
        #endregion
        #region DueDate
        [PXDBDate]
        [PXUIField(DisplayName = "Due Date")]
        public virtual DateTime? DueDate { get; set; }
        public abstract class dueDate : PX.Data.BQL.BqlDateTime.Field<dueDate> { }
        #endregion
        #region CompletedDate
        /// <summary>
        /// Null while the activity is open.
        /// </summary>
        [PXDBDate(PreserveTime = true)]
        [PXUIField(DisplayName = "Completed", Enabled = false)]
        public virtual DateTime? CompletedDate { get; set; }
        /// <summary>
        /// CompletedDate is shown read-only (Enabled = false). In screen mode the host's Set
        /// rejects typing it with "the field is disabled", unless a RowSelected handler turns the
        /// field on. The row command sets values without screen mode, so it can fill this field.
        /// </summary>
        public abstract class completedDate : PX.Data.BQL.BqlDateTime.Field<completedDate> { }
        #endregion
        #region Status
        /// <summary>
        /// A new row starts as Open. PXDefault also makes saving require a value, so the host's row
        /// command turns that check off when a script gives Status=null and wants a NULL column.
        /// </summary>
        [PXDBString(10, IsUnicode = true)]
        [TALNEMEXActivityStatus]
        [PXDefault(TALNEMEXActivityStatus.Open)]
        [PXUIField(DisplayName = "Status")]
        public virtual string Status { get; set; }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
        #endregion
        #region CategoryID
        /// <summary>
        /// A plain integer with no selector, so any value is accepted.
        /// </summary>
        [PXDBInt]
        [PXUIField(DisplayName = "Category")]
        public virtual int? CategoryID { get; set; }
        public abstract class categoryID : PX.Data.BQL.BqlInt.Field<categoryID> { }
        #endregion
        #region PlanID
        /// <summary>
        /// Plan, step and date of the plan run that created the activity.
        /// </summary>
        [PXDBString(20, IsUnicode = true)]
        [PXUIField(DisplayName = "Plan")]
        public virtual string PlanID { get; set; }
        /// <summary>
        /// The BQL class is spelled planid, not planID, and plandate below is spelled the same way.
        /// Queries must use those names, while the host matches the property names
        /// case-insensitively.
        /// </summary>
        public abstract class planid : PX.Data.BQL.BqlString.Field<planid> { }
        #endregion
        #region PlanStep
        [PXDBInt]
        [PXUIField(DisplayName = "Plan Step")]
        public virtual int? PlanStep { get; set; }
        public abstract class planStep : PX.Data.BQL.BqlInt.Field<planStep> { }
        #endregion
        #region PlanDate
        [PXDBDate]
        [PXUIField(DisplayName = "Plan Date")]
        public virtual DateTime? PlanDate { get; set; }
        public abstract class plandate : PX.Data.BQL.BqlDateTime.Field<plandate> { }
        #endregion
        #region Selected
        /// <summary>
        /// An unbound field with a default of false, so a tick lives only in the cache and is not
        /// saved. The host's check command sets Selected=true on every row that matches its pairs.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Selected")]
        public virtual bool? Selected { get; set; }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
        #endregion
        #region OwnerName
        /// <summary>
        /// Nothing in this class fills OwnerName or ReportsTo. While they are null, the host's
        /// Format leaves them out of a printout.
        /// </summary>
        [PXString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Owner", Enabled = false)]
        public virtual string OwnerName { get; set; }
        public abstract class ownerName : PX.Data.BQL.BqlString.Field<ownerName> { }
        #endregion
        #region ReportsTo
        [PXString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Reports To", Enabled = false)]
        public virtual string ReportsTo { get; set; }
        public abstract class reportsTo : PX.Data.BQL.BqlString.Field<reportsTo> { }
        #endregion
        #region CreatedByID
        /// <summary>
        /// The audit fields are stamped by the framework on save. The host's Format hides any field
        /// whose attribute type starts with PXDBCreated or PXDBLastModified unless the field is
        /// named.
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
        /// The property is lower-case tstamp while its BQL class is Tstamp. The host's Format skips
        /// byte[] fields when no names are given.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
    }
}
