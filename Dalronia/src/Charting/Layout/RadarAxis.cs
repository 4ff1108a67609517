/*
 * Works out a numeric value scale for a chart axis and draws its grid, edge line and tick labels,
 * either on a rectangular plot or as concentric radar rings. Each AddChild runs UpdateScale, which
 * calls GetRange to find the data range over Effects and then ComputeScale. ComputeScale picks a
 * major unit and the ScaleMin/ScaleMax bounds, and the source element's child nodes can override
 * any of these. WriteStart draws the grid and WriteEnd draws the labels, both from those three
 * shared fields. ToHeight, ToWidth, MapX and MapY turn values into plane coordinates with the same
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	/// <summary>
	/// Chart axis element that owns the scale its series are drawn against.
	/// </summary>
	class RadarAxis : ShapeElement
	{
		/// <summary>
		/// Stays null unless the constructor finds the color node, so drawing falls back to
		/// defaultColor.
		/// </summary>
		ColorValue axisColor;
		/// <summary>
		/// Spacing between ticks, grid lines and rings, set by ComputeScale.
		/// </summary>
		double majorUnit;
		double scaleMin;
		double scaleMax;
		/// <summary>
		/// Mid-gray in sRGB, used for grid and edge strokes when no color is given.
		/// </summary>
		ColorValue defaultColor = new ColorValue(SRgbColorSpace.Instance, new double[] { 0.5, 0.5, 0.5 });

		public RadarAxis(DocumentElement2 source, PlotContext context)
			: base(source, context)
		{
			// The first id in this path is the same child that DrawGrid checks before drawing grid
			// lines.
			DocumentElement2 rAxisColor = source.SelectSingleNode(new int[] { 318770326, 318772163, 620760123, 620761939 });
			if (rAxisColor != null) axisColor = context.Options.ParseColor(rAxisColor);
		}

		/// <summary>
		/// Returns the smallest multiple of step that is at least value; for example, RoundUp(94.5,
		/// 10) gives 9 steps = 90, which is below 94.5, so it returns 100.
		/// </summary>
		double RoundUp(double value, double step)
		{
			int _step = (int)(value / step);
			double roundUp = step * _step;
			if (roundUp >= value) return roundUp;
			return step * (_step + 1);
		}

		/// <summary>
		/// Returns the largest multiple of step that is at most value. The int cast truncates
		/// toward zero, so negative values need the second branch: RoundDown(-12, 5) gives -2 steps
		/// = -10, which is above -12, so it returns -15.
		/// </summary>
		double RoundDown(double value, double step)
		{
			int _step = (int)(value / step);
			double roundDown = step * _step;
			if (roundDown <= value) return roundDown;
			return step * (_step - 1);
		}

		/// <summary>
		/// Collects the data range from all series, using rules that depend on the first series'
		/// kind and layout; when there are no rows, SeriesOptions.Default is used.
		/// </summary>
		void GetRange(List<ChartSeries> rows, out double min, out double max)
		{
			// Sentinels; if no branch updates them they are reset to 0 at the end.
			min = double.MaxValue;
			max = double.MinValue;
			SeriesOptions options = (rows.Count > 0) ? rows[0].Context : SeriesOptions.Default;

			int maxColumn = 0;
			for (int i = 0; i < rows.Count; i++)
				maxColumn = Math.Max(maxColumn, rows[i].MaxIndex);

			// Stacked and percent bars take, for each column, the sum of the positive values and
			// the sum of the negative values separately. In percent layout, a column of 30, -10
			// and 60 gives 90 and -10 over 100, so the range is -10..90.
			if (options.Kind == StyleKind.Bar)
			{
				if (options.Layout == ValueMode.Stacked || options.Layout == ValueMode.Percent)
				{
					for (int j = 0; j <= maxColumn; j++)
					{
						double positiveSum = 0;
						double negativeSum = 0;
						for (int i = 0; i < rows.Count; i++)
						{
							double value = rows[i][j];
							if (!double.IsNaN(value) && value < 0) negativeSum += value;
							if (!double.IsNaN(value) && value > 0) positiveSum += value;
						}
						if (options.Layout == ValueMode.Percent)
						{
							double sum = Math.Abs(positiveSum) + Math.Abs(negativeSum);
							// Avoids dividing by zero for a column with no nonzero values.
							if (sum.Equals(0)) sum = 1;
							double positiveRatio = positiveSum / sum;
							double negativeRatio = negativeSum / sum;
							min = Math.Min(min, negativeRatio * 100);
							max = Math.Max(max, positiveRatio * 100);
						}
						else
						{
							min = Math.Min(min, negativeSum);
							max = Math.Max(max, positiveSum);
						}
					}
				}
			}
			else if (options.Kind == StyleKind.Line)
			{
				// For stacked lines, min and max follow the running sum after each row, so every
				// intermediate stack height counts and not just the total.
				if (options.Layout == ValueMode.Stacked || options.Layout == ValueMode.Percent)
				{
					// Seeds for the percent range; any share below 1 lowers minAll and any share
					// above -1 raises maxAll.
					double maxAll = -1;
					double minAll = 1;
					for (int j = 0; j <= maxColumn; j++)
					{
						double sum = 0;
						double sumAbs = 0;
						for (int i = 0; i < rows.Count; i++)
						{
							double value = rows[i][j];
							if (!double.IsNaN(value))
							{
								sum += value;
								sumAbs += Math.Abs(value);
							}
							min = Math.Min(min, sum);
							max = Math.Max(max, sum);
						}
						if (sumAbs.Equals(0)) sumAbs = 1;

						double allSum = 0;
						for (int i = 0; i < rows.Count; i++)
						{
							double value = rows[i][j];
							if (!double.IsNaN(value))
							{
								// Running share of the column's absolute total, which gives the
								// cumulative percent height of each stacked line.
								allSum += value / sumAbs;
							}
							maxAll = Math.Max(allSum, maxAll);
							minAll = Math.Min(allSum, minAll);
						}
					}
					if (options.Layout == ValueMode.Percent)
					{
						min = minAll * 100;
						max = maxAll * 100;
					}
				}
			}

			// For these kinds, the axis position decides which coordinate to scan: second values
			// for "l"/"r" and first values for "t"/"b". Any other key leaves min/max at their
			// sentinels, which then become 0.
			if (options.Kind == StyleKind.Bar2 || options.Kind == StyleKind.Dot)
			{
				switch (PositionKey)
				{
					case "l":
					case "r":
						for (int i = 0; i < rows.Count; i++)
							for (int j = 0; j <= maxColumn; j++)
							{
								double value = rows[i].GetSecondValue(j);
								if (!double.IsNaN(value))
								{
									min = Math.Min(min, value);
									max = Math.Max(max, value);
								}
							}
						break;
					case "t":
					case "b":
						for (int i = 0; i < rows.Count; i++)
							for (int j = 0; j <= maxColumn; j++)
							{
								double value = rows[i].GetFirstValue(j);
								if (!double.IsNaN(value))
								{
									min = Math.Min(min, value);
									max = Math.Max(max, value);
								}
							}
						break;
				}
			}
			else if (options.Layout != ValueMode.Percent || (options.Kind != StyleKind.Bar && options.Kind != StyleKind.Line))
			{
				foreach (ChartSeries series in rows)
				{
					min = Math.Min(min, series.MinValue);
					max = Math.Max(max, series.MaxValue);
				}
			}
			if (min.Equals(double.MaxValue)) min = 0;
			if (max.Equals(double.MinValue)) max = 0;

			if (options.Layout == ValueMode.Percent)
			{
				// In percent layout the range always includes 0.
				if (min > 0 && max > 0) min = 0;
				if (min < 0 && max < 0) max = 0;
			}
		}

		/// <summary>
		/// Turns a data range into majorUnit, scaleMin and scaleMax. Values in the source element
		/// can then override each of these.
		/// </summary>
		void ComputeScale(double userMinValue, double userMaxValue)
		{
			SeriesOptions options = (Effects.Count > 0) ? Effects[0].Context : SeriesOptions.Default;

			double minValue = userMinValue;
			// If both ends are positive and the span is more than a sixth of the max, the step is
			// sized from 0; for example, 10..90 is sized as 0..90.
			if (userMinValue > 0 && userMaxValue > 0 && Math.Abs(userMaxValue) - Math.Abs(userMinValue) > 0.1666666666666 * Math.Abs(userMaxValue))
				minValue = 0;
			double maxValue = userMaxValue;
			if (userMinValue < 0 && userMaxValue < 0 && Math.Abs(userMinValue) - Math.Abs(userMaxValue) > 0.1666666666666 * Math.Abs(userMinValue))
				maxValue = 0;

			// Roughly a tenth of the span gives the target step d. For 0..90, d = 9.45.
			double axis = maxValue - minValue;
			double d = axis;
			if (minValue.Equals(0) || maxValue.Equals(0))
				d *= 0.105;
			else
				d *= 0.11;
			if (d.Equals(0))
				d = 0.0001;
			double first;
			// Reads the first two digits of d after scaling it up by 10^15, then rounds them to 2,
			// 5 or 10. For d = 9.45 the digits are "94", so first becomes 10.
			double.TryParse(string.Format("{0:00.0}", Math.Pow(10, 15) * d).Substring(0, 2),
				System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out first);
			if (first < 20)
				first = 2;
			else if (first < 50)
				first = 5;
			else
				first = 10;
			// Decimal exponent of d. For d ≥ 1 it is the digit count of the rounded d minus one;
			// 9.45 rounds to 9, giving 0, so majorUnit = 10 × 10^0 = 10.
			double lenght;
			if(d >= 1)
			{
				double dec = Math.Round(d, 0);
				lenght = dec.ToString().Length - 1;
			}
			else
				lenght = Math.Floor(Math.Log10(Math.Abs(d)));
			majorUnit = first * Math.Pow(10, lenght);

			DocumentElement2 axisXml;
			if (Source != null)
			{
				axisXml = Source.FindChild(318770329);
				if (axisXml != null && axisXml.Attributes[5856] != null)
				{
					// An explicit unit in the source replaces the computed one; in percent layout
					// it is multiplied by 100.
					majorUnit = ((LengthAttribute)axisXml.Attributes[5856]).GetLength(AttributeKind.None, null, null);
					if (options.Layout == ValueMode.Percent)
						majorUnit *= 100;
				}
			}

			// All non-negative data: the top gets 5% headroom and is rounded up. For 0..90 that is
			// RoundUp(94.5, 10) = 100, and because the span is more than a sixth of the max, the
			// bottom is 0.
			if (userMinValue >= 0 && userMaxValue >= 0)
			{
				scaleMax = RoundUp(userMaxValue + 0.05 * (userMaxValue - userMinValue), majorUnit);
				if (userMaxValue - userMinValue > 0.16667 * userMaxValue)
					scaleMin = 0;
				else
					scaleMin = RoundDown(userMinValue - (userMaxValue - userMinValue) / 2, majorUnit);
			}
			else if (userMinValue <= 0 && userMaxValue <= 0)
			{
				scaleMin = RoundDown(userMinValue + 0.05 * (userMinValue - userMaxValue), majorUnit);
				if(Math.Abs(userMinValue - userMaxValue) > 0.16667 * Math.Abs(userMinValue))
					scaleMax = 0;
				else
					scaleMax = RoundUp(userMaxValue - (userMinValue - userMaxValue) / 2, majorUnit);
			}
			else
			{
				scaleMax = RoundUp(userMaxValue + 0.05 * (userMaxValue - userMinValue), majorUnit);
				scaleMin = RoundDown(userMinValue + 0.05*(userMinValue - userMaxValue), majorUnit);
			}
			if (options.Layout == ValueMode.Percent)
			{
				// Trims one major unit off either end when the data still fits without it.
				if (scaleMax - majorUnit >= userMaxValue) scaleMax -= majorUnit;
				if (scaleMin + majorUnit <= userMinValue) scaleMin += majorUnit;
			}

			// Explicit start and end values in the source override the computed bounds, again
			// multiplied by 100 in percent layout.
			DocumentElement2 userStart = null;
			if (Source != null)
				userStart = Source.FindChild(318771691);
			if (userStart != null)
			{
				axisXml = userStart.FindChild(318770496);
				if (axisXml != null && axisXml.Attributes[5856] != null)
				{
					scaleMin = ((LengthAttribute)axisXml.Attributes[5856]).GetLength(AttributeKind.None, null, null);
					if (options.Layout == ValueMode.Percent)
						scaleMin *= 100;
				}
			}
			if (userStart != null)
			{
				axisXml = userStart.FindChild(318770407);
				if (axisXml != null && axisXml.Attributes[5856] != null)
				{
					scaleMax = ((LengthAttribute)axisXml.Attributes[5856]).GetLength(AttributeKind.None, null, null);
					if (options.Layout == ValueMode.Percent)
						scaleMax *= 100;
				}
			}

			// Gives the scale a nonzero span, so later divisions by ScaleMax - ScaleMin and the
			// interval counts work.
			if (scaleMin.Equals(scaleMax)) scaleMax += majorUnit;
		}

		void UpdateScale()
		{
			double min; double max;
			GetRange(Effects, out min, out max);
			// A flat range is widened to reach 0: 5..5 becomes 0..5 and -3..-3 becomes -3..0. A
			// 0..0 range is left as is, and ComputeScale still produces a nonzero span.
			if (min.Equals(max))
			{
				if (min > 0)
					min = 0;
				else if (max < 0)
					max = 0;
			}
			ComputeScale(min, max);
		}

		#region DrawAxis
		/// <summary>
		/// Draws radar rings as polygons with one vertex per category, plus spokes from the center
		/// to the outer ring.
		/// </summary>
		void DrawRadarGrid(GraphicsContext output)
		{
			int savedState = output.Save();
			output.SetLineWidth(0.7);
			output.SetStrokeColor(axisColor ?? defaultColor);
			// Radius per major unit; the outer ring, at intervalCount units, has a radius of about
			// half the plot height.
			double row = Context.Height * majorUnit / (2 * (ScaleMax - ScaleMin));
			int columnsCount = Effects.Count;
			int maxCount = 0;
			double step = 0, a = 0;
			int intervalCount = (int)((ScaleMax - ScaleMin) / majorUnit);
			for (int i = 0; i < columnsCount; i++)
				maxCount = Math.Max(maxCount, Effects[i].MaxIndex + 1);

			// The category count is the largest MaxIndex + 1 over all series, with one spoke each.
			step = Math.PI * 2 / maxCount;

			a = -Math.PI;

			for (int j = 0; j <= intervalCount; j++)
			{
				a = -Math.PI;
				double firstx = 0, firsty = 0;
				for (int i = 0; i < maxCount; i++)
				{
					double x, y;
					// Angles start at -π and decrease. At -π, sin is 0 and -cos is 1, so the first
					// vertex lies straight above the center, with y measured up from
					// Bounds.Bottom.
					x = j * row * Math.Sin(a) + Context.Bounds.Left + Context.Width / 2;
					y = -j * row * Math.Cos(a) + Context.Bounds.Bottom + Context.Height / 2;
					if (i == 0)
					{
						output.MoveTo(x, y);
						firstx = x; firsty = y;
					}
					else
						output.SetPosition(x, y);
					a -= step;
				}
				// Returning to the first vertex closes each ring polygon.
				output.SetPosition(firstx, firsty);
				output.StrokePath();
			}

			// The angle a is not reset here; after the last ring it has dropped by a full 2π from
			// -π, so the spokes start at the same angle as the ring vertices.
			for (int i = 0; i < maxCount; i++)
			{
				double x, y;
				x = intervalCount * row * Math.Sin(a) + Context.Bounds.Left + Context.Width / 2;
				y = -intervalCount * row * Math.Cos(a) + Context.Bounds.Bottom + Context.Height / 2;
				output.MoveTo(Context.Width / 2 + Context.Bounds.Left, Context.Height / 2 + Context.Bounds.Bottom);
				output.SetPosition(x, y);
				a -= step;
				output.StrokePath();
			}

			output.RestoreTo(savedState);
		}

		/// <summary>
		/// Draws evenly spaced grid lines across the plot when vertical is true, or down it
		/// otherwise, and then the axis edge line when HasLayout is false.
		/// </summary>
		void DrawGrid(GraphicsContext output, bool vertical)
		{
			int savedState = output.Save();
			output.SetLineWidth(0.7);
			if (Source.FindChild(318770326) != null)
			{
				output.SetStrokeColor(axisColor ?? defaultColor);
				// Page distance per major unit along the stepping direction.
				double step = majorUnit / (ScaleMax - ScaleMin) * (vertical ? Context.Height : Context.Width);
				int intervalCount = (int)((ScaleMax - ScaleMin) / majorUnit);
				for (int i = 0; i <= intervalCount; i++)
				{
					if (vertical)
					{
						output.MoveTo(Context.Bounds.Left, Context.Bounds.Bottom + i * step);
						output.SetPosition(Context.Bounds.Right, Context.Bounds.Bottom + i * step);
					}
					else
					{
						output.MoveTo(Context.Bounds.Left + i * step, Context.Bounds.Bottom);
						output.SetPosition(Context.Bounds.Left + i * step, Context.Bounds.Top);
					}
					output.StrokePath();
				}
			}
			if (!HasLayout)
			{
				output.SetStrokeColor(Color ?? defaultColor);
				switch (PositionKey)
				{
					case "t":
						output.MoveTo(Context.Bounds.Left, Context.Bounds.Top);
						output.SetPosition(Context.Bounds.Right, Context.Bounds.Top);
						break;
					case "b":
						output.MoveTo(Context.Bounds.Left, Context.Bounds.Bottom);
						output.SetPosition(Context.Bounds.Right, Context.Bounds.Bottom);
						break;
					case "l":
						output.MoveTo(Context.Bounds.Left, Context.Bounds.Top);
						output.SetPosition(Context.Bounds.Left, Context.Bounds.Bottom);
						break;
					case "r":
						output.MoveTo(Context.Bounds.Right, Context.Bounds.Top);
						output.SetPosition(Context.Bounds.Right, Context.Bounds.Bottom);
						break;
				}
				output.ClosePathFill();
			}
			output.RestoreTo(savedState);
		}

		/// <summary>
		/// Draws the tick label for index, valued ScaleMin + index × majorUnit, with "%" added in
		/// percent layout.
		/// </summary>
		void DrawLabel(GraphicsContext output, SeriesRenderer series, int index, double x, double y, bool vertical, bool toRight)
		{
			double step = majorUnit / (ScaleMax - ScaleMin) * (vertical ? Context.Height : Context.Width);
			// Radar rings use half the height, as in DrawRadarGrid, so the step is halved to keep
			// the labels on the rings.
			if (series.Options.Kind == StyleKind.Area)
				step /= 2;
			string value = (ScaleMin + majorUnit * index).ToString();
			if (series.Options.Layout == ValueMode.Percent)
				value += "%";

			SizeF size = ChartUtil.MeasureText(value, series.Options.FontFamily, series.Options.FontSize);

			Dalronia.Text.TextShaper shaper = new Dalronia.Text.TextShaper();
			Dalronia.Text.TextStyle style = series.Options.TextFormat;
			Dalronia.Text.TextCursor start = shaper.LastNode;
			shaper.AppendText(value, style);
			Dalronia.Text.TextCursor end = shaper.LastNode;

			// For vertical placement, toRight = true puts the label's right end 5 units left of x;
			// otherwise the label starts 5 units right of x. Horizontal labels are centered on
			// their tick.
			x = vertical ? x + (toRight ? -(size.Width + 5): 5) : x + index * step - size.Width/2;
			// Horizontal labels ignore y and sit 2 units below Bounds.Bottom.
			y = vertical ? y + index * step - size.Height / 2 : Context.Bounds.Bottom - size.Height - 2;

			output.ShowTextAt(new Dalronia.Text.TextSpan(start, end), x, y, TextAlignment.TopLeft);

			shaper.BuildLayout(0, false, output.Resources.FontManager);
		}

		void DrawLabels(GraphicsContext output, SeriesRenderer series)
		{
			int savedState = output.Save();
			int count = (int)((ScaleMax - ScaleMin) / majorUnit);
			for (int i = 0; i <= count; i++)
			{
				switch (PositionKey)
				{
					case "t":
						DrawLabel(output, series, i, Context.Bounds.Left, Context.Bounds.Top, false, true);
						break;
					case "b":
						DrawLabel(output, series, i, Context.Bounds.Left, Context.Bounds.Bottom, false, true);
						break;
					case "l":
						DrawLabel(output, series, i, Context.Bounds.Left, Context.Bounds.Bottom, true, true);
						break;
					case "r":
						DrawLabel(output, series, i, Context.Bounds.Right, Context.Bounds.Bottom, true, false);
						break;
					default:
						DrawLabel(output, series, i, Context.Bounds.Left, Context.Bounds.Bottom, true, true);
						break;
				}
			}
			output.RestoreTo(savedState);
		}

		void DrawRadarLabels(GraphicsContext output, SeriesRenderer series)
		{
			int savedState = output.Save();
			int count = (int)((ScaleMax - ScaleMin) / majorUnit);
			for(int i = 0; i <= count; i++)
			{
				// Labels go up the vertical line from the center, one per ring, using the halved
				// step.
				DrawLabel(output, series, i, Context.Bounds.Left + Context.Bounds.Width / 2, Context.Bounds.Bottom + Context.Height / 2, true, true);
			}
			output.RestoreTo(savedState);
		}

		/// <summary>
		/// The grid is drawn here and the labels in WriteEnd, both chosen by the first child's
		/// kind. Area means radar, and Axis draws nothing.
		/// </summary>
		public override void WriteStart(GraphicsContext output)
		{
			base.WriteStart(output);
			if (Hidden)
				return;
			SeriesRenderer series = FirstChild;
			if (series == null)
				return;
			switch(series.Options.Kind)
			{
				case StyleKind.Bar:
				case StyleKind.Line:
				case StyleKind.Column:
				case StyleKind.Bar2:
				case StyleKind.Dot:
					// A non-vertical series orientation gives horizontal grid lines stepped up the
					// height.
					DrawGrid(output, series.Options.Orientation != BorderKind.Vertical);
					break;
				case StyleKind.Area:
					DrawRadarGrid(output);
					break;
				case StyleKind.Axis:
					break;
				default:
					return;
			}
		}

		public override void WriteEnd(GraphicsContext output)
		{
			base.WriteEnd(output);
			if (Hidden)
				return;
			SeriesRenderer series = FirstChild;
			if (series == null)
				return;
			switch (series.Options.Kind)
			{
				case StyleKind.Bar:
				case StyleKind.Line:
				case StyleKind.Column:
				case StyleKind.Bar2:
				case StyleKind.Dot:
					DrawLabels(output, series);
					break;
				case StyleKind.Area:
					DrawRadarLabels(output, series);
					break;
				case StyleKind.Axis:
					break;
				default:
					return;
			}
		}

		public override void AddChild(SeriesRenderer child)
		{
			// Rescaling after each child keeps the bounds matched to all the series added so far.
			base.AddChild(child);
			UpdateScale();
		}
		#endregion

		#region vhProperty
		/// <summary>
		/// Maximal Y value
		/// </summary>
		public double ScaleMax { get { return scaleMax; } }
		/// <summary>
		/// Minimal Y value
		/// </summary>
		public double ScaleMin { get { return scaleMin; } }
		/// <summary>
		/// Trasform value to plane's height
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public double ToHeight(double value) { return (value - ScaleMin) / Math.Abs(ScaleMin - ScaleMax) * Context.Height; }
		/// <summary>
		/// Trasform value to plane's width
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public double ToWidth(double value) { return (value - ScaleMin) / Math.Abs(ScaleMin - ScaleMax) * Context.Width; }
		/// <summary>
		/// Places an argument on the page: the plane's left edge plus its width share.
		/// </summary>
		public double MapX(double value) { return Context.Bounds.Left + ToWidth(value); }
		/// <summary>
		/// Places a value on the page: the plane's bottom edge plus its height share.
		/// </summary>
		public double MapY(double value) { return Context.Bounds.Bottom + ToHeight(value); }
		#endregion
	}
}
