/*
 * Base for every chart-group renderer. It stores the series, form and options, derives the row and
 * column counts, reads the baseline flag and attaches itself to up to two axis elements of the
 * plot area. Create picks the concrete renderer from the options' kind, and subclasses draw into
 * the form in Render.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	abstract class SeriesRenderer
	{
		protected List<ChartSeries> rows;
		/// <summary>
		/// columnCount is one past the largest point index over all series, and rowCount is the
		/// number of series.
		/// </summary>
		protected int columnCount;
		protected int rowCount;

		protected Dalronia.Publisher.Output.GraphicsContext output;

		protected PlotContext plotArea;

		protected DocumentElement2 element;

		protected SeriesOptions options;

		protected Boolean hasBaseline;

		protected ShapeElement firstComponent;
		protected ShapeElement secondComponent;

		public abstract void Render();
		
		protected SeriesRenderer( List<ChartSeries> rows, PlotContext plotArea, Dalronia.Publisher.Output.GraphicsContext output, 
			DocumentElement2 element, SeriesOptions seriesOptions )
		{
			options = seriesOptions;
			this.rows = rows;
			this.output = output;
			this.plotArea = plotArea;
			this.element = element;

			// Example: series with MaxIndex 3 and 5 give 6 columns; an empty series list leaves 0.
			for( int i = 0; i < rows.Count; i++ )
			{
				columnCount = Math.Max( columnCount, rows[ i ].MaxIndex + 1 );
			}

			rowCount = rows.Count;
			// The baseline flag needs the child to exist and to be switched on.
			hasBaseline = element != null && element.FindChild( 318772994 ) != null && 
					ChartUtil.IsOn( element.FindChild( 318772994 ) );

			if (element != null)
			{
				// Each child with code 355 names an axis by its attribute text, and a value of "0"
				// is skipped. The first axis found fills firstComponent and the next fills
				// secondComponent; any further ones are ignored, and each found axis takes this
				// renderer as a child. A name the plot area cannot find leaves the slot empty for
				// the next child to fill.
				foreach (IXmlNode sheet in element.Children3)
				{
					if (sheet.Name.LocalName.Code == 355)
					{
						string tickLabelSkip = ChartUtil.GetAttributeText(sheet, 5856);

						if (tickLabelSkip != "0")
						{
							if (firstComponent == null)
							{
								firstComponent = plotArea.FindElement(tickLabelSkip);
								if (firstComponent != null) firstComponent.AddChild(this);
							}

							else if (secondComponent == null)
							{
								secondComponent = plotArea.FindElement(tickLabelSkip);
								if (secondComponent != null) secondComponent.AddChild(this);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Both flags close and fill the path, a single flag fills or strokes it, and neither flag
		/// does nothing.
		/// </summary>
		protected void Fill_Stroke(Boolean cntFill, Boolean cntStroke)
		{
			if (cntFill && cntStroke)
			{
				output.ClosePathFill();
			}
			else if (cntFill)
			{
				output.FillPath();
			}
			else if (cntStroke)
			{
				output.StrokePath();
			}
		}


		public static SeriesRenderer Create(
			SeriesOptions seriesOptions, List<ChartSeries> rows, PlotContext plotArea, 
			Dalronia.Publisher.Output.GraphicsContext output, DocumentElement2 element )
		{
			// Unknown and any unlisted kind give an EmptyRenderer, so Create never returns null.
			switch( seriesOptions.Kind )
			{
				case StyleKind.Bar:
					return new StackedBarRenderer( rows, plotArea, output, element, seriesOptions );
									
				case StyleKind.Line:
					return new AreaChartRenderer( rows, plotArea, output, element, seriesOptions );

				case StyleKind.Axis:
					return new PolarChartRenderer( rows, plotArea, output, element, seriesOptions );

				case StyleKind.Column:
					return new CartesianChartRenderer( rows, plotArea, output, element, seriesOptions );

				case StyleKind.Area:
					return new RadarSeriesRenderer( rows, plotArea, output, element, seriesOptions );
					
				case StyleKind.Bar2:
					return new LineSeriesRenderer( rows, plotArea, output, element, seriesOptions );

				case StyleKind.Dot:
					return new ScatterRenderer( rows, plotArea, output, element, seriesOptions );
					
				case StyleKind.Unknown:
				default:
					return new EmptyRenderer( rows, plotArea, output, element, seriesOptions );
			}
		}
		
		public Double Width
		{
			get
			{
				return output.BBox.Width;
			}
		}

		public Double Height
		{
			get
			{
				return output.BBox.Height;
			}
		}
		
		public ShapeElement FirstComponent
		{
			get
			{
				return firstComponent;
			}
		}

		public ShapeElement SecondComponent
		{
			get
			{
				return secondComponent;
			}
		}

		/// <summary>
		/// Prefers the first axis when it is a RadarAxis, otherwise the second; the result is null
		/// when neither is.
		/// </summary>
		public RadarAxis ValueAxis
		{
			get
			{
				return firstComponent as RadarAxis ?? secondComponent as RadarAxis;
			}
		}
		
		/// <summary>
		/// The form this renderer draws into, which ChartBuilder appends to the output.
		/// </summary>
		public Dalronia.Publisher.Output.GraphicsContext Form
		{
			get
			{
				return output;
			}
		}

		public SeriesOptions Options
		{
			get
			{
				return options;
			}
		}
		
		public List<ChartSeries> Rows
		{
			get
			{
				return rows;
			}
		}
	}
}
