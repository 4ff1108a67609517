/*
 * Reads one trendline's settings from a document element and draws the fitted trend over a chart
 * series. The constructor stores the node and series and reads the trend kind, flags, indices,
 * name and numeric attributes. Draw first fills x and y arrays from the series, using 1-based slot
 * positions for Bar, Line and Column and paired values for Bar2 and Dot. It then saves the
 * graphics state, applies the line style, fits a linear, exponential, logarithmic or power curve
 * by least squares or builds a two-point moving average, and strokes it. The state is restored at
 * the end, so the style changes do not leak into later drawing.
 */
using System;
using Dalronia.Drawing.Colors;
using Dalronia.Layout;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class TrendlineInfo
   {
      private const int LineWidth = 2;
      private const int MarkerOffset = 2;
      /// <summary>
      /// Number of equal x steps a curved trend is split into, so each curve is drawn as at most
      /// this many straight segments.
      /// </summary>
      private const int PointCount = 100; //количество точек линии тренда

      private DocumentElement2 node;
      private ChartSeries data; //Datamatrix
      private bool isCategory; //flag что тренд для категорийной оси
      private bool isYRange;
      private int headerColumn;  //Индекс колонки с именем ряда
      private int rowIndex; //индекс ряда
      private double intercept;
      private double forecast;

      public TrendlineInfo(DocumentElement2 node, ChartSeries data)
      {
         // The node must be stored before ReadTrendKind runs, because that method reads its type
         // child from this field.
         this.node = node;
         this.data = data;
         ReadTrendKind();
         isCategory = ChartUtil.IsOn(node.FindChild(318768653));
         isYRange = ChartUtil.IsOn(node.FindChild(318768684));
         // rowIndex is used only by the moving-average branch of Draw, where the loop starts at
         // rowIndex - 1; for example, 2 starts it at index 1.
         rowIndex = ChartUtil.GetIntAttribute(node.FindChild(318771103), 2);
         headerColumn = ChartUtil.GetIntAttribute(node.FindChild(318770932), 2);

         // The as-cast yields null when the child is missing or is not a TextElement, and Name
         // then stays null.
         TextElement header = node.FindChild(318770641) as TextElement;
         if (header != null)
         {
            Name = header.Text;
         }

         intercept = ChartUtil.GetDoubleAttribute(node.FindChild(318767489), 0);
         forecast = ChartUtil.GetDoubleAttribute(node.FindChild(318769378), 0);

      }

      /// <summary>
      /// Keeps the default ShapeKind value when the type string matches none of the cases in
      /// ReadTrendKind.
      /// </summary>
      private ShapeKind TrendKind
      {
         get;
         set;
      }

      //получили тип тренда
      private void ReadTrendKind()
      {
         DocumentElement2 typeNode = node.FindChild(318772767);
          // Matching is exact and case-sensitive on the attribute text, so any other spelling
          // leaves TrendKind unchanged.
          switch (typeNode.Attributes[5856].ToString())
         {
            case "exp":
               TrendKind = ShapeKind.Exponential;
               break;
            case "linear":
               TrendKind = ShapeKind.Linear;
               break;
            case "log":
               TrendKind = ShapeKind.Logarithmic;
               break;
            case "movingAvg":
               TrendKind = ShapeKind.MovingAverage;
               break;
            case "poly":
               TrendKind = ShapeKind.Polynomial;
               break;
            case "power":
               TrendKind = ShapeKind.Power;
               break;
         }
      }

      //вспомогательные функции
      private double Average(double[] values)
      {
         double sum = 0;
         foreach (double value in values)
         {
            double current = value;
            sum += current;
         }
         sum /= values.Length;
         return sum;
      }

      /// <summary>
      /// Least-squares slope, the sum of (x - mean x)(y - mean y) over the sum of (x - mean x)^2;
      /// note that ys comes first. For example, xs {1, 2, 3} and ys {2, 4, 6} give 4 / 2 = 2. If
      /// all xs are equal, the denominator is 0.
      /// </summary>
      private double Slope(double[] ys, double[] xs)
      {
         double numerator = 0;
         double denominator = 0;
         double xMean = Average(xs);
         double yMean = Average(ys);
         for (int i = 0; i < xs.Length; ++i)
            numerator += (xs[i] - xMean)*(ys[i] - yMean);
         for (int i = 0; i < xs.Length; ++i)
            denominator += Math.Pow(xs[i] - xMean, 2);
         return numerator/denominator;
      }

      /// <summary>
      /// Least-squares intercept, mean y - slope * mean x; for the example above it is 4 - 2 * 2 =
      /// 0. The means are computed again here and inside Slope.
      /// </summary>
      private double GetIntercept(double[] ys, double[] xs)
      {
         double xMean = Average(xs);
         double yMean = Average(ys);
         return yMean - Slope(ys, xs)*xMean;
      }

      /// <summary>
      /// Natural log of each element. A zero gives negative infinity and a negative value gives
      /// NaN, and either one spreads into the fits that use this array.
      /// </summary>
      private double[] LogArray(double[] values)
      {
         double[] result = new double[values.Length];
         for (int i = 0; i < values.Length; ++i)
            result[i] = Math.Log(values[i]);
         return result;
      }

      //установка стиля для линии тренда
      private void ApplyStyle(SeriesRenderer renderer, GraphicsContext output)
      {
         DocumentElement2 lineNode = node.SelectSingleNode(new [] {318772163, 620760123});
         // When no line node is found, null is passed to ParseColor, and the stroke color is set
         // only if a color comes back.
         ColorValue color = renderer.Options.Style.ParseColor(lineNode != null ? lineNode.FindChild(620761939) : null);
         if (color != null)
         {
            output.SetStrokeColor(color);
         }
         ConnectorShape.ApplyLineStyle(lineNode, output);
      }

      public string Name
      {
         get;
         private set;
      }
      /// <summary>
		/// Отрисовка линии тренда
		/// </summary>
		/// <param name="renderer">Axis для линии тренда -  2d, 3d cart</param>
		/// <param name="output">полотно для вывода</param>
      public void Draw(SeriesRenderer renderer, GraphicsContext output)
      {
         //запись данных в массив
         var xs = new double[data.MaxIndex + 1];
         // Both arrays hold MaxIndex + 1 entries, one per data point. Style kinds not listed below
         // leave them all zero.
         var ys = new double[data.MaxIndex + 1];

         switch (renderer.Options.Kind) 
         {
            case StyleKind.Bar : case StyleKind.Line: case StyleKind.Column:
                for (int i = 0; i <= data.MaxIndex; i++) //для категорийной оси
                {
                    // x is the 1-based slot number, so the first category sits at x = 1; the
                    // drawing code below relies on this when it maps x to slot centers.
                    xs[i] = i + 1;
                    ys[i] = data[i];
                }       
                break;
            case StyleKind.Bar2 : case StyleKind.Dot:
                for (int i = 0; i <= data.MaxIndex; i++) //для числовой оси
                {
                    xs[i] = data.GetFirstValue(i);
                    ys[i] = data.GetSecondValue(i);
                }       
                break;
        }

         //сохраняем состояние перед установкой стилей
         int state = output.Save();
         // Called after Save, so the stroke color and line style it sets are undone by RestoreTo
         // at the end of Draw.
         ApplyStyle(renderer, output);

         switch (TrendKind)
         {
            /////////////////////////////// линейный тренд
            case ShapeKind.Linear: {
                // Fits y = slope * x + offset. A straight line needs only its two end points, so
                // no stepping is done here.
                double slope = Slope(ys, xs);
                double offset = GetIntercept(ys, xs);
                switch (renderer.Options.Kind)
                {
						case StyleKind.Bar2: case StyleKind.Dot:
							RadarAxis xAxis = renderer.FirstComponent as RadarAxis;
							RadarAxis yAxis = renderer.SecondComponent as RadarAxis;
							// Both components must be RadarAxis for anything to be drawn. The line
							// spans the series' LowestValue to HighestValue on the x axis.
							if ((xAxis != null) && (yAxis != null))
							{
								double low = data.LowestValue;
								double high = data.HighestValue;
								double lowY = slope * low + offset;
								double highY = slope * high + offset;
								output.MoveTo(xAxis.MapX(low), yAxis.MapY(lowY));
								output.SetPosition(xAxis.MapX(high), yAxis.MapY(highY));
								output.StrokePath();
							}
							break;
						case StyleKind.Bar:
						case StyleKind.Line:
						case StyleKind.Column:
							{
							// The center of 1-based slot k is Left + Width / n / 2 * (2k - 1). For
							// example, Left 0, Width 100 and n = 4 put x = 1 at 12.5 and x = 4 at
							// 87.5.
							double left = output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d;
							double right = output.BBox.Right - output.BBox.Width / (data.MaxIndex + 1) / 2d;
							double leftY = slope * 1d + offset;
							double rightY = slope * (data.MaxIndex + 1) + offset;
							output.MoveTo(left, renderer.ValueAxis.MapY(leftY));
							output.SetPosition(right, renderer.ValueAxis.MapY(rightY));
							output.StrokePath();
							break;
						}
                }
                break;
            }
            /////////////////////////////// Экспоненциальный тренд
            case ShapeKind.Exponential: {
                    // Fits ln y = ln a + b * x, so factor = e^intercept and exponent = slope, and
                    // the curve is y = factor * e^(exponent * x).
                    double factor = Math.Exp(GetIntercept(LogArray(ys), xs)); //xs - x, ys - y
					double exponent = Slope(LogArray(ys), xs);
					switch (renderer.Options.Kind)
					{
						case StyleKind.Bar2: case StyleKind.Dot:
							RadarAxis xAxis = renderer.FirstComponent as RadarAxis;
							RadarAxis yAxis = renderer.SecondComponent as RadarAxis;
							if ((xAxis != null) && (yAxis != null))
							{
								double low = data.LowestValue;
								double high = data.HighestValue;
								// The step > 0 test stops the loop at once when high equals low,
								// so nothing is drawn instead of looping without progress.
								double step = (high - low) / PointCount;
								for (double px = low; step > 0 && px + step <= high; px += step)
								{
									double nextX = px + step;
									double y1 = factor * Math.Exp(exponent * px);
									double y2 = factor * Math.Exp(exponent * nextX);
									// Each step adds a separate segment with MoveTo and
									// SetPosition, and the whole path is stroked once after the
									// loop.
									output.MoveTo(xAxis.MapX(px), yAxis.MapY(y1));
									output.SetPosition(xAxis.MapX(nextX), yAxis.MapY(y2));
								}
								output.StrokePath();
							}
							break;
						case StyleKind.Bar:
						case StyleKind.Line:
						case StyleKind.Column:
							{
								double start = 1;
								double end = data.MaxIndex + 1;
								// x runs over the 1-based slot numbers; for example, n = 5 gives a
								// step of (5 - 1) / 100 = 0.04.
								double step = (end - start) / PointCount;
								for (double px = start; step > 0 && px + step <= end; px += step)
								{
									double nextX = px + step;
									double y1 = factor * Math.Exp(exponent * px);
									double y2 = factor * Math.Exp(exponent * nextX);
									// This is the same slot-center formula as the linear case,
									// evaluated at a fractional px, so the curve moves smoothly
									// between slot centers.
									output.MoveTo(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * px - 1), renderer.ValueAxis.MapY(y1));
									output.SetPosition(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * nextX - 1), renderer.ValueAxis.MapY(y2));
								}
								output.StrokePath();
								break;
							}
						}
						break;
					}
            /////////////////////////////// Логарифмический тренд
            case ShapeKind.Logarithmic: {
                    // Fits y = slope * ln x + offset, regressing y on ln x.
                    double slope = Slope(ys, LogArray(xs));   //xs - x, ys - y (лог для их аргументов)
                    double offset = GetIntercept(ys, LogArray(xs));
					switch (renderer.Options.Kind)
					{
						case StyleKind.Bar2: case StyleKind.Dot:
							RadarAxis xAxis = renderer.FirstComponent as RadarAxis;
							RadarAxis yAxis = renderer.SecondComponent as RadarAxis;
							if ((xAxis != null) && (yAxis != null))
							{
								double low = data.LowestValue;
								double high = data.HighestValue;
								double step = (high - low) / PointCount;
								for (double px = low; step > 0 && px + step <= high; px += step)
								{
									double nextX = px + step;
									double y1 = slope * Math.Log(px) + offset;
									double y2 = slope * Math.Log(nextX) + offset;           
									output.MoveTo(xAxis.MapX(px), yAxis.MapY(y1));
									output.SetPosition(xAxis.MapX(nextX), yAxis.MapY(y2));
								}
								output.StrokePath();

							}
							break;
						case StyleKind.Bar:
						case StyleKind.Line:
						case StyleKind.Column:
							{
								double start = 1;
								double end = data.MaxIndex + 1;
								double step = (end - start) / PointCount;
								for (double px = start; step > 0 && px + step <= end; px += step)
								{
									double nextX = px + step;
									double y1 = slope * Math.Log(px) + offset;
									double y2 = slope * Math.Log(nextX) + offset; 
									output.MoveTo(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * px - 1), renderer.ValueAxis.MapY(y1));
									output.SetPosition(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * nextX - 1), renderer.ValueAxis.MapY(y2));
								}
								output.StrokePath();
								break;
							}
					}
					break;
					}
            /////////////////////////////// степенной тренд
            case ShapeKind.Power: {
                // Fits ln y = ln a + b * ln x, which gives the curve y = factor * x^exponent.
                double factor = Math.Exp(GetIntercept(LogArray(ys), LogArray(xs))); //xs - x, ys - y (лог для x и y)
                double exponent = Slope(LogArray(ys), LogArray(xs));
					switch (renderer.Options.Kind)
					{
						case StyleKind.Bar2: case StyleKind.Dot:
							{
								RadarAxis xAxis = renderer.FirstComponent as RadarAxis;
								RadarAxis yAxis = renderer.SecondComponent as RadarAxis;
								if ((xAxis != null) && (yAxis != null))
								{
									double low = data.LowestValue;
									double high = data.HighestValue;
									double step = (high - low) / PointCount;
									for (double px = low; step > 0 && px + step <= high; px += step)
									{
										double nextX = px + step;
										double y1 = factor * Math.Pow(px, exponent);
										double y2 = factor * Math.Pow(nextX, exponent);
										output.MoveTo(xAxis.MapX(px), yAxis.MapY(y1));
										output.SetPosition(xAxis.MapX(nextX), yAxis.MapY(y2));
									}
									output.StrokePath();
								}
								break;
							}
						case StyleKind.Bar:
						case StyleKind.Line:
						case StyleKind.Column:
							{
								double start = 1;
								double end = data.MaxIndex + 1;
								double step = (end - start) / PointCount;
								for (double px = start; step > 0 && px + step <= end; px += step)
								{
									double nextX = px + step;
									double y1 = factor * Math.Pow(px, exponent);
									double y2 = factor * Math.Pow(nextX, exponent);
									output.MoveTo(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * px - 1), renderer.ValueAxis.MapY(y1));
									output.SetPosition(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * nextX - 1), renderer.ValueAxis.MapY(y2));
								}
								output.StrokePath();
								break;
							}
					}
               break;
            }

            /////////////////////////////// Скользящая средняя
            case ShapeKind.MovingAverage:
					// A two-point moving average: each segment runs from the mean of points i - 1
					// and i to the mean of points i and i + 1. For example, ys {1, 3, 5, 7} with
					// rowIndex 2 give segments 2 to 4 and 4 to 6.
					switch (renderer.Options.Kind)
					{
						case StyleKind.Bar2: case StyleKind.Dot:
							RadarAxis xAxis = renderer.FirstComponent as RadarAxis;
							RadarAxis yAxis = renderer.SecondComponent as RadarAxis;
							if ((xAxis != null) && (yAxis != null))
							{
								for (int i = 1 + rowIndex - 2; i < xs.Length - 1; i++)
								{
									// The scatter branch places the averaged points at the real x
									// values of points i and i + 1.
									double x1 = xs[i];
									double x2 = xs[i + 1];
									double y1 = (ys[i - 1] + ys[i]) / 2d;
									double y2 = (ys[i] + ys[i + 1]) / 2d;
									output.MoveTo(xAxis.MapX(x1), yAxis.MapY(y1));
									output.SetPosition(xAxis.MapX(x2), yAxis.MapY(y2));
								}
								output.StrokePath();
							}
							break;
						case StyleKind.Bar:
						case StyleKind.Line:
						case StyleKind.Column:
							for (int i = 1 + rowIndex - 2; i < xs.Length -1; i++)
							{
								double y1 = (ys[i] + ys[i - 1]) / 2d;
								double y2 = (ys[i + 1] + ys[i]) / 2d;
								// Half-slot multiples 2i + 1 and 2i + 3 are the centers of 1-based
								// slots i + 1 and i + 2, matching xs[i] and xs[i + 1]. For
								// example, i = 1, n = 4 and Width 100 give 37.5 and 62.5.
								output.MoveTo(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * i + 1), renderer.ValueAxis.MapY(y1));
								output.SetPosition(output.BBox.Left + output.BBox.Width / (data.MaxIndex + 1) / 2d * (2 * i + 3), renderer.ValueAxis.MapY(y2));
							}
							output.StrokePath();
							break;
					}
					break;
      }

      //восстанавливаем первоначальные значения
      output.RestoreTo(state);
   }
	}
}
