/*
 * Tunes the base container pane for one host: a version-dependent offset, splitter, border and
 * frame drawing, a fixed z-order position, and setup in Initialize driven by version and visual
 * style. It also intercepts WM_WINDOWPOSCHANGING so that, on host version 14, the pane is not
 * shown while its control is hidden. Any exception raised while handling a message is logged and
 * sent to ExceptionManager, with the message result set to zero.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  internal class ObdelixContainerPaneWD : ObdelixContainerPane
  {
    public ObdelixContainerPaneWD(ObdelixContainer owner) : base(owner) { }
    
    internal override OBDELIXRect PaneOffset
    {
      get
      {
        if (((int)AppVersion < _v12) && (FormLayout != global::ObroVik.MSO.OBDELIXWindowLayout.Bottom))
          return new OBDELIXRect(0, 2, 0, 0);
        return base.PaneOffset;
      }
    }
    internal override void DrawSplitter(System.Drawing.Graphics dc, System.Drawing.Rectangle rect)
    {
      switch (AppVersion)
      {
        case OBDELIXHostVersion.v2007:
        case OBDELIXHostVersion.v2010:
          DrawBackGround(dc, rect, DrawMode.drwThemed);
          break;
        default:
          base.DrawSplitter(dc, rect);
          break;
      }
    }
    internal override void DrawBorder(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int depth)
    {
      // Only v2000 and v2002 get a sunken 3D border; later versions use the base border.
      if (AppVersion == OBDELIXHostVersion.v2000 || AppVersion == OBDELIXHostVersion.v2002)
        DrawFrame3D(dc, rect, depth, Border3DStyle.SunkenOuter, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
      else
        base.DrawBorder(dc, rect, depth);
    }
    internal override void DrawPaneFrame(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int width, DrawMode mode)
    {
      if (width > 0)
      {
        Rectangle fRect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height);
        if (mode == DrawMode.drwSimple)
          DrawFrame3D(dc, fRect, width, Border3DStyle.RaisedInner, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
        else if (AppVersion != OBDELIXHostVersion.v2003)
          DrawFrame(dc, fRect, width, fWndColor.Border);
      }
    }
    internal override IntPtr PositionInZOrder
    {
      get
      {
        return (IntPtr)1;
      }
    }
    internal override void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
    {
      base.Initialize(AAppVersion, ItemType, AHostHandle);
      Preset = (ObdelixTaskPanePreset)((int)AppVersion < _v11 ? 0 : 1);
      // fNewDesign needs _v12 and, when a control is present, the Office2007Plus visual style;
      // InitSkinColors runs after both fields are set.
      fNewDesign = AAppVersion >= _v12;
      if (fNewDesign && (ObdelixControl != null))
        fNewDesign = (ObdelixControl.GetVisualStyle() == ObdelixVisualStyle.Office2007Plus);
      InitSkinColors();
    }
    internal override bool ObdelixLockWindowUpdate(IntPtr HwndLock)
    {
      // From _v14 on, the Win32 update lock is skipped and success is reported.
      if ((int)AppVersion >= _v14)
        return true;
      return WindowsAPI.APILockWindowUpdate(HwndLock);
    }
    protected override void WndProc(ref Message m)
    {
      try
      {
        if (m.Msg == WindowsAPI.WM_WINDOWPOSCHANGING)
        {
          WindowsAPI.WINDOWPOS fWndPos = ObdelixMarshal.PtrToWINDOWPOS(m.LParam);
          // WINDOWPOS is copied out of LParam, changed, and written back with StructureToPtr,
          // because Windows reads the flags from that memory once the handler returns.
          bool showWindow = ((fWndPos.flags & WindowsAPI.SWP_SHOWWINDOW) > 0);
          if (showWindow && ((int)ObdelixControl.HostVersion == 14) && !ObdelixControl.Visible)
          {
            Log.AddMessage("EXCLUDE SWP_SHOWWINDOW");
            // Clearing SWP_SHOWWINDOW keeps the pending move or resize but stops it from making
            // the window visible.
            fWndPos.flags &= ~WindowsAPI.SWP_SHOWWINDOW;
            Marshal.StructureToPtr(fWndPos, m.LParam, false);
          }
        }
        base.WndProc(ref m);
      }
      catch (Exception ex)
      {
        // Message, WParam and LParam are logged in hex to identify the failing message.
        string strMethod = String.Format("OBDELIXContainerPaneWD.WndProc({0:x}; {1:x}; {2:x})", m.Msg, m.WParam.ToInt64(), m.LParam.ToInt64());
        Log.AddException(ex.Message, strMethod);
        m.Result = IntPtr.Zero;
        ExceptionManager.ProcessError(ex, this, "WndProc");
      }
    }
  }
}
