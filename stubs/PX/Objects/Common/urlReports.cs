// Stand-in for the ERP host: the site map URL pattern of report screens. Not the host's code.
namespace PX.Objects.Common
{
	/// <summary>Matches (with Like) the site map URL of a report screen.</summary>
	public class urlReports : PX.Data.BQL.BqlString.Constant<urlReports>
	{
		public urlReports() : base("%ReportLauncher.aspx%") { }
	}
}
