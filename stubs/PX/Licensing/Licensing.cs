// Stand-in for the ERP host: the add-on maker's licensing library, a licence server that always refuses. Not the host's code.
using PX.Data;

namespace Alvinix.Utilities.Licensing.Acumatica
{
	/// <summary>The licence server. It grants no package, whatever is asked.</summary>
	public static class LicenseServer
	{
		public static bool IsGranted(string packageName) => false;
	}
}

namespace AlvinixLicensing
{
	public static class CWLicensingMaint
	{
		/// <summary>Whether the package is licensed: always false.</summary>
		public static bool CheckLicense(PXGraph graph, string packageName)
		{
			return Alvinix.Utilities.Licensing.Acumatica.LicenseServer.IsGranted(packageName);
		}
	}
}
