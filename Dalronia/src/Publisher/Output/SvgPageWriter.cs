/*
 * Writes the pages of an OutputContext as XML. Each abstract OutputItemKind is turned into an
 * element or attribute name from a table the subclass supplies, so one body of writing logic can
 * serve more than one markup dialect. Path geometry reaches the writer through the PathBuilder
 * callbacks it overrides: each segment transfers into it, and its coordinates are mapped through
 * CurrentMatrix and appended as path-data text. For each page, WritePage first walks the page's
 * forms to name the fonts, forms, images, color spaces and clip paths they use, then writes the
 * content and the form definitions. Save runs WriteStream, then SetOptions for each page with
 * progress reporting, then Finish.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing.Imaging;
using Dalronia.Fonts;
using System.Collections.Generic;
using Dalronia.Publisher.Configuration;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Text;
using Dalronia.Drawing.Text;
using System.Drawing;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Publisher.Output.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.OptionalContent;
using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;

namespace Dalronia.Publisher.Output
{

	/// <summary>
	/// Because it inherits the path builder, path segments call MoveTo, Circle and the other
	/// overrides directly on this writer, which turns them into text in PathBuilder2.
	/// </summary>
	internal abstract class SvgPageWriter : Dalronia.Drawing.PathBuilder, IOutputWriter
	{

		protected Settings OutputSettings;
		/// <summary>
		/// Holds the writer for the text element in progress, because glyph runs are written from
		/// the TextLayouter RunFlushed event, which has no writer argument.
		/// </summary>
		protected XmlWriter CurrentWriter;
		/// <summary>
		/// Set by EndPath while a path is formatted and reset at the start of FormatPathData, so it
		/// reflects only the last path formatted.
		/// </summary>
		protected bool UseEvenOddFill;
		protected OutputContext Document;
		/// <summary>
		/// Receives the path data of the path being formatted; FormatPathData replaces it with a
		/// new builder for every path.
		/// </summary>
		protected StringBuilder PathBuilder2;
		/// <summary>
		/// Created on the first WriteText call and then kept for the rest of the writer's life.
		/// </summary>
		protected TextLayouter TextRenderer;
		/// <summary>
		/// Built from the default optional-content configuration; WriteGroup asks it whether a
		/// group is visible.
		/// </summary>
		private readonly ViewContext viewContext;
		protected bool DownsampleImages;
		protected double Dpi;

		protected abstract string ColorSpaceName(ColorSpaceKind kind);

		protected abstract string ColorName(ColorValue color);

		protected abstract string FormatTransform(double[] values);

		protected abstract void WriteGlyphRun(AffineMatrix matrix, TextLayouter.RunState run);

		/// <summary>
		/// Maps incoming coordinates to output coordinates; starts as identity and is set to the
		/// page matrix by WritePage.
		/// </summary>
		protected AffineMatrix CurrentMatrix = new AffineMatrix(1, 0, 0, 1, 0, 0);
		/// <summary>
		/// Number of decimals used when path values, opacities, miter limits and dash values are
		/// formatted.
		/// </summary>
		protected int Precision = 4;
		
		/// <summary>
		/// Replaced by the table passed to the constructor; a kind missing from that table is not
		/// written at all.
		/// </summary>
		private Dictionary<OutputItemKind, string> elementNames = new Dictionary<OutputItemKind, string>();
		/// <summary>
		/// The …NameMap dictionaries keep a resource's name for the writer's whole life, so it
		/// stays the same across pages. The Used… dictionaries record only what the current page
		/// refers to and are cleared by CollectResources(PageView).
		/// </summary>
		protected ChainedDictionary<Dalronia.Fonts.Font, string> UsedFontNames = new ChainedDictionary<Dalronia.Fonts.Font, string>();
		protected ChainedDictionary<Dalronia.Fonts.Font, string> FontNameMap = new ChainedDictionary<Dalronia.Fonts.Font, string>();
		protected ChainedDictionary<PathRecorder, string> UsedFormNames = new ChainedDictionary<PathRecorder, string>();
		protected ChainedDictionary<PathRecorder, string> FormNameMap = new ChainedDictionary<PathRecorder, string>();
		protected ChainedDictionary<IRasterImage, string> UsedImageNames = new ChainedDictionary<IRasterImage, string>();
		protected ChainedDictionary<IRasterImage, string> ImageNameMap = new ChainedDictionary<IRasterImage, string>();
		protected ChainedDictionary<ColorModel, string> UsedColorSpaceNames = new ChainedDictionary<ColorModel, string>();
		protected ChainedDictionary<ColorModel, string> ColorSpaceNameMap = new ChainedDictionary<ColorModel, string>();
		protected ChainedDictionary<PathCollection, string> UsedClipPathNames = new ChainedDictionary<PathCollection, string>();
		protected ChainedDictionary<PathCollection, string> ClipPathNameMap = new ChainedDictionary<PathCollection, string>();
		/// <summary>
		/// Each resource is pushed here the first time the current page uses it, so the stack lists
		/// the page's resources in order of first use; it is cleared at the start of each page.
		/// </summary>
		protected Stack<object> ResourceStack = new Stack<object>();

		/// <summary>
		/// The element table replaces the field's empty default. The downsampling settings are read
		/// once here; the configuration entry must be a GeneralOutputSettings or the cast throws.
		/// </summary>
		public SvgPageWriter(OutputContext document, Dictionary<OutputItemKind, string> elementNames)
		{
			this.Document = document;
			this.elementNames = elementNames;
			viewContext = new ViewContext(document.OptionalContent.Default);
			var settings = (GeneralOutputSettings)document.Configuration[Dalronia.Configuration.SettingsSection.GeneralOutputSettings];
			DownsampleImages = settings.MakeDownsampling;
			Dpi = settings.DPI;
		}

		/// <summary>
		/// When false, text is not scanned for fonts during resource collection, so no font names
		/// are registered.
		/// </summary>
		protected virtual bool EmbedFonts
		{
			get { return false; }
		}

		/// <summary>
		/// When false, the image indexer returns the image's BaseURI instead of registering a name,
		/// so images are referenced rather than named as resources.
		/// </summary>
		protected virtual bool EmbedImages
		{
			get { return true; }
		}

		/// <summary>Whether very long paths are written in pieces; the XPS writer asks for it.</summary>
		protected virtual bool SplitLongPaths
		{
			get { return false; }
		}

		/// <summary>
		/// Passed to the TextLayouter when WriteText creates it; changing the value later does not
		/// affect a layouter that already exists.
		/// </summary>
		protected virtual bool SubsetFonts
		{
			get { return false; }
		}

		/// <summary>
		/// Passed to the line cap and line join conversions, and selects a comma instead of a space
		/// between dash values.
		/// </summary>
		protected virtual bool UseCompactNumbers
		{
			get { return true; }
		}

		/// <summary>
		/// When true, dash lengths and the dash offset are divided by the stroke width, which gives
		/// them in units of the line width.
		/// </summary>
		protected virtual bool ScaleDashesByWidth
		{
			get { return false; }
		}

		/// <summary>
		/// When true, the stroke color is written even when the color reports IsZero.
		/// </summary>
		protected virtual bool AlwaysWriteColor
		{
			get { return true; }
		}

		/// <summary>
		/// A kind missing from the table is dropped silently. A name beginning with "%" is written
		/// as an XML comment holding the rest of the name and the value, instead of as an
		/// attribute: "%Clip" with "M 0,0" gives the comment "Clip : M 0,0".
		/// </summary>
		private void WriteAttribute(XmlWriter writer, OutputItemKind kind, string value)
		{
			string name;
			if (elementNames.TryGetValue(kind, out name))
			{
				if (!name.StartsWith("%"))
				{
					writer.WriteAttributeString(name, value);
				}
				else
				{
					writer.WriteComment(name.Substring(1) + " : " + value);
				}
			}
		}

		private void WriteStartElement(XmlWriter writer, OutputItemKind kind)
		{
			string name;
			if (elementNames.TryGetValue(kind, out name))
			{
				writer.WriteStartElement(name);
			}
		}

		/// <summary>
		/// Tests the same table as WriteStartElement, so an end tag is written only when a start
		/// tag was, which keeps elements balanced.
		/// </summary>
		private void WriteEndElement(XmlWriter writer, OutputItemKind kind)
		{
			if (elementNames.ContainsKey(kind))
			{
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Names are numbered from the map's size before the new entry is added, so the first font
		/// gets Font1 and the second Font2. The other New…Name methods work the same way.
		/// </summary>
		protected virtual string NewFontName(Dalronia.Fonts.Font font)
		{
			return "Font" + (FontNameMap.Count + 1);
		}

		protected virtual string NewFormName(PathRecorder form)
		{
			return "Form" + (FormNameMap.Count + 1);
		}

		protected virtual string NewImageName(IRasterImage image)
		{
			return "Image" + (ImageNameMap.Count + 1);
		}

		protected virtual string NewColorSpaceName(ColorModel colorSpace)
		{
			return "CS" + (ColorSpaceNameMap.Count + 1);
		}

		protected virtual string NewClipPathName(PathCollection clipPath)
		{
			return "ClipPath" + (ClipPathNameMap.Count + 1);
		}

		/// <summary>
		/// Each resource indexer gets or creates the lasting name. On the first use within the page
		/// it also records the name in the Used map and pushes the resource onto ResourceStack;
		/// later lookups on the same page only return the name.
		/// </summary>
		protected string this[PathCollection clipPath]
		{
			get
			{
				string name;
				if (!ClipPathNameMap.TryGetValue(clipPath, out name))
				{
					ClipPathNameMap[clipPath] = name = NewClipPathName(clipPath);
				}
				if (!UsedClipPathNames.ContainsKey(clipPath))
				{
					UsedClipPathNames[clipPath] = name;
					ResourceStack.Push(clipPath);
				}
				return name;
			}
		}

		protected string this[Dalronia.Fonts.Font font]
		{
			get
			{
				string name;
				if (!FontNameMap.TryGetValue(font, out name))
				{
					name = NewFontName(font);
					FontNameMap[font] = name;
				}
				
				if (!UsedFontNames.ContainsKey(font))
				{
					UsedFontNames[font] = name;
					ResourceStack.Push(font);
				}
				return name;
			}
		}
		
		protected string this[PathRecorder form]
		{
			get
			{
				string name;
				if (!FormNameMap.TryGetValue(form, out name))
				{
					FormNameMap[form] = name = NewFormName(form);
				}
				if (!UsedFormNames.ContainsKey(form))
				{
					UsedFormNames[form] = name;
					ResourceStack.Push(form);
				}
				return name;
			}
		}

		protected string this[IRasterImage image]
		{
			get
			{
				// With embedding off, the BaseURI is returned and nothing is recorded in either
				// map or on the stack.
				if (!this.EmbedImages)
				{
					return image.BaseURI;
				}
				string name;
				if (!ImageNameMap.TryGetValue(image, out name))
				{
					ImageNameMap[image] = name = NewImageName(image);
				}
				if (!UsedImageNames.ContainsKey(image))
				{
					UsedImageNames[image] = name;
					ResourceStack.Push(image);
				}
				return name;
			}
		}

		protected string this[ColorValue color]
		{
			get
			{
				return ColorName(color);
			}
		}
		
		protected string this[ColorModel colorSpace]
		{
			get
			{
				// Spaces that need their own definition get a generated name and are registered
				// like other resources. Device and direct spaces use a fixed name from
				// ColorSpaceName and are not recorded. Any other kind throws.
				switch (colorSpace.Type)
				{
					case ColorSpaceKind.CalGray:
					case ColorSpaceKind.CalRGB:
					case ColorSpaceKind.DeviceN:
					case ColorSpaceKind.Lab:
					case ColorSpaceKind.ICCBased:
					case ColorSpaceKind.CalGray2:
					case ColorSpaceKind.Pattern:
					case ColorSpaceKind.Separation:
					case ColorSpaceKind.Indexed:
						string name;
						if (!ColorSpaceNameMap.TryGetValue(colorSpace, out name))
						{
							ColorSpaceNameMap[colorSpace] = name = NewColorSpaceName(colorSpace);
						}
						if (!UsedColorSpaceNames.ContainsKey(colorSpace))
						{
							UsedColorSpaceNames[colorSpace] = name;
							ResourceStack.Push(colorSpace);
						}
						return name;
					case ColorSpaceKind.DeviceGray:
					case ColorSpaceKind.DeviceRGB:
					case ColorSpaceKind.DeviceCMYK:
					case ColorSpaceKind.CalGrayDirect:
					case ColorSpaceKind.CalRgb:
					case ColorSpaceKind.Lab2:
					case ColorSpaceKind.IccBased:
						return this.ColorSpaceName(colorSpace.Type);
					default:
						throw new Exception("Incorrect or unknown ColorSpace");
				}
			}
		}

		/// <summary>
		/// Only pattern and DeviceN colors need resources; for a pattern, the graphics in the
		/// pattern space's Document are registered as well. The names are fetched only for the
		/// registration the indexers do as a side effect.
		/// </summary>
		private void CollectResources(ColorValue color)
		{
			switch (color.ColorSpace.Type)
			{
				case ColorSpaceKind.Pattern:
					var patternName = this[color.ColorSpace];
					CollectResources((color.ColorSpace as PatternColorSpace).Document);
					break;
				case ColorSpaceKind.DeviceN:
					var spaceName = this[color.ColorSpace];
					break;
			}
		}

		private void CollectResources(FillOptions fill)
		{
			if (fill != null)
				CollectResources(fill.Color);
		}

		private void CollectResources(StrokeOptions stroke)
		{
			if (stroke != null)
				CollectResources(stroke.Color);
		}

		private void CollectResources(PathCollection clipPath)
		{
			if (clipPath == null)
				return;
			var name = this[clipPath];
		}

		/// <summary>
		/// Registers every form in the context's StateCache, then recurses into each form's
		/// contents, so nested forms are found too. A null context does nothing.
		/// </summary>
		private void CollectResources(GraphicsContext context)
		{
			if (context == null)
				return;
			foreach (PathRecorder form in context.StateCache)
			{
				var name = this[form];
				CollectResources(form.State);
			}
		}

		private void CollectResources(PathGraphic path)
		{
			CollectResources(path.FillOptions);
			CollectResources(path.StrokeOptions);
		}

		private void CollectResources(TextGraphic text)
		{
			// Fonts are gathered only when EmbedFonts is on; fill and stroke colors are gathered
			// either way.
			if (!this.EmbedFonts)
			{
				CollectResources(text.FillOptions);
				CollectResources(text.StrokeOptions);
				return;
			}
			var span = text.Text;
			if (span.IsEmpty) return;
			
			var navigator = new TextNavigator(text.Text.Start);
			int limit = 0xffff;

			Dalronia.Fonts.Font lastFont = null;
			while (navigator.MoveNext(text.Text.End, limit))
			{
				// Looks up a font only at cluster starts, and only when it differs from the
				// previous one, so a run of characters in one font costs one lookup; the indexer
				// ignores repeats in any case.
				if (navigator.Entry.IsClusterStart && navigator.Font.Font != lastFont)
				{
					lastFont = navigator.Font.Font;
					var name = this[lastFont];
				}
			}

			CollectResources(text.FillOptions);
			CollectResources(text.StrokeOptions);
		}

		private void CollectResources(FormGraphic form)
		{
			var name = this[form.Form];
			CollectResources(form.Form.State);
		}

		private void CollectResources(BitmapGraphic image)
		{
			var name = this[image.Bitmap];
		}

		/// <summary>
		/// Child types other than the five handled here are skipped, whereas WriteGroup throws for
		/// them.
		/// </summary>
		private void CollectResources(GraphicsGroup group)
		{
			CollectResources(group.Mask);
			CollectResources(group.Clip);
			foreach (IGraphicsItem content in group.Children)
			{
				if (content is GraphicsGroup)
					CollectResources(content as GraphicsGroup);
				else if (content is PathGraphic)
					CollectResources(content as PathGraphic);
				else if (content is TextGraphic)
					CollectResources(content as TextGraphic);
				else if (content is FormGraphic)
					CollectResources(content as FormGraphic);
				else if (content is BitmapGraphic)
					CollectResources(content as BitmapGraphic);
			}
		}

		/// <summary>
		/// Starts a new page: the per-page Used maps and the stack are emptied, but the name maps
		/// are kept, so names repeat across pages. Only the contents of each form in the page's
		/// StateCache are walked; the forms themselves get names only when content or a pattern
		/// refers to them.
		/// </summary>
		protected void CollectResources(PageView page)
		{
			ResourceStack.Clear();
			UsedFontNames.Clear();
			UsedFormNames.Clear();
			UsedImageNames.Clear();
			UsedColorSpaceNames.Clear();
			UsedClipPathNames.Clear();
			foreach (PathRecorder form in page.StateCache)
			{
				CollectResources(form.State);
			}
		}

		/// <summary>
		/// Scales a 0–1 component to 0–255, truncates it and writes two upper-case hex digits: 0.5
		/// gives 127 and "7F", and 1 gives "FF".
		/// </summary>
		protected string FormatHex(double value)
		{
			return ((int)(value * 255)).ToString("X2");
		}

		protected void WriteImageFormat(Image image, ImageFormat format, Stream stream, bool write)
		{
			if (write)
				image.Save(stream, format);
		}

		/// <summary>
		/// Returns the file extension for the format and, when write is true, saves the image to
		/// the stream in that format. Formats other than the six checked here are saved as PNG and
		/// reported as "png".
		/// </summary>
		protected virtual string SaveImage(ImageFormat format, Image image, Stream stream, bool write)
		{
			if (format == ImageFormat.Bmp)
			{
				this.WriteImageFormat(image, ImageFormat.Bmp, stream, write);
				return "bmp";
			}
			if (format == ImageFormat.Gif)
			{
				this.WriteImageFormat(image, ImageFormat.Gif, stream, write);
				return "gif";
			}
			if (format == ImageFormat.Jpeg)
			{
				this.WriteImageFormat(image, ImageFormat.Jpeg, stream, write);
				return "jpg";
			}
			if (format == ImageFormat.Icon)
			{
				this.WriteImageFormat(image, ImageFormat.Icon, stream, write);
				return "ico";
			}
			if (format == ImageFormat.Png)
			{
				this.WriteImageFormat(image, ImageFormat.Png, stream, write);
				return "png";
			}
			if (format == ImageFormat.Tiff)
			{
				this.WriteImageFormat(image, ImageFormat.Tiff, stream, write);
				return "tiff";
			}
			this.WriteImageFormat(image, ImageFormat.Png, stream, write);
			return "png";
		}

		/// <summary>
		/// Passing write as false only yields the extension, so the null stream is never touched.
		/// </summary>
		protected string SaveImage(ImageResource resource)
		{
			return this.SaveImage(resource.Format, resource.Image, null, false);
		}

		protected string SaveImage(ImageResource resource, Stream stream)
		{
			return this.SaveImage(resource.Format, resource.Image, stream, true);
		}

		/// <summary>
		/// Doubles and ints are formatted with Precision, and chars and strings are appended as
		/// they are; values of any other type are ignored.
		/// </summary>
		protected void AppendPathValues(params object[] values)
		{
			foreach (var obj in values)
			{
				if (obj is double)
				{
					CommonUtilities.AppendDouble((double)obj, PathBuilder2, Precision);
				}
				else if (obj is int)
				{
					CommonUtilities.AppendDouble((int)obj, PathBuilder2, Precision);
				}
				else if (obj is char)
				{
					PathBuilder2.Append((char)obj);
				}
				else if (obj is string)
				{
					PathBuilder2.Append((string)obj);
				}
			}
		}

		/// <summary>
		/// Coordinates are mapped through CurrentMatrix here, so path data is already in output
		/// space and paths need no transform attribute of their own.
		/// </summary>
		public override void MoveTo(double x, double y)
		{
			CurrentMatrix.Transform(ref x, ref y);
			AppendPathValues("M ", x, ',', y, ' ');
		}

		public override void SetPosition(double x, double y)
		{
			CurrentMatrix.Transform(ref x, ref y);
			AppendPathValues("L ", x, ',', y, ' ');
		}

		/// <summary>
		/// A full circle is drawn as two half arcs, because an arc whose start and end points
		/// coincide is dropped in SVG. The radius is scaled by M11 only. With the identity matrix,
		/// centre (50,50) and r 10, the output is "M 40,50 A 10,10 0 1 0 60,50 A 10,10 0 1 0 40,50
		/// Z".
		/// </summary>
		public override void Circle(double x, double y, double r)
		{
			r *= this.CurrentMatrix.M11;
			this.CurrentMatrix.Transform(ref x, ref y);
			this.AppendPathValues("M ", x - r, ',', y, " A ", r, ',', r, " 0 1 0 ", (x + r), ',', y, ' ');
			this.AppendPathValues("A ", r, ',', r, " 0 1 0 ", (x - r), ',', y, " Z ");
		}

		/// <summary>
		/// Draws the same two-half-arc shape as Circle, but with separate radii and split top to
		/// bottom: it moves to the top point, arcs to the bottom point and arcs back. Both radii
		/// are scaled by M11.
		/// </summary>
		public override void Line(double x, double y, double radiusX, double radiusY)
		{
			radiusX *= this.CurrentMatrix.M11;
			radiusY *= this.CurrentMatrix.M11;
			this.CurrentMatrix.Transform(ref x, ref y);
			this.AppendPathValues("M ", x, ',', (y - radiusY), " A ", radiusX, ',', radiusY, " 0 1 0 ", x, ',', (y + radiusY), ' ');
			this.AppendPathValues("A ", radiusX, ',', radiusY, " 0 1 0 ", x, ',', (y - radiusY), " Z ");
		}

		/// <summary>
		/// Starts at the centre and draws one arc to the point at endAngle on the ellipse. A
		/// negative sweep sets the sweep flag, and a sweep larger than π sets the large-arc flag;
		/// for start 0 and end π/2 both flags are 0. Angles are in radians, as Math.Cos and
		/// Math.Sin require.
		/// </summary>
		public override void Chord(double x, double y, double radiusX, double radiusY, double startAngle, double endAngle, bool clockwise)
		{
			radiusX *= this.CurrentMatrix.M11;
			radiusY *= this.CurrentMatrix.M11;
			this.CurrentMatrix.Transform(ref x, ref y);
			this.AppendPathValues("M ", x, ',', y, ' ');
			double endX = x + radiusX * Math.Cos(endAngle);
			double endY = y + radiusY * Math.Sin(endAngle);
			double sweep = endAngle - startAngle;
			int sweepFlag = 0;
			if(sweep < 0)
			{
				sweepFlag = 1;
			}
			int largeArc = 0;
			if(Math.Abs(sweep) > Math.PI)
			{
				largeArc = 1;
			}
			this.AppendPathValues("A ", radiusX, ' ', radiusY, " 0 ", largeArc, ' ', sweepFlag, ' ', endX, ' ', endY, ' ');
		}

		/// <summary>
		/// Writes a cubic curve: two control points and the end point, each mapped through
		/// CurrentMatrix.
		/// </summary>
		public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			this.CurrentMatrix.Transform(ref x1, ref y1);
			this.CurrentMatrix.Transform(ref x2, ref y2);
			this.CurrentMatrix.Transform(ref x3, ref y3);
			this.AppendPathValues("C ", x1, ',', y1, ' ', x2, ',', y2, ' ', x3, ',', y3, ' ');
		}

		/// <summary>
		/// Writes a quadratic curve: a control point and the end point.
		/// </summary>
		public override void Ellipse(double x1, double y1, double x2, double y2)
		{
			this.CurrentMatrix.Transform(ref x1, ref y1);
			this.CurrentMatrix.Transform(ref x2, ref y2);
			this.AppendPathValues("Q ", x1, ',', y1, ' ', x2, ',', y2, ' ');
		}

		/// <summary>
		/// Writes the close-path command.
		/// </summary>
		public override void BeginPath()
		{
			this.AppendPathValues("Z ");
		}

		/// <summary>
		/// Marks the path for even-odd filling, so WritePath adds a fill-rule attribute, and writes
		/// the F 0 marker into the data.
		/// </summary>
		public override void EndPath()
		{
			UseEvenOddFill = true;
			AppendPathValues("F 0 ");
		}

		/// <summary>
		/// Treats the last entry as the dash offset and the entries before it as dash lengths, all
		/// divided by scale. With more than three entries the dash count is rounded down to an even
		/// number: {4,2,1,2,0,3} at scale 1 gives dashes 4,2,1,2 and offset 3.
		/// </summary>
		private double SplitDashPattern(double[] pattern, double scale, out double[] dashes)
		{
			int i;
			int length = pattern.Length;
			switch (length)
			{
				case 2:
					dashes = new[]
						{
							pattern[0] / scale,
							pattern[0] / scale
						};
					return pattern[1] / scale;
				case 3:
					dashes = new[]
						{
							pattern[0] / scale,
							pattern[1] / scale
						};
					return pattern[2] / scale;
				default:
					dashes = new double[(pattern.Length - 1) / 2 * 2];
					for (i = 0; i < dashes.Length; i++)
						dashes[i] = pattern[i] / scale;
					return pattern[pattern.Length - 1] / scale;
			}
		}

		/// <summary>
		/// Writes only values that differ from what the code treats as defaults: opacity below 1, a
		/// miter limit other than 10, a width other than 1 and a non-zero dash offset. A null
		/// stroke or color writes nothing.
		/// </summary>
		protected void WriteStrokeAttributes(XmlWriter writer, StrokeOptions stroke)
		{
			if (stroke == null || stroke.Color == null)
				return;
			if (!stroke.Color.IsZero || AlwaysWriteColor)
			{
				WriteAttribute(writer, OutputItemKind.Stroke, this[stroke.Color]);
			}
			if (stroke.Color.Alpha < 1)
			{
				WriteAttribute(writer, OutputItemKind.StrokeOpacity, CommonUtilities.FormatDouble(stroke.Color.Alpha, Precision));
			}
			var compact = UseCompactNumbers;
			string text = CommonUtilities.LineCapToString(stroke.LineCap, compact);
			if (text != null)
			{
				WriteAttribute(writer, OutputItemKind.StrokeStartLineCap, text);
			}
			text = CommonUtilities.LineCapToString(stroke.LineCap, compact);
			if (text != null)
			{
				WriteAttribute(writer, OutputItemKind.StrokeEndLineCap, text);
			}
			text = CommonUtilities.LineJoinToString(stroke.LineJoin, compact);
			if (text != null)
			{
				WriteAttribute(writer, OutputItemKind.StrokeLineJoin, text);
			}
			if (stroke.MiterLimit != 10)
			{
				WriteAttribute(writer, OutputItemKind.StrokeMiterLimit, CommonUtilities.FormatDouble(stroke.MiterLimit, Precision));
			}
			if (stroke.Width != 1)
			{
				// Positive widths under 0.01 are raised to 0.01, so a width of 0.004 is written as
				// 0.01. The width is formatted with four decimals here, not with Precision.
				if (stroke.Width > 0 && stroke.Width < 0.01)
					WriteAttribute(writer, OutputItemKind.StrokeThickness, CommonUtilities.FormatDouble(0.01, 4));
				else
					WriteAttribute(writer, OutputItemKind.StrokeThickness, CommonUtilities.FormatDouble(stroke.Width, 4));
			}
			double[] dashes = stroke.DashStyle.Values;
			// Dashes are written only for patterns with at least two values and a positive width.
			// For example, values {3,2,0} with width 2 and ScaleDashesByWidth on give dashes 1.5
			// and 1 with offset 0, so no offset attribute is written.
			if (dashes != null && dashes.Length > 1 && stroke.Width > 0)
			{
				text = CommonUtilities.LineCapToString(stroke.LineCap, compact);
				if (text != null)
				{
					WriteAttribute(writer, OutputItemKind.StrokeDashCap, text);
				}
				double scale = 1;
				if (ScaleDashesByWidth)
				{
					scale = stroke.Width;
				}
				double offset = SplitDashPattern(stroke.DashStyle.Values, scale, out dashes);
				string separator = " ";
				if (compact)
				{
					separator = ",";
				}
				WriteAttribute(writer, OutputItemKind.StrokeDashArray, CommonUtilities.FormatDoubles(dashes, separator, Precision));
				if (offset != 0)
				{
					WriteAttribute(writer, OutputItemKind.StrokeDashOffset, CommonUtilities.FormatDouble(offset, Precision));
				}
			}
		}

		/// <summary>
		/// Hook for subclasses to write a prefix into the builder before the first segment.
		/// </summary>
		protected virtual void BeginPath(StringBuilder builder)
		{
		}

		/// <summary>
		/// Each segment transfers itself into this writer, which calls back the path overrides
		/// above. Every command those overrides write ends in a space, so the last character is cut
		/// off; Math.Max keeps an empty path as an empty string.
		/// </summary>
		protected string FormatPathData(IPathSource<double> path)
		{
			UseEvenOddFill = false;
			PathBuilder2 = new StringBuilder();
			BeginPath(PathBuilder2);
			foreach (IPathBuilder<double> segment in path.Segments)
				segment.Transfer(this);
			return PathBuilder2.ToString(0, Math.Max(0, PathBuilder2.Length - 1));
		}
		
		/// <summary>
		/// The path data is formatted before the fill-rule test because formatting is what sets
		/// UseEvenOddFill.
		/// </summary>
		protected virtual void WritePath(XmlWriter writer, PathGraphic path)
		{
			if (path == null || path.Path == null)
				return;
			WriteStartElement(writer, OutputItemKind.Path);
			WriteAttribute(writer, OutputItemKind.PathData, FormatPathData(path.Path));
			WriteFillStyle(writer, path.FillOptions);
			WriteStrokeAttributes(writer, path.StrokeOptions);
			if (UseEvenOddFill)
			{
				WriteAttribute(writer, OutputItemKind.FillRule, "evenodd");
			}
			WriteEndElement(writer, OutputItemKind.Path);
		}

		protected abstract void WriteFillStyle(XmlWriter writer, FillOptions fill);

		/// <summary>
		/// The transform attribute, fill and stroke are written only when the Text kind has an
		/// element name; otherwise glyph runs go straight into the enclosing element.
		/// </summary>
		protected virtual void WriteText(XmlWriter writer, TextGraphic text)
		{
			var span = text.Text;
			if (span.IsEmpty)
				return;
			// The layouter and its RunFlushed handler are set up once, so WriteGlyphRun is never
			// subscribed twice.
			if (TextRenderer == null)
			{
				TextRenderer = new TextLayouter(SubsetFonts);
				TextRenderer.RunFlushed += WriteGlyphRun;
			}
			string name;
			var hasElement = elementNames.TryGetValue(OutputItemKind.Text, out name);
			if (hasElement)
			{
				WriteStartElement(writer, OutputItemKind.Text);
				if (!AffineMatrix.IsNullOrIdentity(text.Transform))
				{
					// Path coordinates are already mapped through CurrentMatrix, so the text
					// transform is wrapped between the current matrix and its inverse to act in
					// that mapped space.
					var matrix = CurrentMatrix.Multiply(text.Transform).Multiply(CurrentMatrix.Invert());
					var values = new[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY };
					WriteAttribute(writer, OutputItemKind.Transform, FormatTransform(values));
				}
				WriteFillStyle(writer, text.FillOptions);
				WriteStrokeAttributes(writer, text.StrokeOptions);
			}

			// Set before LayoutText so that WriteGlyphRun, called through RunFlushed, has the
			// writer at hand.
			CurrentWriter = writer;

			TextRenderer.LayoutText(text, GetFontId(text.Text.Start.Owner));
			WriteEndElement(writer, OutputItemKind.Text);
		}

		protected abstract int GetFontId(TextData textData);
		
		/// <summary>
		/// Returns null by default; subclasses can return extra options for the form element.
		/// </summary>
		protected virtual string GetFormOptions(PathRecorder form, BoundingRect bounds)
		{
			return null;
		}

		protected virtual void WriteForm(XmlWriter writer, PathRecorder form, BoundingRect bounds)
		{
			WriteStartElement(writer, OutputItemKind.Form);
			WriteAttribute(writer, OutputItemKind.FormName, GetFormName(form));
			WriteAttribute(writer, OutputItemKind.FormLabel, GetFormLabel(form, bounds));
			WriteAttribute(writer, OutputItemKind.FormOptions, GetFormOptions(form, bounds));
			WriteEndElement(writer, OutputItemKind.Form);
		}
		

		protected abstract string GetFormName(PathRecorder form);
		
		protected abstract string GetFormLabel(PathRecorder form, BoundingRect bounds);

		/// <summary>
		/// Effective resolution is pixels × 72 ÷ placed size. A 600-pixel-wide image placed 144
		/// units wide is 300 dpi; with Dpi at 150 it is resized to 150 × 144 ÷ 72 = 300 pixels. An
		/// axis already at or below Dpi keeps its resolution, and nothing happens when both axes
		/// are.
		/// </summary>
		private void DownsampleImage(BitmapGraphic image)
		{
			if (!this.DownsampleImages)
				return;
			var horizontalDpi = image.Bitmap.Width * 72 / image.Position.Width;
			var verticalDpi = image.Bitmap.Height * 72 / image.Position.Height;
			if(horizontalDpi <= Dpi && verticalDpi <= Dpi)
				return;
			horizontalDpi = Math.Min(Dpi, horizontalDpi);
			verticalDpi = Math.Min(Dpi, verticalDpi);
			image.Bitmap.Resize((int)(horizontalDpi * image.Position.Width / 72), (int)(verticalDpi * image.Position.Height / 72));
		}

		/// <summary>
		/// Returns an empty string by default; subclasses return how a mask is referred to.
		/// </summary>
		protected virtual string GetMaskReference(GraphicsContext mask)
		{
			return string.Empty;
		}

		/// <summary>
		/// Joins the data of each path in the collection with ";". FormatPathData builds a fresh
		/// buffer for each path.
		/// </summary>
		protected virtual string FormatClipPath(PathCollection clipPath)
		{
			string result = string.Empty;
			var first = true;
			foreach (PathBuilder<double> path in clipPath.Paths)
			{
				if (!first)
				{
					result += ";";
				}
				result += this.FormatPathData(path);
				first = false;
			}
			return result;
		}

		protected abstract void WriteImage(XmlWriter writer, BitmapGraphic image);

		protected abstract void WritePageContent(XmlWriter writer, PageView page);
		
		protected abstract void WritePageAttributes(XmlWriter writer, PageView page);
		
		protected abstract AffineMatrix GetPageMatrix(PageView page);

		/// <summary>
		/// A group hidden in the default view is skipped together with all its children. A
		/// transformed group uses its own element kind, so the subclass's table can give it a
		/// different name from a plain group.
		/// </summary>
		private void WriteGroup(XmlWriter writer, GraphicsGroup group)
		{
			if(group.OptionalContent != null && !group.OptionalContent.IsVisible(viewContext))
				return;
			bool transformed = !AffineMatrix.IsNullOrIdentity(group.Transform);
			if (transformed)
			{
				WriteStartElement(writer, OutputItemKind.TransformedGroup);
			}
			else
			{
				WriteStartElement(writer, OutputItemKind.Group);
			}
			// As in WriteText, the group transform is expressed in the space already produced by
			// CurrentMatrix.
			if (!AffineMatrix.IsNullOrIdentity(group.Transform))
			{
				AffineMatrix matrix = CurrentMatrix.Multiply(group.Transform).Multiply(CurrentMatrix.Invert());
				double[] values = new double[]				{
					matrix.M11, 
					matrix.M12, 
					matrix.M21, 
					matrix.M22, 
					matrix.OffsetX, 
					matrix.OffsetY
				};
				WriteAttribute(writer, OutputItemKind.Transform, FormatTransform(values));
			}
			if (group.Mask != null)
			{
				WriteAttribute(writer, OutputItemKind.Mask, GetMaskReference(group.Mask));
			}
			WriteClipPath(group.Clip, writer);
			foreach (IGraphicsItem item in group.Children)
			{
				if (item is GraphicsGroup)
				{
					WriteGroup(writer, item as GraphicsGroup);
				}
				else if (item is PathGraphic)
				{
					WritePath(writer, item as PathGraphic);
				}
				else if(item is TextGraphic)
				{
					WriteText(writer, item as TextGraphic);
				}
				else if(item is FormGraphic)
				{
					var formGraphic = item as FormGraphic;
					WriteForm(writer, formGraphic.Form, formGraphic.Position);
				}
				else if (item is BitmapGraphic)
				{
					// Downsampling runs right before the image is written, so it affects only
					// images that are actually drawn.
					DownsampleImage(item as BitmapGraphic);
					WriteImage(writer, item as BitmapGraphic);
				}
				else
					throw new NotSupportedException();
			}
			// Closes with the same kind it opened, since the two kinds may map to different
			// element names.
			if (transformed)
			{
				WriteEndElement(writer, OutputItemKind.TransformedGroup);
				return;
			}
			WriteEndElement(writer, OutputItemKind.Group);
		}

		/// <summary>
		/// Writes nothing for a null clip; otherwise the joined path data becomes the clip
		/// attribute.
		/// </summary>
		protected virtual void WriteClipPath(PathCollection clipPath, XmlWriter writer)
		{
			if (clipPath != null)
			{
				WriteAttribute(writer, OutputItemKind.Clip, this.FormatClipPath(clipPath));
			}
		}

		/// <summary>
		/// A form definition consists of its depth key as z-index, followed by its contents written
		/// as a group.
		/// </summary>
		protected void WriteObject(XmlWriter writer, PathRecorder form)
		{
			this.WriteStartElement(writer, OutputItemKind.FormDefinition);
			WriteAttribute(writer, OutputItemKind.ZIndex, form.DepthKey.ToString());
			this.WriteGroup(writer, form.State);
			WriteEndElement(writer, OutputItemKind.FormDefinition);
		}

		private void WriteFormDefinitions(XmlWriter writer, LayerCollection forms)
		{
			this.WriteStartElement(writer, OutputItemKind.FormDefinitions);
			foreach (PathRecorder form in forms)
				WriteObject(writer, form);
			WriteEndElement(writer, OutputItemKind.FormDefinitions);
		}

		/// <summary>
		/// The order matters. Names are collected before content so that references resolve.
		/// CurrentMatrix is set to the page matrix before the content and again before the form
		/// definitions, so the definitions start from the page matrix whatever the content writing
		/// left behind.
		/// </summary>
		protected void WritePage(XmlWriter writer, PageView page)
		{
			this.WriteStartElement(writer, OutputItemKind.Page);
			this.WritePageAttributes(writer, page);
			this.CollectResources(page);
			this.CurrentMatrix = this.GetPageMatrix(page);
			this.WritePageContent(writer, page);
			this.CurrentMatrix = this.GetPageMatrix(page);
			this.WriteFormDefinitions(writer, page.StateCache);
			this.WritePageExtras(writer, page);
			WriteEndElement(writer, OutputItemKind.Page);
		}

		public virtual void WritePageExtras(XmlWriter writer, PageView page)
		{
		}

		public virtual bool IsComplete
		{
			get { return true; }
		}

		/// <summary>
		/// The base Finish and SetOptions throw, so a subclass used with Save must override both.
		/// </summary>
		public virtual void Finish()
		{
			throw new NotSupportedException();
		}

		public virtual void SetOptions(PageView page)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The base only records the logger in Logger for later use.
		/// </summary>
		public virtual void WriteStream(Stream stream, Log logger, double weight)
		{
			this.Logger = logger;
		}

		protected Log Logger;

		/// <summary>
		/// With no pages the step is infinity, but the loop never runs, so no progress is added. An
		/// OutOfMemoryException is rethrown without closing the stage. Any other exception ends the
		/// stage with the error and is rethrown, and EndStage runs only on success.
		/// </summary>
		public void Save(Stream stream, Log log, double weight)
		{
			int stage = log.StartStage("Saving", weight);
			try
			{
				WriteStream(stream, log, weight);
				double step = 1.0 / Document.Pages.Count;
				foreach (PageView page in Document.Pages)
				{
					SetOptions(page);
					log.AdvanceProgress(step);
				}
				Finish();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				log.EndStageWithError(ex, stage);
				throw;
			}
			log.EndStage(stage);
		}
	}
}
