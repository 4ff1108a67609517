/*
 * Groups a fixed set of eight regions belonging to one top-level window, identified by its handle,
 * and passes each call on to them. UpdateParam sends a position and handle to the single region
 * that matches the region type. IsUpdating stops at the first region whose recorded rectangle the
 * update rectangle covers. HandleBitBlt asks every region in turn and reports whether any of them
 * handled the copy. The constructor creates all regions with this object as their parent, and they
 * read its Handle to compute offsets. After Dispose, every method is a no-op that returns false.
 */
using System;
using System.Drawing;

namespace ObroVik.Extensions
{
    internal class OBDELIXIntOlExplorer
    {
        /// <summary>
        /// Each region field is non-null from construction until Dispose, so the null checks below
        /// only take effect after Dispose.
        /// </summary>
        OBDELIXIntOlRegion superGrid = null;
        OBDELIXIntOLReadingPane readingPane = null;
        OBDELIXIntOlRegion taskView = null;
        OBDELIXIntOlRegion navigationPane = null;
        OBDELIXIntOlRegion notes = null;
        OBDELIXIntOlRegion journal = null;
        OBDELIXIntOlRegion webView = null;
        OBDELIXIntOlTodoBar todoBar = null;
        IntPtr handle = IntPtr.Zero;

        internal OBDELIXIntOlExplorer(IntPtr AHandle)
        {
            handle = AHandle;

            superGrid = new OBDELIXIntOlRegion(this);
            // Only the reading pane and the to-do bar use subclasses with their own behaviour; the
            // other six regions use the base region logic.
            readingPane = new OBDELIXIntOLReadingPane(this);
            taskView = new OBDELIXIntOlRegion(this);
            navigationPane = new OBDELIXIntOlRegion(this);
            notes = new OBDELIXIntOlRegion(this);
            journal = new OBDELIXIntOlRegion(this);
            webView = new OBDELIXIntOlRegion(this);
            todoBar = new OBDELIXIntOlTodoBar(this);
        }

        /// <summary>
        /// Disposes each region and clears its reference; a second call finds every field null and
        /// does nothing.
        /// </summary>
        internal void Dispose()
        {
            if (superGrid != null)
            {
                superGrid.Dispose();
                superGrid = null;
            }
            if (readingPane != null)
            {
                readingPane.Dispose();
                readingPane = null;
            }
            if (taskView != null)
            {
                taskView.Dispose();
                taskView = null;
            }
            if (navigationPane != null)
            {
                navigationPane.Dispose();
                navigationPane = null;
            }
            if (notes != null)
            {
                notes.Dispose();
                notes = null;
            }
            if (journal != null)
            {
                journal.Dispose();
                journal = null;
            }
            if (webView != null)
            {
                webView.Dispose();
                webView = null;
            }
            if (todoBar != null)
            {
                todoBar.Dispose();
                todoBar = null;
            }
        }

        internal bool IsUpdating(Rectangle URect)
        {
            bool updating = false;
            if (superGrid != null) updating = superGrid.IsUpdating(URect);
            if (!updating && readingPane != null) updating = readingPane.IsUpdating(URect);
            if (!updating && taskView != null) updating = taskView.IsUpdating(URect);
            if (!updating && navigationPane != null) updating = navigationPane.IsUpdating(URect);
            if (!updating && notes != null) updating = notes.IsUpdating(URect);
            if (!updating && journal != null) updating = journal.IsUpdating(URect);
            if (!updating && webView != null) updating = webView.IsUpdating(URect);
            if (!updating && todoBar != null) updating = todoBar.IsUpdating(URect);
            return updating;
        }

        /// <summary>
        /// A region type outside the eight listed cases, such as Unknown, falls through the switch
        /// and is ignored.
        /// </summary>
        internal void UpdateParam(OBDELIXIntRegionType ARegionType, WindowsAPI.WINDOWPOS ARegionPos, IntPtr ARegionHandle)
        {
            switch (ARegionType)
            {
                case OBDELIXIntRegionType.Supergrid:
                    if (superGrid != null) superGrid.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.ReadingPane:
                    if (readingPane != null) readingPane.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.TaskView:
                    if (taskView != null) taskView.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.NavigationPane:
                    if (navigationPane != null) navigationPane.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.Notes:
                    if (notes != null) notes.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.Journal:
                    if (journal != null) journal.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.WebView:
                    if (webView != null) webView.UpdateParam(ARegionPos, ARegionHandle);
                    break;
                case OBDELIXIntRegionType.TodoBar:
                    if (todoBar != null) todoBar.UpdateParam(ARegionPos, ARegionHandle);
                    break;
            }
        }

        /// <summary>
        /// Unlike IsUpdating, every region is asked even after one succeeds, so several regions may
        /// each refresh and copy into the same buffer. The result is true if at least one region
        /// returned true.
        /// </summary>
        internal bool HandleBitBlt(OBDELIXIntGraphics graphics, IntPtr SourceDC, ref IntPtr UpdateRgn)
        {
            bool res = false;
            // The conditional keeps res true once it is set, so a later region that returns false
            // cannot reset it.
            if (superGrid != null) res = superGrid.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (readingPane != null) res = readingPane.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (taskView != null) res = taskView.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (navigationPane != null) res = navigationPane.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (notes != null) res = notes.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (journal != null) res = journal.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (webView != null) res = webView.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            if (todoBar != null) res = todoBar.HandleBitBlt(graphics, SourceDC, ref UpdateRgn) ? true : res;
            return res;
        }

        /// <summary>
        /// This is the top-level window handle passed to the constructor; regions use it to read
        /// the window and client rectangles when offsetting their copy.
        /// </summary>
        internal IntPtr Handle
        {
            get { return handle; }
        }
    }
}
