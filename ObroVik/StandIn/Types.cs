// Stand-in for the add-in framework's internal runtime: window geometry, pane properties, audit keys, the
// native library's entry point delegates and the COM event sinks the fragment uses. Compile only.
using System;
using System.Runtime.InteropServices;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Same layout as Win32 RECT: four ints in the order left, top, right, bottom.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct OBDELIXRect
    {
        public int Left, Top, Right, Bottom;

        public OBDELIXRect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>Where and how a pane shows in its host window.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AppWindowProperty
    {
        public int ItemType;
        public int Layout;
        public int Offset;
        public int ContainerType;
        public int HostVersion;
        public int Splitter;
        public bool AlwaysShowHeader;
        public bool CloseButton;
        public bool SplitterButton;
        public OBDELIXInternalRegionBorderStyle RegionBorder;
        public IntPtr HostHandle;
        public IntPtr WindowHandle;
        public IntPtr AppHandle;
        public IntPtr ReceiverHandle;
        /// <summary>
        /// Field order and sizes must match the native side. The layout is sequential, bools
        /// marshal as 4-byte BOOL, and Caption marshals as a pointer to a UTF-16 string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)] public string Caption;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct ObdelixDragLayoutParams
    {
        public ObdelixItemType ItemType;
        public OBDELIXWindowLayout Layout;
        public IntPtr AppHandle;
        public int LayoutSize;
        /// <summary>
        /// Even as the last field, a bool marshals as a 4-byte BOOL by default.
        /// </summary>
        public bool Disabled;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct ObdelixDragItemParams
    {
        public ObdelixItemType ItemType;
        public DragWindowLayouts DragLayout;
        public IntPtr ItemHandle;
        public IntPtr Reserved;
        public bool Disabled;
    }

    /// <summary>Parameters of the native library's main-loop command.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct OBDELIXPeekMessageHandlerParam
    {
        public int hostVersion;
        public int hostType;
        public IntPtr handler;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct OBDELIXAuditWindowParam
    {
        public IntPtr Handle;
        public IntPtr HostHandle;
        public ObdelixItemType itemType;
        [MarshalAs(UnmanagedType.Bool)] public bool Visible;
    }

    /// <summary>A key the Outlook audit watches.</summary>
    internal class AuditKey
    {
        public System.Windows.Forms.Keys Key;
        public AuditKeyState State;
        public bool EnableAction;
    }

    /// <summary>
    /// These delegates are bound to native entry points and must match their parameter lists
    /// exactly. WINDOWPOS is passed by value here.
    /// </summary>
    internal delegate int IntUpdateOLExplorerParamProc(IntPtr regionHandle, WindowsAPI.WINDOWPOS regionPos);
    internal delegate int IntAddCTPProc(IntPtr param);
    internal delegate int IntUpdateCTPProc(IntPtr param);
    internal delegate int IntDeleteCTPProc(IntPtr param);
    internal delegate int IntAdvancedCommandProc(uint command, IntPtr param);
}
