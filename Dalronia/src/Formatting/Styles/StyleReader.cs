/*
 * Reads already-parsed document elements that describe text runs, paragraphs, text bodies, tables
 * and borders, and writes what they hold into Style objects through Style.Set under the matching
 * keys. Each public method walks an element's attributes and then its child elements, choosing a
 * case by a precomputed name hash or code, so unknown attributes and children are silently
 * ignored. Colors from any of these paths go through ParseColor, which resolves scheme names
 * against LocalColors and then against the theme color scheme taken from the formatter in the
 * constructor. ParseStyles drives the per-level path: it runs ParseTextProperties on each level,
 * which in turn reaches run properties, spacing, numbering, bullets and colors.
 */
using System;
using System.Collections.Generic;
using Dalronia.Documents.Theme;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Attributes;
using Dalronia.Xml;
using Dalronia.Diagrams.Import;
using Dalronia.Presentation.Formatting;
using Dalronia.OpenXml.Utilities;
using Dalronia.Publishing;
using Dalronia.Layout;
namespace Dalronia.Formatting.Styles
{
	/// <summary>
	/// The attribute-reading helpers it inherits (GetBooleanAttribute, GetAttributeLength,
	/// GetTypedAttribute, GetAttributeValue) are called with either an attribute's full hash or a
	/// fixed code.
	/// </summary>
	internal class StyleReader:AttributeHelpers
	{
		public const int Unset=-1;
		/// <summary>
		/// The dictionary uses a case-insensitive comparer, so the lowered key produced in
		/// ApplyRunProperties still matches mixed-case entries such as "dashHeavy". A value that is
		/// not listed makes the indexer throw KeyNotFoundException.
		/// </summary>
		private static Dictionary<string,UnderlineStyle>underlineStyles;
		private WordPageFormatter report;
		/// <summary>
		/// Captured once in the constructor, so if report.Styles.ColorScheme is replaced later,
		/// this reader does not see the change.
		/// </summary>
		private Dalronia.Documents.Theme.ThemeColorScheme colorScheme;
		/// <summary>
		/// Optional named colors that callers set before parsing. When null, only the theme scheme
		/// is consulted.
		/// </summary>
		private PageElement localColors;
		static StyleReader()
		{
			underlineStyles=new Dictionary<string,UnderlineStyle>(StringComparer.OrdinalIgnoreCase);
			underlineStyles.Add("dash",UnderlineStyle.Dash);
			underlineStyles.Add("dashHeavy",UnderlineStyle.DashedHeavy);
			underlineStyles.Add("dashLong",UnderlineStyle.DashLong);
			underlineStyles.Add("dashLongHeavy",UnderlineStyle.DashLongHeavy);
			underlineStyles.Add("dotDash",UnderlineStyle.DotDash);
			underlineStyles.Add("dashDotHeavy",UnderlineStyle.DashDotHeavy);
			underlineStyles.Add("dotDotDash",UnderlineStyle.DotDotDash);
			underlineStyles.Add("dotDotDashHeavy",UnderlineStyle.DashDotDotHeavy);
			underlineStyles.Add("dotted",UnderlineStyle.Dotted);
			underlineStyles.Add("dottedHeavy",UnderlineStyle.DottedHeavy);
			underlineStyles.Add("heavy",UnderlineStyle.Thick);
			underlineStyles.Add("none",UnderlineStyle.None);
			underlineStyles.Add("sng",UnderlineStyle.Single);
			underlineStyles.Add("wavy",UnderlineStyle.Wave);
			underlineStyles.Add("wavyDbl",UnderlineStyle.WavyDouble);
			underlineStyles.Add("wavyHeavy",UnderlineStyle.WavyHeavy);
			underlineStyles.Add("words",UnderlineStyle.Words);
			underlineStyles.Add("dbl",UnderlineStyle.Double);
		}
		public StyleReader(WordPageFormatter report)
		{
			this.report=report;
			// This requires report and report.Styles to be non-null when the reader is built.
			colorScheme=report.Styles.ColorScheme;
		}
		public PageElement LocalColors
		{
			get
			{
				return localColors;
			}
			set
			{
				localColors=value;
			}
		}
		/// <summary>
		/// Handles attributes first and child elements second, so a color child can overwrite a
		/// color already in the style. Values are written straight into the given style, with no
		/// merging.
		/// </summary>
		public void ApplyRunProperties(DocumentElement2 element,Style style)
		{
			foreach(KeyValuePair<AttributeDefinition,IAttributeValue>pair in element.Attributes)
			{
				int hash=pair.Key.LocalNameHash;
				switch(hash)
				{
					case 2603:
					style.Set<bool>(Keys.Italic,GetBooleanAttribute(element,pair.Key.Hash));
					break;
					case 361:
					style.Set<bool>(Keys.Bold,GetBooleanAttribute(element,pair.Key.Hash));
					break;
					case 5299:
					// The stored value is the length divided by 100; for example, 1200 becomes 12.
					style.Set<double>(Keys.LineWidth,((double)(GetAttributeLength(element,pair.Key.Hash)))/100);
					break;
					case 5160:
					// Only the two exact values listed set a flag; any other value leaves the
					// style unchanged.
					string strike=element.Attributes[5160].ToString();
					if(strike=="sngStrike")
					{
						style.Set<bool>(Keys.IsBlock,true);
					}
					if(strike=="dblStrike")
					{
						style.Set<bool>(Keys.IsInline,true);
					}
					break;
					case 5701:
					string underline=element.Attributes[5701].ToString();
					style.Set<UnderlineStyle>(Keys.TextAlign,underlineStyles[underline.ToLower()]);
					break;
					case 711:
					string caps=element.Attributes[711].ToString();
					if(caps=="all")
					{
						style.Set<bool>(Keys.IsFloating,true);
					}
					if(caps=="small")
					{
						style.Set<bool>(Keys.IsRepeated,true);
					}
					break;
					case 5022:
					style.Set<double>(Keys.Percent,GetAttributeLength(element,pair.Key.Hash));
					break;
					case 2868:
					style.Set<double>(Keys.Radius,GetAttributeLength(element,pair.Key.Hash));
					break;
				}
			}
			foreach(DocumentElement2 child in element.Children3)
			{
				switch(child.Name.LocalNameHash)
				{
					case 2940:
					style.Set<string>(Dalronia.Documents.Theme.Keys.FontName,ResolveFont(child));
					break;
					case 4947:
					// ParseColor runs once for the test and again for the value. When it gives
					// null, the scheme node's identifier is stored as Kind instead, provided that
					// identifier exists.
					if(ParseColor(child)!=null)
					{
						style.Set<ColorValue>(Dalronia.Documents.Theme.Keys.Color,ParseColor(child));
					}
					else if(GetTypedAttribute(child.SelectSingleNode(new int[]{620761600}),5856)!=null)
					{
						style.Set<IdentifierAttribute>(Keys.Kind,GetTypedAttribute(child.SelectSingleNode(new int[]{620761600}),5856));
					}
					break;
					case 3131:
					DocumentElement2 fill=child;
					fill=fill.FindChild(620761939);
					if(fill!=null)
					{
						ParseColor(fill);
					}
					break;
					case 2351:
					// A gradient child stores a GradientColor under the same Color key, so
					// whichever color child comes last wins.
					GradientColor gradient=ParseGradient(child);
					style.Set<ColorValue>(Dalronia.Documents.Theme.Keys.Color,gradient);
					break;
				}
			}
		}
		/// <summary>
		/// The rgb, system and scheme nodes are read in that order. Each one that is present can
		/// overwrite the result of the one before, so the scheme node takes priority. The result is
		/// null when none of them yields a color.
		/// </summary>
		public ColorValue ParseColor(DocumentElement2 colorNode)
		{
			ColorValue color=null;
			DocumentElement2 rgbNode=colorNode.SelectSingleNode(new int[]{620762067});
			if(rgbNode!=null)
			{
				if(rgbNode.Attributes[5856]!=null)
				{
					color=((ColorAttribute)rgbNode.Attributes[5856]).Color;
				}
				ApplyEffects(color,rgbNode);
			}
			DocumentElement2 systemNode=colorNode.SelectSingleNode(new int[]{620762288});
			if(systemNode!=null)
			{
				IAttributeValue systemValue=systemNode.Attributes[5856];
				if(systemValue!=null)
				{
					// Only the two listed value types map to colors. Any other type keeps the
					// color from the rgb node, or null.
					switch(systemValue.Type)
					{
						case 29:
						color=ThemeReader.FromSystemColor(System.Drawing.SystemColors.WindowText);
						break;
						case 27:
						color=ThemeReader.FromSystemColor(System.Drawing.SystemColors.Window);
						break;
					}
				}
				else
				{
					IAttributeValue srgbClr=systemNode.Attributes[2917];
					// This branch runs only when the value attribute is absent, and it reads the
					// other attribute directly. If that attribute is also missing, the Type access
					// throws.
					if(srgbClr.Type==-4)
					{
						color=((ColorAttribute)srgbClr).Color;
					}
				}
			}
			DocumentElement2 schemeNode=colorNode.SelectSingleNode(new int[]{620761600});
			if(schemeNode!=null)
			{
				if(schemeNode.Attributes[5856]!=null)
				{
					string schemeClr=schemeNode.Attributes[5856].ToString();
					if(!string.IsNullOrEmpty(schemeClr))
					{
						// Both lookups run one after the other. A name found in both LocalColors
						// and the theme scheme ends up with the theme color.
						if(LocalColors!=null&&LocalColors.NamedColors.ContainsKey(schemeClr))
						{
							color=LocalColors.NamedColors[schemeClr];
						}
						if(colorScheme.Colors.ContainsKey(schemeClr))
						{
							color=colorScheme.Colors[schemeClr];
						}
					}
				}
				// Effects are applied even when the color is still null; how null is handled is up
				// to ColorTransforms.ApplyColorEffects.
				color=ApplyEffects(color,schemeNode);
			}
			return color;
		}
		/// <summary>
		/// Builds a pad-spread gradient. Its stops come from the stop list, and its end points lie
		/// on a circle of radius 500 around the origin, turned by the linear angle.
		/// </summary>
		public GradientColor ParseGradient(DocumentElement2 gradientNode)
		{
			DocumentElement2 stopList=gradientNode.FindChild(620759404);
			DocumentElement2 linear=gradientNode.FindChild(620760036);
			List<ColorStop>stops=new List<ColorStop>();
			if(stopList!=null)
			{
				foreach(DocumentElement2 stopNode in stopList.Children3)
				{
					// A stop position is the stored length divided by 100000; for example, 50000
					// gives 0.5. Each stop uses the same color on both of its sides.
					double position=((double)(GetAttributeLength(stopNode,4085)))/100000;
					ColorValue stopColor=ParseColor(stopNode);
					ColorStop stop=new ColorStop(position,stopColor,stopColor);
					stops.Add(stop);
				}
			}
			double angle=0;
			if(linear!=null)
			{
				// The angle is the stored length divided by 60000. With no linear child it stays
				// 0.
				angle=((double)(GetAttributeLength(linear,173)))/60000;
			}
			AffineMatrix rotation=AffineMatrix.CreateRotation(-angle+System.Math.PI/4,0,0);
			double radius=500;
			// With angle 0, start is (500·cos π/4, 500·sin π/4), about (353.6, 353.6), and end is
			// about (353.6, −353.6).
			GradientPoint start=new GradientPoint(radius*System.Math.Cos(System.Math.PI/4+angle),radius*System.Math.Sin(System.Math.PI/4+angle));
			GradientPoint end=new GradientPoint(radius*System.Math.Cos(-System.Math.PI/4+angle),radius*System.Math.Sin(-System.Math.PI/4+angle));
			GradientColorSpace space=new GradientColorSpace(start,end,GradientColor.SpreadMode.Pad,stops,rotation);
			GradientColor gradient=new GradientColor(space,1);
			return gradient;
		}
		private static double Clamp(double value,double min,double max)
		{
			if(value>max)
			{
				value=max;
			}
			if(value<min)
			{
				value=min;
			}
			return value;
		}
		private ColorValue ApplyEffects(ColorValue color,DocumentElement2 node)
		{
			color=Dalronia.Diagrams.Import.ColorTransforms.ApplyColorEffects(node,color);
			return color;
		}
		/// <summary>
		/// Applies the sRGB decoding curve and clamps inputs outside [0,1]. For example, 0.5 gives
		/// ((0.5+0.055)/1.055)^2.4, about 0.214, while 0.02 takes the linear branch and gives
		/// 0.02/12.92.
		/// </summary>
		private double ToLinear(double value)
		{
			if(value<0)
			{
				return 0;
			}
			if(value<0.04045)
			{
				return value/12.92;
			}
			if(value<=1)
			{
				return System.Math.Pow((value+0.055)/1.055,2.4);
			}
			return 1;
		}
		/// <summary>
		/// The inverse of ToLinear, where 0.4166… is 1/2.4. For example, 0.214 maps back to about
		/// 0.5.
		/// </summary>
		private double ToSrgb(double value)
		{
			if(value<0)
			{
				return 0;
			}
			if(value<=0.0031308)
			{
				return value*12.92;
			}
			if(value<1)
			{
				return 1.055*System.Math.Pow(value,0.4166666666666667)-0.055;
			}
			return 1;
		}
		/// <summary>
		/// A positive tint moves the value toward 1 and a negative one scales it toward 0. With
		/// value 0.2, a tint of 0.5 gives 0.6 and a tint of −0.5 gives 0.1.
		/// </summary>
		private static double TintComponent(double value,double tint)
		{
			if(tint>0)
			{
				return value*(1-tint)+tint;
			}
			return value*(1+tint);
		}
		private static double ScaleComponent(double value,double factor)
		{
			return Clamp(value*factor,0,1);
		}
		/// <summary>
		/// Works on the first three components in linear light and writes them back as sRGB,
		/// keeping alpha and the color space. Channel 0 tints, channel 1 scales, and any other
		/// channel only round-trips the values through both curves.
		/// </summary>
		private ColorValue AdjustLinear(ColorValue color,double amount,int channel)
		{
			double r=color.Components[0];
			double g=color.Components[1];
			double b=color.Components[2];
			r=ToLinear(r);
			g=ToLinear(g);
			b=ToLinear(b);
			switch(channel)
			{
				case 0:
				r=TintComponent(r,amount);
				g=TintComponent(g,amount);
				b=TintComponent(b,amount);
				break;
				case 1:
				r=ScaleComponent(r,amount);
				g=ScaleComponent(g,amount);
				b=ScaleComponent(b,amount);
				break;
			}
			r=ToSrgb(r);
			g=ToSrgb(g);
			b=ToSrgb(b);
			return new ColorValue(color.Alpha,color.ColorSpace,new double[]{r,g,b});
		}
		/// <summary>
		/// Multiplies one HSL part, chosen by channel (0 hue, 1 saturation, 2 luminance). Any other
		/// channel returns the HSL round-trip of the input unchanged.
		/// </summary>
		private ColorValue ScaleHsl(ColorValue color,double amount,int channel)
		{
			SRgbColorSpace space=new SRgbColorSpace();
			double hue;
			double sat;
			double lum;
			space.ToHsl(color,out hue,out sat,out lum);
			switch(channel)
			{
				case 0:
				hue*=amount;
				break;
				case 1:
				sat*=amount;
				break;
				case 2:
				lum*=amount;
				break;
			}
			return space.FromHsl(hue,sat,lum,color.Alpha);
		}
		private ColorValue OffsetHsl(ColorValue color,double offset,int channel)
		{
			SRgbColorSpace space=new SRgbColorSpace();
			double hue;
			double sat;
			double lum;
			space.ToHsl(color,out hue,out sat,out lum);
			switch(channel)
			{
				case 0:
				// Hue is reduced by the offset, while saturation and luminance are increased by
				// it.
				hue-=offset;
				break;
				case 1:
				sat+=offset;
				break;
				case 2:
				lum+=offset;
				break;
			}
			return space.FromHsl(hue,sat,lum,color.Alpha);
		}
		/// <summary>
		/// The two theme placeholders resolve to the scheme's major and minor font text. Any other
		/// typeface is returned as written, and a missing attribute gives an empty string.
		/// </summary>
		private string ResolveFont(DocumentElement2 fontNode)
		{
			string typeface=(fontNode.Attributes[5697]!=null)?((StringAttribute)fontNode.Attributes[5697]).Value:"";
			switch(typeface)
			{
				case"+mj-lt":
				return colorScheme.MajorFont.Text;
				case"+mn-lt":
				return colorScheme.MinorFont.Text;
				default:
				return typeface;
			}
		}
		public void ParseTextProperties(DocumentElement2 properties,Style style)
		{
			foreach(KeyValuePair<AttributeDefinition,IAttributeValue>pair in properties.Attributes)
			{
				// Unlike the other methods, this switch uses LocalName.Code rather than
				// LocalNameHash.
				switch(pair.Key.LocalName.Code)
				{
					case 86:
					style.Set<CellAlign>(Dalronia.Documents.Theme.Keys.Horizontal,ToCellAlign(pair.Value.Type));
					break;
					case 3265:
					style.Set<double>(Dalronia.Documents.Theme.Keys.OffsetX,ToPoints(pair.Value));
					break;
					case 3272:
					style.Set<double>(Dalronia.Documents.Theme.Keys.OffsetY,ToPoints(pair.Value));
					break;
					case 2682:
					double indent=ToPoints(pair.Value);
					style.Set<double>(Dalronia.Documents.Theme.Keys.Indent,indent);
					break;
					case 3192:
					// The column count is the raw length truncated to int.
					style.Set<int>(Dalronia.Documents.Theme.Keys.Columns,(int)GetAttributeLength(properties,3192));
					break;
				}
			}
			foreach(DocumentElement2 resultMargins in properties.Children3)
			{
				switch(resultMargins.Name.LocalNameHash)
				{
					case 640:
					ParseAutoNumber(resultMargins,style);
					break;
					case 645:
					ParseBulletImage(resultMargins,style);
					break;
					case 646:
					style.Set<string>(LegacyKeys.ListMarkerKey,GetAttributeValue(resultMargins,809));
					break;
					case 647:
					style.Set<ColorValue>(LegacyKeys.ColorKey,ParseColor(resultMargins));
					break;
					case 648:
					style.Set<bool>(LegacyKeys.InheritColorFlag,true);
					break;
					case 649:
					style.Set<string>(LegacyKeys.FontNameKey,ResolveFont(resultMargins));
					break;
					case 650:
					style.Set<bool>(LegacyKeys.InheritFontFlag,true);
					break;
					case 660:
					style.Set<string>(LegacyKeys.ListMarkerKey,"none");
					break;
					case 661:
					// Divided by 100000; for example, 150000 gives 1.5. The fallback case below
					// divides only by 100, so 1200 gives 12.
					style.Set<double>(LegacyKeys.MarginWidthKey,((double)(GetAttributeLength(resultMargins,5856)))/100/1000);
					break;
					case 662:
					style.Set<double>(LegacyKeys.MarginFallbackKey,((double)(GetAttributeLength(resultMargins,5856)))/100);
					break;
					case 663:
					style.Set<bool>(LegacyKeys.InheritFlag,true);
					break;
					case 1451:
					// A nested run-properties child is handed to ApplyRunProperties, so run keys
					// land in the same paragraph style.
					ApplyRunProperties(resultMargins,style);
					break;
					case 5024:
					ParseSpacingValue(resultMargins,style,Keys.ContentLeft,Keys.Height);
					break;
					case 5023:
					ParseSpacingValue(resultMargins,style,Keys.ContentTop,Keys.Width);
					break;
					case 3139:
					ParseSpacingValue(resultMargins,style,Keys.Scale,Keys.Padding);
					break;
				}
			}
		}
		private void ParseBulletImage(DocumentElement2 node,Style style)
		{
		}
		private void ParseAutoNumber(DocumentElement2 node,Style style)
		{
			// Attributes that are absent keep the struct defaults, Count 0 and Type null, and the
			// info is stored even when the node has no attributes.
			ColumnInfo info=new ColumnInfo();
			foreach(KeyValuePair<AttributeDefinition,IAttributeValue>pair in node.Attributes)
			{
				switch(pair.Key.LocalNameHash)
				{
					case 5095:
					info.Count=(int)GetAttributeLength(node,pair.Key.Hash);
					break;
					case 5695:
					info.Type=GetTypedAttribute(node,pair.Key.Hash);
					break;
				}
			}
			style.Set<ColumnInfo>(LegacyKeys.Columns,info);
		}
		public void ParseSpacing(DocumentElement2 body,Style style)
		{
			foreach(KeyValuePair<AttributeDefinition,IAttributeValue>pair in body.Attributes)
			{
				switch(pair.Key.LocalNameHash)
				{
					case 162:
					style.Set<VerticalAlign>(Dalronia.Documents.Theme.Keys.Vertical,ToVerticalAlign(pair.Value.Type));
					break;
					case 3089:
					double top=ToPoints(pair.Value);
					// Any NaN result is stored as 0. A value that is not a NumberAttribute already
					// comes back as 0 from ToPoints.
					top=double.IsNaN(top)?0:top;
					style.Set<double>(Dalronia.Documents.Theme.Keys.TopMargin,top);
					break;
					case 4462:
					double bottom=ToPoints(pair.Value);
					bottom=double.IsNaN(bottom)?0:bottom;
					style.Set<double>(Dalronia.Documents.Theme.Keys.BottomMargin,bottom);
					break;
					case 5590:
					double left=ToPoints(pair.Value);
					left=double.IsNaN(left)?0:left;
					style.Set<double>(Dalronia.Documents.Theme.Keys.LeftMargin,left);
					break;
					case 472:
					double right=ToPoints(pair.Value);
					right=double.IsNaN(right)?0:right;
					style.Set<double>(Dalronia.Documents.Theme.Keys.RightMargin,right);
					break;
				}
			}
			foreach(DocumentElement2 child in body.Children3)
			{
				switch(child.Name.LocalNameHash)
				{
					case 3613:
					ParseAutoFit(child,style);
					break;
				}
			}
		}
		private void ParseAutoFit(DocumentElement2 node,Style style)
		{
			foreach(KeyValuePair<AttributeDefinition,IAttributeValue>pair in node.Attributes)
			{
				switch(pair.Key.LocalNameHash)
				{
					case 2199:
					style.Set<double>(LegacyKeys.FontSizeScale,((double)(GetAttributeLength(node,2199)))/100/1000);
					break;
					case 3140:
					style.Set<double>(LegacyKeys.BaseOffset,((double)(GetAttributeLength(node,3140)))/100/1000);
					break;
				}
			}
		}
		/// <summary>
		/// Types 1–3 and any unlisted type all give Center. Only 4 and 5 give Top and Bottom.
		/// </summary>
		private VerticalAlign ToVerticalAlign(int type)
		{
			switch(type)
			{
				case 5:
				return VerticalAlign.Bottom;
				case 4:
				return VerticalAlign.Top;
				case 1:
				case 2:
				case 3:
				return VerticalAlign.Center;
				default:
				return VerticalAlign.Center;
			}
		}
		/// <summary>
		/// A percent child is divided by 100000 and goes under percentKey; a points child is
		/// divided by 100 and goes under pointsKey. For example, 90000 gives 0.9 and 600 gives 6.
		/// </summary>
		private void ParseSpacingValue(DocumentElement2 spacing,Style style,Key<double>percentKey,Key<double>pointsKey)
		{
			foreach(DocumentElement2 child in spacing.Children3)
			{
				switch(child.Name.LocalNameHash)
				{
					case 5027:
					style.Set<double>(percentKey,((double)(GetAttributeLength(child,5856)))/100/1000);
					break;
					case 5028:
					style.Set<double>(pointsKey,((double)(GetAttributeLength(child,5856)))/100);
					break;
				}
			}
		}
		/// <summary>
		/// Anything other than a NumberAttribute, including null, gives 0 rather than throwing.
		/// </summary>
		private double ToPoints(IAttributeValue value)
		{
			if(!(value is NumberAttribute))
			{
				return 0;
			}
			return ((double)(((NumberAttribute)value).Number))/PresentationReader.EmuPerPoint;
		}
		/// <summary>
		/// Types 1, 2, 3 and 6 all map to Both (justified), and unknown types map to Left.
		/// </summary>
		private CellAlign ToCellAlign(int type)
		{
			switch(type)
			{
				case 7:
				return CellAlign.Center;
				case 1:
				case 2:
				case 3:
				case 6:
				return CellAlign.Both;
				case 4:
				return CellAlign.Left;
				case 5:
				return CellAlign.Right;
				default:
				return CellAlign.Left;
			}
		}
		/// <summary>
		/// Each listed attribute that is present with Type 1 ORs in its own bits: 2048, 1024, 512,
		/// 256, then 192 (128|64) and 48 (32|16). For example, only the first and fifth set gives
		/// 2048|192 = 2240.
		/// </summary>
		public void ApplyTableFlags(DocumentElement2 table,Style style)
		{
			int borders=0;
			IAttributeValue border;
			if((border=table.Attributes[2091])!=null)
			{
				borders|=(border.Type==1)?2048:0;
			}
			if((border=table.Attributes[2930])!=null)
			{
				borders|=(border.Type==1)?1024:0;
			}
			if((border=table.Attributes[2077])!=null)
			{
				borders|=(border.Type==1)?512:0;
			}
			if((border=table.Attributes[2918])!=null)
			{
				borders|=(border.Type==1)?256:0;
			}
			if((border=table.Attributes[392])!=null)
			{
				borders|=(border.Type==1)?192:0;
			}
			if((border=table.Attributes[395])!=null)
			{
				borders|=(border.Type==1)?48:0;
			}
			style.Set<int>(Keys.SpecificityMask,borders);
			DocumentElement2 styleIdNode=table.FindChild(620762358);
			if(styleIdNode!=null)
			{
				// The style name is the text of the first child, so a style-id node with no
				// children makes the indexer throw. When the name is not among the table styles,
				// the levels stay as they are.
				string name=styleIdNode.Children3[0].ToString();
				Style named;
				if(report.Styles.TableStyles.TryGetValue(name,out named))
				{
					// The style is resolved before its Levels are replaced by the named table
					// style's Levels.
					style.Resolve();
					style.Levels=named.Levels;
				}
			}
		}
		/// <summary>
		/// Requires the attribute to be present as a NumberAttribute; otherwise the cast gives null
		/// and dereferencing it throws. The number is divided by 12700; for example, 25400 gives 2.
		/// </summary>
		public void ApplyLineWidth(DocumentElement2 line)
		{
			line.ElementStyle.Set<double>(Dalronia.Documents.Theme.Keys.ExplicitWidth,(line.Attributes[2423]as NumberAttribute).Number/12700d);
		}
		public void ParseBorders(DocumentElement2 borders,Style style)
		{
			foreach(DocumentElement2 border in borders.Children3)
			{
				// A side of 0 means the child is not one of the four edges. The case for 3136 also
				// leaves it at 0, so that child goes on to the shadow-color check below.
				Side side=0;
				switch(border.Name.LocalNameHash)
				{
					case 3132:
					side=Side.Bottom;
					break;
					case 3135:
					side=Side.Left;
					break;
					case 3137:
					side=Side.Right;
					break;
					case 3142:
					side=Side.Top;
					break;
					case 3136:
					break;
				}
				if(side!=0)
				{
					BorderSpec spec=new BorderSpec();
					if(border.Attributes[5970]!=null)
					{
						// Width is the number times 8, divided by 12700; for example, 12700 gives
						// 8. A missing attribute gives width 0.
						spec.Width=((NumberAttribute)border.Attributes[5970]).Number*8d/12700d;
					}
					else
					{
						spec.Width=0;
					}
					DocumentElement2 fill=border.FindChild(620761939);
					if(fill==null)
					{
						// An edge with no fill child is skipped entirely, so nothing is stored for
						// that side.
						continue;
					}
					spec.Color=ParseColor(fill);
					DocumentElement2 dash=border.FindChild(620761197);
					if(dash!=null)
					{
						IAttributeValue lineAtt=dash.Attributes[5856];
						switch(lineAtt.Type)
						{
							case 11:
							spec.Type=new IdentifierAttribute(51,"dash");
							break;
							case 1:
							spec.Type=new IdentifierAttribute(57,"dashDot");
							break;
							case 2:
							spec.Type=new IdentifierAttribute(59,"dot");
							break;
							case 3:
							spec.Type=new IdentifierAttribute(51,"lgDash");
							break;
							case 4:
							spec.Type=new IdentifierAttribute(57,"lgDashDot");
							break;
							case 5:
							spec.Type=new IdentifierAttribute(58,"lgDashDotDot");
							break;
							case 6:
							spec.Type=new IdentifierAttribute(139,"solid");
							break;
							case 7:
							spec.Type=new IdentifierAttribute(51,"sysDash");
							break;
							case 8:
							spec.Type=new IdentifierAttribute(57,"sysDashDot");
							break;
							case 9:
							spec.Type=new IdentifierAttribute(58,"sysDashDotDot");
							break;
							case 10:
							spec.Type=new IdentifierAttribute(59,"sysDot");
							break;
						}
					}
					// With no dash child, or a dash type not listed above, the border falls back
					// to "single".
					if(spec.Type==null)
					{
						spec.Type=new IdentifierAttribute(139,"single");
					}
					switch(side)
					{
						case Side.Bottom:
						style.Set<BorderSpec>(Keys.HeaderLeft,spec);
						break;
						case Side.Left:
						style.Set<BorderSpec>(Keys.HeaderBottom,spec);
						break;
						case Side.Right:
						style.Set<BorderSpec>(Keys.HeaderRight,spec);
						break;
						case Side.Top:
						style.Set<BorderSpec>(Keys.HeaderTop,spec);
						break;
					}
				}
				else if(border.Name.LocalName.Code==4947)
				{
					style.Set<ColorValue>(Dalronia.Documents.Theme.Keys.ShadowColor,ParseColor(border));
				}
			}
		}
		/// <summary>
		/// Returns an empty dictionary for null input. Keys run from −1 to 8; children with id 1929
		/// or an unlisted id are left out.
		/// </summary>
		public Dictionary<int,Style>ParseStyles(DocumentElement2 levels)
		{
			Dictionary<int,Style>list=new Dictionary<int,Style>();
			if(levels==null)
			{
				return list;
			}
			foreach(DocumentElement2 level in levels.Children3)
			{
				if(level.NameId!=1929)
				{
					Style style=new Style(level);
					// −2 marks an unrecognized level. ParseTextProperties still runs on such a
					// level before it is discarded.
					int i=-2;
					ParseTextProperties(level,style);
					switch(level.NameId)
					{
						case 1449:
						i=-1;
						break;
						case 3193:
						i=0;
						break;
						case 3194:
						i=1;
						break;
						case 3195:
						i=2;
						break;
						case 3196:
						i=3;
						break;
						case 3197:
						i=4;
						break;
						case 3198:
						i=5;
						break;
						case 3199:
						i=6;
						break;
						case 3200:
						i=7;
						break;
						case 3201:
						i=8;
						break;
					}
					if(i!=-2)
					{
						// Dictionary.Add throws if two children map to the same level key.
						list.Add(i,style);
					}
				}
			}
			return list;
		}
	}
	/// <summary>
	/// Carries the count and the type identifier that ParseAutoNumber reads from an auto-number
	/// node, stored as a single style value.
	/// </summary>
	internal struct ColumnInfo
	{
		private int count;
		private IdentifierAttribute type;
		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				count=value;
			}
		}
		public IdentifierAttribute Type
		{
			get
			{
				return type;
			}
			set
			{
				type=value;
			}
		}
	}
}
