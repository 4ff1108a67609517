/*
 * Restyles the XL pane with a flat look. After the inherited setup it forces the new design, sets
 * flat focused and selected button colors, and replaces frame, border, pane, separator and
 * position-offset painting with empty overrides. Backgrounds are a solid fill in the window
 * background color whatever the draw mode. Buttons and gallery items get a state fill, and menu
 * items draw an icon and caption from the matching container form. The header height scales with
 * DPIratio and ignores the setter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  internal class ObdelixContainerPaneXL2013 : ObdelixContainerPaneXL
  {
    public ObdelixContainerPaneXL2013(ObdelixContainer owner) : base(owner) { }

    internal override void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
    {
      base.Initialize(AAppVersion, ItemType, AHostHandle);
      // Set after base.Initialize, so the forced design overrides the version and style check made
      // there. Begin and end are equal, so state fills are flat.
      fNewDesign = true;
      fBtnColor.FocusedBegin = Color.FromArgb(211, 240, 224);
      fBtnColor.FocusedEnd = Color.FromArgb(211, 240, 224);
      fBtnColor.SelectedBegin = Color.FromArgb(159, 213, 183);
      fBtnColor.SelectedEnd = Color.FromArgb(159, 213, 183);
    }
    internal override void OffsetPanePosition()
    {
    }
    
    /// <summary>
    /// Fixed margins per docked layout, with 0 in the second value for every layout; other layouts
    /// get no offset.
    /// </summary>
    internal override OBDELIXRect PaneOffset
    {
      get
      {
        switch (FormLayout)
        {
            case global::ObroVik.MSO.OBDELIXWindowLayout.Left:
                return new OBDELIXRect(5, 0, 0, 6);
            case global::ObroVik.MSO.OBDELIXWindowLayout.Right:
                return new OBDELIXRect(0, 0, 5, 6);
            case global::ObroVik.MSO.OBDELIXWindowLayout.Top:
                return new OBDELIXRect(5, 0, 5, 0);
            case global::ObroVik.MSO.OBDELIXWindowLayout.Bottom:
                return new OBDELIXRect(5, 0, 5, 6);
        }
        return new OBDELIXRect(0, 0, 0, 0);
      }
    }

    /// <summary>
    /// mode is ignored; every background is a solid fill in the window background color.
    /// </summary>
    internal override void DrawBackGround(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, DrawMode mode)
    {
      DrawBackGround(dc, rect, fWndColor.Background);
    }
    internal override void DrawPane(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, DrawMode mode, int BorderSize)
    {
    }
    internal override void DrawPaneMinimize(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, DrawMode mode, int BorderSize)
    {
    }
    internal override void DrawPaneFrame(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int width, DrawMode mode)
    {
    }
    internal override void DrawBorder(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int depth)
    {
    }
    internal override void DrawPaneButton(System.Drawing.Graphics dc, System.Drawing.Rectangle btnRect, int btnImage, ObdelixTaskPaneButtonState state, DockStyle style, float alpha)
    {
      // Focused buttons get the focus color, pressed and selected buttons the selection color, and
      // other states no fill. The skin image for btnImage is then drawn, at half opacity when
      // disabled.
      switch (state)
      {
        case ObdelixTaskPaneButtonState.isFocused:
          DrawBackGround(dc, btnRect, fBtnColor.FocusedBegin);
          break;
        case ObdelixTaskPaneButtonState.isPressed:
        case ObdelixTaskPaneButtonState.isSelected:
          DrawBackGround(dc, btnRect, fBtnColor.SelectedBegin);
          break;
      }

      Rectangle imageRect = GetSkinRect((ObdelixTaskPaneButton)btnImage, state);
      if (state == ObdelixTaskPaneButtonState.isDisabled)
        DrawImage(dc, GetImageRect(btnRect, imageRect), imageRect, 0.5F);
      else
        DrawImage(dc, GetImageRect(btnRect, imageRect), imageRect);
    }
    /// <summary>
    /// Gallery items get only the state fill, with no image.
    /// </summary>
    internal override void DrawGalleryItem(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int itemIndex, ObdelixTaskPaneButtonState state, float alpha)
    {
      switch (state)
      {
        case ObdelixTaskPaneButtonState.isFocused:
          DrawBackGround(dc, rect, fBtnColor.FocusedBegin);
          break;
        case ObdelixTaskPaneButtonState.isPressed:
        case ObdelixTaskPaneButtonState.isSelected:
          DrawBackGround(dc, rect, fBtnColor.SelectedBegin);
          break;
      }
    }
    internal override void DrawMenuItem(System.Drawing.Graphics dc, MenuItem menuItem, System.Drawing.Rectangle rect, DrawItemState state)
    {
      int width = (int)Math.Round(TaskMenuItemHeight * 1.2);
      bool isItemHighlight = IsItemHighlight(menuItem.Index);

      Graphics gdi = dc;
      SolidBrush brush = new SolidBrush(Color.Black);

      // Bit 1 of DrawItemState is Selected. Selected or highlighted items get the focus color, and
      // all others plain white.
      if ((1 & (int)state) == 1 || (isItemHighlight))
        DrawBackGround(dc, rect, fBtnColor.FocusedBegin);
      else
        DrawBackGround(dc, rect, Color.White);

      int pos = menuItem.Index;
      // Items with a negative index, or whose form has no AppHandle, show only the background.
      if (pos >= 0)
      {
        global::ObroVik.Extensions.ObdelixContainerForm obdelixForm = (global::ObroVik.Extensions.ObdelixContainerForm)ContainerForm[pos];
        if (obdelixForm.Param.AppHandle != IntPtr.Zero)
        {
          int iconW;
          int iconH;
          Rectangle iconRect;
          var thumbnail = obdelixForm.Glyph as Image;
          if (thumbnail != null)
          {
            iconW = TaskIconWidth;
            iconH = TaskIconHeight;
            // Centers the icon in a column TaskMenuItemHeight times 1.2 wide, rounded. For
            // example, height 20 gives 24, and a 16-pixel icon starts 4 pixels in.
            iconRect = new Rectangle(rect.Left + (width - iconW) / 2, rect.Top + (TaskMenuItemHeight - iconH) / 2, iconW, iconH);
            gdi.DrawImage(thumbnail, iconRect);
          }

          string caption = obdelixForm.Param.Caption;
          WindowsAPI.LogFontStyles logFontWeight = WindowsAPI.LogFontStyles.FW_NORMAL;
          FontStyle styleNoBold = FontStyle.Regular;
          if (menuItem.DefaultItem)
          {
            logFontWeight = WindowsAPI.LogFontStyles.FW_BOLD;
            styleNoBold = FontStyle.Bold;
          }

          Font font = null;
          try
          {
            // Prefers the system menu font at the matching weight. If that throws, the control's
            // Font is used, bold for the default item.
            font = Font.FromLogFont(WindowsAPI.GetSystemFont(WindowsAPI.NCFont.ncMenuFont, logFontWeight));
          }
          catch
          {
            font = new Font(Font, styleNoBold);
          }

          SizeF size = dc.MeasureString(caption, font);
          brush.Color = Color.FromArgb(59, 59, 59);
          // The caption starts TaskButtonOffset past the icon column and is centered vertically
          // from its measured height, using integer division.
          gdi.DrawString(caption, font, brush, new PointF(TaskButtonOffset + rect.Left + width, (float)(rect.Top + (rect.Height - size.ToSize().Height) / 2)));
          font.Dispose();
        }
      }
      if (brush != null) brush.Dispose();
    }
    internal override int HeaderHeight
    {
      get
      {
        // 23 scaled by DPIratio; for example, 1.5 gives 34.5, which Math.Round rounds to the even
        // value 34.
        return (int)Math.Round(23 * DPIratio);
      }
      set
      {
        base.HeaderHeight = value;
      }
    }
    internal override void DrawSeparator(System.Drawing.Graphics dc, System.Drawing.Rectangle rect)
    {
    }
    protected override void OnPrint(PaintEventArgs e)
    {
      // Printing paints only the background of the clip rectangle.
      DrawBackGround(e.Graphics, e.ClipRectangle, DrawMode.drwThemed);
    }
    internal override ObdelixSplitMotion GetSplitMotion()
    {
      return ObdelixSplitMotion.frame;
    }
    internal override Font GetTextFont()
    {
      // Each call creates a new Font, which the caller then holds.
      return new Font(Font, FontStyle.Regular);
    }
    internal override Point GetSkinPartOffset(ObdelixSkinPartKind kind)
    {
      switch (kind)
      {
        case ObdelixSkinPartKind.Header:
          // The header skin part moves one pixel along the layout axis; other parts keep the base
          // offset.
          return (PaneLayout == ObdelixPaneLayout.plHorizontal) ? new Point(1, 0) : new Point(0, 1);
        default:
          return base.GetSkinPartOffset(kind);
      }
    }
  }
}
