/*
 * Tracks one child window of the parent explorer, holding its last reported WINDOWPOS and window
 * handle as set by UpdateParam. IsUpdating tests whether an update rectangle covers that recorded
 * position. HandleBitBlt asks the window to update the clip region, then refreshes the shared
 * buffer and copies the window's area from the source DC into it.
 */
using System;
using System.Drawing;

namespace ObroVik.Extensions
{
    internal class OBDELIXIntOlRegion
    {
        OBDELIXIntOlExplorer parent = null;
        IntPtr handle = IntPtr.Zero;
        internal WindowsAPI.WINDOWPOS originalPos = new WindowsAPI.WINDOWPOS();

        internal OBDELIXIntOlRegion(OBDELIXIntOlExplorer AParent)
        {
            parent = AParent;
        }

        internal void Dispose()
        {
            Handle = IntPtr.Zero;
        }

        internal bool IsUpdating(Rectangle URect)
        {
            Rectangle r = new Rectangle(originalPos.x, originalPos.y, originalPos.cx, originalPos.cy);
            // A region that never received UpdateParam has an all-default position, so it never
            // reports that it is updating.
            if (r.IsEmpty) return false;
            // The left edge allows 8 pixels of slack, while the other three edges must be fully
            // covered. For example, with a region at x=100, an update rectangle that starts at
            // x=108 still counts, but one that starts at x=109 does not.
            return URect.Left <= r.Left + 8 && URect.Right >= r.Right && URect.Top <= r.Top && URect.Bottom >= r.Bottom;
        }

        internal virtual void UpdateParam(WindowsAPI.WINDOWPOS ARegionPos, IntPtr AHandle)
        {
            originalPos = ARegionPos;
            Handle = AHandle;
        }

        internal virtual bool HandleBitBlt(OBDELIXIntGraphics graphics, IntPtr SourceDC, ref IntPtr UpdateRgn)
        {
            bool res = false;
            WindowsAPI.RECT RcRegion;
            WindowsAPI.GetWindowRect(handle, out RcRegion);
            WindowsAPI.WINDOWINFO WndInfo;
            WindowsAPI.GetWindowInfo(parent.Handle, out WndInfo);
            WindowsAPI.RECT exlWnd = WndInfo.rcWindow;
            WindowsAPI.RECT exlClient = WndInfo.rcClient;
            // Converts the region's screen rectangle into coordinates relative to the parent
            // window's outer origin.
            WindowsAPI.OffsetRect(ref RcRegion, -exlWnd.Left, -exlWnd.Top);
            // caption is the horizontal gap between the parent's window edge and its client edge,
            // and it is subtracted from the destination x.
            int caption = exlClient.Left - exlWnd.Left;
            IntPtr OldExplorerProc = WindowsAPI.GetWindowLongCheckUnicode(handle, WindowsAPI.GWLP_WNDPROC);
            if (WindowsAPI.CallWindowProc(OldExplorerProc, handle, (int)SubclassMessages.msgUpdateClipRegion, graphics.DC, UpdateRgn) == (IntPtr)77)
            {
                res = true;
                graphics.UpdateDC(SourceDC);
                // The destination is the region's offset within the parent, shifted left by
                // caption; the source is the recorded WINDOWPOS origin. For example, a region at
                // screen (520,300) in a parent window at (500,200) with client left 508 is drawn
                // at (12,100).
                WindowsAPI.BitBlt(graphics.DC, RcRegion.Left - caption, RcRegion.Top, (RcRegion.Right - RcRegion.Left), (RcRegion.Bottom - RcRegion.Top),
                    SourceDC, originalPos.x, originalPos.y, WindowsAPI.SRCCOPY);
            }
            return res;
        }

        internal IntPtr Handle
        {
            get { return handle; }
            set { if (handle != value) handle = value; }
        }

        internal OBDELIXIntOlExplorer Parent
        {
            get { return parent; }
        }
    }
}
