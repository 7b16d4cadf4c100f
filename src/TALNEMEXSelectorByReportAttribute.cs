using PX.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.SM;
using System.Security.Cryptography;

namespace Alvinix.CM
{
	/// <summary>
	/// Selector of report screens whose choices depend on a report type field on the same row.
	/// </summary>
	public class TALNEMEXSelectorByReportAttribute : PXCustomSelectorAttribute
	{
		private readonly Type _ReportType;

		/// <summary>
		/// Key and displayed column is the screen ID, with the title as second column and
		/// description.
		/// </summary>
		public TALNEMEXSelectorByReportAttribute(Type reportType)
			: base(typeof(SiteMap.screenID), typeof(SiteMap.screenID), typeof(SiteMap.title))
		{
			// The name of this field type is read from the current row at lookup time.
			this._ReportType = reportType;
			this.Headers = new string[2] { "Report ID", "Report Name" };
			this.DescriptionField = typeof(SiteMap.title);
		}

		/// <summary>
		/// Returns null when the report type field is empty, which yields no records.
		/// </summary>
		private string GetSelection()
		{
			//need to search the whole row as object, because if the header doesn't get included in the view, chained attributes won't be available
			//also, never use .Cache property, always ALWAYS use _Graph.Caches() collection
			PXCache doc_cache = this._Graph.Caches[_BqlTable];
			return doc_cache.GetValue(doc_cache.Current, _ReportType.Name)?.ToString();
		}

		/// <summary>
		/// Lists site map entries filtered to a fixed set of screen IDs per report type; an unknown
		/// or empty selection returns an empty list.
		/// </summary>
		protected virtual IEnumerable GetRecords()
		{
			var selection = GetSelection();
			switch (selection)
			{
				// Customer report choices are aging, statement, dunning and payment reports.
				case TALNEMEXReportType_Values.CUSTOMER_REPORT:
					foreach (PXResult<SiteMap> r in PXSelect<SiteMap>.Select(this._Graph))
					{
						SiteMap report = r;
						switch (report.ScreenID)
						{
							case "AR632500": // A/R Aging Summary (0011168)
							case "AR631000": // A/R Aging Detail (0011168)
							case "AR631500": // Credit Hold History Report (0011168)
							case "AR651000": // Statement of Accounts (0011168)
							case "AR652000": // Dunning Letters (0011168)
							case "AR611000": // Payments by Period report (0011168)
							case "AR621500": // Credit Memms with balances past due - CM (0011168)
								yield return report;
								break;
						}
					}
					break;
				// Both invoice report types offer the same screens.
				case TALNEMEXReportType_Values.ALL_OPEN:
				case TALNEMEXReportType_Values.THIS_STEP:
					foreach (PXResult<SiteMap> r in PXSelect<SiteMap>.Select(this._Graph))
					{
						SiteMap report = r;
						switch (report.ScreenID)
						{
							case "AR641000": // A/R unreleased transaction details (0011168)
							case "AR641001": // ARUnappliedBalances (0011168)
							case "AR610500": // Invoice Details report (0011168)
							case "AR622000": // Unprinted Dunning Letters - ML (0011168)
								yield return report;
								break;
						}
					}
					break;
			}
		}
	}
}
