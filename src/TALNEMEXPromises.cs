/*
 * Records customer promises to pay. Each holds the customer, one of its contacts, the collector
 * who took the promise, whether it covers an amount or one invoice, the amount, and the date by
 * which it falls due. Status starts as Open and Broken as false, and Broken and LastChecked are
 * read-only on screen. PromiseID is numbered from the setup's promise sequence, dated by the
 * creation date. TALNEMEXPromiseEntry is the screen opened when a promise is navigated to.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A customer's promise to pay, either a payment amount (PM) or one invoice (PI), by a date.
    /// TALNEMEXPromiseChecker closes it once enough has been paid.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXPromises")]
    [PXPrimaryGraph(typeof(TALNEMEXPromiseEntry))]
    public class TALNEMEXPromises : IBqlTable
    {
        #region PromiseID
        /// <summary>
        /// Numbered from the setup's promise sequence.
        /// </summary>
        [PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXDefault()]
        [AutoNumber(typeof(TALNEMEXSetup.promiseSeq), typeof(createdByDateTime))]
        [PXSelector(typeof(Search<promiseID>), typeof(promiseID))]
        [PXUIField(DisplayName = "Promise Nbr.")]
        public virtual string PromiseID { get; set; }
        /// <summary>
        /// AutoNumber takes the date for the new number from createdByDateTime, so renaming that
        /// field means changing this attribute as well.
        /// </summary>
        public abstract class promiseID : PX.Data.BQL.BqlString.Field<promiseID> { }
        #endregion
        #region CustomerID
        /// <summary>
        /// The customer is required on save. The contact and invoice lookups below filter on the
        /// value held here.
        /// </summary>
        [Customer(DescriptionField = typeof(Customer.acctName))]
        [PXDefault()]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
        #endregion
        #region ContactID
        /// <summary>
        /// Only contacts whose business account is this promise's customer are offered. No contact
        /// is required.
        /// </summary>
        [PXDBInt]
        [PXSelector(typeof(Search<Contact.contactID, Where<Contact.bAccountID, Equal<Current<customerID>>>>), DescriptionField = typeof(Contact.displayName))]
        [PXUIField(DisplayName = "Contact")]
        public virtual int? ContactID { get; set; }
        public abstract class contactID : PX.Data.BQL.BqlInt.Field<contactID> { }
        #endregion
        #region Collector
        /// <summary>
        /// No Guid is generated on insert. The lookup offers only TALNEMEXCollectors rows whose
        /// collector flag is true, shows them by username and describes the chosen one by full
        /// name.
        /// </summary>
        [PXDBGuid(false)]
        [PXSelector(typeof(Search<TALNEMEXCollectors.userID, Where<TALNEMEXCollectors.collector, Equal<True>>>),
            typeof(TALNEMEXCollectors.firstName), typeof(TALNEMEXCollectors.lastName), typeof(TALNEMEXCollectors.email),
            SubstituteKey = typeof(TALNEMEXCollectors.username), DescriptionField = typeof(TALNEMEXCollectors.fullName))]
        [PXUIField(DisplayName = "Collector")]
        public virtual Guid? Collector { get; set; }
        public abstract class collector : PX.Data.BQL.BqlGuid.Field<collector> { }
        #endregion
        #region Type
        /// <summary>
        /// This is a fixed two-character code from TALNEMEXPromiseType's list. New promises start
        /// as TALNEMEXPromiseType.Payment.
        /// </summary>
        [PXDBString(2, IsFixed = true)]
        [TALNEMEXPromiseType]
        [PXDefault(TALNEMEXPromiseType.Payment)]
        [PXUIField(DisplayName = "Type")]
        public virtual string Type { get; set; }
        public abstract class type : PX.Data.BQL.BqlString.Field<type> { }
        #endregion
        #region Status
        /// <summary>
        /// New promises start as Open. TALNEMEXPromiseCheckFilter's lookup offers only promises
        /// with the open status, so a promise whose status changes drops out of that lookup.
        /// </summary>
        [PXDBString(10, IsUnicode = true)]
        [TALNEMEXPromiseStatus]
        [PXDefault(TALNEMEXPromiseStatus.Open)]
        [PXUIField(DisplayName = "Status")]
        public virtual string Status { get; set; }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
        #endregion
        #region DocType
        /// <summary>
        /// This is an invoice document type from ARInvoiceType's list, with no default. The RefNbr
        /// lookup filters on it.
        /// </summary>
        [PXDBString(3, IsFixed = true)]
        [ARInvoiceType.List()]
        [PXUIField(DisplayName = "Doc. Type")]
        public virtual string DocType { get; set; }
        public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
        #endregion
        #region RefNbr
        /// <summary>
        /// The promised invoice; used by type PI only and cleared to "" otherwise.
        /// </summary>
        [PXDBString(15, IsUnicode = true)]
        [PXSelector(typeof(Search<ARInvoice.refNbr, Where<ARInvoice.customerID, Equal<Current<customerID>>, And<ARInvoice.docType, Equal<Current<docType>>>>>))]
        [PXUIField(DisplayName = "Reference Nbr.")]
        public virtual string RefNbr { get; set; }
        /// <summary>
        /// The RefNbr lookup offers only invoices of this promise's customer with the chosen
        /// DocType. For the list to be meaningful, both the customer and DocType have to be set
        /// first.
        /// </summary>
        public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
        #endregion
        #region PayAmount
        /// <summary>
        /// The amount has two decimals and is 0 on insert. PXDefault rejects null at save, but a
        /// zero amount is accepted.
        /// </summary>
        [PXDBDecimal(2)]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Amount")]
        public virtual decimal? PayAmount { get; set; }
        public abstract class payAmount : PX.Data.BQL.BqlDecimal.Field<payAmount> { }
        #endregion
        #region PayByDate
        /// <summary>
        /// Payments dated from the promise's creation up to this date count towards it.
        /// </summary>
        [PXDBDate]
        [PXUIField(DisplayName = "Pay By")]
        public virtual DateTime? PayByDate { get; set; }
        /// <summary>
        /// There is no default and no save-time check, so a promise can be saved with no pay-by
        /// date.
        /// </summary>
        public abstract class payByDate : PX.Data.BQL.BqlDateTime.Field<payByDate> { }
        #endregion
        #region Broken
        /// <summary>
        /// False on insert and read-only on screen.
        /// </summary>
        [PXDBBool]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Broken", Enabled = false)]
        public virtual bool? Broken { get; set; }
        public abstract class broken : PX.Data.BQL.BqlBool.Field<broken> { }
        #endregion
        #region LastChecked
        /// <summary>
        /// PXDBDate without PreserveTime keeps only the date part. The field is read-only on
        /// screen.
        /// </summary>
        [PXDBDate]
        [PXUIField(DisplayName = "Last Checked", Enabled = false)]
        public virtual DateTime? LastChecked { get; set; }
        public abstract class lastChecked : PX.Data.BQL.BqlDateTime.Field<lastChecked> { }
        #endregion
        #region Selected
        /// <summary>
        /// This is an unbound flag held only in the cache. It is reset to false each time a row is
        /// read.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "Selected")]
        public virtual bool? Selected { get; set; }
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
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
        #region CreatedByDateTime
        /// <summary>
        /// The other tables name this audit column CreatedDateTime. Here it is CreatedByDateTime,
        /// and the AutoNumber on PromiseID refers to it by that name.
        /// </summary>
        [PXDBCreatedDateTime()]
        public virtual DateTime? CreatedByDateTime { get; set; }
        public abstract class createdByDateTime : PX.Data.BQL.BqlDateTime.Field<createdByDateTime> { }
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
        /// This row version makes a save from a stale copy of the promise fail.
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
