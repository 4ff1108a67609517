/*
 * Reads up/down bar settings from a chart element and draws one bar per column between an upper
 * and a lower value. The constructor records whether the bars node exists and resolves fill and
 * line colors for rising and falling bars. Fills fall back to the style's UpColor and DownColor,
 * and it also reads the gap width as a percentage. Draw splits the bounding-box width into equal
 * slots, sizes each bar from the gap, and colors it by which value is smaller.
 */
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class SeriesConnector
    {
        private ColorValue upFill;
        private ColorValue downFill;
        /// <summary>
        /// Line colors stay null unless a line color node is found; Draw then strokes with Black.
        /// </summary>
        private ColorValue upStroke;
        private ColorValue downStroke;
        /// <summary>
        /// Read as a percentage and divided by 100 in the constructor. It stays 0 when the gap node
        /// is absent.
        /// </summary>
        private double barGap;
        private SeriesOptions options;

        private readonly ColorValue Black = new ColorValue(SRgbColorSpace.Instance,
            new double[3]);
        private readonly ColorValue White = new ColorValue(SRgbColorSpace.Instance,
            new double[] { 1, 1, 1 });

        /// <summary>
        /// Создает новый экземпляр объекта HADChart на основании CDF-узла, указывающего  данные графика и контекстных данных <see cref="SeriesOptions"/>
        /// </summary>
        /// <param name="element">Узел HAD-графика</param>
        /// <param name="options">вспомогательные данные и методы для использования в формировании и выводе графика</param>
        public SeriesConnector(DocumentElement2 element, SeriesOptions options)
        {
            HasUpDownBars = false;
            this.options = options;
            DocumentElement2 barsNode = element.SelectSingleNode(new int[]{318772864 }); //отрисовка линии HiLow
            if (barsNode != null)
            {
                HasUpDownBars = true;
            }
            DocumentElement2 upNode = element.SelectSingleNode(new int[] {318772864,318772856,318772163}); //up/down стиль
            DocumentElement2 downNode = element.SelectSingleNode(new int[] {318772864,318768789,318772163});
            DocumentElement2 upFillNode = null;
            DocumentElement2 upLineNode = null;
            DocumentElement2 downLineNode = null;
            DocumentElement2 downFillNode = null;
            if (upNode != null)
            {
                upFillNode = upNode.FindChild(620761939); //upStyle
                upLineNode = upNode.SelectSingleNode(new int[] { 620760123, 620761939 }); //lineStyle для числа период роста
            }
            if (downNode != null)
            {
                downFillNode = downNode.FindChild(620761939);
                downLineNode =  downNode.SelectSingleNode(new int[] { 620760123, 620761939 });
            }
            // Style colors serve as defaults and are overridden by parsed colors. Draw still
            // applies ?? fallbacks in case ParseColor returned null.
            upFill = options.Style.UpColor;
            downFill = options.Style.DownColor;
            if (upFillNode != null)
            {
                upFill = options.Style.ParseColor(upFillNode);
            }
            if (upLineNode != null)
            {
                upStroke = options.Style.ParseColor(upLineNode);
            }
            if (downFillNode != null)
            {
                downFill = options.Style.ParseColor(downFillNode);
            }
            if (downLineNode != null)
            {
                downStroke = options.Style.ParseColor(downLineNode);
            }
            DocumentElement2 gapNode = element.SelectSingleNode(new int[] {318772864,318769424} );
            if (gapNode != null)//ширина hilow
            {
                if (!double.TryParse(gapNode.Attributes[5856].ToString(), out barGap))
                {
                    // Text that does not parse as a number falls back to 150, which becomes 1.5
                    // after the division below.
                    barGap = 150;
                }
            }
            barGap = barGap / 100;
        }

        /// <summary>
        /// Отрезовывает HAD-график
        /// </summary>
        /// <param name="upper">Массив данных для верхней линии графика</param>
        /// <param name="lower">Массив данных для нижней линии графика</param>
        /// <param name="output">Холст для рисования</param>
        /// <param name="columnCount">Количество точек на графике</param>
        public void Draw(List<double> upper, List<double> lower, GraphicsContext output, int columnCount)
        {
            // The bar width is slotWidth / (1 + barGap). For example, Width 300, 3 columns and
            // barGap 1.5 give slot 100 and halfWidth 20, so column 0 spans 30 to 70 around center
            // 50.
            double slotWidth = output.BBox.Width / columnCount;
            double halfWidth = slotWidth / (2 * (1 + barGap));
            double center;
            for (int i = 0; i < columnCount; i++)
            {
                center = slotWidth * (i + 0.5);
                // Both lists need at least columnCount entries. Their values are used directly as
                // y coordinates in output space.
                double first = upper[i];
                double second = lower[i];
                // A NaN in either value skips that column's rectangle.
                if(!double.IsNaN(first) && !double.IsNaN(second))
                {
                    // first < second selects the up colors. The smaller value is always passed as
                    // the rectangle's first y.
                    if (first < second)
                    {
                        output.SetStrokeColor(upStroke ?? Black);
                        output.SetFillColor(upFill ?? options.Style.UpColor);
                        output.Rect(center - halfWidth, first, center + halfWidth, second);
                    }
                    else
                    {
                        output.SetStrokeColor(downStroke ?? Black);
                        output.SetFillColor(downFill ?? options.Style.DownColor);
                        output.Rect(center - halfWidth, second, center + halfWidth, first);
                    }
                }
                // Runs for every column, including those whose rectangle was skipped.
                output.ClosePathFill();
                   
            }
        }
        public bool HasUpDownBars { get; private set; }
    }
}
