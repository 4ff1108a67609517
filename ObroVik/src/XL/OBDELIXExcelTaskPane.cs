/*
 * Hosts a WinForms form as a docked task pane inside Excel, with the docking, drag-and-drop and
 * window plumbing inherited from OBDELIXForm and driven by an OBDELIXExcelTaskPanesManager plus
 * one collection item that holds the pane's settings. The manager passes both in through
 * Initialize, and most overrides read position, allowed states, drop positions and splitter size
 * from that item, so it must be set before they run. ObdelixXlShow and ObdelixXlHide are the real
 * show and hide paths. Public Show and Hide route into them, and the LockVisible flag lets a
 * before-show handler cancel a show. Public events are raised through private On... methods, which
 * each run the handlers inside an OBDELIXEventRaising scope and catch exceptions so that a handler
 * fault never reaches the host.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Resources;
using Microsoft.Win32;
using ObroVik.Extensions;
namespace ObroVik.XL
{
[CLSCompliant(true), ToolboxItem(false), DesignTimeVisible(false)]
public class OBDELIXExcelTaskPane : OBDELIXForm
{
	/// <summary>
	/// Carries the proposed pane size to splitter-move handlers; a handler sets Cancel to true to
	/// reject the move.
	/// </summary>
	public class OBDELIXSplitterMoveEventArgs : IDisposable
	{
		private System.Drawing.Size newRegionSize = new System.Drawing.Size();
		private bool cancel = false;
		public System.Drawing.Size NewRegionSize
		{
			get
			{
				return newRegionSize;
			}
		}
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
		internal OBDELIXSplitterMoveEventArgs(System.Drawing.Size ARegionSize, bool ACancel)
		{
			newRegionSize = ARegionSize;
			cancel = ACancel;
		}
		#region IDisposable Members

		/// <summary>
		/// Empty Dispose, present only so raisers can wrap the args in a using block.
		/// </summary>
		void IDisposable.Dispose()
		{
		}

		#endregion
	}
	/// <summary>
	/// Drag arguments raised while the pane is minimised; besides the inherited Effect, handlers
	/// can set Expand, which the raiser copies back to its caller.
	/// </summary>
	public class OBDELIXDragOverMinimizedEventArgs : DragEventArgs, IDisposable
	{
		private bool _expand = false;

		internal OBDELIXDragOverMinimizedEventArgs(IDataObject data, int keyState, int x,
			int y, DragDropEffects allowedEffect, DragDropEffects effect, bool expand)
			: base(data, keyState, x, y, allowedEffect, effect)
		{
			_expand = expand;
		}
		public bool Expand
		{
			get
			{
				return _expand;
			}
			set
			{
				_expand = value;
			}
		}
		#region IDisposable Members

		void IDisposable.Dispose()
		{
		}

		#endregion
	}
	/// <summary>
	/// Signature for OBDELIXSplitterMove handlers, which read NewRegionSize and may set Cancel.
	/// </summary>
	public delegate void OBDELIXSplitterMoveEventHandler(object sender, OBDELIXSplitterMoveEventArgs e);
	[ComVisible(false)]
	public delegate void DragOverMinimized_EventHandler(object sender, OBDELIXDragOverMinimizedEventArgs e);

	/// <summary>
	/// Backing delegates for the public events below; each holds the combined handler list and is
	/// null when nobody has subscribed, which the raisers and EnableOverDragMinimizeEvent test.
	/// </summary>
	private OBDELIXBeforeTaskPaneShowEventHandler beforeTaskPaneShowHandler;
	private OBDELIXAfterTaskPaneShowEventHandler afterTaskPaneShowHandler;
	private OBDELIXAfterTaskPaneHideEventHandler afterTaskPaneHideHandler;
	private OBDELIXBeforeCellEditEventHandler beforeCellEditHandler;
	private OBDELIXAfterCellEditEventHandler afterCellEditHandler;
	private OBDELIXKeyFilterEventHandler keyFilterHandler;
	private OBDELIXEnterEventHandler enterHandler;
	private OBDELIXLeaveEventHandler leaveHandler;
	private OBDELIXPostMessageReceivedEventHandler postMessageReceivedHandler;
	private OBDELIXCloseButtonClickEventHandler closeButtonClickHandler;
	private OBDELIXSplitterMoveEventHandler splitterMoveHandler;
	private DragOverMinimized_EventHandler dragOverMinimizedHandler;

	#region Events Descriptions

	[Category("Add-in Express"), Description("Occurs before the OBDELIXExcelTaskPane is displayed.")]
	public event OBDELIXBeforeTaskPaneShowEventHandler OBDELIXBeforeTaskPaneShow {
		// Add and remove are Synchronized, so concurrent subscriptions lock on the instance and
		// cannot lose a handler while Combine or Remove rebuild the list.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			beforeTaskPaneShowHandler = (OBDELIXBeforeTaskPaneShowEventHandler)Delegate.Combine(beforeTaskPaneShowHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			beforeTaskPaneShowHandler = (OBDELIXBeforeTaskPaneShowEventHandler)Delegate.Remove(beforeTaskPaneShowHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs after the OBDELIXExcelTaskPane is displayed.")]
	public event OBDELIXAfterTaskPaneShowEventHandler OBDELIXAfterTaskPaneShow {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			afterTaskPaneShowHandler = (OBDELIXAfterTaskPaneShowEventHandler)Delegate.Combine(afterTaskPaneShowHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			afterTaskPaneShowHandler = (OBDELIXAfterTaskPaneShowEventHandler)Delegate.Remove(afterTaskPaneShowHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs just after the OBDELIXExcelTaskPane is hidded.")]
	public event OBDELIXAfterTaskPaneHideEventHandler OBDELIXAfterTaskPaneHide {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			afterTaskPaneHideHandler = (OBDELIXAfterTaskPaneHideEventHandler)Delegate.Combine(afterTaskPaneHideHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			afterTaskPaneHideHandler = (OBDELIXAfterTaskPaneHideEventHandler)Delegate.Remove(afterTaskPaneHideHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs when the user starts editing an Excel cell.")]
	public event OBDELIXBeforeCellEditEventHandler OBDELIXBeforeCellEdit {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			beforeCellEditHandler = (OBDELIXBeforeCellEditEventHandler)Delegate.Combine(beforeCellEditHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			beforeCellEditHandler = (OBDELIXBeforeCellEditEventHandler)Delegate.Remove(beforeCellEditHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs when the user finishes editing an Excel cell.")]
	public event OBDELIXAfterCellEditEventHandler OBDELIXAfterCellEdit {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			afterCellEditHandler = (OBDELIXAfterCellEditEventHandler)Delegate.Combine(afterCellEditHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			afterCellEditHandler = (OBDELIXAfterCellEditEventHandler)Delegate.Remove(afterCellEditHandler, value);
		}
	}
	[Category("Add-in Express"), Description("If the focus is on the OBDELIXExcelTaskPane, occurs whenever the user presses a keyboard button. Allows to determine whether the button press should be dispatched to the OBDELIXExcelTaskPane or to Excel.")]
	public event OBDELIXKeyFilterEventHandler OBDELIXKeyFilter {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			keyFilterHandler = (OBDELIXKeyFilterEventHandler)Delegate.Combine(keyFilterHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			keyFilterHandler = (OBDELIXKeyFilterEventHandler)Delegate.Remove(keyFilterHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs when the task pane is entered.")]
	public event OBDELIXEnterEventHandler OBDELIXEnter {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			enterHandler = (OBDELIXEnterEventHandler)Delegate.Combine(enterHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			enterHandler = (OBDELIXEnterEventHandler)Delegate.Remove(enterHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs when the input focus leaves the task pane.")]
	public event OBDELIXLeaveEventHandler OBDELIXLeave {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			leaveHandler = (OBDELIXLeaveEventHandler)Delegate.Combine(leaveHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			leaveHandler = (OBDELIXLeaveEventHandler)Delegate.Remove(leaveHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs after the OBDELIXPostMessage method is called.")]
	public event OBDELIXPostMessageReceivedEventHandler OBDELIXPostMessageReceived {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			postMessageReceivedHandler = (OBDELIXPostMessageReceivedEventHandler)Delegate.Combine(postMessageReceivedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			postMessageReceivedHandler = (OBDELIXPostMessageReceivedEventHandler)Delegate.Remove(postMessageReceivedHandler, value);
		}
	}
	[Category("Add-in Express"), Description("Occurs when the user clicks on the Close button.")]
	public event OBDELIXCloseButtonClickEventHandler OBDELIXCloseButtonClick {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			closeButtonClickHandler = (OBDELIXCloseButtonClickEventHandler)Delegate.Combine(closeButtonClickHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			closeButtonClickHandler = (OBDELIXCloseButtonClickEventHandler)Delegate.Remove(closeButtonClickHandler, value);
		}
	}
	[Category("Add-in Express"),
	Description("Occurs when the user drags the splitter.")]
	public event OBDELIXSplitterMoveEventHandler OBDELIXSplitterMove {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			splitterMoveHandler = (OBDELIXSplitterMoveEventHandler)Delegate.Combine(splitterMoveHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			splitterMoveHandler = (OBDELIXSplitterMoveEventHandler)Delegate.Remove(splitterMoveHandler, value);
		}
	}
	[Category("Add-in Express"),
	Description("Occurs when an object is dragged over the OBDELIXExcelTaskPane and the OBDELIXExcelTaskPane is minimised.")]
	public event DragOverMinimized_EventHandler OBDELIXDragOverMinimized {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			dragOverMinimizedHandler = (DragOverMinimized_EventHandler)Delegate.Combine(dragOverMinimizedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			dragOverMinimizedHandler = (DragOverMinimized_EventHandler)Delegate.Remove(dragOverMinimizedHandler, value);
		}
	}

	#endregion

	#region call Events

	/// <summary>
	/// Each raiser copies the delegate field to a local first, so a handler that unsubscribes
	/// during the call cannot turn the field null between the check and the invoke.
	/// </summary>
	private void OnOBDELIXBeforeFormShow(OBDELIXBeforeTaskPaneShowEventArgs e)
	{
		OBDELIXBeforeTaskPaneShowEventHandler eh = beforeTaskPaneShowHandler;
		if (eh != null)
		{
			try
			{
				// The OBDELIXEventRaising scope is opened around every handler call and disposed
				// right after it; the option passed differs per event (AvailableRegionState here,
				// LockRegionState or Unknown elsewhere).
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXBeforeTaskPaneShow", EventOptions.AvailableRegionState))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				// A failing handler is reported to ExceptionManager with "TypeName.MethodName" as
				// context, and control returns to the show sequence instead of aborting it.
				ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	private void OnOBDELIXAfterFormShow(OBDELIXAfterTaskPaneShowEventArgs e)
	{
		OBDELIXAfterTaskPaneShowEventHandler eh = afterTaskPaneShowHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXAfterTaskPaneShow", EventOptions.AvailableRegionState))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	private void OnOBDELIXAfterFormHide(OBDELIXAfterTaskPaneHideEventArgs e)
	{
		OBDELIXAfterTaskPaneHideEventHandler eh = afterTaskPaneHideHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXAfterTaskPaneHide", EventOptions.LockRegionState))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	/// <summary>
	/// Internal so other parts of the add-in can raise cell-edit events on this pane.
	/// </summary>
	internal void OnOBDELIXBeforeCellEdit(OBDELIXBeforeCellEditEventArgs e)
	{
		OBDELIXBeforeCellEditEventHandler eh = beforeCellEditHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXBeforeCellEdit", EventOptions.Unknown))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	/// <summary>
	/// Raises OBDELIXAfterCellEdit; callers must use this exact method name.
	/// </summary>
	internal void OnOBDELIXAfrerCellEdit(OBDELIXAfterCellEditEventArgs e)
	{
		OBDELIXAfterCellEditEventHandler eh = afterCellEditHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXAfterCellEdit", EventOptions.Unknown))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	/// <summary>
	/// Unlike most raisers, handler exceptions here only go to the log, so a faulty key filter
	/// never interrupts key handling; an exception leaves e.Action as it was before the call.
	/// </summary>
	private void OnOBDELIXKeyFilterEvent(OBDELIXKeyFilterEventArgs e)
	{
		OBDELIXKeyFilterEventHandler eh = keyFilterHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising er = new OBDELIXEventRaising("OBDELIXKeyFilter", EventOptions.LockRegionState))
				{
					eh(this, e);
				}
			}
			catch (System.Exception err)
			{
				Log.AddException("OnOBDELIXKeyFilterEvent: " + err.Message, err.StackTrace + " " + err.Source);
			}
		}
	}

	/// <summary>
	/// Returns the manager's Excel hook, or null before Initialize or after Dispose has cleared the
	/// manager.
	/// </summary>
	internal override OBDELIXCustomHostHook CustomHook
	{
		get
		{
			if (manager != null)
				return manager.ExcelHook;
			else
				return null;
		}
	}
	/// <summary>
	/// Decides whether a key message aimed at a window inside this pane is kept for the pane;
	/// returning false leaves it to the host.
	/// </summary>
	protected override bool OnPeekMessage(ref System.Windows.Forms.Message msg, IntPtr hWindow, bool Unicode)
	{
		bool result = false;
		// Only message numbers 256 to 265 are examined, and only when the target window is a child
		// of this pane and the pane is visible; all other messages return false.
		if ((msg.Msg >= 256) && (msg.Msg <= 265))
			if (WindowsAPI.IsChild(ObdelixHandle, msg.HWnd) && Visible)
			{
				result = true;
				if ((msg.Msg >= 256) && (msg.Msg <= 265))
				{
					// The mask lets only 256, 257, 260 and 261 reach the filter (for example 258 &
					// 0xA = 2 and 264 & 0xA = 8 are skipped), so other messages in the range stay
					// with the pane without asking handlers.
					if (keyFilterHandler != null && ((msg.Msg & 0xA) == 0))
					{
						// Builds the key snapshot from the live modifier states, the key code in
						// WParam and the raw LParam; State becomes csPressed only if that key is
						// currently down.
						OBDELIXKeyInfo key = new OBDELIXKeyInfo();
						key.Alt = WindowsAPI.IsKeyPressed(System.Windows.Forms.Keys.Menu);
						key.Control = WindowsAPI.IsKeyPressed(System.Windows.Forms.Keys.ControlKey);
						key.Shift = WindowsAPI.IsKeyPressed(System.Windows.Forms.Keys.ShiftKey);
						key.KeyCode = (System.Windows.Forms.Keys)msg.WParam.ToInt32();
						key.State = AuditKeyState.csReleased;
						if (WindowsAPI.IsKeyPressed(key.KeyCode))
							key.State = AuditKeyState.csPressed;
						key.KeyValue = msg.LParam.ToInt32();
						using (OBDELIXKeyFilterEventArgs arg = new OBDELIXKeyFilterEventArgs(key))
						{
							// Defaults to SendToTaskPane, so with handlers that leave Action
							// untouched the message still goes to the pane.
							arg.Action = OBDELIXKeyFilterAction.SendToTaskPane;
							OnOBDELIXKeyFilterEvent(arg);
							result = arg.Action == OBDELIXKeyFilterAction.SendToTaskPane;
						}
					}
					if (result)
					{
						int i = 0;
						// The message is offered to the control returned for the active control;
						// if its PreProcessMessage consumes it, the message number is set to 0 so
						// it is not handled again.
						Control control = GetUpperControl(this.ActiveControl, ref i);
						if (control != null && control.PreProcessMessage(ref msg))
						{
							msg.Msg = 0;
						}
					}
				}
			}
		return result;
	}
	/// <summary>
	/// Runs base.OnLoad at most once per instance; wasLoad is set in finally, so even a failed
	/// first load is never retried.
	/// </summary>
	protected override void OnLoad(EventArgs e)
	{
		try
		{
			if (!wasLoad)
			{
				try
				{
					base.OnLoad(e);
				}
				finally
				{
					wasLoad = true;
				}
			}
		}
		catch (System.Exception error)
		{
			ExceptionManager.ProcessError(error, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	internal void OnOBDELIXCloseButtonClick(OBDELIXCloseButtonClickEventArgs args)
	{
		OBDELIXCloseButtonClickEventHandler eh = closeButtonClickHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEventRaising eraising = new OBDELIXEventRaising("OBDELIXCloseButtonClick", EventOptions.LockRegionState))
				{
					eh(this, args);
				}
			}
			catch(System.Exception ex)
			{
				ExceptionManager.ProcessError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	/// <summary>
	/// Returns whether the splitter may move to newSize. With handlers the answer is true unless
	/// one sets Cancel; without handlers the base class decides.
	/// </summary>
	internal override bool OnOBDELIXSplitterMove(System.Drawing.Size newSize)
	{
		if (splitterMoveHandler != null)
		{
			bool retVal = true;
			try
			{
				bool cancel = false;
				using (OBDELIXExcelTaskPane.OBDELIXSplitterMoveEventArgs arg = new OBDELIXExcelTaskPane.OBDELIXSplitterMoveEventArgs(newSize, cancel))
				{
					using (OBDELIXEventRaising eraising = new OBDELIXEventRaising(
							   "OBDELIXSplitterMove", EventOptions.LockRegionState))
					{
						splitterMoveHandler(this, arg);
					}
					// Read after the raising scope closes; if a handler throws, retVal keeps its
					// initial true and the move goes ahead.
					retVal = !arg.Cancel;
				}
			}
			catch(System.Exception ex)
			{
				ExceptionManager.ProcessError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			return retVal;
		}
		else
			return base.OnOBDELIXSplitterMove(newSize);
	}
	/// <summary>
	/// Lets handlers choose the drag effect and whether the minimised pane should expand; both ref
	/// values change only if the handlers finish without throwing.
	/// </summary>
	internal override void OnDragOverMinimized(System.Windows.Forms.IDataObject dataObject, int keyState,
		System.Drawing.Point pt, ref System.Windows.Forms.DragDropEffects effect, ref bool expand)
	{
		if (dragOverMinimizedHandler != null)
		{
			try
			{
				// Allowed effect is always Move here, whatever the drag source offered.
				using (OBDELIXDragOverMinimizedEventArgs arg = new OBDELIXDragOverMinimizedEventArgs(dataObject, keyState,
						 pt.X, pt.Y, DragDropEffects.Move, effect, expand))
				{
					using (OBDELIXEventRaising eraising = new OBDELIXEventRaising(
							   "OBDELIXDragOverMinimized", EventOptions.LockRegionState))
					{
						dragOverMinimizedHandler(this, arg);
					}
					effect = arg.Effect;
					expand = arg.Expand;
				}
			}
			catch (System.Exception ex)
			{
				// Errors here go to OBDELIXExceptionManager.DoError instead of
				// ExceptionManager.ProcessError.
				OBDELIXExceptionManager.DoError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
	}
	/// <summary>
	/// Raised when focus enters the pane; handler exceptions are logged only.
	/// </summary>
	internal override void OnOBDELIXEnter()
	{
		OBDELIXEnterEventHandler eh = enterHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXEnterEventArgs arg = new OBDELIXEnterEventArgs())
				{
					using (OBDELIXEventRaising eraising = new OBDELIXEventRaising("OBDELIXEnter", EventOptions.LockRegionState))
					{
						eh(this, arg);
					}
				}
			}
			catch (System.Exception err)
			{
				Log.AddException("OnOBDELIXEnter: " + err.Message, err.StackTrace + " " + err.Source);
			}
		}
	}
	internal override void OnOBDELIXLeave()
	{
		OBDELIXLeaveEventHandler eh = leaveHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXLeaveEventArgs arg = new OBDELIXLeaveEventArgs())
				{
					using (OBDELIXEventRaising eraising = new OBDELIXEventRaising("OBDELIXLeave", EventOptions.LockRegionState))
					{
						eh(this, arg);
					}
				}
			}
			catch (System.Exception err)
			{
				Log.AddException("OnOBDELIXLeave: " + err.Message, err.StackTrace + " " + err.Source);
			}
		}
	}
	/// <summary>
	/// Delivers the wParam and lParam passed to OBDELIXPostMessage to subscribers once the message
	/// arrives; handler exceptions are logged only.
	/// </summary>
	internal override void OnOBDELIXPostMessageReceived(IntPtr wParam, IntPtr lParam)
	{
		OBDELIXPostMessageReceivedEventHandler eh = postMessageReceivedHandler;
		if (eh != null)
		{
			try
			{
				using (OBDELIXPostMessageReceivedEventArgs arg = new OBDELIXPostMessageReceivedEventArgs(wParam, lParam))
				{
					using (OBDELIXEventRaising eraising = new OBDELIXEventRaising("OBDELIXPostMessageReceived", EventOptions.LockRegionState))
					{
						eh(this, arg);
					}
				}
			}
			catch (System.Exception err)
			{
				Log.AddException("OnOBDELIXPostMessageEvent: " + err.Message, err.StackTrace + " " + err.Source);
			}
		}
	}

	#endregion

	/// <summary>
	/// Designer container; disposed in Dispose only when disposing is true.
	/// </summary>
	private System.ComponentModel.Container components = null;
	/// <summary>
	/// Settings item for this pane, set by Initialize and cleared in Dispose; many overrides
	/// dereference it without a null check, so they require Initialize to have run.
	/// </summary>
	private OBDELIXExcelTaskPanesCollectionItem item = null;
	private OBDELIXExcelTaskPanesManager manager = null;
	/// <summary>
	/// Layout key reported by ObdelixLayoutKey; "Unknown" until UpdateObdelixLayoutKey replaces it
	/// with the item's position name.
	/// </summary>
	internal string obdelixLayoutKey = "Unknown";
	/// <summary>
	/// Guard for OnLoad so base loading runs once.
	/// </summary>
	private bool wasLoad = false;

	public OBDELIXExcelTaskPane()
	{
		InitializeComponent();
	}
	/// <summary>
	/// Must run before the pane is shown: stores the manager and item, then calls the base
	/// Initialize, which can call back into overrides that read them.
	/// </summary>
	internal void Initialize(OBDELIXExcelTaskPanesManager formsManager, OBDELIXExcelTaskPanesCollectionItem item)
	{
		this.manager = formsManager;
		this.item = item;
		Initialize();
	}
	private void DisposeExcelObjects()
	{
	}
	/// <summary>
	/// Copies the host window properties into the inherited fAppWindowProperty, which SetDragItems
	/// later reads for the window handle.
	/// </summary>
	internal void InitializeForm(ExcelContextArgs contextArgs, AppWindowProperty appWindowProperty)
	{
		Utils.CopyAppWindowProperty(ref fAppWindowProperty, appWindowProperty);
	}
	/// <summary>
	/// Called after the before-show event so that splitter and caption changes made by its handlers
	/// reach the window properties used to show the pane.
	/// </summary>
	internal void UpdateAppWindowPropertyAfterBeforeFormShowEvent(ref AppWindowProperty appWindowProperty)
	{
		appWindowProperty.Splitter = (int)Item.Splitter;
		appWindowProperty.Caption = Text;
	}
	/// <summary>
	/// Hides the pane. Does nothing if already hidden; otherwise, while a show is pending it only
	/// clears Visible, else it hides the form and optionally raises after-hide.
	/// </summary>
	internal void ObdelixXlHide(bool raiseEvents)
	{
		try
		{
			Log.AddMessage("OBDELIXExcelTaskPane.ObdelixXlHide");
			Log.AddIndent();
			if (!Visible)
			{
				Log.AddWarning("form is hidden");
				return;
			}
			if (Item != null)
			{
				Log.AddMessage(Item.Position.ToString());
			}
			// While a show is in progress (LockVisible), hiding only clears Visible, with no
			// events. ObdelixXlShow reads that flag after its before-show event to cancel the show.
			if (LockVisible)
			{
				Visible = false;
			}
			else
			{
				// Captured before base.Hide changes Visible; after-hide is raised only if the pane
				// was both visible and Injected, so hiding a pane that was never placed raises
				// nothing.
				bool visible = Visible && Injected;
				base.Hide();
				DisposeExcelObjects();
				// event
				if (raiseEvents && visible)
				{
					using (OBDELIXAfterTaskPaneHideEventArgs ev = new OBDELIXAfterTaskPaneHideEventArgs())
					{
						OnOBDELIXAfterFormHide(ev);
					}
				}
			}
			Log.RemoveIndent();
		}
		catch (System.Exception ex)
		{
			ExceptionManager.ProcessError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	/// <summary>
	/// Shows the pane using the host window description. It returns silently without a manager or
	/// item, and the before-show handlers can cancel by hiding the pane.
	/// </summary>
	internal void ObdelixXlShow(ObroVik.Extensions.AppWindowProperty appWindowProperty, bool raiseEvents)
	{
		try
		{
			Log.AddMessage("OBDELIXExcelTaskPane.ObdelixXlShow");
			Log.AddIndent();

			if (ExcelTaskPanesManager == null)
			{
				Log.AddWarning("ExcelTaskPanesManager == null");
				return;
			}
			if (Item == null)
			{
				Log.AddWarning("Item == null");
				return;
			}
			// The layout key is refreshed from the item's position before the show, so the base
			// class sees the current position.
			UpdateObdelixLayoutKey((ObroVik.Extensions.ObdelixItemType)appWindowProperty.ItemType);
			bool visible = true;

			appWindowProperty.Caption = Text;
			SetHostHandle(appWindowProperty.HostHandle);
			// LockVisible must be set before Visible and the before-show event, so Show and Hide
			// calls from handlers only flip Visible instead of recursing into the manager.
			LockVisible = true;
			Visible = true;
			// event
			if (raiseEvents)
			{
				using (OBDELIXBeforeTaskPaneShowEventArgs ev = new OBDELIXBeforeTaskPaneShowEventArgs())
				{
					OnOBDELIXBeforeFormShow(ev);
				}
			}
			UpdateAppWindowPropertyAfterBeforeFormShowEvent(ref appWindowProperty);
			// Visible is read after the handlers ran; a handler that called Hide made it false and
			// the pane is not shown.
			visible = Visible;
			// Unlocked before ShowInternal, so later Show and Hide calls take their full paths
			// again.
			LockVisible = false;
			if (visible)
			{
				// Applies the window properties before ShowInternal; after-show is raised only
				// when the pane actually went through ShowInternal.
				InitProperties(appWindowProperty);
				ShowInternal();
				// event
				if (raiseEvents)
				{
					using (OBDELIXAfterTaskPaneShowEventArgs ev = new OBDELIXAfterTaskPaneShowEventArgs())
					{
						OnOBDELIXAfterFormShow(ev);
					}
				}
			}
			else
			{
				DisposeExcelObjects();
			}
			Log.RemoveIndent();
		}
		catch (System.Exception ex)
		{
			ExceptionManager.ProcessError(ex, this, GetType().Name
				+ "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	internal string RegistryKey()
	{
		return string.Empty;
	}
	/// <summary>
	/// Outside design mode, hides a visible pane first (raising after-hide through ObdelixXlHide)
	/// and then drops the manager and item, so later lookups through them see null.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		Log.AddMessage(string.Format("OBDELIXExcelTaskPane.Dispose({0})", disposing));
		if (!DesignMode)
		{
			if (Visible)
			{
				Hide();
			}
			manager = null;
			item = null;
			DisposeExcelObjects();
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			base.Dispose(disposing);
		}
		else
			base.Dispose(disposing);
	}
	/// <summary>
	/// Reads the manager's static registry key, which works even before Initialize; the local key
	/// below goes through the manager instance.
	/// </summary>
	internal override Microsoft.Win32.RegistryKey ObdelixRegistryKey()
	{
		return OBDELIXExcelTaskPanesManager.ObdelixRegistryKey();
	}
	internal override Microsoft.Win32.RegistryKey ObdelixLocalRegistryKey()
	{
		return ExcelTaskPanesManager.ObdelixLocalRegistryKey();
	}
	/// <summary>
	/// Casts the item's public region state to the internal enum, relying on both enums sharing
	/// numeric values.
	/// </summary>
	internal override ObdelixInternalRegionState GetDefaultRegionState()
	{
		return (ObdelixInternalRegionState)Item.DefaultRegionState;
	}
	/// <summary>
	/// With a theme, Office 2003, 2007 and 2010 hosts get the theme background darkened by 5, host
	/// 15 gets it unchanged, and any other version or a missing theme falls back to BackColor.
	/// </summary>
	internal override System.Drawing.Color GetBackColor()
	{
		if (fTheme != null)
		{
			Extensions.WindowColor wc = fTheme.fWndColor;
			switch (HostVersion)
			{
				case 11: // Office 2003
				case 12: // Office 2007
				case 14: // Office 2010
					return Utils.DarkerColor(wc.Background, 5);
				case 15:
					return wc.Background;
				default:
					return BackColor;
			}
		}
		else
			return BackColor;
	}
	/// <summary>
	/// Maps the manager's Excel visual style to the internal style; unknown values or no manager
	/// defer to the base class.
	/// </summary>
	internal override ObdelixVisualStyle GetVisualStyle()
	{
		if (manager != null)
		{
			switch (manager.VisualStyle)
			{
				case OBDELIXExcelVisualStyle.Default:
					return ObdelixVisualStyle.Default;
				case OBDELIXExcelVisualStyle.Office2007Plus:
					return ObdelixVisualStyle.Office2007Plus;
				default:
					return base.GetVisualStyle();
			}
		}
		else
			return base.GetVisualStyle();
	}
	/// <summary>
	/// Window-update locking is only done for hosts below version 14; newer hosts get true without
	/// any lock.
	/// </summary>
	internal override bool ObdelixLockWindowUpdate(IntPtr HwndLock)
	{
		if (HostVersion < 14)
			return Extensions.WindowsAPI.APILockWindowUpdate(HwndLock);
		else
			return true;
	}
	/// <summary>
	/// Adds one drop target for the given layout only if every bit of AllowedDropPosition is set in
	/// the item's AllowedDropPositions, e.g. allowed Top|Left asked for Bottom adds nothing.
	/// </summary>
	private void SetDragItems(ref System.Collections.ArrayList ADragItems,
		Extensions.DragWindowLayouts dragWindowLayouts, 
		OBDELIXExcelAllowedDropPositions AllowedDropPosition)
	{
		if ((Item.AllowedDropPositions & AllowedDropPosition) == AllowedDropPosition)
		{
			ObroVik.Extensions.ObdelixItemType itemType = ObroVik.Extensions.ObdelixItemType.XLMain;
			// Every target uses the main Excel window handle stored by InitializeForm with item
			// type XLMain; a zero handle adds nothing.
			IntPtr itemHandle = fAppWindowProperty.WindowHandle;
			if (itemHandle != IntPtr.Zero)
			{
				ObroVik.Extensions.ObdelixDragItemParams itemParams = new ObdelixDragItemParams();
				itemParams.Disabled = false;
				itemParams.DragLayout = dragWindowLayouts;
				itemParams.ItemType = itemType;
				itemParams.ItemHandle = itemHandle;
				itemParams.Reserved = System.IntPtr.Zero;
				ADragItems.Add(itemParams);
			}
		}
	}
	/// <summary>
	/// Sends the size synchronously to the pane's own window as command 322 of msgObdelixCommand.
	/// </summary>
	internal void SetSplitterSize( int size )
	{
		WindowsAPI.SendMessage(ObdelixHandle, (int)ObroVik.Extensions.SubclassMessages.msgObdelixCommand, 
				(IntPtr)322, (IntPtr)size);
	}
	/// <summary>
	/// Falls back to 4 when no item is attached.
	/// </summary>
	protected override int GetSplitterSize()
	{
		if (Item != null)
			return Item.SplitterSize;
		else
			return 4;
	}
	/// <summary>
	/// The key is the enum member's name as returned by ToString.
	/// </summary>
	internal static string GetPositionKey(OBDELIXExcelTaskPanePosition Position)
	{
		return Position.ToString();
	}
	/// <summary>
	/// Fills the list of drop targets for a drag of this pane: nothing if hidden or drag-drop is
	/// off, else up to four entries, in the order Bottom, Top, Left, Right, filtered by the allowed
	/// positions.
	/// </summary>
	internal override void SetDragItems(ref System.Collections.ArrayList ADragItems)
	{
		if (!Visible)
			return;
		if (!Item.IsDragDropAllowed)
			return;
		using (ExcelContextArgs ecArgs = new ExcelContextArgs(ExcelTaskPanesManager))
		{
		}
		SetDragItems(ref ADragItems, ObroVik.Extensions.DragWindowLayouts.Bottom,
			OBDELIXExcelAllowedDropPositions.Bottom);
		SetDragItems(ref ADragItems, ObroVik.Extensions.DragWindowLayouts.Top,
			OBDELIXExcelAllowedDropPositions.Top);
		SetDragItems(ref ADragItems, ObroVik.Extensions.DragWindowLayouts.Left,
			OBDELIXExcelAllowedDropPositions.Left);
		SetDragItems(ref ADragItems, ObroVik.Extensions.DragWindowLayouts.Right,
			OBDELIXExcelAllowedDropPositions.Right);
	}

	/// <summary>
	/// Completes the layout query for a drag: Disabled mirrors the manager's allowed-position
	/// check, and LayoutSize prefers the live size of that side of the host window.
	/// </summary>
	internal override void GetDragLayoutParams(ref ObroVik.Extensions.ObdelixDragLayoutParams lParams)
	{
		if (!Visible)
			return;
		if (!Item.IsDragDropAllowed)
			return;
		lParams.Disabled = !ExcelTaskPanesManager.CheckAllowedDropPosition(Item, lParams.Layout);
		OBDELIXExcelTaskPanePosition tPos =
			ExcelTaskPanesManager.GetPosition(lParams.ItemType, lParams.Layout);
		int size = Extensions.Utils.GetSize(lParams.AppHandle, lParams.Layout);
		// Any size of 0 or less means no live size is available, so the manager's stored size for
		// the mapped position is used instead.
		if (size > 0)
		{
			lParams.LayoutSize = size;
		}
		else
		{
			lParams.LayoutSize = ExcelTaskPanesManager.GetPositionSize(tPos);
		}
	}
	/// <summary>
	/// Docks the pane at the dropped layout if allowed. Host window painting is locked during the
	/// change and always unlocked in finally; Activate runs only when the position really changes.
	/// </summary>
	internal override void SetDragForm(ObroVik.Extensions.ObdelixItemType AItemType,
		ObroVik.Extensions.OBDELIXWindowLayout ALayout)
	{
		if (ExcelTaskPanesManager.CheckAllowedDropPosition(Item, ALayout))
		{
			WindowsAPI.APILockWindowUpdate(ExcelTaskPanesManager.HostHandle);
			try
			{
				OBDELIXExcelTaskPanePosition tPos =
					ExcelTaskPanesManager.GetPosition(AItemType, ALayout);
				if (Item.Position != tPos)
				{
					Item.Position = tPos;
					Activate();
				}
			}
			finally
			{
				WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
			}
		}
	}
	internal override bool IsDragDropAllowed()
	{
		return Item.IsDragDropAllowed;
	}
	/// <summary>
	/// Region default comes from the item through an int cast; without an item the base default
	/// applies.
	/// </summary>
	internal override ObdelixInternalRegionState DefaultRegionState
	{
		get
		{
			if (Item != null)
			{
				int state = (int)Item.DefaultRegionState;
				return (ObroVik.Extensions.ObdelixInternalRegionState)state;
			}
			else
				return base.DefaultRegionState;
		}
	}
	/// <summary>
	/// Checks normal, minimised and hidden states against the item's permissions; any other state
	/// is allowed, and without an item the base class decides.
	/// </summary>
	internal override bool IsRegionStateAllowed(ObdelixInternalRegionState state)
	{
		if (Item != null)
		{
			switch (state)
			{
				case ObdelixInternalRegionState.ssNormal:
					return Item.IsNormalStateAllowed;
				case ObdelixInternalRegionState.ssMinimized:
					return Item.IsMinimizedStateAllowed;
				case ObdelixInternalRegionState.ssHidden:
					return Item.IsHiddenStateAllowed;
				default:
					return true;
			}
		}
		return base.IsRegionStateAllowed(state);
	}
	internal override bool UseOfficeThemeBackColor()
	{
		return Item.UseOfficeThemeForBackground;
	}
	internal override bool IsExpandFromMinimizedState()
	{
		return Item.RestoreFromMinimizedState;
	}
	/// <summary>
	/// The key depends only on Item.Position, so panes at the same position share a layout key;
	/// without an item the old key stays.
	/// </summary>
	internal void UpdateObdelixLayoutKey(ObdelixItemType ItemType)
	{
		if (Item != null)
		{
			obdelixLayoutKey = Item.Position.ToString();
		}
	}
	/// <summary>
	/// Creates the helper objects the base class works with; the container pane type depends on the
	/// Excel version, so the manager must be set, otherwise this throws.
	/// </summary>
	internal override void CreateObdelixObjectInstances()
	{
		fFormRegion = new ObdelixFormRegion(this);
		fTheme = new ObdelixTheme();
		fAppWindow = new ObdelixAppWindow(this);
		fContainer = new ObdelixContainer(this);
		if (manager.ExcelVersion == OBDELIXExcelVersion.v2013)
			fContainerPane = new ObdelixContainerPaneXL2013(fContainer);
		else
			fContainerPane = new ObdelixContainerPaneXL(fContainer);
	}
	internal override string ObdelixLayoutKey()
	{
		return obdelixLayoutKey;
	}
	/// <summary>
	/// Nudges the pane and host rectangles by one pixel per side, varying by host version. For
	/// example, on host 14 with Left layout the pane moves left and up by 1 and grows 2 taller,
	/// while the app window moves left 1 and widens 1.
	/// </summary>
	internal override void OffsetFormPosition(OBDELIXWindowLayout layout)
	{
		if (HostVersion == 12)
		{
			switch (layout)
			{
				case OBDELIXWindowLayout.Left:
					ScreenPos.x++;
					fAppWindow.ScreenPos.x++;
					fAppWindow.ScreenPos.cx--;
					break;
				case OBDELIXWindowLayout.Right:
					// On host 12 the Right and Top corrections apply only while the region is
					// hidden.
					if (FormRegion.State == ObdelixInternalRegionState.ssHidden)
					{
						ScreenPos.x--;
						fAppWindow.ScreenPos.cx--;
					}
					break;
				case OBDELIXWindowLayout.Top:
					if (FormRegion.State == ObdelixInternalRegionState.ssHidden)
					{
						ScreenPos.y++;
						fAppWindow.ScreenPos.y++;
						fAppWindow.ScreenPos.cy--;
					}
					break;
				default:
					break;
			}
		}
		else if (HostVersion == 14)
		{
			switch (layout)
			{
				case OBDELIXWindowLayout.Left:
					ScreenPos.x--;
					fAppWindow.ScreenPos.x--;
					fAppWindow.ScreenPos.cx++;
					ScreenPos.y--;
					ScreenPos.cy += 2;
					break;
				case OBDELIXWindowLayout.Right:
					ScreenPos.x++;
					fAppWindow.ScreenPos.cx++;
					ScreenPos.y--;
					ScreenPos.cy += 2;
					break;
				case OBDELIXWindowLayout.Top:
					ScreenPos.y--;
					fAppWindow.ScreenPos.y--;
					fAppWindow.ScreenPos.cy++;
					break;
				case OBDELIXWindowLayout.Bottom:
					ScreenPos.y++;
					fAppWindow.ScreenPos.cy++;
					break;
				default:
					break;
			}
		}
		else
		{
			// All versions other than 12 and 14 fall into this branch.
			switch (layout)
			{
				case OBDELIXWindowLayout.Left:
					ScreenPos.x++;
					ScreenPos.y++;
					ScreenPos.cy--;
					break;
				case OBDELIXWindowLayout.Right:
					ScreenPos.x--;
					fAppWindow.ScreenPos.cx--;
					ScreenPos.y++;
					ScreenPos.cy--;
					break;
				case OBDELIXWindowLayout.Top:
					ScreenPos.x++;
					ScreenPos.cx--;
					ScreenPos.y++;
					break;
				case OBDELIXWindowLayout.Bottom:
					ScreenPos.x++;
					ScreenPos.cx--;
					break;
				default:
					break;
			}
		}
	}
	/// <summary>
	/// Draws the frame only for a positive BorderSize and hosts 9 to 14: plain drawing with 2 for 9
	/// and 10, themed drawing with 4 for 11, 12 and 14; other versions get no border.
	/// </summary>
	internal override void DrawBorder()
	{
		if (BorderSize > 0)
		{
			switch (HostVersion)
			{
				case 9:  // Office 2000
				case 10: // Office 2002
					fTheme.DrawFrameAPI(ObdelixHandle, BorderSize, ObroVik.Extensions.DrawMode.drwSimple, 2, BorderSides);
					break;
				case 11: // Office 2003
				case 12: // Office 2007
				case 14: // Office 2010
					fTheme.DrawFrameAPI(ObdelixHandle, BorderSize, ObroVik.Extensions.DrawMode.drwThemed, 4, BorderSides);
					break;
			}
		}
	}
	/// <summary>
	/// Fixed z-order value handed to the base class for placing the pane window.
	/// </summary>
	internal override IntPtr PositionInZOrder
	{
		get
		{
			return (IntPtr)1;
		}
	}
	/// <summary>
	/// Drag-over-minimised processing is requested only while someone subscribes to
	/// OBDELIXDragOverMinimized.
	/// </summary>
	internal override bool EnableOverDragMinimizeEvent()
	{
		return (dragOverMinimizedHandler != null);
	}
	/// <summary>
	/// The base handler runs first and its result is adjusted afterwards.
	/// </summary>
	protected override void WndProc(ref System.Windows.Forms.Message m)
	{
		base.WndProc(ref m);
		if (m.Msg == 33)
		{
			// For message 33, results 3 and 2 are both rewritten to 1, so the two original answers
			// are never returned.
			if ((int)m.Result == 3)
			{
				m.Result = (IntPtr)1;
			}
			if ((int)m.Result == 2)
			{
				m.Result = (IntPtr)1;
			}
		}
		if (m.Msg == (int)ObroVik.Extensions.SubclassMessages.msgObdelixCommand)
		{
			// Of the msgObdelixCommand messages, only the key-filter command is handled here; any
			// other command returns after the base handling.
			if ((ObroVik.Extensions.ObdelixCommand)((int)m.WParam) != ObroVik.Extensions.ObdelixCommand.obdelixKeyFilter)
				return;
			// LParam must point to an OBDELIXKeyInfo laid out as the struct expects; the filter's
			// chosen action goes back to the sender as the message result.
			OBDELIXKeyFilterEventArgs args = new OBDELIXKeyFilterEventArgs((OBDELIXKeyInfo)Marshal.PtrToStructure(m.LParam, typeof(OBDELIXKeyInfo)));
			try
			{
				OnOBDELIXKeyFilterEvent(args);
				m.Result = (IntPtr)(int)(args.Action);
			}
			finally
			{
				// The args are disposed in finally, so they are released even if marshalling back
				// the result throws.
				if (args != null)
					args.Dispose();
			}
		}
	}
	/// <summary>
	/// Designer setup: a borderless form kept out of the taskbar, with a 292x266 client area and
	/// scrolling enabled.
	/// </summary>
	private void InitializeComponent()
	{
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.AutoScroll = true;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(292, 266);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "OBDELIXExcelTaskPane";
		this.ShowInTaskbar = false;
		this.Text = "OBDELIXExcelTaskPane";

	}
	
	/// <summary>
	/// Public Show never shows the form directly; exceptions from the manager are reported rather
	/// than thrown.
	/// </summary>
	public override void Show()
	{
		try
		{
			Log.AddMessage("OBDELIXExcelTaskPane.Show");
			// Inside a pending ObdelixXlShow only the flag is set. Otherwise the manager decides
			// whether and where the pane can be shown.
			if (LockVisible)
			{
				Visible = true;
			}
			else
			{
				ExcelTaskPanesManager.TryShow(this);
			}
		}
		catch (System.Exception err)
		{
			ObroVik.Extensions.ExceptionManager.ProcessError(err, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	/// <summary>
	/// Routes every public Hide through ObdelixXlHide with events enabled, including the Hide call
	/// made in Dispose.
	/// </summary>
	public override void Hide()
	{
		ObdelixXlHide(true);
	}
	/// <summary>
	/// Forwards to the base implementation; arrival is reported through OBDELIXPostMessageReceived
	/// with the same wParam and lParam.
	/// </summary>
	public void OBDELIXPostMessage(IntPtr wParam, IntPtr lParam)
	{
		base.OBDELIXPostMessage(wParam, lParam);
	}

	#region Public properties

	/// <summary>
	/// Null until Initialize sets the manager and again after Dispose.
	/// </summary>
	[Description("Returns a reference to the Excel.Application in the context of which the add-in works.")]
	[Browsable(false)] 
	public object ExcelAppObj
	{
		get
		{
			if (manager != null)
			{
				return manager.ExcelAppObj;
			}
			else
			{
				return null;
			}
		}
	}

	[Description("Returns a reference to the Excel Forms Manager"), Browsable(false)]
	public OBDELIXExcelTaskPanesManager ExcelTaskPanesManager
	{
		get
		{
			return manager;
		}
	}
	[Browsable(false), Description("Returns the add-in module.")]
	public object AddinModule
	{
		get
		{
			if (manager == null)
				return null;
			else
				return manager.AddinModule;
		}
	}
	[Browsable(false), Description("Returns a reference to the item of the OBDELIXExcelTaskPanesManager.Items collection that controls the form.")]
	public OBDELIXExcelTaskPanesCollectionItem Item
	{
		get
		{
			return item;
		}
	}

	[Browsable(false),
	Description("Returns or sets the state of a region for a visible OBDELIXExcelTaskPane.")]
	public OBDELIXRegionState RegionState
	{
		// When the internal state is ssUnknown the item's default is returned, which needs an
		// attached item; otherwise the internal state is cast to the public enum.
		get
		{
			ObdelixInternalRegionState state = GetRegionState();
			if (state == ObdelixInternalRegionState.ssUnknown)
			{
				return Item.DefaultRegionState;
			}
			else
			{
				return (OBDELIXRegionState)state;
			}
		}
		// Casts the public state to the internal enum and hands it to the base class, relying on
		// both enums sharing numeric values.
		set
		{
			SetRegionState((ObdelixInternalRegionState)value);
		}
	}
	#endregion
}
}
