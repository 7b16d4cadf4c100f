/*
 * Defines a read-only row of per-customer summary values (order, payment and invoice dates,
 * balances, aging buckets and their percentages, credit figures, contact and phone details, DSO
 * periods) for display in Acumatica screens. The type holds no logic: every property is a plain
 * get/set over a backing field, and the one exception is the email setter, which trims input.
 * Every field has Enabled = false, so users can't edit any value in the UI. The code that fills
 * the row must set every value itself, including keeping related values such as the aging amounts
 * and their percentages consistent. The nested abstract classes let BQL queries and event handlers
 * refer to each property.
 */
using System;
using PX.Data;
using PX.Objects.CR;
using PX.Objects.CR.MassProcess;
using PX.Objects.CM;
using PX.Objects.CS;

namespace Alvinix.CM
{
    /// <summary>
    /// Acumatica needs [Serializable] so cached rows can be saved between requests, and PXCacheName
    /// sets the display name of this row's cache. Apart from ParentCustomerID, each field uses a
    /// non-DB type attribute (PXDate, PXDecimal, PXInt, PXString, PXBaseCury), so those values
    /// exist only in memory and are never read from or written to a table.
    /// </summary>
    [Serializable]
    [PXCacheName("TALNEMEXCustomerInfo")]
	public class TALNEMEXCustomerInfo : IBqlTable
	{
		#region LastOrdDate
		/// <summary>
		/// The protected backing fields and virtual properties let a derived class or graph
		/// extension override any accessor while keeping the same storage.
		/// </summary>
		protected DateTime? _LastOrdDate;
		/// <summary>
		/// PXDate makes the value a nullable date with no database column. Together with Enabled =
		/// false on PXUIField, the control shows the date but rejects edits.
		/// </summary>
		[PXDate()]
		[PXUIField(DisplayName = "Last Order Date", Enabled = false)]
		[PXUnboundDefault()]
		public virtual DateTime? LastOrdDate
		{
			get
			{
				return this._LastOrdDate;
			}
			set
			{
				this._LastOrdDate = value;
			}
		}
		/// <summary>
		/// BQL finds this field class by name, matching it to LastOrdDate with only the first
		/// letter's case changed. Renaming one without the other breaks queries that use
		/// TALNEMEXCustomerInfo.lastOrdDate.
		/// </summary>
		public abstract class lastOrdDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<lastOrdDate> { }
		#endregion

		#region LastPmtDate
		protected DateTime? _LastPmtDate;
		[PXDate()]
		[PXUIField(DisplayName = "Last Pmt Date", Enabled = false)]
		[PXUnboundDefault()]
		public virtual DateTime? LastPmtDate
		{
			get
			{
				return this._LastPmtDate;
			}
			set
			{
				this._LastPmtDate = value;
			}
		}
		public abstract class lastPmtDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<lastPmtDate> { }
		#endregion

		#region LastInvDate
		protected DateTime? _LastInvDate;
		[PXDate()]
		[PXUIField(DisplayName = "Last Invc Date", Enabled = false)]
		[PXUnboundDefault()]
		public virtual DateTime? LastInvDate
		{
			get
			{
				return this._LastInvDate;
			}
			set
			{
				this._LastInvDate = value;
			}
		}
		public abstract class lastInvDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<lastInvDate> { }
		#endregion

		#region Balance
		protected decimal? _Balance;
		/// <summary>
		/// PXDecimal(2) rounds displayed and assigned values to two decimal places, so 1234.567 is
		/// held as 1234.57 after the framework processes it. A value set directly on the property
		/// from code is not rounded until the cache handles it.
		/// </summary>
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Balance", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? Balance
		{
			get
			{
				return this._Balance;
			}
			set
			{
				this._Balance = value;
			}
		}
		public abstract class balance : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<balance> { }
		#endregion

		#region Aging1
		/// <summary>
		/// The four aging amounts are independent properties. Nothing here checks that they add up
		/// to Balance, so the code that fills the row decides how they relate.
		/// </summary>
		protected decimal? _Aging1;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "> Aging Bucket 1", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? Aging1
		{
			get
			{
				return this._Aging1;
			}
			set
			{
				this._Aging1 = value;
			}
		}
		public abstract class aging1 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging1> { }
		#endregion

		#region Aging2
		protected decimal? _Aging2;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "> Aging Bucket 2", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? Aging2
		{
			get
			{
				return this._Aging2;
			}
			set
			{
				this._Aging2 = value;
			}
		}
		public abstract class aging2 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging2> { }
		#endregion

		#region Aging3
		protected decimal? _Aging3;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "> Aging Bucket 3", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? Aging3
		{
			get
			{
				return this._Aging3;
			}
			set
			{
				this._Aging3 = value;
			}
		}
		public abstract class aging3 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging3> { }
		#endregion

		#region Aging4
		protected decimal? _Aging4;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "> Aging Bucket 4", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? Aging4
		{
			get
			{
				return this._Aging4;
			}
			set
			{
				this._Aging4 = value;
			}
		}
		public abstract class aging4 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging4> { }
		#endregion

		#region AvgDaysToPay
		/// <summary>
		/// AvgDaysToPay and AverageDaysToPay (below) are separate fields with separate storage, and
		/// setting one does not change the other.
		/// </summary>
		protected int? _AvgDaysToPay;
		[PXInt()]
		[PXUIField(DisplayName = "Avg Days To Pay", Enabled = false)]
		[PXUnboundDefault()]
		public virtual int? AvgDaysToPay
		{
			get
			{
				return this._AvgDaysToPay;
			}
			set
			{
				this._AvgDaysToPay = value;
			}
		}
		public abstract class avgDaysToPay : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, System.Int32>.Field<avgDaysToPay> { }
		#endregion

		#region YTDSales
		protected decimal? _YTDSales;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "YTD Sales", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? YTDSales
		{
			get
			{
				return this._YTDSales;
			}
			set
			{
				this._YTDSales = value;
			}
		}
		public abstract class yTDSales : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<yTDSales> { }
		#endregion

		#region LastYRSales
		protected decimal? _LastYRSales;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Last YR Sales", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? LastYRSales
		{
			get
			{
				return this._LastYRSales;
			}
			set
			{
				this._LastYRSales = value;
			}
		}
		public abstract class lastYRSales : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<lastYRSales> { }
		#endregion

		#region TermsID
		protected string _TermsID;
		/// <summary>
		/// PXString(10) limits the terms code to 10 characters. In the UI, longer input is cut down
		/// or rejected by the framework's string handling.
		/// </summary>
		[PXString(10)]
		[PXUIField(DisplayName = "Terms", Enabled = false)]
		public virtual string TermsID
		{
			get
			{
				return this._TermsID;
			}
			set
			{
				this._TermsID = value;
			}
		}
		public abstract class termsID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<termsID> { }
		#endregion

		#region CreditLimit
		protected decimal? _CreditLimit;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Credit Limit", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? CreditLimit
		{
			get
			{
				return this._CreditLimit;
			}
			set
			{
				this._CreditLimit = value;
			}
		}
		public abstract class creditLimit : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<creditLimit> { }
		#endregion

		#region RemainingCreditLimit
		protected decimal? _RemainingCreditLimit;
		/// <summary>
		/// PXBaseCury takes its precision from the base currency's decimal places, not from a fixed
		/// 2, so this field can round differently from CreditLimit. It also has no
		/// PXUnboundDefault, unlike the other decimal fields.
		/// </summary>
		[PXBaseCury()]
		[PXUIField(DisplayName = "Remaining Credit Limit", Visible = true, Enabled = false)]
		public virtual decimal? RemainingCreditLimit
		{
			get
			{
				return this._RemainingCreditLimit;
			}
			set
			{
				this._RemainingCreditLimit = value;
			}
		}
		public abstract class remainingCreditLimit : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<remainingCreditLimit> { }
		#endregion

		#region CreditStatus
		protected string _CreditStatus;
		/// <summary>
		/// PXString() with no length sets no maximum size. The CustomerStatus list attribute shows
		/// the stored status code as its matching label, so the value must be one of that list's
		/// codes to display as a name.
		/// </summary>
		[PXString()]
		[PXUIField(DisplayName = "Credit Status", Enabled = false)]
		[PX.Objects.AR.CustomerStatus.List()]
		public virtual string CreditStatus
		{
			get
			{
				return this._CreditStatus;
			}
			set
			{
				this._CreditStatus = value;
			}
		}
		public abstract class creditStatus : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<creditStatus> { }
		#endregion

		#region TotalOpenOrder
		/// <summary>
		/// TotalOpenOrder is shown as "Open Order Bal". It is unrelated to Balance in this class,
		/// and the code that fills the row sets each one separately.
		/// </summary>
		protected decimal? _TotalOpenOrder;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Open Order Bal", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? TotalOpenOrder
		{
			get
			{
				return this._TotalOpenOrder;
			}
			set
			{
				this._TotalOpenOrder = value;
			}
		}
		public abstract class totalOpenOrder : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<totalOpenOrder> { }
		#endregion

		#region DaysPastDue
		/// <summary>
		/// DaysPastDue is a whole number of days, while PastDueBalance below holds the matching
		/// amount. The class does nothing to link the two.
		/// </summary>
		protected int? _DaysPastDue;
		[PXInt()]
		[PXUIField(DisplayName = "Days Past Due", Enabled = false)]
		[PXUnboundDefault()]
		public virtual int? DaysPastDue
		{
			get
			{
				return this._DaysPastDue;
			}
			set
			{
				this._DaysPastDue = value;
			}
		}
		public abstract class daysPastDue : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, System.Int32>.Field<daysPastDue> { }
		#endregion

		#region PastDueBalance
		protected decimal? _PastDueBalance;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Past Due Balance", Enabled = false)]
		[PXUnboundDefault()]
		public virtual decimal? PastDueBalance
		{
			get
			{
				return this._PastDueBalance;
			}
			set
			{
				this._PastDueBalance = value;
			}
		}
		public abstract class pastDueBalance : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<pastDueBalance> { }
		#endregion
		#region AverageDaysToPay
		/// <summary>
		/// AverageDaysToPay is a second average-days field with its own caption and backing field,
		/// set separately from AvgDaysToPay.
		/// </summary>
		protected int? _AverageDaysToPay;
		[PXInt()]
		[PXUIField(DisplayName = "Average Days To Pay", Enabled = false)]
		[PXUnboundDefault()]
		public virtual int? AverageDaysToPay
		{
			get
			{
				return this._AverageDaysToPay;
			}
			set
			{
				this._AverageDaysToPay = value;
			}
		}
		public abstract class averageDaysToPay : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, System.Int32>.Field<averageDaysToPay> { }
		#endregion

		#region ParentCustomerID
		protected int? _ParentCustomerID;
		/// <summary>
		/// The Customer attribute stores the parent's integer ID but shows it as a customer
		/// selector, with the parent's account name as the description. This is the only field here
		/// that uses a lookup attribute and not a plain type attribute.
		/// </summary>
		[PX.Objects.AR.Customer(DisplayName = "Parent", DescriptionField = typeof(PX.Objects.AR.Customer.acctName), Enabled = false)]
		public virtual int? ParentCustomerID
		{
			get
			{
				return this._ParentCustomerID;
			}
			set
			{
				this._ParentCustomerID = value;
			}
		}
		public abstract class parentCustomerID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, System.Int32>.Field<parentCustomerID> { }
		#endregion

		#region ContactName
		protected String _ContactName;
		/// <summary>
		/// The contact name may be up to 255 characters, and each phone and fax number below may be
		/// up to 50.
		/// </summary>
		[PXString(255)]
		[PXUIField(DisplayName = "Contact Name", Enabled = false)]
		public virtual String ContactName
		{
			get
			{
				return this._ContactName;
			}
			set
			{
				this._ContactName = value;
			}
		}
		public abstract class contactName : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<contactName> { }
		#endregion

		#region Phone1
		protected String _Phone1;
		[PXString(50)]
		[PXUIField(DisplayName = "Phone 1", Enabled = false)]
		public virtual String Phone1
		{
			get
			{
				return this._Phone1;
			}
			set
			{
				this._Phone1 = value;
			}
		}
		public abstract class phone1 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<phone1> { }
		#endregion

		#region Phone1Type
		[PXString(3)]
		[PXUnboundDefault("B1")]
		[PXUIField(DisplayName = "Phone 1 Type", Enabled = false)]
		[PhoneTypes]
        [PXMassMergableField]
        public virtual String Phone1Type { get; set; }
        /// <summary>
        /// BqlString.Field is the short form of BqlType&lt;IBqlString, string&gt;.Field used
        /// elsewhere in this class, and it works the same in queries.
        /// </summary>
        public abstract class phone1Type : PX.Data.BQL.BqlString.Field<phone1Type> { }
        #endregion

        #region Phone2
        protected String _Phone2;
		[PXString(50)]
		[PXUIField(DisplayName = "Phone 2", Enabled = false)]
		public virtual String Phone2
		{
			get
			{
				return this._Phone2;
			}
			set
			{
				this._Phone2 = value;
			}
		}
		public abstract class phone2 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<phone2> { }
		#endregion

		#region Phone2Type
		[PXString(3)]
		[PXUnboundDefault("C")]
		[PXUIField(DisplayName = "Phone 2 Type", Enabled = false)]
		[PhoneTypes]
        [PXMassMergableField]
        public virtual String Phone2Type { get; set; }
        public abstract class phone2Type : PX.Data.BQL.BqlString.Field<phone2Type> { }
        #endregion

        #region Phone3
        protected String _Phone3;
		[PXString(50)]
		[PXUIField(DisplayName = "Phone 3", Enabled = false)]
		public virtual String Phone3
		{
			get
			{
				return this._Phone3;
			}
			set
			{
				this._Phone3 = value;
			}
		}
		public abstract class phone3 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<phone3> { }
		#endregion

		#region Phone3Type
		[PXString(3)]
		[PXUnboundDefault("H1")]
		[PXUIField(DisplayName = "Phone 3 Type", Enabled = false)]
		[PhoneTypes]
        [PXMassMergableField]
        public virtual String Phone3Type { get; set; }
        public abstract class phone3Type : PX.Data.BQL.BqlString.Field<phone3Type> { }
        #endregion

        #region Fax
        protected String _Fax;
		[PXString(50)]
		[PXUIField(DisplayName = "Fax", Enabled = false)]
		public virtual String Fax
		{
			get
			{
				return this._Fax;
			}
			set
			{
				this._Fax = value;
			}
		}
		public abstract class fax : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, System.String>.Field<fax> { }
		#endregion

		#region FaxType
		[PXString(3)]
		[PXUnboundDefault("BF")]
		[PXUIField(DisplayName = "Fax Type", Enabled = false)]
		[PhoneTypes]
        [PXMassMergableField]
        public virtual String FaxType { get; set; }

        #region EMail
        /// <summary>
        /// PXPersonalDataField marks the email for the platform's personal-data handling, and
        /// PXMassMergableField lets it take part in mass merge like the phone-type fields. PXString
        /// with no length allows any size.
        /// </summary>
        [PXUIField(DisplayName = "Email", Enabled = false)]
        [PXMassMergableField]
        [PXString]
        [PXPersonalDataField]
        public virtual String EMail
        {
            get
            {
                return this._eMail;
            }
            set
            {
                _eMail = value == null ? value : value.Trim();
            }
        }
        /// <summary>
        /// Unlike the other properties, this backing field is private, so a derived class must go
        /// through the property and always gets the trimming setter.
        /// </summary>
        private String _eMail;
        #endregion

        public abstract class faxType : PX.Data.BQL.BqlString.Field<faxType> { }
        #endregion

        #region EMail
        /// <summary>
        /// This class belongs to the EMail property above. Its name differs only in the case of the
        /// first letter, which is how BQL links the two.
        /// </summary>
        public abstract class eMail : PX.Data.BQL.BqlString.Field<eMail> { }
        #endregion

        #region DSOPeriod1
        /// <summary>
        /// The three DSO period values have nothing linking them to each other or to the aging
        /// fields. Each one is rounded to two decimals, like the other amounts.
        /// </summary>
        protected Decimal? _DSOPeriod1;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "DSO Period 1", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? DSOPeriod1
		{
			get
			{
				return this._DSOPeriod1;
			}
			set
			{
				this._DSOPeriod1 = value;
			}
		}
		public abstract class dsoPeriod1 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<dsoPeriod1> { }
		#endregion

		#region DSOPeriod2
		protected Decimal? _DSOPeriod2;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "DSO Period 2", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? DSOPeriod2
		{
			get
			{
				return this._DSOPeriod2;
			}
			set
			{
				this._DSOPeriod2 = value;
			}
		}
		public abstract class dsoPeriod2 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<dsoPeriod2> { }
		#endregion

		#region DSOPeriod3
		protected Decimal? _DSOPeriod3;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "DSO Period 3", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? DSOPeriod3
		{
			get
			{
				return this._DSOPeriod3;
			}
			set
			{
				this._DSOPeriod3 = value;
			}
		}
		public abstract class dsoPeriod3 : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<dsoPeriod3> { }
		#endregion

		#region Aging1Pct
		/// <summary>
		/// The percentage fields are stored values, not computed from Aging1 through Aging4 or
		/// Balance. If Balance is 1000 and Aging1 is 250, Aging1Pct shows 25 only if the code
		/// filling the row sets it to 25.
		/// </summary>
		protected Decimal? _Aging1Pct;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Aging Bucket 1 %", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? Aging1Pct
		{
			get
			{
				return this._Aging1Pct;
			}
			set
			{
				this._Aging1Pct = value;
			}
		}
		public abstract class aging1Pct : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging1Pct> { }
		#endregion

		#region Aging2Pct
		protected Decimal? _Aging2Pct;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Aging Bucket 2 %", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? Aging2Pct
		{
			get
			{
				return this._Aging2Pct;
			}
			set
			{
				this._Aging2Pct = value;
			}
		}
		public abstract class aging2Pct : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging2Pct> { }
		#endregion

		#region Aging3Pct
		protected Decimal? _Aging3Pct;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Aging Bucket 3 %", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? Aging3Pct
		{
			get
			{
				return this._Aging3Pct;
			}
			set
			{
				this._Aging3Pct = value;
			}
		}
		public abstract class aging3Pct : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging3Pct> { }
		#endregion

		#region Aging4Pct
		/// <summary>
		/// Aging4Pct is the last field of the row. Like the other percentages, it is rounded to two
		/// decimals and cannot be edited in the UI.
		/// </summary>
		protected Decimal? _Aging4Pct;
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Aging Bucket 4 %", Enabled = false)]
		[PXUnboundDefault()]
		public virtual Decimal? Aging4Pct
		{
			get
			{
				return this._Aging4Pct;
			}
			set
			{
				this._Aging4Pct = value;
			}
		}
		public abstract class aging4Pct : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, System.Decimal>.Field<aging4Pct> { }
		#endregion
    }
}
