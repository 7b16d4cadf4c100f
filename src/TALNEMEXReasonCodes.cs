/*
 * Describes rows of a database table of reason codes. Each row is keyed by a short code and has a
 * description and an active flag. It also carries the standard audit columns and a note link,
 * which the framework fills when rows are saved.
 */
using System;
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
    [Serializable]
    [PXCacheName("TALNEMEXReasonCodes")]
    public class TALNEMEXReasonCodes : IBqlTable
    {
        #region ReasonCode
        /// <summary>
        /// The key holds at most ten characters, and the leading &gt; in the mask turns typed
        /// letters to uppercase, so codes are kept in capitals.
        /// </summary>
        [PXDBString(10, IsKey = true, IsUnicode = true, InputMask = ">aaaaaaaaaa")]
        [PXUIField(DisplayName = "Reason Code")]
        public virtual String ReasonCode { get; set; }
        public abstract class reasonCode : PX.Data.BQL.BqlString.Field<reasonCode> { }
        #endregion

        #region Description
        /// <summary>
        /// The empty mask puts no pattern on the description; only the 100-character length limits
        /// it.
        /// </summary>
        [PXDBString(100, IsUnicode = true, InputMask = "")]
        [PXUIField(DisplayName = "Description")]
        public virtual String Description { get; set; }
        public abstract class description : PX.Data.BQL.BqlString.Field<description> { }
        #endregion

        #region Active
        /// <summary>
        /// No default is declared, so a new row's flag stays null until it is set.
        /// </summary>
        [PXDBBool]
        [PXUIField(DisplayName = "Active")]
        public virtual Boolean? Active { get; set; }
        public abstract class active : PX.Data.BQL.BqlBool.Field<active> { }
        #endregion

        #region System Defined Values

        #region CreatedDateTime
        /// <summary>
        /// The framework fills these audit fields on insert and on each update; none of them is set
        /// by hand here.
        /// </summary>
        [PXDBCreatedDateTime]
        public virtual DateTime? CreatedDateTime { get; set; }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        #endregion

        #region CreatedByID
        [PXDBCreatedByID]
        public virtual Guid? CreatedByID { get; set; }
        public abstract class createdByID : PX.Data.BQL.BqlGuid.Field<createdByID> { }
        #endregion

        #region CreatedByScreenID
        [PXDBCreatedByScreenID]
        public virtual string CreatedByScreenID { get; set; }
        public abstract class createdByScreenID : PX.Data.BQL.BqlString.Field<createdByScreenID> { }
        #endregion

        #region LastModifiedDateTime
        [PXDBLastModifiedDateTime]
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        #endregion

        #region LastModifiedByID
        [PXDBLastModifiedByID]
        public virtual Guid? LastModifiedByID { get; set; }
        public abstract class lastModifiedByID : PX.Data.BQL.BqlGuid.Field<lastModifiedByID> { }
        #endregion

        #region LastModifiedByScreenID
        [PXDBLastModifiedByScreenID]
        public virtual string LastModifiedByScreenID { get; set; }
        public abstract class lastModifiedByScreenID : PX.Data.BQL.BqlString.Field<lastModifiedByScreenID> { }
        #endregion

        #region NoteID

        public abstract class noteid : PX.Data.BQL.BqlGuid.Field<noteid> { }

        protected Guid? _NoteID;
        /// <summary>
        /// PXNote gives the row a GUID through which notes and attached files are linked to it.
        /// </summary>
        [PXNote()]
        public virtual Guid? Noteid
        {
            get
            {
                return _NoteID;
            }
            set
            {
                _NoteID = value;
            }
        }
        #endregion

        #endregion
    }
}
