/*
 * Restyles the PP pane with a flat look. After the inherited setup it forces the new design, sets
 * flat focused and selected button colors, and empties the frame, border, pane, separator and
 * position-offset hooks, so only backgrounds, buttons, gallery highlights and menu items get
 * painted. The background comes from the skin bitmap. For side layouts, one pixel column is
 * stretched over the pane in proportion to where the pane sits inside the host's dock window. For
 * top and bottom layouts, a single skin pixel becomes a solid fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    internal class ObdelixContainerPanePP2013 : ObdelixContainerPanePP
    {
        public ObdelixContainerPanePP2013(ObdelixContainer owner) : base(owner) { }

        internal override void Initialize(int AAppVersion, int ItemType, IntPtr AHostHandle)
        {
            base.Initialize(AAppVersion, ItemType, AHostHandle);
            // These are assigned after base.Initialize, including its InitSkinColors call, so
            // nothing in that call can overwrite them. Begin and end share one color, so each
            // state fills flat.
            fNewDesign = true;
            fBtnColor.FocusedBegin = Color.FromArgb(211, 240, 224);
            fBtnColor.FocusedEnd = Color.FromArgb(211, 240, 224);
            fBtnColor.SelectedBegin = Color.FromArgb(159, 213, 183);
            fBtnColor.SelectedEnd = Color.FromArgb(159, 213, 183);
        }
        /// <summary>
        /// Empty, so none of the inherited position nudging is applied.
        /// </summary>
        internal override void OffsetPanePosition()
        {
        }

        internal override OBDELIXRect PaneOffset
        {
            get
            {
                // Each docked layout gets fixed margins of 0, 5 or 6; any other layout gets no
                // offset at all.
                switch (FormLayout)
                {
                    case global::ObroVik.MSO.OBDELIXWindowLayout.Left:
                        return new OBDELIXRect(5, 5, 0, 6);
                    case global::ObroVik.MSO.OBDELIXWindowLayout.Right:
                        return new OBDELIXRect(0, 5, 5, 5);
                    case global::ObroVik.MSO.OBDELIXWindowLayout.Top:
                        return new OBDELIXRect(5, 5, 5, 0);
                    case global::ObroVik.MSO.OBDELIXWindowLayout.Bottom:
                        return new OBDELIXRect(5, 0, 5, 5);
                }
                return new OBDELIXRect(0, 0, 0, 0);
            }
        }

        internal override void DrawBackGround(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, DrawMode mode)
        {
            bool fIsPaned = false;
            Rectangle fRect = GetSkinRect(ObdelixSkinPartKind.BackGround, ObdelixTaskPaneButtonState.isUp);
            // Column offset into the skin background. For example, ThemeIndex 29 gives 10, 28
            // gives 5 and 27 gives 0, so each index step moves the column five pixels.
            int shift = 10 - (29 - (int)ThemeIndex) * 5;
            Color fBackground = fWndColor.Background;
            switch (FormLayout)
            {
                case global::ObroVik.MSO.OBDELIXWindowLayout.Left:
                case global::ObroVik.MSO.OBDELIXWindowLayout.Right:
                    // Looks up the host's dock window by class names; if it is not found, the pane
                    // falls back to a solid fill.
                    IntPtr fParent = Utils.FindAnyChildWindow(HostHandle, "MsoDockLeft", "MsoCommandBarDock", false);
                    if (fParent != IntPtr.Zero)
                    {
                        WindowsAPI.RECT fParentRect;
                        WindowsAPI.GetWindowRect(fParent, out fParentRect);
                        WindowsAPI.RECT fRect1;
                        WindowsAPI.GetWindowRect(ObdelixHandle, out fRect1);
                        // Makes the pane rectangle relative to the dock window, so its top can be
                        // mapped onto the skin image.
                        WindowsAPI.OffsetRect(ref fRect1, -fParentRect.Left, -fParentRect.Top);

                        int heightParent = GetRectHeight(fParentRect);
                        if (heightParent > 0)
                        {
                            // Scales dock coordinates to skin pixels. For example, a 600-pixel
                            // skin and a 1200-pixel dock give a ratio of 0.5, so a pane at top 200
                            // with height 400 samples 200 skin rows starting 100 below the skin
                            // rectangle's top.
                            double ratio = (double)fRect.Height / (double)heightParent;
                            int offsetY = (int)Math.Round(fRect1.Top * ratio);
                            int newheight = (int)Math.Round(GetRectHeight(fRect1) * ratio);
                            // Keeps the sampled strip from running past the bottom of the skin
                            // rectangle.
                            if (offsetY + newheight > fRect.Bottom) newheight = fRect.Bottom - offsetY;
                            // Stretches a one-pixel-wide skin column over the whole target
                            // rectangle.
                            dc.DrawImage(SkinResourceBitmap, rect, fRect.X + shift, fRect.Y + offsetY, 1, newheight, System.Drawing.GraphicsUnit.Pixel);
                            fIsPaned = true;
                        }
                    }
                    break;
                case global::ObroVik.MSO.OBDELIXWindowLayout.Top:
                    // Top and bottom layouts use a solid color read from the skin rectangle's
                    // first and last row respectively.
                    fBackground = SkinResourceBitmap.GetPixel(fRect.X + shift, fRect.Y);
                    break;
                case global::ObroVik.MSO.OBDELIXWindowLayout.Bottom:
                    fBackground = SkinResourceBitmap.GetPixel(fRect.X + shift, fRect.Bottom - 1);
                    break;
            }
            // Reached for top and bottom layouts, and for side layouts when no dock window was
            // found or its height is zero or less.
            if (!fIsPaned)
                DrawBackGround(dc, rect, fBackground);
        }
        /// <summary>
        /// This override and the next three replace the inherited pane, minimized pane, frame and
        /// border painting with nothing.
        /// </summary>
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
            // Focused buttons get the focus color and pressed or selected buttons the selection
            // color; other states get no fill.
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

            // btnImage is cast to a button kind to pick its skin image; disabled buttons are drawn
            // at half opacity.
            Rectangle imageRect = GetSkinRect((ObdelixTaskPaneButton)btnImage, state);
            if (state == ObdelixTaskPaneButtonState.isDisabled)
                DrawImage(dc, GetImageRect(btnRect, imageRect), imageRect, 0.5F);
            else
                DrawImage(dc, GetImageRect(btnRect, imageRect), imageRect);
        }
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
            // Icon column width. For example, an item height of 20 gives 24; the icon is centered
            // in this column and the caption starts TaskButtonOffset past it.
            int width = (int)Math.Round(TaskMenuItemHeight * 1.2);
            bool isItemHighlight = IsItemHighlight(menuItem.Index);

            Graphics gdi = dc;
            SolidBrush brush = new SolidBrush(Color.Black);

            // Bit 1 of DrawItemState is Selected. A selected or highlighted item gets the focus
            // color, and any other item gets the window background.
            if ((1 & (int)state) == 1 || (isItemHighlight))
                DrawBackGround(dc, rect, fBtnColor.FocusedBegin);
            else
                DrawBackGround(dc, rect, fWndColor.Background);

            int pos = menuItem.Index;
            // A negative index draws only the background. Entries are read from ContainerForm by
            // menu index, and a form with no AppHandle gets no icon or caption.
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
                        // Centers the icon; for example, a 24-pixel column with a 16-pixel icon
                        // starts the icon 4 pixels in.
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
                        // Prefers the system menu font with the matching weight. If building it
                        // throws, the control's Font in bold or regular is used instead, so the
                        // default item is bold either way.
                        font = Font.FromLogFont(WindowsAPI.GetSystemFont(WindowsAPI.NCFont.ncMenuFont, logFontWeight));
                    }
                    catch
                    {
                        font = new Font(Font, styleNoBold);
                    }

                    SizeF size = dc.MeasureString(caption, font);
                    brush.Color = Color.FromArgb(59, 59, 59);
                    // Centers the caption vertically from its measured height, using integer
                    // division.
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
                // Ignores any stored value: returns 23 scaled by DPIratio, so 1.25 gives 28.75,
                // which rounds to 29.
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
            DrawBackGround(e.Graphics, e.ClipRectangle, DrawMode.drwThemed);
        }
        internal override ObdelixSplitMotion GetSplitMotion()
        {
            return ObdelixSplitMotion.frame;
        }
        /// <summary>
        /// Returns a new Font on each call, so each caller holds its own instance.
        /// </summary>
        internal override Font GetTextFont()
        {
            return new Font(Font, FontStyle.Regular);
        }
        internal override Point GetSkinPartOffset(ObdelixSkinPartKind kind)
        {
            switch (kind)
            {
                case ObdelixSkinPartKind.Header:
                    // Shifts the header skin part by one pixel along the pane's layout axis; other
                    // parts keep the base offset.
                    return (PaneLayout == ObdelixPaneLayout.plHorizontal) ? new Point(1, 0) : new Point(0, 1);
                default:
                    return base.GetSkinPartOffset(kind);
            }
        }
    }
}
