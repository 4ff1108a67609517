/*
 * Renders a chart element onto a graphics context. It picks a style index from the element and
 * paints the chart's background and outline. It then gathers every series under the plot area into
 * one shared PlotContext and Legend, and creates one SeriesRenderer for each plot-area child whose
 * kind is known, each drawing into its own form. The context receives its renderer list before
 * Draw runs. Each form is then rendered, gets its trendlines and is appended to the output,
 * followed by the context foreground and finally the legend.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Layout.Formatting;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	static class ChartBuilder
	{
		public static void Build(
			DocumentElement2 chartNode, Dalronia.Documents.Theme.ThemeColorScheme theme, 
			Dictionary<String, Dalronia.Drawing.Colors.ColorValue> colors, Dalronia.Publisher.Output.GraphicsContext output )
		{
			// The style index defaults to 2 and keeps that value unless a parsed attribute
			// replaces it.
			Int32 styleIndex = 2;

			// If it's not found or is not int, set to 2
			//
			DocumentElement2 node = chartNode.SelectSingleNode(
				new Int32[] { 838860945, 838862769, 318772307 } );

			// When the attribute is present but is not an integer, TryParse writes 0, so the index
			// is set back to 2 explicitly.
			if( node != null && node.Attributes.Get( 5856 ) != null &&
				!int.TryParse( node.Attributes.Get( 5856 ).ToString(), out styleIndex ) )
				styleIndex = 2;

			// A second lookup, by direct child. When that child is found with a numeric attribute,
			// its value overrides the one from the path lookup above; when it is absent, the
			// earlier value stays.
			node = chartNode.FindChild( 318772307 );

			if( node != null && node.Attributes.Get( 5856 ) != null &&
				!int.TryParse( node.Attributes.Get( 5856 ).ToString(), out styleIndex ) )
				styleIndex = 2;

			var style = new MarkerStyle( styleIndex, theme, colors );

			// Passes white and mid-gray sRGB values as the fallback colors for the fill-and-stroke
			// step on the whole output box.
			ChartUtil.ApplyFillAndStroke( output, output.BBox, chartNode, style, new Dalronia.Drawing.Colors.ColorValue( SRgbColorSpace.Instance, 
				new Double[] { 1, 1, 1 } ), new Dalronia.Drawing.Colors.ColorValue( SRgbColorSpace.Instance, new Double[] { .5, .5, .5 } ) );

			DocumentElement2 plotNode = chartNode.FindChild( 318767927 );

			DocumentElement2 plotAreaNode = plotNode != null ? plotNode.FindChild( 318771175 ) : null;

			if( plotAreaNode != null )
			{
				// Make list of all chart sheets from context

				List<ChartSeries> allSeries = new List<ChartSeries>();

				// A plot-area child adds its series to allSeries only if it has at least one child
				// with the series code; the break stops after the first match, so that child's
				// series are added once.
				foreach( IXmlNode x in plotAreaNode.Children3 )
				{
					foreach( IXmlNode y in x.Children3 )
					{
						if( y.Name.LocalName.Code == 4702 )
						{
							allSeries.AddRange( CreateSeries( x, style ) );
							break;
						}
					}
				}

				// Collect layout information

				var legendNode = plotNode.FindChild( 318770104 );

				// The legend and the context both see every series of every chart group, so they
				// are built from the whole plot before any renderer exists.
				var legend = new Legend( legendNode, output, allSeries );

				var context = new PlotContext( plotAreaNode, output, allSeries, legend, style );

				// Draw all sheets using layout information collected

				var renderers = new List<SeriesRenderer>();

				foreach( IXmlNode child in plotAreaNode.Children3 )
				{
					var options = new SeriesOptions( child as DocumentElement2, style );
					if( options.Kind != StyleKind.Unknown )
					{
						var series = CreateSeries( child as DocumentElement2, style );
						var bounds = new BoundingRect( 0, 0, context.Width, context.Height );
						// Each renderer gets a fresh form sized to the plot area, starting from
						// the output's cloned graphics state.
						var form = new GraphicsContext( output.Document, bounds, output.GraphicsState.Clone() );

						if( options.Orientation == BorderKind.Vertical )
						{
							// For vertical orientation, four transforms are concatenated in this
							// order: a quarter-turn rotation, a mapping from width-by-height to
							// height-by-width, a horizontal mirror about the box center and a
							// shift by the box width.
							form.ConcatMatrix( AffineMatrix.CreateRotation( Math.PI / 2, 0, 0 ) );
							form.ConcatMatrix( AffineMatrix.CreateRectMapping(
								new BoundingRect( 0, 0, context.Width, context.Height ),
								new BoundingRect( 0, 0, context.Height, context.Width ) ) );
							form.ConcatMatrix( new AffineMatrix( -1, 0, 0, 1, form.BBox.Left + form.BBox.Right, 0 ) );
							form.ConcatMatrix( AffineMatrix.CreateTranslation( form.BBox.Width, 0 ) );
						}

						var renderer = SeriesRenderer.Create( options, series, context, form, child as DocumentElement2 );
						renderers.Add( renderer );
					}
				}

				// Assigned before context.Draw, so the list is in place when the context draws.
				context.Renderers = renderers;

				context.Draw();

				// Draw
				//
				foreach( var renderer in renderers )
				{
					renderer.Render();

					foreach( var column in renderer.Rows )
					{
						if( column.Trendline != null )
							column.Trendline.Draw( renderer, renderer.Form );
					}

					// Stretches each form's box from the plot origin offset out to the full output
					// size, then appends the form to the output within the output's box.
					renderer.Form.BBox.Include( new Vector2D( -context.Bounds.Left, -context.Bounds.Bottom) );
					renderer.Form.BBox.Include( new Vector2D( output.BBox.Width - context.Bounds.Left,
						output.BBox.Height - context.Bounds.Bottom ) );

					output.AppendContext( renderer.Form, output.BBox);
				}

				//restore graphics state and dash
				context.DrawForeground();

				// The legend is drawn last, after the foreground.
				legend.Draw();
			}
		}

		/// <summary>
		/// Uses the formatter's style sheet as the theme and the style sheet's Colors as the color
		/// map.
		/// </summary>
		public static void Build( DocumentElement2 chartNode, WordContentFormatter formatter, Dalronia.Publisher.Output.GraphicsContext output )
		{
			Build( chartNode, formatter.StyleSheet, formatter.StyleSheet.Colors, output );
		}

		/// <summary>
		/// Makes list of series of a chart node
		/// </summary>
		static List<ChartSeries> CreateSeries(IXmlNode node, MarkerStyle style)
		{
				var result = new List<ChartSeries>();

				if( node == null )
					return result;

				var options = new SeriesOptions( node as DocumentElement2, style );

				foreach( IXmlNode child in node.Children3 )
					if( child.Name.LocalName.Code == 4702 )
						result.Add( new ChartSeries( child as DocumentElement2, style, options ) );


				return result;
		}
	}
}
