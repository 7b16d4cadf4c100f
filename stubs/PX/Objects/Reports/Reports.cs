// Stand-in for the ERP host: report loading and rendering. A rendered report is a small text document naming the report and its parameters. Not the host's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PX.Reports.Controls;
using PX.Reports.Data;

namespace PX.Reports
{
	public class PXReportSettings
	{
	}

	/// <summary>A filter condition added to a report.</summary>
	public class FilterExp
	{
	}

	public class FilterExpCollection : List<FilterExp>
	{
	}

	public interface IReportLoaderService
	{
		/// <summary>The report of that ID, or null when there is none.</summary>
		Report LoadReport(string reportId, object incoming);
		void InitReportParameters(Report report, Dictionary<string, string> parameters, PXReportSettings settings);
	}

	public interface IReportRenderer
	{
		void Render(string format, Report report, Dictionary<string, string> deviceInfo, StreamManager streamManager);
	}

	/// <summary>Loads any report ID that is not blank.</summary>
	public class ReportLoaderService : IReportLoaderService
	{
		public Report LoadReport(string reportId, object incoming)
		{
			return string.IsNullOrWhiteSpace(reportId) ? null : new Report(reportId.Trim());
		}

		public void InitReportParameters(Report report, Dictionary<string, string> parameters, PXReportSettings settings)
		{
			if (parameters == null) return;
			foreach (var p in parameters) report.Parameters[p.Key] = p.Value;
		}
	}

	/// <summary>Writes the report as text: its name, the format, then one line per parameter.</summary>
	public class ReportRenderer : IReportRenderer
	{
		public void Render(string format, Report report, Dictionary<string, string> deviceInfo, StreamManager streamManager)
		{
			var text = new StringBuilder();
			text.AppendLine("Report " + report.ReportName + " (" + format + ")");
			foreach (var p in report.Parameters.OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase))
				text.AppendLine("  " + p.Key + " = " + p.Value);
			streamManager.MainStream.Write(Encoding.UTF8.GetBytes(text.ToString()));
		}
	}
}

namespace PX.Reports.Controls
{
	public class Report : IDisposable
	{
		public Report(string reportName) { ReportName = reportName; }

		public string ReportName { get; }
		public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public FilterExpCollection Filters { get; } = new FilterExpCollection();

		public void Dispose() { }
	}
}

namespace PX.Reports.Data
{
	/// <summary>The rendered output of a report.</summary>
	public class ReportStream
	{
		readonly MemoryStream _data = new MemoryStream();
		public void Write(byte[] bytes) { _data.Write(bytes, 0, bytes.Length); }
		public byte[] GetBytes() { return _data.ToArray(); }
	}

	public class StreamManager : IDisposable
	{
		public ReportStream MainStream { get; } = new ReportStream();
		public void Dispose() { }
	}
}
