/*
 * Tunes the base container pane for one host: a version-dependent pane offset, splitter and frame
 * drawing, a fixed z-order position and separators that are always enabled. Initialize sets Preset
 * and fNewDesign from the host version and visual style before InitSkinColors runs. From version
 * _v14 on, ObdelixLockWindowUpdate skips the Win32 window lock and reports success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  internal class ObdelixContainerPanePP : ObdelixContainerPane
  {
    public ObdelixContainerPanePP(ObdelixContainer owner) : base(owner) { }

    internal override OBDELIXRect PaneOffset
    {
      get
      {
        // Below _v12, every layout except Bottom gets an offset of 2 in the second value; newer
        // hosts and the Bottom layout use the base offset.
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
    internal override bool EnableSeparator()
    {
      return true;
    }
    internal override void DoResize(bool checkIgnore)
    {
      // Ignores checkIgnore and always passes true to the base resize.
      base.DoResize(true);
    }
    internal override void DrawSplitter(System.Drawing.Graphics dc, System.Drawing.Rectangle rect)
    {
      switch (AppVersion)
      {
        case OBDELIXHostVersion.v2007:
          DrawGradient(dc, rect);
          break;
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
      if (width > 0)
      {
        // The frame is one pixel narrower than rect. Nothing is drawn when width is zero or
        // negative, and the themed path draws nothing on v2003.
        Rectangle fRect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height);
        if (mode == DrawMode.drwSimple)
          DrawFrame3D(dc, fRect, width, Border3DStyle.RaisedInner, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
        else if (AppVersion != OBDELIXHostVersion.v2003)
          DrawFrame(dc, fRect, width, fWndColor.Border);
      }
    }
		internal override bool ObdelixLockWindowUpdate(IntPtr HwndLock)
		{
			if ((int)AppVersion >= _v14) {
				return true;
			}
			return WindowsAPI.APILockWindowUpdate(HwndLock);
		}
    internal override void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
    {
      base.Initialize(AAppVersion, ItemType, AHostHandle);
      // Preset is 0 below _v11 and 1 otherwise.
      Preset = (ObdelixTaskPanePreset)((int)AppVersion < _v11 ? 0 : 1);
      fNewDesign = AAppVersion >= _v12;
      if (fNewDesign && (ObdelixControl != null))
        fNewDesign = (ObdelixControl.GetVisualStyle() == ObdelixVisualStyle.Office2007Plus);
      InitSkinColors();
    }
  }
}
