/*
 * Stretches an overlay element over a rectangle on a canvas. The rectangle's upper-left corner is
 * the top-left of one reference element, and its bottom-right corner is the far corner of a second
 * reference element. SetPosition reads ActualWidth and ActualHeight, so the result reflects only
 * the last completed layout pass.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic
{
    internal class OverlayElement
    {
        private readonly FrameworkElement element;
        private readonly Canvas canvas;

        public OverlayElement(FrameworkElement element, Canvas overlayCanvas, FrameworkElement referencePointUpperLeft, FrameworkElement referencePointBottomRight)
        {
            this.element = element;
            this.canvas = overlayCanvas;
            ReferencePointUpperLeft = referencePointUpperLeft;
            ReferencePointBottomRight = referencePointBottomRight;
        }

        public FrameworkElement ReferencePointUpperLeft { get; private set; }

        public FrameworkElement ReferencePointBottomRight { get; private set; }

        public void SetPosition()
        {
            var upperLeftPoint = this.ReferencePointUpperLeft.TranslatePoint(new Point(0, 0), this.canvas);
            // The far corner is the reference element's own (ActualWidth, ActualHeight) point,
            // translated into canvas coordinates.
            var bottomRightPoint = this.ReferencePointBottomRight.TranslatePoint(new Point(this.ReferencePointBottomRight.ActualWidth, this.ReferencePointBottomRight.ActualHeight), this.canvas);
            Canvas.SetLeft(element, upperLeftPoint.X);
            Canvas.SetTop(element, upperLeftPoint.Y);
            // Abs keeps the sizes non-negative when the corners are swapped. For example, corners
            // (10,40) and (110,20) give height 20 and width 100, but Left and Top still come from
            // the first point.
            element.Height = Math.Abs(bottomRightPoint.Y - upperLeftPoint.Y);
            element.Width = Math.Abs(bottomRightPoint.X - upperLeftPoint.X);
        }
    }
}
