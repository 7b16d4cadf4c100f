/*
 * Unbound filter for choosing a notification template or an existing activity, with an article
 * reference and an append flag that starts on. Rows are keyed by a page GUID.
 */
using PX.Data;
using PX.Objects.CR;
using PX.SM;
using System;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    [PXVirtual]
    [PXCacheName("CWCNotificationFilter")]
    [Serializable]
    public class TALNEMEXNotificationFilter : IBqlTable
    {

        #region Type
        /// <summary>
        /// Two-character fixed code taken from TALNEMEXTemplateSourceType's list, defaulting to "NO"
        /// whenever a filter row is created.
        /// </summary>
        [PXString(2, IsFixed = true)]
        [PXUnboundDefault("NO")]
        [TALNEMEXTemplateSourceType.TALNEMEXList]
        [PXUIField(DisplayName = "Source Type", Enabled = true, Visibility = PXUIVisibility.Visible)]
        public virtual string Type { get; set; }

        public abstract class type : PX.Data.BQL.BqlType<IBqlString, string>.Field<type> { }
        #endregion
        #region NotificationName
        /// <summary>
        /// An empty InputMask allows free text. The lookup lists notification names and repeats the
        /// name as the description.
        /// </summary>
        [PXString(255, IsUnicode = true, InputMask = "")]
        [PXUIField(DisplayName = "Template")]
        [PXSelector(typeof(Notification.name), DescriptionField = typeof(Notification.name))]
        public virtual string NotificationName { get; set; }
        public abstract class notificationName : PX.Data.BQL.BqlType<IBqlString, string>.Field<notificationName> { }
        #endregion

        #region TemplateActivity
        [PXGuid()]
        [PXUIField(DisplayName = "Activity", Visibility = PXUIVisibility.SelectorVisible)]
        [PXSelector(typeof(Search<CRActivity.noteID, Where<CRActivity.refNoteID, Equal<Current<CRActivity.refNoteID>>>>), new Type[]
	{
			typeof(CRActivity.subject),
			typeof(CRActivity.type)
	}, SubstituteKey = typeof(CRActivity.subject))]
        public virtual Guid? TemplateActivity { get; set; }
        public abstract class templateActivity : PX.Data.BQL.BqlType<IBqlGuid, Guid>.Field<templateActivity> { }
        #endregion

        #region PageID
        protected Guid? _PageID;
        /// <summary>
        /// IsKey makes this GUID the row key, so two rows with the same PageID count as the same
        /// filter record in the cache.
        /// </summary>
        [PXGuid(IsKey = true)]
        [PXUIField(DisplayName = "Page ID", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual Guid? PageID { get; set; }
        public abstract class pageID : PX.Data.BQL.BqlType<IBqlGuid, Guid>.Field<pageID> { }
        #endregion
        #region PageName
        protected String _PageName;
        /// <summary>
        /// Labelled "Article ID" on screen even though the property is named PageName.
        /// </summary>
        [PXString()]
        [PXUIField(DisplayName = "Article ID", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual String PageName
        {
            get
            {
                return _PageName;
            }
            set
            {
                _PageName = value;
            }
        }
        public abstract class pageName : PX.Data.BQL.BqlType<IBqlString, string>.Field<pageName> { }
        #endregion
        #region AppendText
        [PXBool()]
        [PXUIField(DisplayName = "Append", Visibility = PXUIVisibility.SelectorVisible)]
        [PXUnboundDefault(true)]
        public virtual bool? AppendText { get; set; }
        public abstract class appendText : PX.Data.BQL.BqlType<IBqlBool, bool>.Field<appendText> { }
        #endregion
    }
}
