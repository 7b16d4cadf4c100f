/*
 * Keeps report type codes and their localizable captions in two parallel classes, matched by
 * member name. The report selector lists customer reports for C and invoice reports for A or S.
 */
using PX.Common;

namespace Alvinix.CM
{
    #region Values
    public static class TALNEMEXReportType_Values
    {
        public const string CUSTOMER_REPORT = "C";
        public const string ALL_OPEN = "A";
        public const string THIS_STEP = "S";
    }
    #endregion

    #region Attributes
    [PXLocalizable]
    public static class TALNEMEXReportType_UI
    {
        public const string CUSTOMER_REPORT = "Customer Report";
        public const string ALL_OPEN = "Invoice Report - All Open";
        public const string THIS_STEP = "Invoice Report - This Step";
    }
    #endregion
}
