/*
 * Places and draws a chart or axis title. Initialize runs in a fixed order. It reads the text
 * (from the element, else CustomText, else a fallback word) and measures it to build a default box
 * centred horizontally near the top. It then reads visibility and the layout element and converts
 * the box from fractions of the output box into output units. Draw writes the text in black at the
 * box's corner through a TextShaper. Setting CustomText reruns the whole initialization with the
 * new text.
 */
namespace Dalronia.Charting.Layout
{
    using System;
    using System.Drawing;
    using System.Linq;
    using Dalronia.Drawing.Colors;
    using Dalronia.Publishing;
    using global::Dalronia.Publisher.Output;
    using global::Dalronia.Text;

    internal class Title
    {
        private GraphicsContext output;
        private DocumentElement2 node;
        private SeriesOptions options;
        /// <summary>
        /// hidden is cleared on every Initialize and is not set anywhere else shown.
        /// </summary>
        private bool hasTitle, hidden;
        /// <summary>
        /// After ScaleLayout, left, top, width and height are in output units; the default values
        /// stay as fractions of the output box.
        /// </summary>
        private double top, left, right, bottom, width, height, defaultTop, defaultLeft,
                       defaultWidth, defaultHeight;
        private string text, customText;
        public Title(DocumentElement2 node, SeriesOptions options, GraphicsContext output)
        {
            this.output = output;
            this.node = node;
            // A null options object is replaced with a default one, so font settings are always
            // available to measuring and drawing.
            this.options = options ?? new SeriesOptions();
            Initialize();
        }
        /// <summary>
        /// MeasureDefaults must follow LoadText because the default box is sized from the text.
        /// ScaleLayout must come after LoadLayout because it multiplies the fractional bounds by
        /// the output box.
        /// </summary>
        private void Initialize()
        {
            LoadText(node);
            MeasureDefaults();
            // With no element, the null-conditional lookups give null and both loaders receive
            // null.
            DocumentElement2 visibilityNode = node?.FindChild(318770972);
            LoadVisibility(visibilityNode);
            DocumentElement2 layoutNode = node?.FindChild(318770049);
            LoadLayout(layoutNode);
            ScaleLayout();
            hidden = false;
            // Without an element, the title counts as present.
            if (node == null)
            {
                hasTitle = true;
                hidden = false;
            }
        }
        private void LoadText(DocumentElement2 node)
        {
            text = null;
            DocumentElement2 textRoot = node?.FindChild(318772781);
            if (textRoot != null)
            {
                DocumentElement2 textNode = textRoot.FindChild(318772406);
                if (textNode == null)
                    textNode = textRoot.SelectSingleNode(
                       318771554, 620760866, 620761246, 620762294);
                // Only the first child is examined; the text stays null when that child is not a
                // TextElement.
                if (textNode != null && textNode.Children3[0] is TextElement)
                    text = (textNode.Children3[0] as TextElement).Name2;
            }
            // When the element gives no text, CustomText is used if set, and otherwise the word
            // Title.
            if (text == null)
            {
                if (CustomText != null)//если это ось
                {
                    text = CustomText;
                    return;
                }
                text = "Title";
            }
        }
        /// <summary>
        /// The presence of the element alone turns the title on. If the element carries the
        /// attribute, ChartUtil.IsOn decides instead. Without the element, hasTitle keeps its
        /// previous value, which is false on the first run.
        /// </summary>
        private void LoadVisibility(DocumentElement2 visibilityNode)
        {
            if (visibilityNode != null)
                hasTitle = true;
            if (visibilityNode != null && visibilityNode.Attributes[5856] != null)
                hasTitle = ChartUtil.IsOn(visibilityNode);
        }
        /// <summary>
        /// The four out values come from the layout element, with the measured default box passed
        /// in alongside.
        /// </summary>
        private void LoadLayout(DocumentElement2 layoutNode)
        {
            ConnectorGeometry.GetConnectorBounds(layoutNode,
                 out left, out top, out width, out height,
                 defaultLeft, defaultTop, defaultWidth, defaultHeight);
        }
        /// <summary>
        /// Negative left and top are clamped to 0 before scaling, while width and height are scaled
        /// unclamped. For example, left 0.3 on a 400-wide box becomes 120.
        /// </summary>
        private void ScaleLayout()
        {
            left = Math.Max(left, 0);
            top = Math.Max(top, 0);
            width = width * output.BBox.Width;
            height = height * output.BBox.Height;
            left = left * output.BBox.Width;
            top = top * output.BBox.Height;
        }
        /// <summary>
        /// Measures at 1.8 times the option font size, the same factor Draw uses. For example, text
        /// 100 wide on a 500-wide box gives a defaultWidth of 0.2 and a defaultLeft of (1 - 0.2) /
        /// 2 = 0.4.
        /// </summary>
        private void MeasureDefaults()
        {
            SizeF textSize = ChartUtil.MeasureText(text, options.FontFamily, options.FontSize * 1.8f);

            defaultHeight = textSize.Height / output.BBox.Height;
            defaultWidth = textSize.Width / output.BBox.Width;
            defaultTop = 0.04;
            defaultLeft = (1 - defaultWidth) / 2;
        }
        public void Draw()
        {
            if (hidden)
                return;
            int state = output.Save();
            // top counts down from the top of the output box, so y is flipped. On a 600-high box
            // with top 24 and height 30, the rect spans y 576 to 546.
            BoundingRect rect = new BoundingRect(left, output.BBox.Height - top,
                                    left + width, output.BBox.Height - top - height);
            output.SetLineWidth(0.5);

            output.SetFillColor(new ColorValue(Dalronia.Drawing.Colors.SRgbColorSpace.Instance, new double[] { 0, 0, 0 }));
            TextShaper shaper = new TextShaper();
            // The cursors taken before and after AppendText bound exactly the appended title text.
            TextCursor start = shaper.LastNode;
            TextStyle style = new TextStyle(options.FontDescriptor, options.FontSize * 1.8);
            shaper.AppendText(text, style);
            TextCursor end = shaper.LastNode;
            output.ShowTextAt(new TextSpan(start, end),
                       rect.Left, rect.Bottom, TextAlignment.Left);

            shaper.BuildLayout( 0, false, output.Resources.FontManager );
            output.RestoreTo(state);
        }
        public bool HasTitle
        {
            get
            {
                return hasTitle;
            }
        }
        public double Top
        {
            get
            {
                return top;
            }
        }
        public double Left
        {
            get
            {
                return left;
            }
        }
        public double Height
        {
            get
            {
                return height;
            }
        }
        public double Width
        {
            get
            {
                return width;
            }
        }
        /// <summary>
        /// Текст для осей, который ставится по умолчанию
        /// </summary>
        public string CustomText
        {
            get
            {
                return customText;
            }
            // Every assignment reruns Initialize, which re-reads the element and measures the text
            // again.
            set
            {
                customText = value;
                Initialize();
            }
        }
    }
}
