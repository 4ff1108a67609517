/*
 * Event data for a close-button click that lets a handler choose two outcomes: whether the form
 * closes (true by default) and whether the item is disabled (false by default). Unlike most
 * sibling argument types here, it does not derive from EventArgs.
 */
namespace ObroVik.XL {
	using System;

	public class OBDELIXCloseButtonClickEventArgs : IDisposable {
		#region Constructors
		internal OBDELIXCloseButtonClickEventArgs() {

		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion
		#endregion

		#region Fields
		private bool _closeForm = true;
		private bool _disableItem = false;
		#endregion

		#region Properties
		public bool CloseForm {
			get {
				return this._closeForm;
			}
			set {
				// Assigning the value already held returns early, so the setters have no other
				// effect than storing a changed flag.
				if (value == this._closeForm) return;
				this._closeForm = value;
			}
		}

		public bool DisableItem {
			get {
				return this._disableItem;
			}
			set {
				if (value == this._disableItem) return;
				this._disableItem = value;
			}
		}
		#endregion
	}
}
