/*
 * Manages task panes embedded into Excel windows on behalf of an add-in module. SetOwner binds the
 * component to the module and connects addinModuleEvents to it through a connection point.
 * DoAddinInitialize then detects the Excel version, creates a message receiver window and a
 * cell-edit hook, connects to Excel application events and shows the configured panes on each
 * Excel main window of the current process. Items holds one collection item per pane type, and
 * each item keeps its live pane instances, which the show, hide, cell-edit and close-button paths
 * walk. A static State class and a static singleton are shared by the whole process, and shutdown
 * deletes every pane before disposing the component.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.Collections.Generic;
using ObroVik.Extensions;

namespace ObroVik.XL
{
	/// <summary>
	/// Sealed component whose two constructors both run InitializeClass and whose Dispose runs
	/// FinalizeClass at most once; it is exposed to COM under a fixed GUID, and its designer and
	/// CodeDom serializer are named by assembly-qualified strings.
	/// </summary>
	[DefaultProperty("Items")]
	[DesignTimeVisible(true)]
	[ToolboxItem(false)]
	[OBDELIXToolBoxItem(typeof(ObroVik.XL.OBDELIXExcelTaskPanesManager), "Resources.OBDELIXExcelTaskPanesManager.ico", "Resources.OBDELIXExcelTaskPanesManager-11.ico")]	
	[System.Runtime.InteropServices.Guid("ADE6F0D5-1005-406d-B1BF-F9879F000001")]
	[ComVisible(true)]
	[Designer("ObroVik.XL.Design.OBDELIXExcelTaskPanesManagerDesigner, ObroVik.XL.2005.Design")]	
	[DesignerSerializer("ObroVik.XL.Design.OBDELIXExcelTaskPanesManagerCodeDomSerializer, ObroVik.XL.2005.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public sealed class OBDELIXExcelTaskPanesManager : Component
	{
		/// <summary>
		/// Process-wide flags showing where the add-in lifecycle stands; they are static, so every
		/// manager instance reads and writes the same values.
		/// </summary>
		internal class State
		{
			/// <summary>
			/// True only while DoAddinBeginShutdown is deleting panes; its finally clears it again.
			/// </summary>
			public static bool isShutdown = false;
			/// <summary>
			/// Set at the end of DoAddinInitialize whether initialization succeeded, failed or
			/// returned early, and exposed through the WasAddinInitialize property.
			/// </summary>
			public static bool WasAddinInitialize = false;
			/// <summary>
			/// True only while DoAddinInitialize is running; its finally block resets it.
			/// </summary>
			public static bool isAddinInitialize = false;
				
			/// <summary>
			/// DoAddinInitialize calls this before raising isAddinInitialize, so flags left over
			/// from an earlier run do not carry into the new one.
			/// </summary>
			public static void Restore()
			{
				isShutdown = false;
				WasAddinInitialize = false;
				isAddinInitialize = false;
			}
		}

		/// <summary>
		/// Set to the most recent instance built outside design mode and cleared in FinalizeClass,
		/// so a second runtime instance replaces the first.
		/// </summary>
		static private OBDELIXExcelTaskPanesManager singleton = null; // a singleton

		/// <summary>
		/// Exposes the protected DesignMode value to other types in the assembly.
		/// </summary>
		internal bool DesignModeInternal {get{return DesignMode;}}
		internal static OBDELIXExcelTaskPanesManager Singleton
		{
			get {return singleton;}
		}
    
		/// <summary>
		/// Null until DoAddinInitialize creates the hook, and null again once FinalizeClass has
		/// disposed it.
		/// </summary>
		internal ADXXLHook ExcelHook
		{
			get { return _excelHook; }
		}
		#region Members
		/// <summary>
		/// The add-in module, set once by SetOwner; ExcelApplication reads HostType and
		/// HostApplication from it through reflection.
		/// </summary>
		object	owner = null;
		private OBDELIXExcelTaskPanesCollection items = null;
		private System.ComponentModel.Container components = null;
		private ConnectionPointConnector addinModuleConnector = null;
		private AddinEvents addinModuleEvents = null;
		private ConnectionPointConnector excelApplicationConnector = null;
		private ExcelApplicationEvents excelApplicationEvents = null;
		private ADXXLHook _excelHook = null;
		/// <summary>
		/// Cached handle of the main Excel window; zero means not yet resolved, and then HostHandle
		/// looks it up. DoAddinInitialize, DoExcelWindowActivate and DoHostVisibleChanged overwrite
		/// it.
		/// </summary>
		private IntPtr _hostHandle = IntPtr.Zero;

		bool disposed = false;
		
		/// <summary>
		/// Window that receives the custom messages registered in DoAddinInitialize; DoShowForm
		/// hands its handle to panes through AppWindowProperty.ReceiverHandle.
		/// </summary>
		private ADXXReceiverWindow _receiverWindow = null;	

		private string hostVersion = String.Empty;
		/// <summary>
		/// Stays vUnknown until SetExcelVersion or SetExcelVersionFromRegistry matches a version
		/// string.
		/// </summary>
		private OBDELIXExcelVersion _excelVersion = OBDELIXExcelVersion.vUnknown;
		/// <summary>
		/// Assembly that called SetOwner; CreateForm instantiates pane classes from it by name.
		/// </summary>
		Assembly callingAssembly = null;
		#endregion
        
		/// <summary>
		/// The items collection is created in every case. Only at run time does this instance
		/// become the singleton, install the process-wide exception manager and window behaviour if
		/// none exist yet, and create the event sinks that SetOwner and DoAddinInitialize later
		/// connect. An existing manager or behaviour is kept and only logged as a warning.
		/// </summary>
		private void InitializeClass()
		{
			using (new LogIndent("InitializeClass"))
			{
				items = new OBDELIXExcelTaskPanesCollection(this);
				if (!DesignMode)
				{
					singleton = this;

					if (ExceptionManager.Instance == null)
						ExceptionManager.Instance = new ADXXXlExceptionManager(this);
					else
						Log.AddWarning("ExceptionManager.Instance != null");
                   
					if (ObdelixAppWindowBehaviour.Singleton == null)
						ObdelixAppWindowBehaviour.Singleton = new ObdelixExcelAppWindowBehaviour();
					else
						Log.AddWarning("ObdelixAppWindowBehaviour.Singleton != null");
                    
					addinModuleEvents = new AddinEvents(this);
					excelApplicationEvents = new ExcelApplicationEvents(this);
				}	
			}
		}

		
		/// <summary>
		/// Tears down in roughly the reverse order of setup: receiver window, then the hook, whose
		/// cell-edit handlers are detached before it is disposed, then owner, each connector before
		/// the event sink it was built with, and the calling assembly. Items, the exception manager
		/// and the window-behaviour singleton are released even in design mode. Any exception is
		/// passed to the exception manager instead of leaving Dispose.
		/// </summary>
		private void FinalizeClass()
		{
	
			try
			{
				if (!DesignMode)
				{
					if (_receiverWindow != null)
					{
						_receiverWindow.Dispose();
						_receiverWindow = null;
					}
					if (_excelHook != null)
					{
						_excelHook.BeforeCellEdit -=new ObdelixXLCellEventHandler(DoBeforeCellEdit);
						_excelHook.AfterCellEdit -= new ObdelixXLCellEventHandler(DoAfterCellEdit);

						_excelHook.Dispose();
						_excelHook = null;
					}
					
					// After this, ExcelApplication and AddinModule return null.
					ReleaseOwner();
					
					if (excelApplicationConnector != null)
					{
						Log.AddMessage("excelApplicationConnector.Dispose();");
						excelApplicationConnector.Dispose();
						excelApplicationConnector = null;
		
					}
					
					if (excelApplicationEvents != null)
					{
						Log.AddMessage("excelApplicationEvents.Dispose();");
						excelApplicationEvents.Dispose();
						excelApplicationEvents = null;
					}
					
					if (addinModuleConnector != null)
					{
						Log.AddMessage("addinModuleConnector.Dispose();");
						addinModuleConnector.Dispose();
						addinModuleConnector = null;
					}
					if (addinModuleEvents != null)
					{
						addinModuleEvents.Dispose();
						addinModuleEvents = null;
					}
					ReleaseCallingAssembly();
				}

				if (items != null)
				{
					items.Dispose();
					items = null;
				}
				
				if (ExceptionManager.Instance != null)
				{
					ExceptionManager.Instance.Dispose();
					ExceptionManager.Instance = null;
				}

				ObdelixAppWindowBehaviour.DisposeSingleton();
                
				singleton = null;    
				
			}
			catch(Exception e)
			{
				ExceptionManager.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}		
		}
        
		/// <summary>
		/// Resolved lazily: a read with no cached handle asks Utils for the main Excel window under
		/// the desktop, using the detected version. Later reads return the cache until something
		/// overwrites _hostHandle.
		/// </summary>
		internal IntPtr HostHandle
		{
			get 
			{
				if (_hostHandle == IntPtr.Zero)
					_hostHandle = Utils.GetAppWindowHandle((int)ExcelVersion, ObdelixItemType.XLMain, WindowsAPI.GetDesktopWindow());
				return _hostHandle;
			}
		}
		/// <summary>
		/// Reads the host application object from the add-in module through late-bound property
		/// access. Null is returned when no owner is set or when HostType is anything other than 1.
		/// Reflection failures are logged and rethrown to the caller, and every read writes a log
		/// message.
		/// </summary>
		internal object ExcelApplication
		{
			get
			{
				Log.AddMessage("ExcelApplication");

				if (AddinModule == null)
				{
					Log.AddWarning("AddinModule == null");
					return null;
				}
				
				try
				{
					// InvokeMember throws if the owner type has no readable HostType property;
					// that exception goes to the catch below.
					int hostType = Convert.ToInt32(owner.GetType().InvokeMember("HostType", BindingFlags.GetProperty, null, owner, new object[]{}));

					if (1 != hostType)
						return null;

					return owner.GetType().InvokeMember("HostApplication", BindingFlags.GetProperty, null, owner, new object[]{});
				}
				catch (Exception e)
				{
					Log.AddException(e.Message, "ExcelApplication: " + e.Source + " " + e.StackTrace);
					throw e;
				}
			}
		}
        
		#region CreateFormInstance
		/// <summary>
		/// Raises OBDELIXBeforeTaskPaneInstanceCreate first, and a handler that sets Cancel makes
		/// this return null. Otherwise the item builds the pane from the class type carried in the
		/// event arguments after the handlers have run. A null pane counts as an error: it is
		/// logged and thrown.
		/// </summary>
		internal OBDELIXExcelTaskPane CreateTaskPaneInstance(OBDELIXExcelTaskPanesCollectionItem Item)
		{
			OBDELIXExcelTaskPane taskPane = null;

			using (OBDELIXBeforeTaskPaneInstanceCreateEventArgs ea = new OBDELIXBeforeTaskPaneInstanceCreateEventArgs(Item))
			{
				OnOBDELIXBeforeFormInstanceCreate(ea);
				if (ea.Cancel)
					return taskPane;
			
				taskPane = Item.CreateTaskPane(ea.TaskPaneClassType);
				if (null == taskPane)
				{
					Log.AddWarning(String.Format("A {0} task pane has not been created.", Item.AssemblyTaskPaneClassName));
					throw new Exception(String.Format("A {0} task pane has not been created.", Item.TaskPaneClassName));
				}
			}
			return taskPane;
		}
        
		/// <summary>
		/// Shows the item's pane for one Excel window context. Nothing happens unless the item has
		/// a known position, a non-empty class name and is enabled. The item fills an
		/// AppWindowProperty for the context, and an existing pane for that context is reused or a
		/// new one is created. The pane is initialized and shown only while it is hidden and not
		/// injected. Errors go to the exception manager, so callers looping over all items carry on
		/// with the rest.
		/// </summary>
		internal void DoShowForm(OBDELIXExcelTaskPanesCollectionItem Item, ExcelContextArgs ContextArgs)
		{
			Log.AddMessage("DoShowForm");
			bool PropertiesIsSetToShowUpForm =
				((int)(Item.Position) != (int)(OBDELIXExcelTaskPanePosition.Unknown)) &&
				(Item.TaskPaneClassName.Length > 0) &&
				(Item.Enabled == true);
			if (!PropertiesIsSetToShowUpForm)
			{
				Log.AddMessage("!PropertiesIsSetToShowUpForm");
				return;
			}

			try
			{
				AppWindowProperty awProperty;
				awProperty = new AppWindowProperty();
				Item.SetAppWindowProperty(ContextArgs, ref awProperty);
				// This handle is zero until DoAddinInitialize has created the receiver window.
				awProperty.ReceiverHandle = ReceiverWindowHandle;

				
				// Casting to int means a zero handle (or one that reads as negative) ends the
				// method without showing anything.
				bool IsWindowCaptionSet = ((int)awProperty.WindowHandle > 0);
				
				if (IsWindowCaptionSet)
				{
					bool IsWindowInitialized = (int)awProperty.WindowHandle > 0;
					if (IsWindowInitialized)
					{
						OBDELIXExcelTaskPane form = Item.FindForm(ContextArgs);
						if (form == null)
						{
							form = CreateTaskPaneInstance(Item);
						}
						
						if (form != null && form.Visible == false && form.Injected == false)
						{
							form.InitializeForm(ContextArgs, awProperty);
							form.ObdelixXlShow(awProperty, true);
						}
					}
				}
			}
			catch(Exception e)
			{
				ExceptionManager.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Linear search through every live pane instance of every item; returns null when no pane
		/// owns the handle.
		/// </summary>
		internal OBDELIXExcelTaskPane FindFormByHandle(IntPtr formHandle)
		{
			OBDELIXExcelTaskPane taskPane = null;

			for (int i = 0; i < this.Items.Count; i++)
			{
				foreach (OBDELIXExcelTaskPane _taskPane in this.Items[i].taskPaneInstances)
				{
					if (_taskPane.Handle == formHandle)
						return _taskPane;
				}
			}
			return taskPane;
		}

		/// <summary>
		/// Entry point for a close-button message that carries only a window handle.
		/// </summary>
		internal void DoRegionCloseButtonClick(IntPtr formHandle)
		{
			OBDELIXExcelTaskPane taskPane = FindFormByHandle(formHandle);
			DoRegionCloseButtonClick(taskPane);
		}
		/// <summary>
		/// The pane's own close-button handlers decide the outcome. CloseForm hides the pane, and
		/// DisableItem disables its whole item, which makes DoShowForm skip that item later. The
		/// two flags are independent, so both can apply.
		/// </summary>
		internal void DoRegionCloseButtonClick(OBDELIXExcelTaskPane form)
		{
			try
			{
				using (OBDELIXCloseButtonClickEventArgs ea = new OBDELIXCloseButtonClickEventArgs())
				{
					form.OnOBDELIXCloseButtonClick(ea);
					if (ea.CloseForm)
						form.Hide();
					
					if (ea.DisableItem)
					{
						OBDELIXExcelTaskPanesCollectionItem item = form.Item;
						item.Enabled = false;
					}
				}
			}
			catch(Exception e)
			{
				ExceptionManager.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		/// <summary>
		/// Fallback version detection: reads the default value of
		/// HKEY_CLASSES_ROOT\Excel.Application\CurVer and compares it with known ProgIDs. For
		/// example, a value of Excel.Application.12 sets v2007. Failures inside are only logged,
		/// but if no ProgID matched the method throws. Callers therefore end with either a known
		/// version or an exception.
		/// </summary>
		private void SetExcelVersionFromRegistry()
		{
			Log.AddMessage("SetExcelVersionFromRegistry");
			try
			{
				RegistryKey key = null;
				try
				{
					// OpenSubKey returns null for a missing Excel.Application key; the chained
					// call then throws into the inner catch and key stays null.
					key = Registry.ClassesRoot.OpenSubKey(@"Excel.Application",false).OpenSubKey("CurVer",false);
				}
				catch(Exception e)
				{
					Log.AddException(@"Could not open the ClassesRoot.[Excel.Application].CurrVer key" + e.Message, e.StackTrace);
				}
                        
				if (key != null)
				{
					// GetValue with an empty name reads the key's default value.
					hostVersion = Convert.ToString(key.GetValue(String.Empty));
					if (hostVersion.Length > 0)
					{
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.9")) 
							_excelVersion = OBDELIXExcelVersion.v2000;
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.10")) 
							_excelVersion = OBDELIXExcelVersion.v2002; 
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.11")) 
							_excelVersion = OBDELIXExcelVersion.v2003; 
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.12")) 
							_excelVersion = OBDELIXExcelVersion.v2007; 
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.14")) 
							_excelVersion = OBDELIXExcelVersion.v2010; 
						if (Globals.CompareOBDELIXStrings(hostVersion, "Excel.Application.15")) 
							_excelVersion = OBDELIXExcelVersion.v2013; 						
					}
					key.Close();
				}
				else
				{
					Log.AddWarning("ClassesRoot.[Excel.Application].CurrVer is null");
				}
			}
			catch(Exception e)
			{
				Log.AddException("SetExcelVersionFromRegistry: "+ e.Message, e.StackTrace);
			}

			if (_excelVersion == OBDELIXExcelVersion.vUnknown)
			{
				throw new Exception("Excel version is not defined. SetExcelVersionFromRegistry.");
			}
		}

		/// <summary>
		/// Primary version detection: reads Application.Version from the live Excel object and
		/// matches substrings. Every check runs, so for "12.0" only the 12.0 test matches and the
		/// result is v2007. An unrecognized string, or any reflection failure, falls back to the
		/// registry. An empty version string leaves the version unchanged without a fallback. No
		/// Excel object at all is thrown to the caller, and the finally logs whatever string was
		/// read.
		/// </summary>
		private void SetExcelVersion()
		{
			Log.AddMessage("SetExcelVersion");
			try
			{
				if (this.ExcelApplication != null)
				{
					try
					{
						hostVersion = Convert.ToString(this.ExcelApplication.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, this.ExcelApplication, new object[] {}, System.Globalization.CultureInfo.CurrentUICulture));
						if (hostVersion.Length > 0)
						{
							if (Globals.IndexOfOBDELIXString(hostVersion, "9.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2000;
							if (Globals.IndexOfOBDELIXString(hostVersion, "10.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2002; 
							if (Globals.IndexOfOBDELIXString(hostVersion, "11.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2003; 
							if (Globals.IndexOfOBDELIXString(hostVersion, "12.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2007; 
							if (Globals.IndexOfOBDELIXString(hostVersion, "14.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2010; 
							if (Globals.IndexOfOBDELIXString(hostVersion, "15.0") >= 0) 
								_excelVersion = OBDELIXExcelVersion.v2013; 
							
							// Turning an unrecognized version into an exception sends control to
							// the catch below, and from there to the registry fallback.
							if (_excelVersion == OBDELIXExcelVersion.vUnknown)
							{
								throw new Exception("Excel version is not defined. SetExcelVersion.");
							}
						}
					}
					catch (Exception e)
					{
						Log.AddException("SetExcelVersion 1: " + e.Message ,e.StackTrace);
						SetExcelVersionFromRegistry();
					}
				}
				else
				{
					throw new Exception("Unable get ExcelHost. ExcelApplication = null.");
				}
			}
			finally
			{
				Log.AddSystemInfo("Excel version: " + hostVersion);
			}
		}

		internal ObdelixItemType GetObdelixItemType(OBDELIXExcelTaskPanesCollectionItem Item)
		{
			return ObdelixItemType.XLSheet;
		}
		
		#region Docking
		/// <summary>
		/// Maps one position to its drop-position flag; Unknown and any unlisted value both map to
		/// Unknown.
		/// </summary>
		internal static OBDELIXExcelAllowedDropPositions ConvertPositionToAllowedDropPosition(OBDELIXExcelTaskPanePosition Position)
		{
			switch(Position)
			{	
				case OBDELIXExcelTaskPanePosition.Bottom:
					return OBDELIXExcelAllowedDropPositions.Bottom;
				case OBDELIXExcelTaskPanePosition.Left:
					return OBDELIXExcelAllowedDropPositions.Left;
				case OBDELIXExcelTaskPanePosition.Right:
					return OBDELIXExcelAllowedDropPositions.Right;
				case OBDELIXExcelTaskPanePosition.Top:
					return OBDELIXExcelAllowedDropPositions.Top;
				case OBDELIXExcelTaskPanePosition.Unknown:
					return OBDELIXExcelAllowedDropPositions.Unknown;
				default:
					return OBDELIXExcelAllowedDropPositions.Unknown;
			}
		}

		/// <summary>
		/// Only items that allow drag and drop restore a position from the registry; the others
		/// keep their configured Position.
		/// </summary>
		internal void LoadPositionsFromRegistry()
		{
			// If the drag and drop is allowed.
			foreach (OBDELIXExcelTaskPanesCollectionItem item in this.Items)
			{
				if (item.IsDragDropAllowed)
					item.LoadPositionFromRegistry();
			}
		}
		
		/// <summary>
		/// True when the layout matches any one of the four drop positions the item allows. With
		/// AllowedDropPositions = Left | Right and layout Right: Bottom fails the flag test, Left
		/// passes it but maps to Left rather than Right, and Right passes both tests.
		/// </summary>
		internal bool CheckAllowedDropPosition(OBDELIXExcelTaskPanesCollectionItem Item, OBDELIXWindowLayout WindowLayout)
		{
			if (CompareAllowedDropPositionsAndWindowLayout(Item, WindowLayout, OBDELIXExcelAllowedDropPositions.Bottom))
				return true;
			else if (CompareAllowedDropPositionsAndWindowLayout(Item, WindowLayout, OBDELIXExcelAllowedDropPositions.Left))
				return true;
			else if (CompareAllowedDropPositionsAndWindowLayout(Item, WindowLayout, OBDELIXExcelAllowedDropPositions.Right))
				return true;
			else if (CompareAllowedDropPositionsAndWindowLayout(Item, WindowLayout, OBDELIXExcelAllowedDropPositions.Top))
				return true;
			else
				return false;
		}
		
		internal bool CompareAllowedDropPositionsAndWindowLayout(OBDELIXExcelTaskPanesCollectionItem Item, OBDELIXWindowLayout WindowLayout, OBDELIXExcelAllowedDropPositions AllowedDropPosition)
		{
			// Flag test: the single position bit must be set in the item's allowed set before the
			// layout is compared.
			if ((Item.AllowedDropPositions & AllowedDropPosition) == AllowedDropPosition)
			{
				OBDELIXWindowLayout __WindowLayout = GetOBDELIXWindowLayout(AllowedDropPosition);
				if (__WindowLayout == WindowLayout)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Accepts only the four single positions; a combined value, Unknown or anything else
		/// throws.
		/// </summary>
		internal OBDELIXWindowLayout GetOBDELIXWindowLayout(OBDELIXExcelAllowedDropPositions AllowedDropPosition)
		{
			switch(AllowedDropPosition)
			{
				case OBDELIXExcelAllowedDropPositions.Top:
					return OBDELIXWindowLayout.Top;
				case OBDELIXExcelAllowedDropPositions.Bottom:
					return OBDELIXWindowLayout.Bottom;
				case OBDELIXExcelAllowedDropPositions.Right:
					return OBDELIXWindowLayout.Right;
				case OBDELIXExcelAllowedDropPositions.Left:
					return OBDELIXWindowLayout.Left;
				default:
					throw new Exception("GetObdelixLayout: The OBDELIXWindowLayout is not found.");
			}
		}
		
		/// <summary>
		/// Only main-window item types are supported, and any other type throws; an unmatched
		/// layout gives Unknown.
		/// </summary>
		internal OBDELIXExcelTaskPanePosition GetPosition(ObdelixItemType ItemType, OBDELIXWindowLayout WindowLayout)
		{
			switch(ItemType)
			{
				case ObdelixItemType.XLMain:
					switch (WindowLayout)
					{
						case OBDELIXWindowLayout.Bottom:
							return OBDELIXExcelTaskPanePosition.Bottom;
						case OBDELIXWindowLayout.Left:
							return OBDELIXExcelTaskPanePosition.Left;
						case OBDELIXWindowLayout.Right:
							return OBDELIXExcelTaskPanePosition.Right;
						case OBDELIXWindowLayout.Top:
							return OBDELIXExcelTaskPanePosition.Top;
						default:
							return OBDELIXExcelTaskPanePosition.Unknown;
					}
				default:
					throw new Exception("GetPosition: The OBDELIXExcelTaskPanePosition is not found.");
			}
				
		}
		
		/// <summary>
		/// Reads the stored size for a position from the per-user key, using the position key name
		/// plus the size suffix. A missing value yields the default 0 passed to GetValue. The
		/// finally closes the key even on the early return.
		/// </summary>
		internal int GetPositionSize(OBDELIXExcelTaskPanePosition Position)
		{
			int PositionSize = 0;
			RegistryKey key = null;
			try
			{
				string PositionKey = OBDELIXExcelTaskPane.GetPositionKey(Position);
				key = ObdelixRegistryKey();
				if (key != null)
				{
					object o = key.GetValue(PositionKey + OBDELIXForm.SizeKeyValue, PositionSize);
					if (o != null)
						return (Int32)o;
				}
			}
			finally
			{
				if (key != null)
					key.Close();
			}
			return PositionSize;
		}
		
		/// <summary>
		/// Opens the per-user forms key under the Excel add-ins branch, creating each missing level
		/// on the way; the caller owns the returned key and closes it.
		/// </summary>
		internal static RegistryKey ObdelixRegistryKey()
		{
			RegistryKey key = Registry.
				CurrentUser.
				CreateSubKey(@"Software").
				CreateSubKey("Microsoft").
				CreateSubKey("Office").
				CreateSubKey("Excel").
				CreateSubKey("AddIns").
				CreateSubKey(Globals.ADXXLForm);
			return key;
		}
		
		/// <summary>
		/// Same subkey, but under the add-in module's own registry key. Returns null when there is
		/// no owner or the wrapper supplies no key.
		/// </summary>
		internal RegistryKey ObdelixLocalRegistryKey()
		{
			if (this.AddinModule != null)
			{
				RegistryKey addinKey = AddinModuleWrapper.GetRegistryKey(this.AddinModule);
				if (addinKey != null)
				{
					RegistryKey key = addinKey.CreateSubKey(Globals.ADXXLForm);
					return key;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Maps the item's configured position to a window layout; Unknown or any other position
		/// throws.
		/// </summary>
		internal OBDELIXWindowLayout GetObdelixLayout(OBDELIXExcelTaskPanesCollectionItem Item, ObdelixItemType ItemType)
		{
			switch (Item.Position)
			{
				case OBDELIXExcelTaskPanePosition.Top:
                    return OBDELIXWindowLayout.Top;
				case OBDELIXExcelTaskPanePosition.Bottom:
                    return OBDELIXWindowLayout.Bottom;
				case OBDELIXExcelTaskPanePosition.Right:
                    return OBDELIXWindowLayout.Right;
				case OBDELIXExcelTaskPanePosition.Left:
                    return OBDELIXWindowLayout.Left;
				default:
					throw new Exception("GetObdelixLayout: The accordance not found.");
			}
		}
        #endregion Docking
		#region Host_appliication_events

		/// <summary>
		/// Called through the cell-edit hook. Only panes attached to the current host window are
		/// notified, so panes on other Excel windows hear nothing. Reading HostHandle may resolve
		/// the window on first access.
		/// </summary>
		internal void DoBeforeCellEdit()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				foreach (OBDELIXExcelTaskPane VShTaskPane in this.Items[i].taskPaneInstances)
				{
					if (VShTaskPane != null && VShTaskPane.HostHandle == this.HostHandle)
					{
						using (OBDELIXBeforeCellEditEventArgs ea = new OBDELIXBeforeCellEditEventArgs())
						{
							VShTaskPane.OnOBDELIXBeforeCellEdit(ea);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Counterpart of DoBeforeCellEdit for the end of an edit, with the same host-window
		/// filter.
		/// </summary>
		internal void DoAfterCellEdit()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				foreach (OBDELIXExcelTaskPane VShTaskPane in this.Items[i].taskPaneInstances)
				{
					if (VShTaskPane != null && VShTaskPane.HostHandle == this.HostHandle)
					{
						using (OBDELIXAfterCellEditEventArgs ea = new OBDELIXAfterCellEditEventArgs())
						{
							VShTaskPane.OnOBDELIXAfrerCellEdit(ea);
						}
					}
				}
			}
		}
		#endregion Host_appliication_events
        
		/// <summary>
		/// Zero before DoAddinInitialize creates the receiver window and after FinalizeClass
		/// disposes it.
		/// </summary>
		internal IntPtr ReceiverWindowHandle
		{
			get 
			{
				if (_receiverWindow == null)
					return IntPtr.Zero;
				return _receiverWindow.Handle;
			}
		}
		
		internal void LoadPositionFromRegistry()
		{
			foreach (OBDELIXExcelTaskPanesCollectionItem Item in Items)
			{
				if (Item.IsDragDropAllowed)
					Item.LoadPositionFromRegistry();
			}
		}
		
        #region MDI Emulation
		/// <summary>
		/// Shows every item's pane on one Excel window, but only when that window is visible,
		/// because the try/finally is the body of the visibility test. Before Excel 2010 the
		/// window's redraw is locked during the loop, and the finally always unlocks it by passing
		/// zero.
		/// </summary>
		internal void DoShowAllForms(IntPtr excelHandle)
		{
            using (ExcelContextArgs ContextArgs = new ExcelContextArgs(this))
            {
                ContextArgs.HostHandle = excelHandle;
				if (WindowsAPI.IsWindowVisible(ContextArgs.HostHandle))
				try
				{
                    ObdelixLockWindowUpdate(ContextArgs.HostHandle);
                    for (int i = 0; i < Items.Count; i++)
                    {
                        DoShowForm(Items[i], ContextArgs);
                    }
				}
                finally
                {
                    ObdelixLockWindowUpdate(IntPtr.Zero);
                }
			}
		}
        #endregion
        
		#region On Excel Window Activated
		/// <summary>
		/// Makes the active XLMAIN window the current host, so later HostHandle reads target it. A
		/// zero result leaves the previous handle in place.
		/// </summary>
		internal void DoExcelWindowActivate()
		{
			IntPtr excelHandle = (IntPtr) WindowsAPI.GetActiveWindow("XLMAIN");
			if (excelHandle != IntPtr.Zero)
			{
				_hostHandle = excelHandle;
			}
		}
        #endregion On Excel Window Activated
        
		#region Lookup Excel Windows
		/// <summary>
		/// Walks the desktop's top-level windows, starting from its first child (GW_CHILD, 5) and
		/// moving through next siblings (GW_HWNDNEXT, 2), until GetWindow returns no window. Panes
		/// are shown only on XLMAIN windows owned by this process, so windows of other Excel
		/// processes are skipped.
		/// </summary>
		internal void ProcessExcelWindows()
		{
			uint nProc = 0;
			uint thisProcID = WindowsAPI.GetCurrentProcessId(); 
			for(IntPtr hWnd = WindowsAPI.GetWindow(WindowsAPI.GetDesktopWindow(), 5);	hWnd.ToInt32() > 0;	hWnd = WindowsAPI.GetWindow(hWnd, 2)) 
			{
				WindowsAPI.GetWindowThreadProcessId(hWnd, out nProc);
				if (WindowsAPI.GetClassName(hWnd) == "XLMAIN" && thisProcID == nProc)
                    DoShowAllForms(hWnd);
			}
		}
		#endregion  Lookup Excel Windows
        
		#region Addin events support
		/// <summary>
		/// Main startup sequence. Positions and the Initialize event come first. Version detection
		/// must precede the receiver messages, the host handle and the hook, all of which depend on
		/// the version. The receiver window must exist before ProcessExcelWindows shows panes.
		/// Failures go to the exception manager, and the finally marks initialization as finished
		/// even after an early return for a missing Excel object.
		/// </summary>
		internal void DoAddinInitialize(object sender, EventArgs ea)
		{
			Log.AddMessage("DoAddinInitialize");
			try
			{
				ObroVik.Extensions.Log.AddinName = AddinModuleWrapper.GetAddinName(owner);

				State.Restore();
				State.isAddinInitialize = true;

				if (ExcelApplication == null)
				{
					Log.AddMessage("DoAddinInitialize.ExcelApplication == null");
					return;
				}

				LoadPositionsFromRegistry();
				
				using (OBDELIXInitializeEventArgs ExcelFeManagerInitializeEventArgs = new OBDELIXInitializeEventArgs())
				{
					OnOBDELIXInitialize(ExcelFeManagerInitializeEventArgs);
				}
				

				SetExcelVersion();

				_receiverWindow = new ADXXReceiverWindow("OBDELIXXlReceiverWindowCaption");
				// The message object takes the receiver handle, so it can only be built after the
				// window exists.
				RegionCloseButtonClickMessage msg = new RegionCloseButtonClickMessage(ReceiverWindowHandle, this);
				_receiverWindow.AddReceiverCustomMessage(msg);

				// Visibility-change messages are registered only for Excel 2007 and later.
				if (ExcelVersion >= OBDELIXExcelVersion.v2007)
					_receiverWindow.AddReceiverCustomMessage(new HostVisibleChangedMessage(ReceiverWindowHandle, this));

				// Resolved eagerly here, replacing any handle cached by an earlier HostHandle
				// read.
				_hostHandle =  Utils.GetAppWindowHandle((int)ExcelVersion, ObdelixItemType.XLMain, WindowsAPI.GetDesktopWindow());

				RegistrySettings.Load(AddinModuleWrapper.GetRegistryKeyName(this.AddinModule));
				
				// The hook receives the version and the host handle that were just set.
				_excelHook = new ADXXLHook((int)ExcelVersion, HostHandle);
				_excelHook.BeforeCellEdit +=new ObdelixXLCellEventHandler(DoBeforeCellEdit);
				_excelHook.AfterCellEdit +=new ObdelixXLCellEventHandler(DoAfterCellEdit);

				// Connects excelApplicationEvents to the Excel application object for the
				// interface with this GUID; FinalizeClass disposes the connector.
				excelApplicationConnector = new ConnectionPointConnector(excelApplicationEvents, ExcelApplication, new Guid("00024413-0000-0000-C000-000000000046"));

				// Shows panes on the Excel windows that already exist at startup.
				ProcessExcelWindows();
			}
			catch(Exception e)
			{
				ExceptionManager.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				State.isAddinInitialize = false;
				State.WasAddinInitialize = true;
			}
		}

		internal void DoAddinStartupComplete(object sender, EventArgs ea)
		{
			Log.AddMessage("DoAddinStartupComplete");
			Form DummyForm = new Form();
			DummyForm.Dispose();
		}

		/// <summary>
		/// Deletes all panes while isShutdown is raised. The finally then clears the flag and
		/// disposes the manager even if deletion threw, and Dispose runs FinalizeClass.
		/// </summary>
		internal void DoAddinBeginShutdown(object sender, EventArgs e)
		{	
			Log.AddMessage("DoAddinBeginShutdown");
			try
			{
				State.isShutdown = true;
				DeleteAllForms();
			}
			finally
			{
				State.isShutdown = false;
				this.Dispose();
			}
		}

		internal void DoAddinFinalize(object sender, EventArgs e)
		{
			Log.AddMessage("DoAddinFinalize");
		}
    
		#endregion Addin events support
         
		/// <summary>
		/// The disposed flag makes repeated calls do nothing, for example a call from
		/// DoAddinBeginShutdown followed by one from a container. At run time FinalizeClass runs
		/// whether or not disposing is true; only the components container depends on disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( !disposed )
			{
				disposed = true;
				if (!DesignMode) 
				{
					FinalizeClass();
				}
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(true);
			}
		}
		
		#region Constructors
		public OBDELIXExcelTaskPanesManager()
		{
			InitializeClass();
		}

		/// <summary>
		/// A null container is accepted; the component is then simply not added to any container.
		/// </summary>
		public OBDELIXExcelTaskPanesManager(IContainer container)
		{
			if(container != null) 
				container.Add(this);
			InitializeClass();
		}
		#endregion
        
		internal void ProcessError(Exception e, object sender, string whereHappened)
		{
			Log.AddWarning(String.Format("ProcessError {0}", whereHappened));
			// The error is passed to OBDELIXError subscribers first; the default exception handling
			// runs only if none of them marks it handled.
			using(OBDELIXErrorEventArgs ea = new OBDELIXErrorEventArgs(e))
			{
				OnOBDELIXError(ea);
				if (!ea.Handled)
				{
					OBDELIXExceptionManager.DoError(e, this, whereHappened);
				}
			}
		}

        private void StopWatchEngine()
        {
            lock (WatchEngine.LockObject)
            {
            }
        }
		/// <summary>
		/// Read from the static State, so it reflects initialization by any manager instance in the
		/// process.
		/// </summary>
		internal bool WasAddinInitialize
		{
			get { return State.WasAddinInitialize; }
		}
		internal string HostVersion
		{
			get {return hostVersion;}
		}
		internal OBDELIXExcelVersion ExcelVersion
		{
			get {return _excelVersion;}
		}

		internal void ReleaseOwner()
		{
			owner = null;
		}
		
		/// <summary>
		/// Re-shows a hidden pane through the normal DoShowForm path. The pane's host window is
		/// used only if it still exists; otherwise the context keeps the host handle it was created
		/// with.
		/// </summary>
		internal void TryShow(OBDELIXExcelTaskPane form)
		{
			#region Try show
			if (form.Visible == false)
			{
				using (ExcelContextArgs ContextArgs = new ExcelContextArgs(this))
				{
					if (WindowsAPI.IsWindow(form.HostHandle))
						ContextArgs.HostHandle = form.HostHandle;
					DoShowForm(form.Item, ContextArgs);
				}
			}
			#endregion
		}
        
		#region events
		
		/// <summary>
		/// Backing delegates for the three public events; the synchronized add and remove accessors
		/// below change them.
		/// </summary>
		private OBDELIXBeforeTaskPaneInstanceCreateEventHandler beforeTaskPaneInstanceCreateHandler;
		private OBDELIXInitializeEventHandler initializeHandler;
		private OBDELIXErrorEventHandler errorHandler;
        
		/// <summary>
		/// The handler is copied to a local before the null check and the call. Handler exceptions
		/// are caught and routed to the exception manager. For CreateTaskPaneInstance this means a
		/// throwing handler does not cancel creation unless it set Cancel before throwing.
		/// </summary>
		private void OnOBDELIXBeforeFormInstanceCreate(OBDELIXBeforeTaskPaneInstanceCreateEventArgs e)
		{
			OBDELIXBeforeTaskPaneInstanceCreateEventHandler handler = this.beforeTaskPaneInstanceCreateHandler;
			if (handler != null)
			{
				try
				{
					using (OBDELIXEventRaising evf = new OBDELIXEventRaising("OBDELIXBeforeTaskPaneInstanceCreate", EventOptions.LockRegionState))
					{
						handler(this, e);
					}
				}
				catch(Exception Exc)
				{
					ExceptionManager.ProcessError(Exc, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		
		/// <summary>
		/// Same raising pattern as OnOBDELIXBeforeFormInstanceCreate, for the Initialize event that
		/// DoAddinInitialize raises before version detection.
		/// </summary>
		private void OnOBDELIXInitialize(OBDELIXInitializeEventArgs e)
		{
			OBDELIXInitializeEventHandler handler = this.initializeHandler;
			if (handler != null)
			{
				try
				{
					using (OBDELIXEventRaising evf = new OBDELIXEventRaising("OBDELIXInitialize", EventOptions.LockRegionState))
					{
						handler(this, e);
					}					
				}
				catch(Exception Exc)
				{
					ExceptionManager.ProcessError(Exc, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		private void OnOBDELIXError(OBDELIXErrorEventArgs e)
		{
			OBDELIXErrorEventHandler handler = this.errorHandler;
			if (handler != null)
			{
				try
				{
					using (OBDELIXEventRaising evf = new OBDELIXEventRaising("OBDELIXError", EventOptions.LockRegionState))
					{
						handler(this, e);
					}					
				}
				catch(Exception Exc)
				{
					ExceptionManager.ProcessError(Exc, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		#endregion

		private void SetCallingAssembly(Assembly assembly)
		{
			Log.AddMessage("SetCallingAssembly");
			callingAssembly = assembly;
		}
		
		private void ReleaseCallingAssembly()
		{
			Log.AddMessage("ReleaseCallingAssembly");
			callingAssembly = null;
		}

		/// <summary>
		/// Settable directly as well as through SetOwner; CreateForm returns null while it is null.
		/// </summary>
		internal Assembly CallingAssembly
		{
			get {return callingAssembly;}
			set {callingAssembly = value;}
		}

		#region Form support

		OBDELIXExcelTaskPane CreateForm(OBDELIXExcelTaskPanesCollectionItem Item)
		{
			// Returns null when there is no item, no calling assembly, no instance created, or an
			// instance that is not an OBDELIXExcelTaskPane.
			if (Item == null || CallingAssembly == null)
				return null;

			// Assembly.CreateInstance looks the type up by full name and returns null when it is
			// not found.
			object obj = CallingAssembly.CreateInstance(Item.AssemblyTaskPaneClassName);
			if (obj == null)
				return null;
                
			if (obj is OBDELIXExcelTaskPane)
				return obj as OBDELIXExcelTaskPane;
			
			return null;
		}
		#endregion Form support


		/// <summary>
		/// When a window becomes visible, it becomes the current host and every item's pane is
		/// shown on it under the same redraw lock as DoShowAllForms. When it is hidden, the panes
		/// bound to that window are hidden and removed from their items.
		/// </summary>
		internal void DoHostVisibleChanged(IntPtr handle, bool visible)
		{
			if (visible)
			{
				_hostHandle = handle;
				using (ExcelContextArgs ContextArgs = new ExcelContextArgs(this))
				{
					try
					{
						ObdelixLockWindowUpdate(ContextArgs.HostHandle);
						for (int i = 0; i < Items.Count; i++)
						{
							DoShowForm(Items[i], ContextArgs);
						}
					}
					finally
					{
						ObdelixLockWindowUpdate(IntPtr.Zero);
					}
				}
			}
			else
			{
				HideAllForms(handle);
			}
		}

		/// <summary>
		/// Redraw locking applies only before Excel 2010; for later versions it is skipped and
		/// reported as success.
		/// </summary>
		bool ObdelixLockWindowUpdate(IntPtr handle)
		{
			if (ExcelVersion < OBDELIXExcelVersion.v2010)
				return WindowsAPI.APILockWindowUpdate(handle);
			return true;
		}

		#region HideAllForms
		/// <summary>
		/// Hides each pane bound to the given Excel window and removes it from its item. The index
		/// advances only when nothing is removed, because RemoveAt moves the next pane into the
		/// current slot. For example, with panes A(x), B(y), C(x) and window x: A is removed at 0,
		/// B stays and the index moves to 1, then C is removed at 1.
		/// </summary>
		private void HideAllForms(IntPtr excelHandle)
		{
			for (int Index = 0; Index < Items.Count; Index++)
			{
				OBDELIXExcelTaskPane taskPane = null;
				int FormsIndex = 0;
				while (FormsIndex < Items[Index].taskPaneInstances.Count)
				{
					taskPane = Items[Index].taskPaneInstances[FormsIndex];
					if (taskPane.HostHandle == excelHandle)
					{
						if (taskPane.Visible)
							taskPane.ObdelixXlHide(true);
						Items[Index].taskPaneInstances.RemoveAt(FormsIndex);
					}
					else
						FormsIndex++;
				}
			}
		}
		#endregion HideAllForms


		#region DestroyAllForms
		/// <summary>
		/// Runs a first pass over all items for non-active panes before the second pass hides the
		/// rest, so every item's inactive panes are handled before any active one.
		/// </summary>
		private void HideAllForms()
		{
			for (int Index = 0; Index < Items.Count; Index++)
			{
				Items[Index].HideAllNotActiveForms();
			}
			for (int Index = 0; Index < Items.Count; Index++)
			{
				Items[Index].HideAllForms();
			}
		}

		/// <summary>
		/// Hides everything first, then lets each item delete its panes.
		/// </summary>
		private void DeleteAllForms()
		{
			HideAllForms();
			for (int Index = 0; Index < Items.Count; Index++)
			{
				Items[Index].DeleteAllForms();
			}
		}
		#endregion DestroyAllForms
	
		#region user Members
		/// <summary>
		/// Serialized by the designer as content, so generated code fills the existing collection
		/// rather than assigning a new one.
		/// </summary>
		[Description("A collection of items that manage form embedding. Every item (of the OBDELIXExcelTaskPanesCollectionItem type) specifies the form to be embedded as well as the position and other aspects of form embedding.")]
		[SupportedInVisualDesigner]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXExcelTaskPanesCollection Items 
		{ 
			get {return items;} 
			set {items = value;}
		}
        #endregion
        
		[Category("Add-in Express")]
		[Description("Gets or sets the visual style of Excel task panes.")]
        [DefaultValue(OBDELIXExcelVisualStyle.Default)]
		public OBDELIXExcelVisualStyle VisualStyle
		{
            get {return visualStyle;}
            set {visualStyle = value;}
		}
		
		#region event handler wrappers
		[Category("Add-in Express")]
		[Description("Occurs before the Excel Forms Manager is initialized.")]
		public event OBDELIXInitializeEventHandler OBDELIXInitialize
		{
			// Synchronized accessors lock on the instance, so concurrent add and remove calls
			// cannot lose a delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				initializeHandler = (OBDELIXInitializeEventHandler) Delegate.Combine(initializeHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				initializeHandler = (OBDELIXInitializeEventHandler) Delegate.Remove(initializeHandler, value);
			}
		}

		[Category("Add-in Express")]
		[Description("Occurs before a form instance (of the OBDELIXExcelTaskPane Type) is created. Allows preventing the creation of the instance. ")]
		public event OBDELIXBeforeTaskPaneInstanceCreateEventHandler OBDELIXBeforeTaskPaneInstanceCreate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				beforeTaskPaneInstanceCreateHandler = (OBDELIXBeforeTaskPaneInstanceCreateEventHandler) Delegate.Combine(beforeTaskPaneInstanceCreateHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				beforeTaskPaneInstanceCreateHandler = (OBDELIXBeforeTaskPaneInstanceCreateEventHandler) Delegate.Remove(beforeTaskPaneInstanceCreateHandler, value);
			}
		}

		[Category("Add-in Express")]
		[Description("Occurs when the OBDELIXExcelTaskPanesManager generates an exception.")]
		public event OBDELIXErrorEventHandler OBDELIXError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				errorHandler = (OBDELIXErrorEventHandler) Delegate.Combine(errorHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				errorHandler = (OBDELIXErrorEventHandler) Delegate.Remove(errorHandler, value);
			}
		}

		#endregion
		/// <summary>
		/// Null until SetOwner succeeds, and null again after ReleaseOwner.
		/// </summary>
		[Browsable(false)]
		[Description("Returns the add-in module the component is located on.")]
		public object AddinModule 
		{ 
			get { return owner; }
		}
		/// <summary>
		/// The module's base type must carry one of four expected names; otherwise the call only
		/// logs a warning and returns. A null module has no base type name, so it also ends at the
		/// warning. The calling assembly is recorded for later pane creation. The owner can be set
		/// only once: a second call raises an error that is routed to the exception manager. After
		/// the first successful call, the add-in event sink is connected to the module through a
		/// connection point.
		/// </summary>
		[Description("This member supports the Add-in Express infrastructure and is not intended to be used directly from your code.")]
		public void SetOwner(object AddinModule)
		{
			try
			{
				if(!DesignMode)
				{
					Log.AddSystemInfo("Start Time: " + DateTime.Now.ToString());
					Log.AddSystemInfo(Globals.ProductVersionAndPackage());
					Log.AddMessage("SetOwner");

					string addinModuleBaseTypeName = string.Empty;
					try {addinModuleBaseTypeName = AddinModule.GetType().BaseType.Name;}
					catch{addinModuleBaseTypeName = string.Empty;}
					
					if (!Globals.CompareOBDELIXStrings(addinModuleBaseTypeName, "OBDELIXAddinModule") &&
						!Globals.CompareOBDELIXStrings(addinModuleBaseTypeName, "OBDELIXExcelModule") &&
						!Globals.CompareOBDELIXStrings(addinModuleBaseTypeName, "OBDELIXExcelAddin") &&
						!Globals.CompareOBDELIXStrings(addinModuleBaseTypeName, "OBDELIXAddin")
						)
					{
						Log.AddWarning("Unknown AddinModuleType : " + addinModuleBaseTypeName);
						return;
					}

					// Read inside SetOwner, so it names the assembly that called SetOwner.
					SetCallingAssembly(Assembly.GetCallingAssembly());
					if (owner == null)
					{			
						owner = AddinModule;
						if (owner == null)
						{	
							throw new Exception("Can not initialize owner to null");
						}
							
						addinModuleConnector = new ConnectionPointConnector(addinModuleEvents, owner, new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE"));
					}
					else
					{
						throw new Exception("Effort set initialized owner");
					}
				}
			}
			catch(Exception e)
			{
				ExceptionManager.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Same value as ExcelApplication, including its logging and its null cases.
		/// </summary>
		[Browsable(false)]
		[Description("Returns a reference to Excel.Application (a COM object).")]
		public object ExcelAppObj
		{
			get {return this.ExcelApplication;}
		}
        
        private OBDELIXExcelVisualStyle visualStyle = OBDELIXExcelVisualStyle.Default;
    }
}
