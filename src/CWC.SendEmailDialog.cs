/*
 * Unbound dialog state for sending e-mails. It holds a template name and two one-character flags,
 * one to create an activity and one to attach the selected invoices. The recipient contact is
 * limited to the customer of the current TALNEMEXActivity record.
 */
using PX.Data;
using PX.Objects.CR;
using PX.Objects.GL;
using PX.SM;
using System;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    [PXVirtual]
    [PXCacheName("TALNEMEXSendEmailDialog")]
    [Serializable]
    public class TALNEMEXSendEmailDialog : IBqlTable
    {

        #region ActivityTemplate
        protected String _ActivityTemplate;
        /// <summary>
        /// The property is named activityTemplate and its BQL field class ActivityTemplate, so
        /// references must use these exact spellings.
        /// </summary>
        [PXString(255, IsUnicode = true)]
        [PXUIField(DisplayName = "Template")]
        [PXSelector(typeof(Search<Notification.name>))]
        public virtual String activityTemplate
        {
            get
            {
                return this._ActivityTemplate;
            }
            set
            {
                this._ActivityTemplate = value;
            }
        }
        public abstract class ActivityTemplate : PX.Data.BQL.BqlType<IBqlString, string>.Field<ActivityTemplate> { }
        #endregion
        #region CreateActivity
        protected String _CreateActivity;
        /// <summary>
        /// Stored as a one-character string rather than a boolean, defaulting to "1" on each new
        /// dialog row.
        /// </summary>
        [PXString(1)]
        [PXUIField(DisplayName = "Create Activity", Visibility = PXUIVisibility.SelectorVisible)]
        [PXUnboundDefault("1")]
        public virtual String CreateActivity
        {
            get
            {
                return this._CreateActivity;
            }
            set
            {
                this._CreateActivity = value;
            }
        }
        public abstract class createActivity : PX.Data.BQL.BqlType<IBqlString, string>.Field<createActivity> { }
        #endregion
        #region AttachEmails
        protected String _AttachEmails;
        /// <summary>
        /// Follows the same string-flag convention as CreateActivity and also defaults to "1".
        /// </summary>
        [PXString(1)]
        [PXUIField(DisplayName = "Attach Selected Invoices", Visibility = PXUIVisibility.SelectorVisible)]
        [PXUnboundDefault("1")]
        public virtual String AttachEmails
        {
            get
            {
                return this._AttachEmails;
            }
            set
            {
                this._AttachEmails = value;
            }
        }
        public abstract class attachEmails : PX.Data.BQL.BqlType<IBqlString, string>.Field<attachEmails> { }
        #endregion
        #region ContactID
        protected Int32? _ContactID;
        [PXInt()]
        [PXUIField(DisplayName = "ContactID")]
        [PXSelector(typeof(Search<Contact.contactID,
            Where<Contact.bAccountID, Equal<Current<TALNEMEXActivity.customerID>>,
            And<Contact.contactType, NotEqual<ContactTypesAttribute.bAccountProperty>,
            And<Contact.eMail, IsNotNull>>>>),
            typeof(Contact.displayName),
            typeof(Contact.eMail),
            SubstituteKey = typeof(Contact.displayName))]
        public virtual Int32? ContactID
        {
            get
            {
                return this._ContactID;
            }
            set
            {
                this._ContactID = value;
            }
        }
        public abstract class contactID : PX.Data.BQL.BqlType<IBqlInt, int>.Field<contactID> { }
        #endregion
    }
}
