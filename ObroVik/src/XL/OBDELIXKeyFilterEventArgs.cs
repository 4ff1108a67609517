/*
 * Wraps a key event's details in read-only properties and lets a handler choose what happens to
 * the key through Action, which starts as SendToTaskPane.
 */
namespace ObroVik.XL {
	using System;
	using System.Windows.Forms;

	public class OBDELIXKeyFilterEventArgs : EventArgs, IDisposable {
		#region Fields
		private OBDELIXKeyInfo fKeyParam;
		/// <summary>
		/// Set to SendToTaskPane both here and in the constructor, so a handler that leaves Action
		/// unchanged gets the key sent on.
		/// </summary>
		private OBDELIXKeyFilterAction fAction = OBDELIXKeyFilterAction.SendToTaskPane;
		#endregion

		#region Constructors

		internal OBDELIXKeyFilterEventArgs(OBDELIXKeyInfo keyEventArgs) {
			fKeyParam = keyEventArgs;
			fAction = OBDELIXKeyFilterAction.SendToTaskPane;
		}

		#region IDisposable Members

		public void Dispose() {
		}

		#endregion
		#endregion

		#region Properties
		public bool Alt {
			get {
				return fKeyParam.Alt;
			}
		}

		public bool Control {
			get {
				return fKeyParam.Control;
			}
		}

		public bool Shift {
			get {
				return fKeyParam.Shift;
			}
		}

		public Keys KeyCode {
			get {
				return fKeyParam.KeyCode;
			}
		}

		public int KeyValue {
			get {
				return fKeyParam.KeyValue;
			}
		}

		public AuditKeyState State {
			get {
				return fKeyParam.State;
			}
		}

		public OBDELIXKeyFilterAction Action {
			get {
				return (OBDELIXKeyFilterAction)fAction;
			}
			set {
				fAction = value;
			}
		}
		#endregion
	}
}
