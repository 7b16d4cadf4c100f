/*
 * Renders a named report to PDF bytes. It loads the report, adds any given filter expressions,
 * applies the parameters, renders into a stream manager and returns the main stream's bytes. A
 * render failure is written to the trace and then rethrown. Once a report has loaded, it is
 * disposed on every path.
 */
using PX.Data;
using PX.Reports;
using System;
using System.Collections.Generic;


namespace Alvinix.CM
{
    public static class TALNEMEXReportGenerator
    {
        private const string _PDF = "PDF";
        public static byte[] GetAcuReportBytes(IReportLoaderService ReportLoader, IReportRenderer ReportRenderer, string reportName, Dictionary<string, string> parms, FilterExpCollection filters = null)
        {
            PX.Reports.Controls.Report rep = ReportLoader.LoadReport(reportName, null);
            try
            {
                // A missing report throws inside the try; the finally then skips disposal because
                // rep is null.
                if (rep == null) throw new Exception("Unable to call Acumatica report writer for specified report : " + reportName);
                if (filters != null)
                {
                    // Filters are added to the report's own collection before its parameters are
                    // set up.
                    foreach (FilterExp exp in filters)
                        rep.Filters.Add(exp);
                }
                ReportLoader.InitReportParameters(rep, parms, new PXReportSettings());
                try
                {
                    using (PX.Reports.Data.StreamManager sm = new PX.Reports.Data.StreamManager())
                    {
                        ReportRenderer.Render(_PDF, rep, null, sm);
                        return sm.MainStream.GetBytes();
                    }
                }
                catch (System.Exception reportExc)
                {
                    PXTrace.WriteError("An error occured in AcuReport : " + reportExc);
                    throw reportExc;
                }
            }
            finally
            {
                if (rep != null) ((IDisposable)rep).Dispose();
            }
        }
    }
}
