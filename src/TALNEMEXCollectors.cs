/*
 * Holds the collector record for one user, keyed by that user's PKID. FirstName, LastName, Email
 * and Username are PXDBScalar subqueries against Users that run as part of the row's select, so
 * none of them is stored. FullName is a stored copy: it defaults from the Users row of the current
 * UserID, and its Default<userID> formula redefaults it whenever UserID changes. DefaultPlan picks
 * a plan ID from TALNEMEXPlan.
 */
using PX.Data;
using PX.SM;
using System;

namespace Alvinix.CM
{
    /// <summary>
    /// A user set up as a collector; TALNEMEXCollectorCustomer rows link it to its customers. The
    /// name and email columns are read from the user record.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCollectors")]
    [PXPrimaryGraph(typeof(TALNEMEXCollectorMaint))]
    public class TALNEMEXCollectors : IBqlTable
    {
        #region UserID
        [PXDBGuid(false, IsKey = true)]
        [PXDefault()]
        [PXSelector(typeof(Search<Users.pKID>),
            typeof(Users.firstName), typeof(Users.lastName), typeof(Users.email), SubstituteKey = typeof(Users.username))]
        [PXUIField(DisplayName = "Collector ID")]
        public virtual Guid? UserID { get; set; }
        public abstract class userID : PX.Data.BQL.BqlGuid.Field<userID> { }
        #endregion
        #region Collector
        /// <summary>
        /// True unless set otherwise, so imported collectors are offered by the collector pickers.
        /// </summary>
        [PXDBBool]
        [PXDefault(true)]
        [PXUIField(DisplayName = "Collector")]
        public virtual bool? Collector { get; set; }
        /// <summary>
        /// Because the default is true, a row inserted without a Collector value is saved as a
        /// collector.
        /// </summary>
        public abstract class collector : PX.Data.BQL.BqlBool.Field<collector> { }
        #endregion
        #region FirstName
        /// <summary>
        /// Equal&lt;userID&gt; compares Users.pKID with this row's own column inside the select.
        /// The value therefore appears when the row is read from the database, not when it is only
        /// inserted into the cache.
        /// </summary>
        [PXString(50, IsUnicode = true)]
        [PXDBScalar(typeof(Search<Users.firstName, Where<Users.pKID, Equal<userID>>>))]
        [PXUIField(DisplayName = "First Name", Enabled = false)]
        public virtual string FirstName { get; set; }
        public abstract class firstName : PX.Data.BQL.BqlString.Field<firstName> { }
        #endregion
        #region LastName
        [PXString(50, IsUnicode = true)]
        [PXDBScalar(typeof(Search<Users.lastName, Where<Users.pKID, Equal<userID>>>))]
        [PXUIField(DisplayName = "Last Name", Enabled = false)]
        public virtual string LastName { get; set; }
        public abstract class lastName : PX.Data.BQL.BqlString.Field<lastName> { }
        #endregion
        #region Email
        [PXString(255, IsUnicode = true)]
        [PXDBScalar(typeof(Search<Users.email, Where<Users.pKID, Equal<userID>>>))]
        [PXUIField(DisplayName = "Email", Enabled = false)]
        public virtual string Email { get; set; }
        public abstract class email : PX.Data.BQL.BqlString.Field<email> { }
        #endregion
        #region Username
        [PXString(64, IsUnicode = true)]
        [PXDBScalar(typeof(Search<Users.username, Where<Users.pKID, Equal<userID>>>))]
        [PXUIField(DisplayName = "Username", Enabled = false)]
        public virtual string Username { get; set; }
        public abstract class username : PX.Data.BQL.BqlString.Field<username> { }
        #endregion
        #region FullName
        /// <summary>
        /// Stored copy of the user's full name, filled when the user is chosen.
        /// </summary>
        [PXDBString(255, IsUnicode = true)]
        [PXDefault(typeof(Search<Users.fullName, Where<Users.pKID, Equal<Current<userID>>>>), PersistingCheck = PXPersistingCheck.Nothing)]
        [PXFormula(typeof(Default<userID>))]
        [PXUIField(DisplayName = "Full Name", Enabled = false)]
        public virtual string FullName { get; set; }
        public abstract class fullName : PX.Data.BQL.BqlString.Field<fullName> { }
        #endregion
        #region DefaultPlan
        /// <summary>
        /// Offers plan IDs with their description and plan floor. The column stores the plan ID, up
        /// to 20 characters.
        /// </summary>
        [PXDBString(20, IsUnicode = true)]
        [PXSelector(typeof(Search<TALNEMEXPlan.cMPlanID>), typeof(TALNEMEXPlan.cMPlanID), typeof(TALNEMEXPlan.description), typeof(TALNEMEXPlan.planFloor))]
        [PXUIField(DisplayName = "Default Plan")]
        public virtual string DefaultPlan { get; set; }
        public abstract class defaultPlan : PX.Data.BQL.BqlString.Field<defaultPlan> { }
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
        /// Row version set by the framework on save. The host's Format skips it as a byte[] field.
        /// </summary>
        [PXDBTimestamp()]
        public virtual byte[] tstamp { get; set; }
        public abstract class Tstamp : PX.Data.BQL.BqlByteArray.Field<Tstamp> { }
        #endregion
        #region NoteID
        /// <summary>
        /// Unlike in TALNEMEXActivity, the note ID is not the key here; UserID is.
        /// </summary>
        [PXNote()]
        [PXUIField(DisplayName = "NoteID")]
        public virtual Guid? NoteID { get; set; }
        public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
        #endregion
    }
}
