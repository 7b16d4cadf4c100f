// Stand-in for the ERP host: event argument classes and the generic Events.* handler types. Not the host's code.
using System;

namespace PX.Data
{
	public abstract class PXEventArgs : EventArgs { public object Row { get; internal set; } }
	public class PXRowSelectingEventArgs : PXEventArgs { public PXRowSelectingEventArgs(object row) { Row = row; } public bool Cancel { get; set; } }
	public class PXRowSelectedEventArgs : PXEventArgs { public PXRowSelectedEventArgs(object row) { Row = row; }  }
	public class PXRowInsertingEventArgs : PXEventArgs { public PXRowInsertingEventArgs(object row) { Row = row; } public bool Cancel { get; set; } }
	public class PXRowInsertedEventArgs : PXEventArgs { public PXRowInsertedEventArgs(object row) { Row = row; } }
	/// <summary>
	/// This stub's arguments carry only Row. The host's updating arguments also give NewRow, and
	/// there Row holds the row before the change.
	/// </summary>
	public class PXRowUpdatingEventArgs : PXEventArgs { public PXRowUpdatingEventArgs(object row) { Row = row; } public bool Cancel { get; set; } }
	/// <summary>
	/// There is no OldRow here. On the host, RowUpdated handlers can read the row as it was before
	/// the update.
	/// </summary>
	public class PXRowUpdatedEventArgs : PXEventArgs { public PXRowUpdatedEventArgs(object row) { Row = row; } }
	public class PXRowDeletingEventArgs : PXEventArgs { public PXRowDeletingEventArgs(object row) { Row = row; } public bool Cancel { get; set; } }
	public class PXRowDeletedEventArgs : PXEventArgs { public PXRowDeletedEventArgs(object row) { Row = row; } }
	public class PXRowPersistingEventArgs : PXEventArgs { public PXRowPersistingEventArgs(PXDBOperation operation, object row) { Operation = operation; Row = row; } public bool Cancel { get; set; } public PXDBOperation Operation { get; internal set; } }
	public class PXRowPersistedEventArgs : PXEventArgs { public PXRowPersistedEventArgs(object row, PXDBOperation operation, PXTranStatus tranStatus, Exception exception) { Row = row; Operation = operation; TranStatus = tranStatus; Exception = exception; } public PXDBOperation Operation { get; internal set; } public PXTranStatus TranStatus { get; internal set; } public Exception Exception { get; internal set; } }
	public class PXFieldDefaultingEventArgs : PXEventArgs { public PXFieldDefaultingEventArgs(object row, object newValue) { Row = row; NewValue = newValue; } public bool Cancel { get; set; } public object NewValue { get; set; } }
	public class PXFieldUpdatingEventArgs : PXEventArgs { public PXFieldUpdatingEventArgs(object row, object newValue) { Row = row; NewValue = newValue; } public bool Cancel { get; set; } public object NewValue { get; set; } }
	public class PXFieldVerifyingEventArgs : PXEventArgs { public PXFieldVerifyingEventArgs(object row, object newValue, bool externalCall) { Row = row; NewValue = newValue; ExternalCall = externalCall; } public bool Cancel { get; set; } public object NewValue { get; set; } public bool ExternalCall { get; internal set; } }
	public class PXFieldUpdatedEventArgs : PXEventArgs { public PXFieldUpdatedEventArgs(object row, object oldValue) { Row = row; OldValue = oldValue; } public object OldValue { get; internal set; } }
	/// <summary>
	/// Empty in this stub. The host's version carries ReturnValue and ReturnState, which hold the
	/// value and field state that a handler supplies.
	/// </summary>
	public class PXFieldSelectingEventArgs : PXEventArgs { }
	public class PXExceptionHandlingEventArgs : PXEventArgs { public PXExceptionHandlingEventArgs(object row, object newValue, Exception exception) { Row = row; NewValue = newValue; Exception = exception; } public bool Cancel { get; set; } public object NewValue { get; set; } public Exception Exception { get; set; } }

	/// <summary>Typed event handler arguments: _(Events.RowSelected&lt;T&gt; e) ...</summary>
	public static class Events
	{
		public abstract class Base { internal PXCache _cache; internal PXEventArgs _args; public PXCache Cache => _cache; internal abstract EvKind Kind { get; } }
		public class RowSelected<TRow> : Base where TRow : class { public TRow Row => (TRow)_args.Row; internal override EvKind Kind => EvKind.RowSelected; }
		public class FieldUpdated<TField> : Base where TField : IBqlField { public object Row => (object)_args.Row; public object OldValue => A.OldValue; PXFieldUpdatedEventArgs A => (PXFieldUpdatedEventArgs)_args; internal override EvKind Kind => EvKind.FieldUpdated; internal string FieldName => typeof(TField).Name; public object NewValue => _cache.GetValue(_args.Row, FieldName); }
		public class FieldUpdated<TRow, TField> : Base where TRow : class where TField : IBqlField { public TRow Row => (TRow)_args.Row; public object OldValue => A.OldValue; PXFieldUpdatedEventArgs A => (PXFieldUpdatedEventArgs)_args; internal override EvKind Kind => EvKind.FieldUpdated; internal string FieldName => typeof(TField).Name; public object NewValue => _cache.GetValue(_args.Row, FieldName); }
	}
	internal enum EvKind { RowSelecting, RowSelected, RowInserting, RowInserted, RowUpdating, RowUpdated, RowDeleting, RowDeleted, RowPersisting, RowPersisted, FieldDefaulting, FieldUpdating, FieldVerifying, FieldUpdated, FieldSelecting, ExceptionHandling, CacheAttached }
}
