// Stand-in for the ERP host: the host's session state (PXHost, AccessInfo), exceptions, redirects, long operations, messages. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	/// <summary>The signed-in state, read by graphs through graph.Accessinfo.</summary>
	public class AccessInfo : IBqlTable
	{
		public Guid? UserID { get; set; }
		public abstract class userID : BQL.BqlGuid.Field<userID> { }
		public string UserName { get; set; }
		public abstract class userName : BQL.BqlString.Field<userName> { }
		public string DisplayName { get; set; }
		public abstract class displayName : BQL.BqlString.Field<displayName> { }
		public DateTime? BusinessDate { get; set; }
		public abstract class businessDate : BQL.BqlDateTime.Field<businessDate> { }
		public string ScreenID { get; set; }
		public abstract class screenID : BQL.BqlString.Field<screenID> { }
		public int? BranchID { get; set; }
		public abstract class branchID : BQL.BqlInt.Field<branchID> { }
		public string CompanyName { get; set; }
		public string BaseCuryID { get; set; }
	}

	/// <summary>Stand-in entry points for the program playing the host (and for tests).</summary>
	public static class PXHost
	{
		public static AccessInfo Accessinfo { get; set; } = new AccessInfo { UserID = Guid.Empty, UserName = "admin", BusinessDate = DateTime.Today };
		/// <summary>The answer to the next dialog (Ask/AskExt); consumed once.</summary>
		public static WebDialogResult? DialogAnswer { get; set; }
		/// <summary>Dialogs asked so far (header, message, answer given).</summary>
		public static List<(string Header, string Message, WebDialogResult Answer)> Dialogs { get; } = new List<(string, string, WebDialogResult)>();
		/// <summary>Messages of the last Process/ProcessAll: row (null for the whole run), level, text.</summary>
		public static List<(object Row, PXErrorLevel Level, string Message)> ProcessingMessages { get; } = new List<(object, PXErrorLevel, string)>();
		/// <summary>The exception of the last long operation or processing run (null when it succeeded).</summary>
		public static Exception LastOperationError { get; set; }
		/// <summary>Lines written with PXTrace.</summary>
		public static List<string> Trace { get; } = new List<string>();

		/// <summary>Empties the database and the session state.</summary>
		public static void Reset()
		{
			PXDatabase.Reset();
			DialogAnswer = null; Dialogs.Clear(); ProcessingMessages.Clear(); LastOperationError = null; Trace.Clear();
		}

		internal static WebDialogResult Answer(string header, string message, MessageButtons buttons)
		{
			var a = DialogAnswer ?? (buttons == MessageButtons.OK ? WebDialogResult.OK : WebDialogResult.None);
			DialogAnswer = null;
			Dialogs.Add((header, message, a));
			return a;
		}
	}

	public enum WebDialogResult { None = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7 }
	public enum MessageButtons { OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel, None }
	public enum MessageIcon { None, Error, Question, Warning, Information }

	#region Exceptions
	public class PXException : Exception
	{
		public PXException() { }
		public PXException(string message) : base(message) { }
		public PXException(string format, params object[] args) : base(args == null || args.Length == 0 ? format : string.Format(format, args)) { }
		public PXException(Exception inner, string format, params object[] args) : base(args == null || args.Length == 0 ? format : string.Format(format, args), inner) { }
		public virtual string MessageNoPrefix => Message;
	}
	public class PXSetPropertyException : PXException
	{
		public PXErrorLevel ErrorLevel { get; }
		public PXSetPropertyException(string message) : base(message) { ErrorLevel = PXErrorLevel.Error; }
		public PXSetPropertyException(string message, PXErrorLevel level) : base(message) { ErrorLevel = level; }
		public PXSetPropertyException(string format, params object[] args) : base(format, args) { ErrorLevel = PXErrorLevel.Error; }
		public PXSetPropertyException(string format, PXErrorLevel level, params object[] args) : base(format, args) { ErrorLevel = level; }
		public PXSetPropertyException(Exception inner, PXErrorLevel level, string format, params object[] args) : base(inner, format, args) { ErrorLevel = level; }
	}
	public class PXSetPropertyException<TField> : PXSetPropertyException where TField : IBqlField
	{
		public PXSetPropertyException(string message) : base(message) { }
		public PXSetPropertyException(string message, PXErrorLevel level) : base(message, level) { }
	}
	public class PXRowPersistingException : PXException
	{
		public string FieldName { get; }
		public object Value { get; }
		public PXRowPersistingException(string fieldName, object value, string format, params object[] args) : base(format, args) { FieldName = fieldName; Value = value; }
	}
	public class PXFieldValueProcessingException : PXException
	{
		public PXFieldValueProcessingException(string message) : base(message) { }
		public PXFieldValueProcessingException(string fieldName, object value, string format, params object[] args) : base(format, args) { }
	}
	public class PXSetupNotEnteredException : PXException
	{
		public Type DAC { get; }
		public PXSetupNotEnteredException(string cacheName, Type dac) : base($"The required configuration data is not entered: '{cacheName}' has no record yet.") { DAC = dac; }
		public PXSetupNotEnteredException(string message, Type dac, params object[] args) : base(message, args) { DAC = dac; }
	}
	public class PXOperationCompletedException : PXException { public PXOperationCompletedException(string format, params object[] args) : base(format, args) { } }
	public class PXOperationCompletedWithWarningException : PXOperationCompletedException { public PXOperationCompletedWithWarningException(string format, params object[] args) : base(format, args) { } }
	public class PXOperationCompletedWithErrorException : PXOperationCompletedException { public PXOperationCompletedWithErrorException(string format, params object[] args) : base(format, args) { } }
	public class PXDialogRequiredException : PXException { public PXDialogRequiredException(string message) : base(message) { } }
	public class PXLockViolationException : PXException { public PXLockViolationException(string message) : base(message) { } }

	/// <summary>Base of redirects: the host opens another screen.</summary>
	public class PXBaseRedirectException : PXException
	{
		public enum WindowMode { Same, NewWindow, InlineWindow, Popup, Layer, Base }
		public WindowMode Mode { get; set; }
		public PXBaseRedirectException(string message) : base(message ?? "Redirect") { }
	}
	public class PXRedirectRequiredException : PXBaseRedirectException
	{
		public PXGraph Graph { get; }
		public PXRedirectRequiredException(PXGraph graph, string message) : base(message) { Graph = graph; }
		public PXRedirectRequiredException(PXGraph graph, bool newWindow, string message) : base(message) { Graph = graph; Mode = newWindow ? WindowMode.NewWindow : WindowMode.Same; }
		public PXRedirectRequiredException(PXGraph graph, string message, bool trace) : base(message) { Graph = graph; }
	}
	public class PXRedirectToUrlException : PXBaseRedirectException
	{
		public string Url { get; }
		public PXRedirectToUrlException(string url, string message) : base(message) { Url = url; }
		public PXRedirectToUrlException(string url, WindowMode mode, string message) : base(message) { Url = url; Mode = mode; }
	}
	#endregion

	public static class PXRedirectHelper
	{
		public enum WindowMode { Same, NewWindow, InlineWindow, Popup, Layer, Base }
		/// <summary>Throws PXRedirectRequiredException with the target graph.</summary>
		public static void TryRedirect(PXGraph graph, WindowMode mode)
		{
			var e = new PXRedirectRequiredException(graph, mode == WindowMode.NewWindow, graph?.GetType().Name) { Mode = (PXBaseRedirectException.WindowMode)(int)mode };
			throw e;
		}
		public static void TryRedirect(PXCache cache, object row, string message, WindowMode mode = WindowMode.NewWindow)
		{
			var prim = cache.GetItemType().GetCustomAttributes(typeof(PXPrimaryGraphAttribute), true).Cast<PXPrimaryGraphAttribute>().FirstOrDefault();
			if (prim == null) return;
			var g = PXGraph.CreateInstance(prim.Graphs[0]);
			var view = g.Views[g.PrimaryView ?? ""];
			if (view != null) view.Cache.Current = view.Cache.Meta.Keys.Count > 0 ? BqlInterpreter.ReadByKey(g, view.GetItemType(), row) ?? row : row;
			throw new PXRedirectRequiredException(g, mode == WindowMode.NewWindow, message) { Mode = (PXBaseRedirectException.WindowMode)(int)mode };
		}
	}

	public delegate void PXToggleAsyncDelegate();
	/// <summary>Long operations run at once; the exception is kept in PXHost.LastOperationError.</summary>
	public static class PXLongOperation
	{
		public static void StartOperation(PXGraph graph, PXToggleAsyncDelegate method) => Run(method);
		public static void StartOperation(object key, PXToggleAsyncDelegate method) => Run(method);
		public static void StartOperation(PXGraph graph, Action<System.Threading.CancellationToken> method) => Run(() => method(System.Threading.CancellationToken.None));
		static void Run(PXToggleAsyncDelegate method)
		{
			PXHost.LastOperationError = null;
			try { method(); }
			catch (Exception e) { PXHost.LastOperationError = e; }
		}
		public static void WaitCompletion(object key) { }
		public static bool Exists(object key) => false;
		public static object GetCustomInfo(object key) => null;
		public static void SetCustomInfo(object info) { }
	}

	public static class PXTrace
	{
		public static void WriteError(string message) => PXHost.Trace.Add("Error: " + message);
		public static void WriteError(Exception e) => PXHost.Trace.Add("Error: " + e?.Message);
		public static void WriteError(string format, params object[] args) => PXHost.Trace.Add("Error: " + string.Format(format, args));
		public static void WriteWarning(string message) => PXHost.Trace.Add("Warning: " + message);
		public static void WriteInformation(string message) => PXHost.Trace.Add("Information: " + message);
		public static void WriteInformation(string format, params object[] args) => PXHost.Trace.Add("Information: " + string.Format(format, args));
		public static void WriteVerbose(string message) => PXHost.Trace.Add("Verbose: " + message);
	}
	public static class PXLocalizer
	{
		public static string Localize(string message) => message;
		public static string Localize(string message, string prefix) => message;
		public static string LocalizeFormat(string format, params object[] args) => string.Format(format, args);
	}
	public static class PXMessages
	{
		public static string Localize(string message) => message;
		public static string LocalizeNoPrefix(string message) => message;
		public static string LocalizeFormat(string format, params object[] args) => string.Format(format, args);
		public static string LocalizeFormatNoPrefix(string format, params object[] args) => string.Format(format, args);
		public static string LocalizeFormatNoPrefixNLA(string format, params object[] args) => string.Format(format, args);
	}
	public static class PXVersionInfo { public static string Version => "24.100.0000"; }
	public static class PopupNoteManager { public static void RegisterText(PXCache cache, object row, string field, string text) { } }
	public static class ActionsMessages
	{
		public const string Delete = "Delete"; public const string Save = "Save"; public const string Cancel = "Cancel"; public const string Insert = "Add New Record";
		public const string Process = "Process"; public const string ProcessAll = "Process All";
	}
	public static class PXModule
	{
		public const string AR = "AR"; public const string SO = "SO"; public const string CR = "CR"; public const string GL = "GL"; public const string AP = "AP"; public const string CA = "CA";
		public sealed class ar_ : BQL.BqlString.Constant<ar_> { public ar_() : base("AR%") { } }
		public sealed class so_ : BQL.BqlString.Constant<so_> { public so_() : base("SO%") { } }
		public sealed class cr_ : BQL.BqlString.Constant<cr_> { public cr_() : base("CR%") { } }
		public sealed class gl_ : BQL.BqlString.Constant<gl_> { public gl_() : base("GL%") { } }
		public sealed class ap_ : BQL.BqlString.Constant<ap_> { public ap_() : base("AP%") { } }
	}

	/// <summary>Small graph helpers.</summary>
	public static class GraphHelper
	{
		public static IEnumerable<T> RowCast<T>(IEnumerable source) where T : class => source.RowCast<T>();
		public static void PressButton(PXAction action) => action.Press();
		public static void PressButton(PXAction action, PXAdapter adapter) => action.Press(adapter);
	}
}
