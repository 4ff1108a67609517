/*
 * Tunes the base container pane for one host family. It disables HostEnableWindow, always enables
 * separators, and uses a version-dependent offset, splitter and frame drawing and a fixed z-order
 * position. OffsetPanePosition nudges the ScreenPos of the pane and of the host window by single
 * pixels, depending on version and dock layout. Initialize derives fNewDesign and Preset from the
 * version and visual style before InitSkinColors runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  internal class ObdelixContainerPaneXL : ObdelixContainerPane
  {
    public ObdelixContainerPaneXL(ObdelixContainer owner) : base(owner) { }

    /// <summary>
    /// Empty, so enabling or disabling the host window has no effect here.
    /// </summary>
    internal override void HostEnableWindow(bool enabled)
    {
    }
    internal override bool EnableSeparator()
    {
      return true;
    }
    internal override OBDELIXRect PaneOffset
    {
      get
      {
        if (((int)AppVersion < _v12) && (FormLayout != global::ObroVik.MSO.OBDELIXWindowLayout.Bottom))
          return new OBDELIXRect(0, 2, 0, 0);
        return base.PaneOffset;
      }
    }
    internal override IntPtr PositionInZOrder
    {
      get
      {
        return (IntPtr)1;
      }
    }
    internal override void OffsetPanePosition()
    {
      // Each branch changes fields only when AppWindow is set. The one-pixel steps differ by
      // version and layout, and layouts without a case are left alone.
      if (AppVersion == OBDELIXHostVersion.v2007)
      {
        if (AppWindow != null)
        {
          switch (FormLayout)
          {
            case ObroVik.MSO.OBDELIXWindowLayout.Left:
              ScreenPos.x++;
              AppWindow.ScreenPos.x++;
              AppWindow.ScreenPos.cx--;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Right:
              // On v2007, the right and top layouts are adjusted only while IsHiddenState reports
              // true.
              if (IsHiddenState())
              {
                ScreenPos.x--;
                AppWindow.ScreenPos.cx--;
              }
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Top:
              if (IsHiddenState())
              {
                ScreenPos.y++;
                AppWindow.ScreenPos.y++;
                AppWindow.ScreenPos.cy--;
              }
              break;
          }
        }
      }
      else if (AppVersion == OBDELIXHostVersion.v2010)
      {
        if (AppWindow != null)
        {
          switch (FormLayout)
          {
            // Shifts the pane and host one pixel left while the host widens by one. The pane also
            // extends one pixel above and one below: y drops by 1 and cy grows by 2.
            case ObroVik.MSO.OBDELIXWindowLayout.Left:
              ScreenPos.x--;
              AppWindow.ScreenPos.x--;
              AppWindow.ScreenPos.cx++;
              ScreenPos.y--;
              ScreenPos.cy += 2;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Right:
              ScreenPos.x++;
              AppWindow.ScreenPos.cx++;
              ScreenPos.y--;
              ScreenPos.cy += 2;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Top:
              ScreenPos.y--;
              AppWindow.ScreenPos.y--;
              AppWindow.ScreenPos.cy++;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Bottom:
              ScreenPos.y++;
              AppWindow.ScreenPos.cy++;
              break;
          }
        }
      }
      else
      {
        // Other versions adjust only the pane, except for the right layout, which also narrows the
        // host by one pixel.
        if (AppWindow != null)
        {
          switch (FormLayout)
          {
            case ObroVik.MSO.OBDELIXWindowLayout.Left:
              ScreenPos.x++;
              ScreenPos.y++;
              ScreenPos.cy--;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Right:
              ScreenPos.x--;
              AppWindow.ScreenPos.cx--;
              ScreenPos.y++;
              ScreenPos.cy--;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Top:
              ScreenPos.x++;
              ScreenPos.cx--;
              ScreenPos.y++;
              break;
            case ObroVik.MSO.OBDELIXWindowLayout.Bottom:
              ScreenPos.x++;
              ScreenPos.cx--;
              break;
          }
        }
      }
    }
    internal override bool ObdelixLockWindowUpdate(IntPtr HwndLock)
    {
      // From _v14 on, the Win32 update lock is skipped and success is reported.
      if ((int)AppVersion >= _v14)
        return true;
      return WindowsAPI.APILockWindowUpdate(HwndLock);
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
    internal override void DrawPaneFrame(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int width, DrawMode mode)
    {
      // With NewDesign the base frame is used. Otherwise the frame is one pixel narrower than
      // rect, nothing is drawn for a width of zero or less, and the themed path draws nothing on
      // v2003.
      if (NewDesign)
        base.DrawPaneFrame(dc, rect, width, mode);
      else
      {
        if (width > 0)
        {
          Rectangle fRect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height);        
          if (mode == DrawMode.drwSimple)
          {
            DrawFrame3D(dc, fRect, width, Border3DStyle.RaisedInner, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
          }
          else if (AppVersion != OBDELIXHostVersion.v2003)
          {
            DrawFrame(dc, fRect, width, fWndColor.Border);
          }
        }
      }
    }
    internal override void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
    {
      // The base initialisation runs first so AppVersion and ObdelixControl are set before they are
      // read here.
      base.Initialize(AAppVersion, ItemType, AHostHandle);
      fNewDesign = (int)AppVersion >= _v12;
      if (fNewDesign && (ObdelixControl != null))
        fNewDesign = (ObdelixControl.GetVisualStyle() == ObdelixVisualStyle.Office2007Plus);
      // Preset is 0 below _v11 and 1 otherwise; InitSkinColors runs after both fields are set.
      Preset = (ObdelixTaskPanePreset)((int)AppVersion < _v11 ? 0 : 1);
      InitSkinColors();
    }
  }
}
