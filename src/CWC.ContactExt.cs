/*
 * Extends contacts with two persisted collections flags and a persisted note. It also adds one
 * unbound flag that is never written to the database.
 */
using PX.Data;
using PX.Objects.CR;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    /// <summary>
    /// The fields live in a separate extension table keyed by contactID. IsOptional lets contacts
    /// that have no row in that table still load.
    /// </summary>
    [PXTable(typeof(Contact.contactID), IsOptional = true)]
    public sealed class TALNEMEXContactExt : PXCacheExtension<Contact>
    {
        #region IsActive
        public static bool IsActive() => true;
        #endregion
        #region UsrTALNEMEXCollectionsContact
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Is Collection Contact")]
        public bool? UsrTALNEMEXCollectionsContact { get; set; }
        public abstract class usrTALNEMEXCollectionsContact : BqlType<IBqlBool, bool>.Field<usrTALNEMEXCollectionsContact> { }
        #endregion
        #region UsrTALNEMEXPrimaryCollectionsContact
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Is Primary Collections Contact", Enabled = false)]
        public bool? UsrTALNEMEXPrimaryCollectionsContact { get; set; }
        public abstract class usrTALNEMEXPrimaryCollectionsContact : BqlType<IBqlBool, bool>.Field<usrTALNEMEXPrimaryCollectionsContact> { }
        #endregion
        #region UsrTALNEMEXCollectionsContactNote
        [PXDBString(100, IsUnicode = true)]
        [PXUIField(DisplayName = "Collections Contact Note")]
        public string UsrTALNEMEXCollectionsContactNote { get; set; }
        public abstract class usrTALNEMEXCollectionsContactNote : BqlType<IBqlString, string>.Field<usrTALNEMEXCollectionsContactNote> { }
        #endregion
        #region UsrTALNEMEXChangePrimaryContact
        /// <summary>
        /// Plain PXBool rather than PXDBBool, so the value is never saved; it starts as false on
        /// each new record.
        /// </summary>
        [PXBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        public bool? UsrTALNEMEXChangePrimaryContact { get; set; }
        public abstract class usrTALNEMEXChangePrimaryContact : BqlType<IBqlBool, bool>.Field<usrTALNEMEXChangePrimaryContact> { }
        #endregion
    }
}
