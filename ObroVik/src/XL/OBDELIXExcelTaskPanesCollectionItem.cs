/*
 * Describes one kind of task pane: which class to create, where it is placed, which region states
 * and drop targets it allows, and how its header and splitter look. It keeps a cache of the pane
 * instances it has created, one per host handle, and reaches its manager only through the
 * collection that holds it. Property setters keep related settings consistent: some force the
 * header on, some clamp values, some keep at least one region state allowed. At runtime, changes
 * to the class or to the enabled flag discard cached instances. Changes to position re-show the
 * visible panes and may persist the position in the registry.
 */
namespace ObroVik.XL {
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.Windows.Forms;
using ObroVik.Extensions;

	[ToolboxItem(false),
	DesignTimeVisible(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	[Designer("ObroVik.XL.Design.OBDELIXExcelTaskPanesItemDesigner, ObroVik.XL.2005.Design")]
	[DesignerSerializer("ObroVik.XL.Design.OBDELIXExcelTaskPanesCollectionItemCodeDomSerializer, ObroVik.XL.2005.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	[ToolboxBitmap(typeof(OBDELIXExcelTaskPanesCollectionItem), "OBDELIXExcelTaskPanesCollectionItem.bmp")]
	public sealed class OBDELIXExcelTaskPanesCollectionItem : System.ComponentModel.Component {
		#region Private fields
		private OBDELIXExcelTaskPanesCollection collection = null;
		/// <summary>
		/// Unknown is the default; a position is added to the allowed drop positions only while
		/// drag-and-drop is allowed.
		/// </summary>
		private OBDELIXExcelTaskPanePosition _position = OBDELIXExcelTaskPanePosition.Unknown;
		private bool enabled = true;
		private bool alwaysShowHeader = false;
		private bool closeButtonOnHeader = false;
		private OBDELIXExcelSplitter splitter = OBDELIXExcelSplitter.Standard;
		private string tag = string.Empty;
		private string taskPaneClassName = "";
		internal OBDELIXExcelCachedTaskPanesCollection taskPaneInstances = null;
		/// <summary>
		/// This wrapper over the cached instances is built only by the container constructor, so it
		/// stays null for items made with the parameterless constructor.
		/// </summary>
		internal OBDELIXExcelTaskPaneInstancesCollection taskPaneInstancesCollection = null;
		internal bool disposed = false;
		private bool isHiddenStateAllowed = true;
		private bool isNormalStateAllowed = true;
		private bool isMinimizedStateAllowed = true;
		/// <summary>
		/// This default of 4 equals the lower clamp applied by SplitterSize.
		/// </summary>
		private int splitterSize = 4;
		private OBDELIXRegionState defaultRegionState = OBDELIXRegionState.Normal;
		private bool isDragDropAllowed = false;
		private bool useOfficeThemeForBackground = false;
		private bool restoreFromMinimizedState = false;
		private OBDELIXExcelAllowedDropPositions allowedDropPositions = OBDELIXExcelAllowedDropPositions.Unknown;
		private OBDELIXRegionBorderStyle _regionBorder = OBDELIXRegionBorderStyle.FixedSingle;
		#endregion
		#region Constructors
		public OBDELIXExcelTaskPanesCollectionItem() {
			this.taskPaneInstances = new OBDELIXExcelCachedTaskPanesCollection();
		}

		public OBDELIXExcelTaskPanesCollectionItem(System.ComponentModel.IContainer container) {
			// The item is registered with the container before its cache is created, and only this
			// constructor also builds the public instances wrapper.
			container.Add(this);
			this.taskPaneInstances = new OBDELIXExcelCachedTaskPanesCollection();
			this.taskPaneInstancesCollection = new OBDELIXExcelTaskPaneInstancesCollection(this.taskPaneInstances.Instances);
		}
		#endregion
		#region Public methods which may be called from a VBA script
		#region Forms

		[Browsable(false)]
		[Description("Creates an instance of the OBDELIXExcelTaskPane or finds existing an instance and shows it.")]
		public void ShowTaskPane() {
			Log.AddMessage("OBDELIXExcelTaskPane.ShowTaskPane");
			try	{
				// The context args wrap the manager and are disposed once DoShowForm returns; any
				// exception is passed to ExceptionManager and not rethrown.
				using (ExcelContextArgs runtimeArgs = new ExcelContextArgs(FormsManager)) 
					FormsManager.DoShowForm(this, runtimeArgs);
			} 
			catch(Exception ex) {
				ExceptionManager.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region TaskPane
		[Browsable(false),
		Description("Creates an instance of the OBDELIXExcelTaskPane. If the instance exists, fires an exception.")]
		public OBDELIXExcelTaskPane CreateTaskPaneInstance() {
			Log.AddMessage("OBDELIXExcelTaskPane.CreateTaskPaneInstance");
			try {
				// When the manager's version value cast to int is below 15, only one instance may
				// exist. The throw is caught by the catch below, so the caller gets null instead
				// of an exception.
				if ((int)FormsManager.ExcelVersion < 15 && taskPaneInstances.Count > 0)
					throw new Exception("An instance of OBDELIXExcelTaskPane already exists.");
				OBDELIXExcelTaskPane FormObj = FormsManager.CreateTaskPaneInstance(this);
				return FormObj;
			}
			catch(Exception ex)
			{
				ExceptionManager.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				return null;
			}
		}

		[Browsable(false)]
		[Description("Returns the OBDELIXExcelTaskPanesCollection which is the parent of the OBDELIXExcelTaskPanesCollectionItem.")]
		public OBDELIXExcelTaskPanesCollection Collection {
			get { return this.collection; }
		}

		internal int ExcelVersion() {
			// This throws if the item is not in a collection or the collection has no owner.
			return (int)this.Collection.Owner.ExcelVersion;
		}

		internal void HideAllForms() {
			// Only visible, non-null instances are hidden; null slots and hidden panes are
			// skipped.
			for (int I = 0; I < this.taskPaneInstances.Count; I++)	{
				if (this.taskPaneInstances[I] != null) {
					if (this.taskPaneInstances[I].Visible) {
						this.taskPaneInstances[I].ObdelixXlHide(true);
					}
				}
			}
		}

		internal void HideAllNotActiveForms() {
			for (int I = 0; I < this.taskPaneInstances.Count; I++)	{
				if (this.taskPaneInstances[I] != null) {
					// A pane is hidden only when it is both visible and not active, so the active
					// pane stays on screen.
					if (this.taskPaneInstances[I].Visible & !this.taskPaneInstances[I].Active) {
						this.taskPaneInstances[I].ObdelixXlHide(true);
					}
				}
			}
		}
		#endregion

		[DefaultValue(OBDELIXExcelTaskPanePosition.Unknown), 
		Browsable(true), SupportedInVisualDesigner,
		Description("Specifies the region in which an instance of the advanced task pane will be shown. The pane is defined in the TaskPaneClassName property.")]
		public OBDELIXExcelTaskPanePosition Position {
			get { return this._position; }
			set {
				// The order matters: store the new position, add it to the drop targets, then at
				// runtime re-show visible panes there. It is persisted only after the manager has
				// initialized the add-in, so values loaded during startup are not written back at
				// once.
				if (this._position != value) {
					this._position = value;
					this.AddCurrentPositionToAllowedDropPositions();
					if(!this.DesignMode) {
						this.FormsHideShow();
						if(((this.FormsManager != null)) && (this.FormsManager.WasAddinInitialize)) 
							this.SavePositionToRegistry();
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// The subkey name is the type name plus the item's index, for example
		/// OBDELIXExcelTaskPanesCollectionItem2. Reordering items therefore moves their saved
		/// positions. Returns null when the manager has no local key.
		/// </summary>
		internal Microsoft.Win32.RegistryKey ItemRegistryKey() {
			Microsoft.Win32.RegistryKey hKey = FormsManager.ObdelixLocalRegistryKey();
			if (hKey != null)
				return hKey.CreateSubKey(this.GetType().Name + this.Collection.IndexOf(this).ToString());
			return null;
		}

		internal void LoadPositionFromRegistry() {
			// Positions are loaded only for drag-and-drop items. A missing value falls back to the
			// current position. Assigning through the Position setter runs the re-show and save
			// steps only if the stored value differs.
			if (this.IsDragDropAllowed) {
				Microsoft.Win32.RegistryKey itemKey = this.ItemRegistryKey();
				if (itemKey != null) {
					try	{
						this.Position = (OBDELIXExcelTaskPanePosition)itemKey.GetValue("Position",(int)this.Position);
					} 
					finally	{
						if (itemKey != null)
							itemKey.Close();
					}
				}
			}
		}

		internal void SavePositionToRegistry() {
			// Only drag-and-drop items persist their position, stored as the enum's int value
			// under the item's indexed subkey.
			if (this.IsDragDropAllowed) {
				Microsoft.Win32.RegistryKey itemKey = this.ItemRegistryKey();
				if (itemKey != null) {
					try	{
						itemKey.SetValue("Position",(int)this.Position);
					} 
					finally	{
						if (itemKey != null)
							itemKey.Close();
					}
				}
			}
		}

		internal void AddCurrentPositionToAllowedDropPositions() {
			if (this.IsDragDropAllowed) {
				// ORs in the flag for the current position, so while drag-and-drop is allowed the
				// pane can always be dropped back where it currently sits.
				this.allowedDropPositions = this.allowedDropPositions | OBDELIXExcelTaskPanesManager.ConvertPositionToAllowedDropPosition(this.Position);
			}
		}

		#region after clicking on some of host application's button all unvisible '
		internal void DeleteNotVisibleForms()
		{
			try {
				int I = 0;
				while (I < this.taskPaneInstances.Count) {
					if (this.taskPaneInstances[I] != null) {
						if (!this.taskPaneInstances[I].Visible) {
							this.taskPaneInstances.RemoveAt(I);
							I--;
						}
					}
					I++;
				}
			}
			catch(Exception ex) {
				ExceptionManager.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		internal void SetAppWindowProperty(ExcelContextArgs ContextArguments, ref AppWindowProperty appWindowProperty) {
			ObdelixItemType itemType = FormsManager.GetObdelixItemType(this);
			// The struct is filled only when the manager reports a positive item type; otherwise
			// the caller's values stay untouched.
			if((int)itemType > 0) {
				appWindowProperty.HostHandle = ContextArguments.HostHandle;
				appWindowProperty.ItemType = (int)itemType;
				
				appWindowProperty.WindowHandle = Utils.GetAppWindowHandle((int)FormsManager.ExcelVersion,itemType,ContextArguments.HostHandle);
				appWindowProperty.Offset = 0;
				appWindowProperty.Layout = (int)FormsManager.GetObdelixLayout(this, (ObdelixItemType)appWindowProperty.ItemType);
				appWindowProperty.ContainerType = 0;
				appWindowProperty.HostVersion = (int)FormsManager.ExcelVersion;
				appWindowProperty.Splitter = (int)Splitter;
				appWindowProperty.AlwaysShowHeader = this.AlwaysShowHeader;
				appWindowProperty.CloseButton = this.CloseButton;
				// The splitter button is shown only when the hidden state is allowed, since that
				// button is how the region is hidden.
				appWindowProperty.SplitterButton = this.IsHiddenStateAllowed;
				appWindowProperty.RegionBorder = (OBDELIXInternalRegionBorderStyle)this.RegionBorder;
			}
		}

		private void FormsHideShow() {
			try {
				// Each visible pane not locked by LockVisible is hidden and then offered to the
				// manager again, so it reappears at the new Position.
				for (int I = 0; I < this.taskPaneInstances.Count; I++) {
					if (this.taskPaneInstances[I] != null && this.taskPaneInstances[I].Visible) {
						if (!this.taskPaneInstances[I].LockVisible) {
							this.taskPaneInstances[I].ObdelixXlHide(true);
							FormsManager.TryShow(this.taskPaneInstances[I]);
						}
					}
				}
			}
			catch(Exception ex) {
				ExceptionManager.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		internal void DeleteAllForms()
		{
			try {
				int I = 0;
				// The same shifting-index pattern as DeleteNotVisibleForms, here removing every
				// non-null instance whatever its visibility; only null slots remain.
				while (I < this.taskPaneInstances.Count) {
					if (this.taskPaneInstances[I] != null) {
						this.taskPaneInstances.RemoveAt(I);
						I--;
					}
					I++;
				}
			}
			catch(Exception ex) {
				ExceptionManager.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Null until the item has been inserted into a collection; many members use this without a
		/// null check, so they need the item to be in a collection first.
		/// </summary>
		private OBDELIXExcelTaskPanesManager FormsManager {
			get {
				if(this.collection == null)
					return null;
				return this.collection.Owner;
			}
		}
		#endregion

		protected override void Dispose(bool disposing) {
			// The disposed flag is set first, so a second call does nothing. The item is removed
			// from its collection, which also deletes its cached instances, before the wrappers
			// are disposed.
			if(!this.disposed) {
				this.disposed = true;
				if (this.collection != null)
					this.collection.Remove(this);
				this.collection = null;
				if (this.taskPaneInstancesCollection != null) {
					this.taskPaneInstancesCollection.Dispose();
					this.taskPaneInstancesCollection = null;
				}
				if(this.taskPaneInstances != null) {
					this.taskPaneInstances.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Called by the collection's OnInsertComplete; this is the only place the parent link is
		/// set.
		/// </summary>
		internal void SetCollection(OBDELIXExcelTaskPanesCollection collection) {
			this.collection = collection;
		}
		#region Properties which can be handled in .NET Code

		#region non-browsable
		internal string AssemblyTaskPaneClassName {
			get {
				// A name containing a dot after its first character is used as it is. Otherwise
				// the calling assembly's simple name is added in front, for example "MyPane" in
				// assembly "AddinX" becomes "AddinX.MyPane". Any missing link in the chain yields
				// "unknown".
				if(this.Collection == null) return "unknown";
				if(this.Collection.Owner == null) return "unknown";
				if(this.Collection.Owner.CallingAssembly == null) return "unknown";
				if(this.TaskPaneClassName.IndexOf(".") > 0) return this.TaskPaneClassName;
				return this.Collection.Owner.CallingAssembly.GetName().Name + "." + this.TaskPaneClassName;
			}
		}

		#region TaskPane stuff

		internal OBDELIXExcelTaskPane FindForm(ExcelContextArgs args) {
			OBDELIXExcelTaskPane Form = null;
			if (this.taskPaneInstances.Count > 0) {
				// Returns the first cached instance whose host handle matches the one in the
				// context, or null if none matches.
				foreach(OBDELIXExcelTaskPane frm in this.taskPaneInstances)	{
					if (frm.HostHandle==(IntPtr)args.HostHandle) return frm;
				}
			}
			return Form;
		}

		internal OBDELIXExcelTaskPane CreateTaskPane(Type TaskPaneClassType) {
			// An explicit type takes precedence over the class name. The pane gets the host handle
			// and is added to the cache before Initialize, so lookups by host handle can find it
			// during initialization. A created object of any other type causes an exception.
			if (this.FormsManager.CallingAssembly == null) return null;
			object Form = null;
			if (TaskPaneClassType != null) Form = Activator.CreateInstance(TaskPaneClassType);
			else Form = FormsManager.CallingAssembly.CreateInstance(this.AssemblyTaskPaneClassName);
			if (Form == null) 
				return null;
			if (Form is OBDELIXExcelTaskPane) {
				((OBDELIXExcelTaskPane)Form).SetHostHandle((IntPtr)FormsManager.HostHandle);
				this.taskPaneInstances.Add((OBDELIXExcelTaskPane)Form);

				((OBDELIXExcelTaskPane)Form).Initialize(FormsManager, this);
				((OBDELIXForm)Form).UpdateColor((int)FormsManager.ExcelVersion, true);
				return (Form as OBDELIXExcelTaskPane);
			}
			else 
				throw new Exception("The form is not OBDELIXExcelTaskPane.");
		}
		#endregion
		#endregion

		#region visible in Property Windows
		[Browsable(true),
		Description("If False and an only instance of an OBDELIXExcelTaskPane is shown in Position, the header isn't shown.")]
		[DefaultValue(false)]
		[SupportedInVisualDesigner]
		public bool AlwaysShowHeader {
			get {return this.alwaysShowHeader;}
			set {
				// The forcing only runs when the assigned value differs. Example: with CloseButton
				// on, setting false stores false and is then forced back to true. The same holds
				// while drag-and-drop is allowed or the default state is Minimized.
				if (this.alwaysShowHeader != value)
				{
					this.alwaysShowHeader = value;
					if (this.IsDragDropAllowed) this.alwaysShowHeader = true;
					if (this.defaultRegionState == OBDELIXRegionState.Minimized) this.alwaysShowHeader = true;
					if (this.closeButtonOnHeader) this.alwaysShowHeader = true;
				}
			}
		}

		[DefaultValue(false),
		Browsable(true), 
		Description("If true, the close button will be displayed for every instance of OBDELIXExcelTaskPane which class name is specified in the TaskPaneClassName property. When the user clicks the button, the corresponding OBDELIXExcelTaskPane fires the OBDELIXCloseButtonClick event.")]
		public bool CloseButton {
			get {return this.closeButtonOnHeader;}
			set {
				if (this.closeButtonOnHeader != value)
				{
					this.closeButtonOnHeader = value;
					// Goes through the AlwaysShowHeader setter, so turning the close button on
					// also turns the header on; turning it off leaves the header as it is.
					if (this.closeButtonOnHeader) this.AlwaysShowHeader = true;
				}
			}
		}

		[Browsable(true),
		DefaultValue(true),
		Description("If false, the hidden state will be unavailable through the user interface for the region showing an instance of OBDELIXPowerPointTaskPane whose class name is specified in the TaskPaneClassName property.")]
		public bool IsHiddenStateAllowed {
			get {return this.isHiddenStateAllowed;}
			set {
				if (this.isHiddenStateAllowed != value)
				{
					// Refuses to clear the last allowed state, so at least one of hidden, normal
					// and minimized stays allowed. A default of Hidden that is no longer allowed
					// moves to Minimized.
					if (!value && !this.IsNormalStateAllowed && !this.IsMinimizedStateAllowed) {
						return;
					}
					this.isHiddenStateAllowed = value;
					if (!this.isHiddenStateAllowed && this.defaultRegionState == OBDELIXRegionState.Hidden) 
						this.defaultRegionState = OBDELIXRegionState.Minimized;
				}
			}
		}

		[Browsable(true),
		DefaultValue(true),
		Description("If false, the normal state is unavailable through the user interface in the minimized mode, and this property is set to false for other taskpanes in the same region too."),]
		public bool IsNormalStateAllowed {
			get {return this.isNormalStateAllowed;}
			set {
				if (this.isNormalStateAllowed != value)
				{
					// Same last-state guard as IsHiddenStateAllowed. A default of Normal that is
					// no longer allowed moves to Minimized.
					if (!value && !this.IsHiddenStateAllowed && !this.IsMinimizedStateAllowed) {
						return;
					}
					this.isNormalStateAllowed = value;
					if (!this.isNormalStateAllowed && this.defaultRegionState == OBDELIXRegionState.Normal) 
						this.defaultRegionState = OBDELIXRegionState.Minimized;
				}
			}
		}

		[DefaultValue(true),
		Browsable(true),
		Description("If false, the Minimized state will be unavailable through the user interface for the region showing an instance of OBDELIXExcelTaskPane whose class name is specified in the FormClassName property.")]
		public bool IsMinimizedStateAllowed {
			get {return this.isMinimizedStateAllowed;}
			set {
				if (this.isMinimizedStateAllowed != value)
				{
					// Same last-state guard. A default of Minimized that is no longer allowed
					// moves to Normal.
					if (!value && !this.IsHiddenStateAllowed && !this.IsNormalStateAllowed) {
						return;
					}
					this.isMinimizedStateAllowed = value;
					if (!this.isMinimizedStateAllowed && this.defaultRegionState == OBDELIXRegionState.Minimized) 
						this.defaultRegionState = OBDELIXRegionState.Normal;
				}
			}
		}

		[Browsable(true),
		DefaultValue(""),
		Description("Returns or sets the class name of an OBDELIXExcelTaskPane instances of which will be created and shown by the OBDELIXExcelTaskPanesCollectionItem."),
		SupportedInVisualDesigner,
		TypeConverter("ObroVik.XL.Design.OBDELIXForCheckingPurposesConverter, ObroVik.XL.2005.Design"),
		Editor("ObroVik.XL.Design.OBDELIXXlProgIdEditor, ObroVik.XL.2005.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string TaskPaneClassName {
			get {return this.taskPaneClassName;}
			set {
				// At runtime a changed class name deletes all cached instances, so the next show
				// creates panes of the new class.
				if (!Globals.CompareOBDELIXStrings(this.taskPaneClassName, value)) {
					Log.AddMessage("OBDELIXExcelTaskPanesCollectionItem.SetFormClassName");
					this.taskPaneClassName = value;
					if (!this.DesignMode) this.DeleteAllForms();
				}
			}
		}

		[DefaultValue(true), 
		Browsable(true),
		Description("If false, no OBDELIXExcelTaskPane instances will be created and shown."),
		SupportedInVisualDesigner]
		public bool Enabled {
			get {return this.enabled;}
			set {
				// Either change of this flag, on or off, deletes the cached instances at runtime.
				if (this.enabled != value) {
					Log.AddMessage("OBDELIXExcelTaskPanesCollectionItem.SetEnabled");
					this.enabled = value;
					if (!this.DesignMode) this.DeleteAllForms();
				}
			}
		}

		[DefaultValue(OBDELIXExcelSplitter.Standard),			
		Browsable(true),
		Description("Specifies the splitter. If this property is set to None, the corresponding OBDELIXExcelTaskPane can be resized programmatically.")]
		public OBDELIXExcelSplitter Splitter {
			get {return this.splitter;}
			set {
				// Stored without a change check and not pushed to existing panes; it is read when
				// the window properties are filled in SetAppWindowProperty.
				Log.AddMessage("OBDELIXExcelTaskPanesCollectionItem.SetSplitter");
				this.splitter = value;
			}
		}

		[DefaultValue(4),
		Browsable(true),
		Description("Returns or sets the splitter size for instances of an OBDELIXExcelTaskPane specified in the TaskPaneClassName property.")]
		public int SplitterSize {
			get {return this.splitterSize;}
			set {
				if (this.splitterSize != value) {
					this.splitterSize = value;
					// Clamped to the range 4 to 20, for example 25 becomes 20 and 1 becomes 4; the
					// clamped size is then pushed to every existing instance.
					if (this.splitterSize > 20) this.splitterSize = 20;
					if (this.splitterSize < 4) this.splitterSize = 4;
					Log.AddMessage("OBDELIXExcelTaskPanesCollectionItem.SetSplitterSize");
					for (int I = 0; I < this.taskPaneInstances.Count; I++) {
						OBDELIXExcelTaskPane frm = this.taskPaneInstances[I];
						if (frm != null) frm.SetSplitterSize(this.splitterSize);
					}
				}
			}
		}

		[Description("Returns or sets a value of the OBDELIXRegionState type that specify the default state of the region to which the forms created by the current OBDELIXExcelTaskPanesCollectionItem will be embedded. The value specified by this property is applied only once - if no Add-in Express forms were ever embedded in the regions specified by the current OBDELIXExcelTaskPanesCollectionItem when your add-in is run on a given PC for the very first time. In all other circumstances, the state of the region is controlled by the user."),
		Browsable(true),
		DefaultValue(OBDELIXRegionState.Normal)]
		public OBDELIXRegionState DefaultRegionState {
			get {return this.defaultRegionState;}
			set {
				if (this.defaultRegionState != value) {
					this.defaultRegionState = value;
					// A default of Hidden is turned into Minimized when the hidden state is not
					// allowed, and a default of Minimized turns the header on.
					if (!this.isHiddenStateAllowed && this.defaultRegionState == OBDELIXRegionState.Hidden) 
						this.defaultRegionState = OBDELIXRegionState.Minimized;	
					if (this.defaultRegionState == OBDELIXRegionState.Minimized) 
						this.AlwaysShowHeader = true;
				}
			}
		}

		[DefaultValue(""),
		Description("Returns or sets a string value that can be used to store data associated with the OBDELIXExcelTaskPanesCollectionItem."),
		Browsable(true)]
		public string Tag {
			get {return this.tag;}
			set {this.tag = value;}
		}

		[Description("Returns the OBDELIXExcelTaskPane instance which is currently shown (or hidden)."),
		Browsable(false)]
		public OBDELIXExcelTaskPane TaskPaneInstance {
			get {
				// Returns the cached instance for the manager's current host handle, or null; this
				// needs the item to be in a collection with an owner.
				if (this.taskPaneInstances.Count == 0) return null;
				OBDELIXExcelTaskPane fr = null;
				foreach(OBDELIXExcelTaskPane form in this.taskPaneInstances) {
					if (form.HostHandle==(IntPtr)this.FormsManager.HostHandle) return form;
				}
				return fr;
			}
		}

		[Description("Returns the collection of created TaskPane instances."),
		Browsable(false)]
		public OBDELIXExcelTaskPaneInstancesCollection TaskPaneInstances {
			get {return this.taskPaneInstancesCollection;}
		}

		[DefaultValue(false),
		Description("Returns or sets a Boolean value specifying if the user can drag-and-drop forms created by the current OBDELIXExcelTaskPanesCollectionItem to the regions specified by the AllowedDropRegions property of the same OBDELIXExcelTaskPanesCollectionItem."),
		Browsable(true),
		SupportedInVisualDesigner]
		public bool IsDragDropAllowed {
			get {return this.isDragDropAllowed;}
			set {
				// Enabling writes the header field directly, without the other AlwaysShowHeader
				// checks, and adds the current position to the drop targets. Disabling leaves both
				// as they are.
				this.isDragDropAllowed = value;
				if (this.isDragDropAllowed) {
					this.alwaysShowHeader = true;
					this.AddCurrentPositionToAllowedDropPositions();
				}
			}
		}

		[Description("If set to true, the color of the current Office theme is used to paint the background of OBDELIXExcelTaskPane. Otherwise, the color set at design-time is used."),
		DefaultValue(false),
		Browsable(true)]
		public bool UseOfficeThemeForBackground {
			get {return this.useOfficeThemeForBackground;}
			set {
				if (this.useOfficeThemeForBackground != value) {
					this.useOfficeThemeForBackground = value;
					// The change is applied to existing panes at once: the theme color comes from
					// GetBackColor, and turning the option off restores each pane's saved
					// oldBackColor.
					foreach(OBDELIXExcelTaskPane taskPane in this.taskPaneInstances) {
						if (taskPane != null) {
							if (this.useOfficeThemeForBackground) taskPane.BackColor = taskPane.GetBackColor();
							else taskPane.BackColor = taskPane.oldBackColor;
						}
					}
				}
			}
		}

		[Description("Returns or sets a Boolean value specifying the display of the pane created by the current OBDELIXExcelTaskPanesCollectionItem when the region is reduced to the size of the form caption (i.e. when it is in the minimized state) and the user clicks on the form caption. If the value is true, the region will be restored to the normal state. If the value is false, the form will pop-up overlaying the adjoining part of the Excel window, in which the form is embedded."),
		DefaultValue(false),
		Browsable(true)]
		public bool RestoreFromMinimizedState {
			get {return this.restoreFromMinimizedState;}
			set {
				if (this.restoreFromMinimizedState != value) {
					Log.AddMessage("SetExpandFromMinimizedState");
					this.restoreFromMinimizedState  = value;
				}
			}
		}

		[Description("Returns or sets a value (or a combination of values) of the OBDELIXExcelAllowedDropPositions type, specifying the regions to which and from which the user can drag-and-drop the forms created by the current OBDELIXExcelTaskPanesCollectionItem."),
		Browsable(true),
		DefaultValue(OBDELIXExcelAllowedDropPositions.Unknown),
		TypeConverter("ObroVik.XL.Design.OBDELIXExcelAllowedDropPositionsConvertor, ObroVik.XL.2005.Design"),
		Editor("ObroVik.XL.Design.OBDELIXExcelAllowedDropPositionsEditor, ObroVik.XL.2005.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public OBDELIXExcelAllowedDropPositions AllowedDropPositions {
			get {return this.allowedDropPositions;}
			set {
				if (this.allowedDropPositions != value) {
					Log.AddMessage("OBDELIXExcelTaskPaneCollectionItem.SetAllowedDropRegions");
					this.allowedDropPositions = value;
					// While drag-and-drop is allowed, the current position is ORed back in after
					// assignment, so it cannot be removed from the drop targets.
					this.AddCurrentPositionToAllowedDropPositions();
				}
			}
		}

		[Browsable(true), 
		Description("Determines whether to show a frame arround the region or not to show."), 
		DefaultValue(OBDELIXRegionBorderStyle.FixedSingle)]
		public OBDELIXRegionBorderStyle RegionBorder {
			get {return this._regionBorder;}
			set {this._regionBorder = value;}
		}
		#endregion
		#endregion
	}
}
