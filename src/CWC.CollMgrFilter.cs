/*
 * Defines an unbound filter row for a collections screen. The user picks a customer, and a formula
 * then fills in the customer class. Status, contact and level are disabled on screen, so they must
 * be set by code. Status codes are exposed three ways: as string constants, as BQL constant
 * classes for queries, and as a list attribute that maps each code to its label. Two boolean
 * options cover activity display and child inclusion.
 */
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using System;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

namespace Alvinix.CM
{
    [PXVirtual]
    [PXCacheName("TALNEMEXCollMgrFilter")]
    [Serializable]
    public class TALNEMEXCollMgrFilter : IBqlTable
    {
        #region CustomerID
        protected Int32? _CustomerID;
        /// <summary>
        /// The Customer attribute supplies the customer lookup and shows the account name beside
        /// the selected ID.
        /// </summary>
        [PopupMessage]
        [Customer(DescriptionField = typeof(Customer.acctName))]
        public virtual Int32? CustomerID
        {
            get
            {
                return this._CustomerID;
            }
            set
            {
                this._CustomerID = value;
            }
        }
        public abstract class customerID : PX.Data.BQL.BqlType<IBqlInt, int>.Field<customerID> { }
        #endregion

        #region CustomerClass
        [PXString()]
        [PXUIField(DisplayName = "Customer Class", Enabled = false)]
        [PXFormula(typeof(Selector<customerID, Customer.customerClassID>))]
        [PXSelector(typeof(Search<CustomerClass.customerClassID>), DescriptionField = typeof(CustomerClass.descr), CacheGlobal = true)]
        public string CustomerClass { get; set; }
        public abstract class customerClass : PX.Data.BQL.BqlType<IBqlString, string>.Field<customerClass> { }
        #endregion

        #region Status
        protected String _Status;
        /// <summary>
        /// One fixed-width character; the allowed values and their labels come from the list
        /// attribute nested in the status class.
        /// </summary>
        [PXString(1, IsFixed = true)]
        [PXUIField(DisplayName = "Status", Enabled = false)]
        [TALNEMEXCollMgrFilter.status.TALNEMEXStatusList()]
        public virtual String Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }
        public abstract class status : PX.Data.BQL.BqlType<IBqlString, string>.Field<status>
        {
            /// <summary>
            /// Raw codes used by the list attribute. The lowercase constant classes further down
            /// wrap the same letters for BQL comparisons, so changing a letter means changing it in
            /// both places.
            /// </summary>
            public const string Active = "A";
            public const string Hold = "H";
            public const string HoldPayments = "P";
            public const string Inactive = "I";
            public const string OneTime = "T";
            public const string CreditHold = "C";

            public class TALNEMEXStatusListAttribute : PXStringListAttribute
            {
                /// <summary>
                /// Codes and labels pair by position, so the fourth code "I" shows as "Inactive".
                /// Reordering one array without the other would mislabel every shifted status.
                /// </summary>
                public TALNEMEXStatusListAttribute() : base(new string[]
                {
                    TALNEMEXCollMgrFilter.status.Active,
                    TALNEMEXCollMgrFilter.status.Hold,
                    TALNEMEXCollMgrFilter.status.HoldPayments,
                    TALNEMEXCollMgrFilter.status.Inactive,
                    TALNEMEXCollMgrFilter.status.OneTime,
                    TALNEMEXCollMgrFilter.status.CreditHold
                }, new string[]{ 
                    "Active",
                    "On Hold",
                    "Hold Payments",
                    "Inactive",
                    "One-Time",
                    "Credit Hold"
                })
                {
                }
            }
            public class active : BqlType<IBqlString, string>.Constant<active>
            {
                public active() : base("A") { }
            }
            public class hold : BqlType<IBqlString, string>.Constant<hold>
            {
                public hold() : base("H") { }
            }
            public class holdPayments : BqlType<IBqlString, string>.Constant<holdPayments>
            {
                public holdPayments() : base("P") { }
            }
            public class inactive : BqlType<IBqlString, string>.Constant<inactive>
            {
                public inactive() : base("I") { }
            }
            public class oneTime : BqlType<IBqlString, string>.Constant<oneTime>
            {
                public oneTime() : base("T") { }
            }
            public class creditHold : BqlType<IBqlString, string>.Constant<creditHold>
            {
                public creditHold() : base("C") { }
            }
        }
        #endregion
        #region ContactID
        protected Int32? _ContactID;
        [PXInt]
        [PXUnboundDefault()]
        [PXUIField(DisplayName = "Contact ID", Enabled = false)]
        [PXSelector(typeof(Search2<Contact.contactID,
            InnerJoin<Customer, On<Contact.bAccountID, Equal<Customer.bAccountID>>>,
            Where<Contact.contactType, Equal<ContactTypesAttribute.person>>>),
            DescriptionField = typeof(Contact.displayName))]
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
        #region AllActivities
        protected Boolean? _AllActivities;
        /// <summary>
        /// No default attribute is applied, so a new row holds null here rather than false.
        /// </summary>
        [PXBool()]
        [PXUIField(DisplayName = "Show All Activities", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual Boolean? AllActivities
        {
            get
            {
                return this._AllActivities;
            }
            set
            {
                this._AllActivities = value;
            }
        }
        public abstract class allActivities : PX.Data.BQL.BqlType<IBqlBool, bool>.Field<allActivities> { }
        #endregion
        #region IncludeChildren
        [PXBool()]
        [PXUIField(DisplayName = "Include Children", Visible = false)]
        [PXUnboundDefault(typeof(False))]
        public virtual Boolean? IncludeChildren
        {
            get
            {
                return this._IncludeChildren;
            }
            set
            {
                this._IncludeChildren = value;
            }
        }
        protected Boolean? _IncludeChildren;
        public abstract class includeChildren : PX.Data.BQL.BqlType<IBqlBool, bool>.Field<includeChildren> { }
        #endregion

        #region Level
        /// <summary>
        /// Also carries CWCMPCustomerLevel; the field is read-only on screen.
        /// </summary>
        [CWCMPCustomerLevel()]
        [PXString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Level", Enabled = false)]
        public virtual string Level { get; set; }
        public abstract class level : PX.Data.BQL.BqlType<IBqlString, string>.Field<level> { }
        #endregion
    }
}
