// Stand-in for the add-in framework's internal runtime: the form a task pane derives from, the container
// that docks it into the host window and the container pane that paints its frame, header and buttons.
// Nothing is docked or painted by Office here. Compile only.
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik
{
    /// <summary>A key event as the keyboard hook passes it (laid out as in the message's LParam).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct OBDELIXKeyInfo
    {
        public Keys KeyCode;
        public int KeyValue;
        /// <summary>
        /// The layout is sequential, so field order must match the data in LParam. Each bool is
        /// marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)] public bool Alt;
        [MarshalAs(UnmanagedType.Bool)] public bool Control;
        [MarshalAs(UnmanagedType.Bool)] public bool Shift;
        public AuditKeyState State;
    }
}

namespace ObroVik.MSO
{
    /// <summary>The side of the host window a pane is docked to.</summary>
    internal enum OBDELIXWindowLayout { Left, Top, Right, Bottom }
}

namespace ObroVik.Extensions
{
    internal enum DrawMode { drwSimple, drwThemed }
    internal enum ObdelixTaskPanePreset { Classic, Office2003 }
    internal enum ObdelixTaskPaneButton { Close, Minimize, Restore, Menu }
    internal enum ObdelixPaneLayout { plHorizontal, plVertical }
    internal enum OBDELIXInternalRegionBorderStyle { None, FixedSingle }

    /// <summary>Button colours of the pane's skin.</summary>
    internal struct ObdelixButtonColors
    {
        public Color FocusedBegin, FocusedEnd, SelectedBegin, SelectedEnd;
    }

    /// <summary>Window colours of the pane's skin.</summary>
    internal struct WindowColor
    {
        public Color Background, Border;
    }

    /// <summary>Where a pane's window is, relative to the host window.</summary>
    internal class ObdelixAppWindow
    {
        public ObdelixAppWindow(OBDELIXForm form) { Form = form; }

        public OBDELIXForm Form { get; }
        public WindowsAPI.WINDOWPOS ScreenPos;
    }

    /// <summary>The skin of a pane: its colours and frame painting.</summary>
    internal class ObdelixTheme
    {
        public WindowColor fWndColor;

        /// <summary>Paints the frame of a window (through its device context); nothing is painted here.</summary>
        public void DrawFrameAPI(IntPtr handle, int borderSize, DrawMode mode, int depth, Border3DSide sides) { }
    }

    /// <summary>Reads Win32 structures from message parameters.</summary>
    internal static class ObdelixMarshal
    {
        public static WindowsAPI.WINDOWPOS PtrToWINDOWPOS(IntPtr lParam) => (WindowsAPI.WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WindowsAPI.WINDOWPOS));
    }

    /// <summary>A form shown in a container pane, with the properties of its host window.</summary>
    internal class ObdelixContainerForm
    {
        public AppWindowProperty Param;
        public Image Glyph;
    }

    /// <summary>Docks a pane form into the host window.</summary>
    internal class ObdelixContainer : IDisposable
    {
        public ObdelixContainer(OBDELIXForm form) { Form = form; }

        public OBDELIXForm Form { get; }

        public void Dispose() { }
    }

    /// <summary>Paints the frame, header, splitter and buttons around a docked pane.</summary>
    internal class ObdelixContainerPane : Control
    {
        /// <summary>
        /// These match the OBDELIXHostVersion numbers for 2003, 2007 and 2010.
        /// </summary>
        protected const int _v11 = 11;
        protected const int _v12 = 12;
        protected const int _v14 = 14;

        protected bool fNewDesign;
        protected ObdelixButtonColors fBtnColor;
        protected WindowColor fWndColor;
        public WindowsAPI.WINDOWPOS ScreenPos;
        /// <summary>
        /// Default header height in pixels. Derived panes may override HeaderHeight.
        /// </summary>
        private int headerHeight = 22;

        public ObdelixContainerPane(ObdelixContainer owner)
        {
            Container = owner;
            // A null owner leaves ObdelixControl null as well.
            ObdelixControl = owner?.Form;
        }

        public new ObdelixContainer Container { get; }
        internal OBDELIXForm ObdelixControl { get; }
        /// <summary>
        /// Returns zero until the handle exists rather than reading Handle, which would create the
        /// window as a side effect.
        /// </summary>
        internal IntPtr ObdelixHandle => IsHandleCreated ? Handle : IntPtr.Zero;
        internal OBDELIXHostVersion AppVersion { get; private set; }
        internal int ItemType { get; private set; }
        internal IntPtr HostHandle { get; private set; }
        internal ObroVik.MSO.OBDELIXWindowLayout FormLayout { get; set; }
        internal ObdelixAppWindow AppWindow { get; set; }
        internal ObdelixTaskPanePreset Preset { get; set; }
        internal ObdelixPaneLayout PaneLayout { get; set; }
        internal bool NewDesign => fNewDesign;
        internal int ThemeIndex { get; set; }
        /// <summary>
        /// Sizes are fixed in pixels and DPIratio is 1, so nothing is scaled.
        /// </summary>
        internal int TaskIconWidth => 16;
        internal int TaskIconHeight => 16;
        internal int TaskMenuItemHeight => 22;
        internal int TaskButtonOffset => 4;
        internal float DPIratio => 1F;
        internal Bitmap SkinResourceBitmap { get; set; }
        internal ArrayList ContainerForm { get; } = new ArrayList();

        internal virtual int HeaderHeight { get => headerHeight; set => headerHeight = value; }
        internal virtual OBDELIXRect PaneOffset => new OBDELIXRect(0, 0, 0, 0);
        internal virtual IntPtr PositionInZOrder => IntPtr.Zero;

        internal virtual void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
        {
            // The number is cast unchecked, so a value without a name, such as 13, is stored as it
            // is.
            AppVersion = (OBDELIXHostVersion)AAppVersion;
            this.ItemType = ItemType;
            HostHandle = AHostHandle;
        }

        internal virtual void HostEnableWindow(bool enabled) { }
        internal virtual bool EnableSeparator() => false;
        internal virtual void OffsetPanePosition() { }
        internal virtual void DoResize(bool checkIgnore) { }
        /// <summary>
        /// Passing zero unlocks. Windows lets only one window be locked at a time, so a second lock
        /// fails while another is held.
        /// </summary>
        internal virtual bool ObdelixLockWindowUpdate(IntPtr HwndLock) => WindowsAPI.APILockWindowUpdate(HwndLock);
        internal virtual ObdelixSplitMotion GetSplitMotion() => ObdelixSplitMotion.live;
        internal virtual Font GetTextFont() => Font;
        internal virtual Point GetSkinPartOffset(ObdelixSkinPartKind kind) => Point.Empty;
        internal bool IsHiddenState() => !Visible;
        internal bool IsItemHighlight(int index) => false;
        internal void InitSkinColors() { }
        /// <summary>
        /// Fills with the flat background colour; no gradient is drawn.
        /// </summary>
        internal void DrawGradient(Graphics dc, Rectangle rect) => DrawBackGround(dc, rect, fWndColor.Background);

        internal virtual void DrawBackGround(Graphics dc, Rectangle rect, DrawMode mode) => DrawBackGround(dc, rect, fWndColor.Background);
        internal void DrawBackGround(Graphics dc, Rectangle rect, Color color)
        {
            // The brush is disposed as soon as the fill is done; DrawFrame does the same with its
            // pen.
            using (var brush = new SolidBrush(color))
            {
                dc.FillRectangle(brush, rect);
            }
        }

        internal virtual void DrawPane(Graphics dc, Rectangle rect, DrawMode mode, int BorderSize) => DrawBackGround(dc, rect, mode);
        internal virtual void DrawPaneMinimize(Graphics dc, Rectangle rect, DrawMode mode, int BorderSize) => DrawBackGround(dc, rect, mode);
        internal virtual void DrawPaneFrame(Graphics dc, Rectangle rect, int width, DrawMode mode) => DrawFrame(dc, rect, width, fWndColor.Border);
        internal virtual void DrawBorder(Graphics dc, Rectangle rect, int depth) => DrawFrame(dc, rect, depth, fWndColor.Border);
        internal virtual void DrawSplitter(Graphics dc, Rectangle rect) => DrawBackGround(dc, rect, DrawMode.drwSimple);
        internal virtual void DrawSeparator(Graphics dc, Rectangle rect) { }
        internal virtual void DrawPaneButton(Graphics dc, Rectangle btnRect, int btnImage, ObdelixTaskPaneButtonState state, DockStyle style, float alpha) { }
        internal virtual void DrawGalleryItem(Graphics dc, Rectangle rect, int itemIndex, ObdelixTaskPaneButtonState state, float alpha) { }
        internal virtual void DrawMenuItem(Graphics dc, MenuItem menuItem, Rectangle rect, DrawItemState state) { }

        internal void DrawFrame(Graphics dc, Rectangle rect, int width, Color color)
        {
            using (var pen = new Pen(color, width))
            {
                dc.DrawRectangle(pen, rect);
            }
        }

        internal void DrawFrame3D(Graphics dc, Rectangle rect, int width, Border3DStyle style, Border3DSide sides)
            => ControlPaint.DrawBorder3D(dc, rect, style, sides);

        internal void DrawImage(Graphics dc, Rectangle destination, Rectangle source, float alpha = 1F)
        {
            // Nothing is drawn until a skin bitmap is set. The source rectangle is in the bitmap's
            // own pixels.
            if (SkinResourceBitmap != null)
            {
                dc.DrawImage(SkinResourceBitmap, destination, source, GraphicsUnit.Pixel);
            }
        }

        internal Rectangle GetSkinRect(ObdelixSkinPartKind kind, ObdelixTaskPaneButtonState state) => Rectangle.Empty;
        internal Rectangle GetSkinRect(ObdelixTaskPaneButton button, ObdelixTaskPaneButtonState state) => Rectangle.Empty;
        /// <summary>
        /// Centres the image in the button, rounding down. Example: a button at (10, 20) sized 25 x
        /// 24 with a 16 x 16 image gives (14, 24, 16, 16), since (25 - 16) / 2 is 4.
        /// </summary>
        internal Rectangle GetImageRect(Rectangle buttonRect, Rectangle imageRect)
            => new Rectangle(buttonRect.Left + (buttonRect.Width - imageRect.Width) / 2, buttonRect.Top + (buttonRect.Height - imageRect.Height) / 2, imageRect.Width, imageRect.Height);
        /// <summary>
        /// Zero for an empty rectangle, and negative when Bottom lies above Top.
        /// </summary>
        internal static int GetRectHeight(WindowsAPI.RECT rect) => rect.Bottom - rect.Top;
    }
}
