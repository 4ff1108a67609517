/*
 * Specializes the reading-pane region. It sends msgUpdateClipRegion straight to the pane's current
 * window procedure, passing the buffer DC and update region. Only when the pane answers 77 does it
 * refresh the buffer from the source DC and report the copy as handled. Unlike the base region, it
 * performs no extra BitBlt of its own.
 */
using System;

namespace ObroVik.Extensions
{
    internal class OBDELIXIntOLReadingPane : OBDELIXIntOlRegion
    {
        internal OBDELIXIntOLReadingPane(OBDELIXIntOlExplorer AParent)
            : base(AParent)
        {
        }

        internal override bool HandleBitBlt(OBDELIXIntGraphics graphics, IntPtr SourceDC, ref IntPtr UpdateRgn)
        {
            bool res = false;
            IntPtr OldReadingPaneProc = WindowsAPI.GetWindowLongCheckUnicode(Handle, WindowsAPI.GWLP_WNDPROC);
            if (WindowsAPI.CallWindowProc(OldReadingPaneProc, Handle, (int)SubclassMessages.msgUpdateClipRegion, graphics.DC, UpdateRgn) == (IntPtr)77)
            {
                res = true;
                graphics.UpdateDC(SourceDC);
            }
            return res;
        }
    }
}
