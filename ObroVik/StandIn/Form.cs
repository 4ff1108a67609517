// Stand-in for the add-in framework's internal runtime: the form every task pane derives from (docking
// into the host window, region states, dragging, the pane's registry keys). Nothing is docked into Office
// here. Compile only.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.Extensions;

namespace ObroVik.Extensions
{
    /// <summary>The region (docked area) of a pane form in the host window.</summary>
    internal class ObdelixFormRegion : IDisposable
    {
        public ObdelixFormRegion(OBDELIXForm form) { Form = form; }

        public OBDELIXForm Form { get; }

        public ObdelixInternalRegionState State { get; set; } = ObdelixInternalRegionState.ssNormal;

        public void Dispose() { }
    }
}

namespace ObroVik
{
    /// <summary>Base of the task panes: a form docked into a region of the host application's window.</summary>
    public class OBDELIXForm : Form
    {
        /// <summary>Suffix of the registry value that keeps a pane's size per position.</summary>
        internal const string SizeKeyValue = "Size";

        internal ObdelixContainer fContainer;
        internal ObdelixContainerPane fContainerPane;
        internal ObdelixFormRegion fFormRegion;
        internal ObdelixAppWindow fAppWindow;
        internal AppWindowProperty fAppWindowProperty;
        internal int fItemType;
        internal WindowsAPI.WINDOWPOS ScreenPos;

        public OBDELIXForm()
        {
            CreateObdelixObjectInstances();
        }

        /// <summary>The host window the pane is docked into.</summary>
        internal IntPtr HostHandle { get; private set; }

        /// <summary>The handle of the pane's form.</summary>
        internal IntPtr ObdelixHandle => IsHandleCreated ? Handle : IntPtr.Zero;

        /// <summary>The host's version number (11 is Office 2003, 12 is 2007, 14 is 2010, 15 is 2013).</summary>
        internal int HostVersion => fAppWindowProperty.HostVersion;

        internal ObdelixTheme fTheme;
        internal Color oldBackColor;
        internal bool LockVisible;
        internal bool Injected;
        internal bool Active;
        internal int BorderSize;
        internal Border3DSide BorderSides = Border3DSide.All;
        internal float DPIratio = 1F;
        internal ObdelixFormRegion FormRegion => fFormRegion;

        internal void Initialize() { }
        internal void InitProperties(AppWindowProperty appWindowProperty) => fAppWindowProperty = appWindowProperty;
        internal void ShowInternal() => base.Show();
        internal ObdelixInternalRegionState GetRegionState() => FormRegion?.State ?? ObdelixInternalRegionState.ssUnknown;
        internal void SetRegionState(ObdelixInternalRegionState state) { if (FormRegion != null) FormRegion.State = state; }
        internal void UpdateColor(int hostVersion, bool refresh) { }
        internal void DrawGradient(Graphics graphics, Rectangle rect) { }

        /// <summary>The innermost control at the given depth below a control, counting the depth.</summary>
        internal Control GetUpperControl(Control control, ref int depth)
        {
            while (control is ContainerControl container && container.ActiveControl != null)
            {
                control = container.ActiveControl;
                depth++;
            }

            return control;
        }

        /// <summary>Posts a message to the pane (handled by OnOBDELIXPostMessageReceived).</summary>
        public virtual void OBDELIXPostMessage(IntPtr wParam, IntPtr lParam) => OnOBDELIXPostMessageReceived(wParam, lParam);

        internal bool IsClientLayout => false;

        internal bool IsInspector() => false;

        internal void SetHostHandle(IntPtr hostHandle) => HostHandle = hostHandle;

        internal virtual OBDELIXCustomHostHook CustomHook => null;
        internal virtual ObdelixInternalRegionState DefaultRegionState => ObdelixInternalRegionState.ssNormal;
        internal virtual IntPtr PositionInZOrder => IntPtr.Zero;

        protected virtual bool OnPeekMessage(ref Message msg, IntPtr hWindow, bool Unicode) => false;
        protected virtual int GetSplitterSize() => 4;

        internal virtual bool OnOBDELIXSplitterMove(Size newSize) => true;
        internal virtual void OnDragOverMinimized(IDataObject dataObject, int keyState, Point pt, ref DragDropEffects effect, ref bool expand) { }
        internal virtual void OnOBDELIXEnter() { }
        internal virtual void OnOBDELIXLeave() { }
        internal virtual void OnOBDELIXPostMessageReceived(IntPtr wParam, IntPtr lParam) { }
        internal virtual RegistryKey ObdelixRegistryKey() => null;
        internal virtual RegistryKey ObdelixLocalRegistryKey() => null;
        internal virtual ObdelixInternalRegionState GetDefaultRegionState() => ObdelixInternalRegionState.ssNormal;
        internal virtual Color GetBackColor() => SystemColors.Control;
        internal virtual ObdelixVisualStyle GetVisualStyle() => ObdelixVisualStyle.Default;
        internal virtual bool ObdelixLockWindowUpdate(IntPtr HwndLock) => WindowsAPI.APILockWindowUpdate(HwndLock);
        internal virtual void SetDragItems(ref ArrayList ADragItems) { }
        internal virtual void GetDragLayoutParams(ref ObdelixDragLayoutParams lParams) { }
        internal virtual void SetDragForm(ObdelixItemType AItemType, OBDELIXWindowLayout ALayout) { }
        internal virtual bool IsDragDropAllowed() => false;
        internal virtual bool IsRegionStateAllowed(ObdelixInternalRegionState state) => true;
        internal virtual bool UseOfficeThemeBackColor() => false;
        internal virtual bool IsExpandFromMinimizedState() => false;
        internal virtual void CreateObdelixObjectInstances() { }
        internal virtual string ObdelixLayoutKey() => string.Empty;
        internal virtual void OffsetFormPosition(OBDELIXWindowLayout layout) { }
        internal virtual void DrawBorder() { }
        internal virtual bool EnableOverDragMinimizeEvent() => false;

        public new virtual void Show() => base.Show();

        public new virtual void Hide() => base.Hide();
    }
}
