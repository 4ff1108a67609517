/*
 * Holds how one chart-group element is to be drawn: its kind, chosen from the element's name code;
 * the layout, anchor, placement and orientation, read through ChartUtil; the largest level value
 * among its series; and its text settings. The parameterless form and Default give kind Unknown
 * with a 10-point Times New Roman black text style, and Default builds a new instance on each
 * read.
 */
using System;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;
using Dalronia.Text;
using Dalronia.Fonts;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	class SeriesOptions
	{
		public SeriesOptions()
		{
			Kind = StyleKind.Unknown;
			Layout = ValueMode.Default;
			Placement = PaintMode.Default;
			Grouping = AlignMode.Default;
			Anchor = TextMode.Default;
			Orientation = BorderKind.Default;

			fontSize = DefaultFontSize;
			this.FontFamily = DefaultFontFamily;
			TextColor = new Dalronia.Drawing.Colors.ColorValue(SRgbColorSpace.Instance, new Double[] { 0, 0, 0 });

			this.FontDescriptor = new FontDescriptor(this.FontFamily);
			TextFormat = new Dalronia.Text.TextStyle ( this.FontDescriptor, (double)fontSize);
		}

		public SeriesOptions( DocumentElement2 node, MarkerStyle style )
		{
			// A null node sets only Kind to Unknown; Style, the text properties and fontSize keep
			// their null or zero defaults.
			if( node == null )
			{
				Kind = StyleKind.Unknown;

				return;
			}

			Style = style;

			Grouping = AlignMode.Default;

			Kind = StyleKind.Unknown;

			Int32 number;
			DocumentElement2 child;

			// Two codes map to a filled line by also setting Grouping. Any code not listed leaves
			// Kind as Unknown, and ChartBuilder creates no renderer for such a child.
			switch( node.Name.LocalName.Code )
			{
				case 397:
				case 398:
					Kind = StyleKind.Bar;
					break;

				case 3047:
				case 3051:
					Kind = StyleKind.Line;
					break;

				case 258:
				case 259:
					Kind = StyleKind.Line;
					Grouping = AlignMode.Filled;
					break;

				case 1684:
				case 3740:
				case 4031:
				case 4034:
					Kind = StyleKind.Axis;
					break;

				case 642:
					Kind = StyleKind.Dot;
					break;

				case 5140:
					Kind = StyleKind.Column;
					break;

				case 4261:
					Kind = StyleKind.Area;
					break;

				case 4590:
					Kind = StyleKind.Bar2;
					break;

				default:
					Kind = StyleKind.Unknown;
					break;
			}

			// MaxLevel is the largest integer found on the level child of each series child. An
			// unparseable value counts as 0, and since MaxLevel starts at 0, negative values never
			// lower it. Example: values 1, x and 3 give 3.
			foreach( IXmlNode z in node.Children3 )
			{
				if( z.Name.LocalName.Code == 4702 )
				{
					child = ( z as DocumentElement2 ).FindChild( 318769731 );

					if( child != null )
					{
						if( !Int32.TryParse( child.Attributes[ 5856 ].ToString(), out number ) )
							number = 0;

						MaxLevel = Math.Max( number, MaxLevel );
					}
				}
			}

			Layout = ChartUtil.ReadWrapMode( node );
			Anchor = ChartUtil.ReadLayoutMode( node );
			Placement = ChartUtil.ReadAnchorPoint( node );
			Orientation = ChartUtil.ReadVerticalAlignment( node );

			fontSize = DefaultFontSize;
			// Uses the style's minor font name when a style is given, otherwise the default
			// family.
			FontFamily = style != null ? style.Series.MinorFont.Text : DefaultFontFamily;
			TextColor = new ColorValue( SRgbColorSpace.Instance, new Double[] { 0.0, 0.0, 0.0 } );

			this.FontDescriptor = new FontDescriptor(this.FontFamily);
			TextFormat = new Dalronia.Text.TextStyle(this.FontDescriptor, (double)fontSize);
		}

		public StyleKind Kind { get; private set; }
		public ValueMode Layout { get; private set; }
		public PaintMode Placement { get; private set; }
		public AlignMode Grouping { get; private set; }
		public TextMode Anchor { get; private set; }
		public BorderKind Orientation { get; private set; }

		public MarkerStyle Style { get; private set; }

		public Int32 MaxLevel { get; private set; }

		public String FontFamily { get; private set; }
		public ColorValue TextColor { get; private set; }
		public Dalronia.Fonts.FontDescriptor FontDescriptor { get; private set; }
		public Dalronia.Text.TextStyle TextFormat { get; private set; }
		public float FontSize
		{
			get
			{
				return fontSize;
			}
		}

		const String DefaultFontFamily = "Times New Roman";
		const Single DefaultFontSize = 10f;
		float fontSize;

		public static SeriesOptions Default
		{
			get
			{
				return new SeriesOptions();
			}
		}
	}
}
