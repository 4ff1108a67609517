/*
 * Overrides UpdateParam so that an update is accepted only when the candidate window's current
 * window procedure answers msgExists with 77. Otherwise the stored position and handle stay
 * unchanged, so a window that does not answer is never tracked as the to-do bar.
 */
using System;

namespace ObroVik.Extensions
{
    internal class OBDELIXIntOlTodoBar : OBDELIXIntOlRegion
    {
        internal OBDELIXIntOlTodoBar(OBDELIXIntOlExplorer AParent)
            : base(AParent)
        {
        }

        internal override void UpdateParam(WindowsAPI.WINDOWPOS ARegionPos, IntPtr AHandle)
        {
            IntPtr oldProc = WindowsAPI.GetWindowLongCheckUnicode(AHandle, WindowsAPI.GWLP_WNDPROC);
            if (WindowsAPI.CallWindowProc(oldProc, AHandle, (int)SubclassMessages.msgExists, IntPtr.Zero, IntPtr.Zero) == (IntPtr)77)
            {
                originalPos = ARegionPos;
                Handle = AHandle;
            }
        }
    }
}
