using System;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	/// <summary>
	/// Draws axis tick labels
	/// </summary>
	class AxisRenderer : ShapeElement
	{
		public AxisRenderer( DocumentElement2 source, PlotContext context )
																: base( source, context )
		{
		}

		/// <summary>
		/// Saves and restores state without drawing anything.
		/// </summary>
		void DrawTicks( Dalronia.Publisher.Output.GraphicsContext output )
		{
			Int32 state = output.Save();

			output.RestoreTo( state );
		}

		/// <summary>
		/// Draws axis title and ticks without rotation
		/// </summary>
		/// <param name="output">graphics</param>
		/// <param name="alongX">determines whether title runs along x axis</param>
		void DrawLabels( Dalronia.Publisher.Output.GraphicsContext output, Boolean alongX )
		{
			// Save prev state
			Int32 state = output.Save();

			// Get settings
			Dictionary<Int32, String> labels = ChartUtil.BuildLevelTextMap( Effects );

			// Determine ticks step
			Double step = ( alongX
				? Context.Bounds.Right - Context.Bounds.Left
				: Context.Bounds.Top - Context.Bounds.Bottom )
				/ ( MaxOrder + 1 );

			// Enumerate ticks
			for( Int32 index = 0; index <= MaxOrder; ++index )
			{
				String labelValue = null;

				// Get value of current tick
				if( labels.TryGetValue( index, out labelValue ) )
				{
					// A level with a null text keeps its slot but draws no label.
					if( labelValue == null )
						continue;

					// Get tick size
					SizeF PS = ChartUtil.MeasureText( labelValue, 
						FirstChild.Options.FontFamily, FirstChild.Options.FontSize );

					TextShaper shaper = new TextShaper();

					TextStyle currentFont = FirstChild.Options.TextFormat;
					TextCursor start = shaper.LastNode;
					shaper.AppendText( labelValue, currentFont );
					TextCursor end = shaper.LastNode;

					// Determine tick position
					Double x = ( alongX
						? Context.Bounds.Left + step * ( index + 0.5 ) - PS.Width / 2
						: Context.Bounds.Left - PS.Width- 10 );

					Double y = ( alongX
						? Context.Bounds.Bottom - PS.Height - 2
						: Context.Bounds.Bottom + step * ( index + 0.5 ) - 2 );

					var doubleMdl = this.Parent is RadarAxis ? this.Parent as RadarAxis : null;

					if (doubleMdl != null)
					{
						// When zero lies inside the plot, labels move by the mapped zero position
						// so they follow the zero axis.
						if (doubleMdl.MapY(0) >= this.Context.Bounds.Bottom &&
							doubleMdl.MapY(0) <= this.Context.Bounds.Top)
						{
							//it is zero axis format - tick labels are shifted 
							if (alongX) // axis along x
							{
								y = y + doubleMdl.MapY(0);
							}// else we are modifying below second coordinate (x)
						}

						if (doubleMdl.MapX(0) >= this.Context.Bounds.Left &&
							doubleMdl.MapX(0) <= this.Context.Bounds.Right &&
							!alongX)
						{
							x = x + doubleMdl.MapX(0);
						}
					}

					var textData = new TextSpan( start, end );
					output.ShowTextAt( textData,
						x,
						y,
						TextAlignment.Left );

					// Layout is built only after the text is shown.
					shaper.BuildLayout( 0, false, output.Resources.FontManager );
				}
			}

			// Restore state
			output.RestoreTo( state );
		}

		public override void WriteEnd( Dalronia.Publisher.Output.GraphicsContext output )
		{
			base.WriteEnd( output );

			if( Hidden )
				return;

			SeriesRenderer renderer = FirstChild;

			if( renderer == null )
				return;

			switch( renderer.Options.Kind )
			{
				case StyleKind.Bar:
				case StyleKind.Line:
				case StyleKind.Column: 
					// Labels run along x unless the group is drawn vertically; bubble and other
					// kinds get no labels here.
					DrawLabels( output, renderer.Options.Orientation != BorderKind.Vertical );
					break;
			}
		}

		public override void WriteStart( Dalronia.Publisher.Output.GraphicsContext output )
		{
			base.WriteStart( output );

			if( Hidden )
				return;

			SeriesRenderer renderer = FirstChild;

			if( renderer == null )
				return;

			DrawTicks( output );
		}
	}
}
