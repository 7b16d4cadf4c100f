/*
 * Holds one row of a company inquiry in memory only, because every field is unbound and has no
 * database column. Each row has a selection checkbox, the date of the last DSO calculation, and a
 * company code.
 */
using PX.Data;
using System;

namespace Alvinix.CM
{
	[PXCacheName("TALNEMEXCompanyInquiry")]
	public class TALNEMEXCompanyInquiry : IBqlTable
	{
		#region Selected
		/// <summary>
		/// Rows start unselected.
		/// </summary>
		[PXBool]
		[PXUnboundDefault(false)]
		[PXUIField(DisplayName = "Selected")]
		public bool? Selected
		{
			get;
			set;
		}
		public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
		#endregion

        #region DSOLastCalculationDate
        [PXDateAndTime]
        [PXUIField(DisplayName = "Last Calculation Date")]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        public DateTime? DSOLastCalculationDate { get; set; }
        public abstract class dSOLastCalculationDate : PX.Data.BQL.BqlDateTime.Field<dSOLastCalculationDate> { }
        #endregion

        #region CompanyCD
        [PXString(128, IsUnicode = true)]
		[PXUIField(DisplayName = "Company", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string CompanyCD
		{
			get;
			set;
		}
		public abstract class companyCD : PX.Data.BQL.BqlString.Field<companyCD> { }


		#endregion
	}
}
