/*
 * Keeps an ordered, duplicate-free list of task pane items that belong to one manager, and ties
 * each inserted item back to this list. Removing an item first deletes its cached pane instances.
 * Clearing at runtime disposes every item, and each item's Dispose removes itself from the list,
 * which shrinks it. In design mode only the list itself is emptied. Dispose, which is also reached
 * from the finalizer, clears the list and drops the owner once.
 */
namespace ObroVik.XL {
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;


	[System.Runtime.InteropServices.ComVisible(false)]
	[TypeConverter("ObroVik.XL.Design.OBDELIXExcelTaskPanesCollectionConverter, ObroVik.XL.2005.Design")]
	[Editor("ObroVik.XL.Design.OBDELIXExcelTaskPanesCollectionEditor, ObroVik.XL.2005.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class OBDELIXExcelTaskPanesCollection : CollectionBase {
		#region Private fields
		private bool disposed = false;
		private OBDELIXExcelTaskPanesManager owner=null;
		#endregion
		#region Constructors
		internal OBDELIXExcelTaskPanesCollection() {
			this.owner=null;
		}

		internal OBDELIXExcelTaskPanesCollection(OBDELIXExcelTaskPanesManager owner) {
			this.owner=owner;
		}

		~OBDELIXExcelTaskPanesCollection() {
			Dispose();
		}

		public void Dispose() {
			if(!this.disposed) {
				this.disposed = true;
				// Clear disposes items at runtime, so the disposal of items is tied to the
				// disposal of this collection.
				if (Count > 0) { 
					Clear(); 
				}
				this.owner=null;
				GC.SuppressFinalize(this);
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Each item added here passes through OnInsertComplete, so its collection reference is
		/// reset to the new copy.
		/// </summary>
		public OBDELIXExcelTaskPanesCollection Copy() {
			OBDELIXExcelTaskPanesCollection fc=new OBDELIXExcelTaskPanesCollection(owner);
			foreach(OBDELIXExcelTaskPanesCollectionItem fci in List)
				fc.Add(fci);
			return fc;
		}
		#endregion

		#region CollectionBase members
		public new void Clear() {
			if(this.Owner != null && !this.Owner.DesignModeInternal) {
				// This loop ends only because each item's Dispose calls Remove on its collection,
				// which takes it off the list; index 0 is always the next item.
				while (List.Count > 0) {
					this[0].Dispose();
				}
			}
			base.Clear();
		}

		#region Properties
		public OBDELIXExcelTaskPanesManager Owner {
			get {return this.owner;}
		}

		public OBDELIXExcelTaskPanesCollectionItem this[int index]{
			get{return (OBDELIXExcelTaskPanesCollectionItem)List[index];}
		}
		#endregion

		#region Methods
		public OBDELIXExcelTaskPanesCollectionItem Add(OBDELIXExcelTaskPanesCollectionItem formsItem){
			// An item already in the list is returned unchanged rather than added a second time.
			if(List.Contains(formsItem)) return formsItem;
			return (List.Add(formsItem) >= 0)? formsItem:null;
		} 

		protected override void OnClear() {
			base.OnClear ();
		}

		public new void RemoveAt(int index) {
			this[index].DeleteAllForms();
			List.RemoveAt(index);
		}

		public int IndexOf(OBDELIXExcelTaskPanesCollectionItem formsItem) {
			return List.IndexOf(formsItem);
		}

		public bool Contains(OBDELIXExcelTaskPanesCollectionItem formsItem) {
			return List.Contains(formsItem);
		}

		protected override void OnInsertComplete(int index,object value) {
			base.OnInsertComplete (index, value);
			// Every item inserted through List, whether by Add or by Copy, gets this collection as
			// its parent, which is how an item reaches its manager.
			if(value as OBDELIXExcelTaskPanesCollectionItem != null) (value as OBDELIXExcelTaskPanesCollectionItem).SetCollection(this);
		}

		public void Remove(OBDELIXExcelTaskPanesCollectionItem formsItem) {
			// An item that is not in the list is ignored; otherwise its cached pane instances are
			// deleted before it leaves the list.
			if(List.IndexOf(formsItem) == -1)
				return;
			formsItem.DeleteAllForms();
			List.Remove(formsItem);
		}
		#endregion
		#endregion
	}
}
