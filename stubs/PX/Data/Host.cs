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
		public DateTime? BusinessDate { get; set; }
		public string ScreenID { get; set; }
		public int? BranchID { get; set; }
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

		/// <summary>Empties the database and the session state.</summary>
		public static void Reset()
		{
			PXDatabase.Reset();
			DialogAnswer = null; Dialogs.Clear(); ProcessingMessages.Clear(); LastOperationError = null;
		}

		internal static WebDialogResult Answer(string header, string message, MessageButtons buttons)
		{
			// The dialog is never shown here: the answer is whatever DialogAnswer holds, cleared
			// after one use, or else OK for an OK-only box and None otherwise, and each answer is
			// logged in Dialogs. The host instead waits for the user's reply.
			var a = DialogAnswer ?? (buttons == MessageButtons.OK ? WebDialogResult.OK : WebDialogResult.None);
			DialogAnswer = null;
			Dialogs.Add((header, message, a));
			return a;
		}
	}

	public enum WebDialogResult { None = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7 }
	public enum MessageButtons { OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel, None }

	#region Exceptions
	public class PXException : Exception
	{
		public PXException(string message) : base(message) { }
		public PXException(string format, params object[] args) : base(args == null || args.Length == 0 ? format : string.Format(format, args)) { }
	}
	public class PXSetPropertyException : PXException
	{
		public PXSetPropertyException(string message) : base(message) { }
		/// <summary>
		/// The level argument is dropped here, so this exception carries no error level, unlike the
		/// host's class, which keeps it.
		/// </summary>
		public PXSetPropertyException(string message, PXErrorLevel level) : base(message) { }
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
	public class PXFieldValueProcessingException : PXException { public PXFieldValueProcessingException(string message) : base(message) { } }
	public class PXSetupNotEnteredException : PXException
	{
		public PXSetupNotEnteredException(string cacheName, Type dac) : base($"The required configuration data is not entered: '{cacheName}' has no record yet.") { }
	}
	public class PXOperationCompletedException : PXException { public PXOperationCompletedException(string format, params object[] args) : base(format, args) { } }
	public class PXOperationCompletedWithWarningException : PXOperationCompletedException { public PXOperationCompletedWithWarningException(string format, params object[] args) : base(format, args) { } }

	/// <summary>Base of redirects: the host opens another screen.</summary>
	public class PXBaseRedirectException : PXException
	{
		public enum WindowMode { Same, NewWindow }
		public WindowMode Mode { get; set; }
		public PXBaseRedirectException(string message) : base(message ?? "Redirect") { }
	}
	public class PXRedirectRequiredException : PXBaseRedirectException
	{
		public PXGraph Graph { get; }
		public PXRedirectRequiredException(PXGraph graph, bool newWindow, string message) : base(message) { Graph = graph; Mode = newWindow ? WindowMode.NewWindow : WindowMode.Same; }
	}
	#endregion

	public static class PXRedirectHelper
	{
		public enum WindowMode { Same, NewWindow }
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
		/// <summary>
		/// The delegate runs at once on the calling thread, and its exception is stored in
		/// PXHost.LastOperationError rather than thrown. The host instead runs the operation in the
		/// background.
		/// </summary>
		public static void StartOperation(PXGraph graph, PXToggleAsyncDelegate method) => Run(method);
		static void Run(PXToggleAsyncDelegate method)
		{
			PXHost.LastOperationError = null;
			try { method(); }
			catch (Exception e) { PXHost.LastOperationError = e; }
		}
	}

	public static class PXTrace
	{
		/// <summary>
		/// Both overloads discard their input here, while the host writes it to its trace log.
		/// </summary>
		public static void WriteError(string message) { }
		public static void WriteError(Exception e) { }
	}
	public static class PXLocalizer
	{
		/// <summary>
		/// This stub only fills in the arguments, while the host first translates the format
		/// string.
		/// </summary>
		public static string LocalizeFormat(string format, params object[] args) => string.Format(format, args);
	}
	public static class PXVersionInfo { public static string Version => "24.100.0000"; }
	public static class PopupNoteManager { public static void RegisterText(PXCache cache, object row, string field, string text) { } }
	public static class ActionsMessages
	{
		public const string Delete = "Delete";
	}
	public static class PXModule
	{
		public sealed class ar_ : BQL.BqlString.Constant<ar_> { public ar_() : base("AR%") { } }
		public sealed class so_ : BQL.BqlString.Constant<so_> { public so_() : base("SO%") { } }
		public sealed class cr_ : BQL.BqlString.Constant<cr_> { public cr_() : base("CR%") { } }
	}

	/// <summary>Small graph helpers.</summary>
	public static class GraphHelper
	{
		public static IEnumerable<T> RowCast<T>(IEnumerable source) where T : class => source.RowCast<T>();
		public static void PressButton(PXAction action) => action.Press();
	}
}
