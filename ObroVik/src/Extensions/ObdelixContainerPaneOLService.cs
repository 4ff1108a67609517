/*
 * Draws the pane frame and reports the header height, each adjusted by one pixel depending on the
 * control's state. The frame rectangle is one pixel taller than the given one, except when the
 * control uses client layout, is an inspector and its fItemType is not 13. The header grows by one
 * whenever the control is an inspector with an fItemType other than 13.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  internal class ObdelixContainerPaneOLService : ObdelixContainerPane
  {
    public ObdelixContainerPaneOLService(ObdelixContainer owner) : base(owner) { }
    internal override void DrawPaneFrame(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, int width, DrawMode mode)
    {
      Rectangle fRect = new Rectangle(rect.Location, rect.Size);
      fRect.Height += 1;
      if (ObdelixControl.IsClientLayout && ObdelixControl.IsInspector() && ObdelixControl.fItemType != 13)
        fRect.Height -= 1;

      // Modes other than drwSimple and drwThemed draw nothing.
      switch (mode)
      {
        case DrawMode.drwSimple:
          DrawFrame3D(dc, fRect, width, Border3DStyle.RaisedInner, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);
          break;
        case DrawMode.drwThemed:
          DrawFrame(dc, fRect, width, fWndColor.Border);
          break;
      }
    }
    internal override int HeaderHeight
    {
      get
      {
        int nHeight = base.HeaderHeight;
        if (ObdelixControl != null)
        {
          if (ObdelixControl.IsInspector() && ObdelixControl.fItemType != 13)
            nHeight++;
        }
        return nHeight;
      }
      set
      {
        base.HeaderHeight = value;
      }
    }
  }
}
