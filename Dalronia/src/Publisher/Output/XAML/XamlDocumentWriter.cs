/*
 * Renders pages as XAML. Pages, groups and layers become Canvas elements, paths become Path
 * elements, text becomes TextBlock elements and images become Paths filled by an ImageBrush.
 * Gradients, tiling patterns and reusable forms are written once as keyed brushes in a resource
 * dictionary and referenced through StaticResource. The overrides plug into SvgPageWriter, which
 * is given the static elementAttributeNames table to name elements and attributes. Points become
 * 96-per-inch units with y flipped. Callers use WriteDocument for one page, or WriteStream,
 * SetOptions and Finish in that order on one XmlTextWriter.
 */
using System;
using System.Collections.    Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;

using Dalronia.Configuration;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.Text;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Publisher.Output.XPS;
using Dalronia.Text;

namespace Dalronia.Publisher.Output.XAML
{
   internal class XamlDocumentWriter : SvgPageWriter
   {
      /// <summary>
      /// True only when the protected constructor built the writer; WritePageContent then writes
      /// FixedPage.Resources instead of Canvas.Resources.
      /// </summary>
      private bool      isDocumentPage; 
      protected FillOptions currentFill;
      /// <summary>
      /// All instances share this table: the static constructor fills it once, and the public
      /// constructor passes it to the base class.
      /// </summary>
      protected static Dictionary<OutputItemKind, string> elementAttributeNames;
      /// <summary>
      /// WritePath sets this anew for each path before the base class writes it, and BeginPath
      /// reads it to prefix the path data with a fill-rule segment.
      /// </summary>
      protected bool    hasFillRuleSegment;
      /// <summary>
      /// Stays null until WriteStream or WriteDocument creates it, so SetOptions and Finish need
      /// one of those called first.
      /// </summary>
      private XmlTextWriter writer;
      protected string  documentPathPrefix = "/Documents/1/";
      protected Dictionary<Dalronia.Fonts.Font, Guid> fontGuids = new Dictionary<Dalronia.Fonts.Font, Guid>();

      static XamlDocumentWriter()
      {
         elementAttributeNames = new Dictionary<OutputItemKind, string>();
         InitializeElementAttributeNames();
      }

      /// <summary>
      /// Lets a derived writer supply its own name table; pages written through it put their
      /// resources under FixedPage.Resources.
      /// </summary>
      protected XamlDocumentWriter
      (
         OutputContext supportFormat,
         Dictionary<OutputItemKind, string> documentPrefixes
      )
         : base(supportFormat, documentPrefixes)
      {
         isDocumentPage = true;
      }

      public XamlDocumentWriter( OutputContext supportFormat)
         : base(supportFormat, elementAttributeNames) {}

      protected override bool EmbedImages
      {
         get { return false; }
      }

      protected override bool UseCompactNumbers
      {
         get { return false; } 
      }

      protected override bool ScaleDashesByWidth
      {
         get { return true; } 
      }

      /// <summary>
      /// Builds a closed rectangle in path markup: a move to the lower-left corner, then
      /// horizontal, vertical and horizontal lines back to the left edge, then a close. For Left 0,
      /// Bottom 10, Right 20, Top 30 it yields "M 0,10 H 20 V 30 H 0 Z " with a trailing space,
      /// with numbers as AppendDouble formats them.
      /// </summary>
      protected string BuildRectPathData( BoundingRect bound )
      {
         StringBuilder sbPath = new StringBuilder();

         sbPath.Append( "M " );
         CommonUtilities.AppendDouble( bound.Left, sbPath, Precision );
         sbPath.Append( ',' );
         CommonUtilities.AppendDouble( bound.Bottom, sbPath, Precision );

         sbPath.Append( " H " );
         CommonUtilities.AppendDouble( bound.Right, sbPath, Precision );

         sbPath.Append( " V " );
         CommonUtilities.AppendDouble( bound.Top, sbPath, Precision );

         sbPath.Append( " H " );
         CommonUtilities.AppendDouble( bound.Left, sbPath, Precision );

         sbPath.Append( " Z " );
         return sbPath.ToString();
      }

      /// <summary>
      /// Lists the values as x,y,width,height, the order Viewbox and Viewport expect, with Bottom
      /// as the y value.
      /// </summary>
      protected string FormatRect( BoundingRect rectangle )
      {
         return CommonUtilities.FormatDoubles( new double[]{ rectangle.Left, rectangle.Bottom, rectangle.Width, rectangle.Height }, ",", Precision ); 
      }

      protected string FormatPoint( Vector2D point )
      {
         return CommonUtilities.FormatDoubles( new double[]{ point.X, point.Y }, ",", Precision );
      }

      /// <summary>
      /// Picks the encoding actually written and returns the extension that matches it. Bmp and
      /// Tiff become TIFF with "tif", Jpeg stays JPEG with "jpg", and Gif, Icon, Png and any other
      /// format become PNG with "png".
      /// </summary>
      protected override string SaveImage( ImageFormat format, Image image, Stream stream, bool directSave )
      {
         if( format == ImageFormat.Bmp  )
         {
            WriteImageFormat( image, ImageFormat.Tiff, stream, directSave );
            return "tif";
         }
         if( format == ImageFormat.Gif  )
         {
            WriteImageFormat( image, ImageFormat.Png, stream, directSave );
            return "png";
         }
         if( format == ImageFormat.Jpeg  )
         {
            WriteImageFormat( image, ImageFormat.Jpeg, stream, directSave );
            return "jpg";
         }
         if( format == ImageFormat.Icon  )
         {
            WriteImageFormat( image, ImageFormat.Png, stream, directSave );
            return "png";
         }
         if( format == ImageFormat.Png  )
         {
            WriteImageFormat( image, ImageFormat.Png, stream, directSave );
            return "png";
         }
         if( format == ImageFormat.Tiff  )
         {
            WriteImageFormat( image, ImageFormat.Tiff, stream, directSave );
            return "tif";
         }
         WriteImageFormat( image, ImageFormat.Png, stream, directSave );
         return "png";
      }

      protected override string NewFontName( Dalronia.Fonts.Font font )
      {
         return font.FontFamily; 
      }

      protected override string NewImageName( IRasterImage image )
      {
         return image.BaseURI;
      }

      /// <summary>
      /// Builds an attribute color string from the color space type, always with alpha first. Gray
      /// and Lab colors become a "ContextColor " list with four decimals, and ICC-based colors
      /// become "#" followed by FormatHex digits for alpha and each component. Calibrated RGB
      /// becomes an "sc#" list, and shadings and patterns become a StaticResource reference.
      /// </summary>
      protected override string ColorName( ColorValue color )
      {
         StringBuilder p = new StringBuilder(); 
         double f;
         ColorSpaceKind type = color.ColorSpace.Type;
         switch( type )
         {
            case ColorSpaceKind.DeviceGray:
            case ColorSpaceKind.Lab2:
               p.Append( "ContextColor " );
               CommonUtilities.AppendDouble( color.Alpha, p, 4 );
               p.Append( ',' );
               CommonUtilities.AppendDoubles( color.Components, p, "," , 4 );
               break;
            case ColorSpaceKind.IccBased:
               p.Append( "#" );
               p.Append( FormatHex( color.Alpha ) );
               foreach( double d in color.Components )
               {
                  f = (double) d;
                  p.Append( FormatHex( f ) );
               }
               break;
            case ColorSpaceKind.CalRgb:
               p.Append( "sc#" );
               CommonUtilities.AppendDouble( color.Alpha, p, 4 );
               foreach( double d in color.Components )
               {
                  double a2 = (double) d;
                  // Invariant culture keeps the decimal point a period, so commas stay unambiguous
                  // as separators.
                  p.Append( "," + a2.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
               }
               break;
            case ColorSpaceKind.Shading:
            case ColorSpaceKind.Pattern:
               // Refers by name to a brush in the page's resource dictionary, which
               // WritePageContent writes.
               p.Append( "{StaticResource " + this[color.ColorSpace] + "}" );
               break;
            case ColorSpaceKind.Separation:
               break;
            case ColorSpaceKind.Indexed:
               break;
            case ColorSpaceKind.DeviceCMYK:
               break;
         }
         return p.ToString(); 
      }


      protected override string ColorSpaceName( ColorSpaceKind cs )
      {
         return null;
      }

      /// <summary>
      /// Writes a pattern as a keyed VisualBrush whose visual is a Canvas holding the pattern's
      /// target content. Viewbox and Viewport are the same rectangle, the pattern's resources
      /// mapped through CurrentMatrix, both in absolute units.
      /// </summary>
      protected void WriteTilingBrush( XmlWriter writer, PatternColorSpace tilingBrush )
      {
         writer.WriteStartElement( "VisualBrush" );
         string tileModeValue = "None";
         // Tile keeps plain tiling, the X, Y and XY paint types map to the matching flip modes,
         // and any other paint type leaves TileMode as "None".
         switch (tilingBrush.PaintType)
         {
            case PatternColorSpace.PatternPaintType.Tile:
            {
               tileModeValue = "Tile";
               break;
            }
            case PatternColorSpace.PatternPaintType.TileX:
            {
               tileModeValue = "FlipX";
               break;
            }
            case PatternColorSpace.PatternPaintType.TileXY:
            {
               tileModeValue = "FlipXY";
               break;
            }
            case PatternColorSpace.PatternPaintType.TileY:
            {
               tileModeValue = "FlipY";
               break;
            }
         }
         writer.WriteAttributeString("TileMode", tileModeValue);

         BoundingRect rect = CurrentMatrix.Transform((IQuadrilateral) tilingBrush.Resources) as BoundingRect;

         writer.WriteAttributeString("Viewbox", FormatRect( rect ) );
         writer.WriteAttributeString("Viewport", FormatRect( rect ) );
         writer.WriteAttributeString("ViewboxUnits", "Absolute");
         writer.WriteAttributeString("ViewportUnits", "Absolute");

         // The key lets the StaticResource strings built by ColorName find this brush.
         writer.WriteAttributeString("x:Key", UsedColorSpaceNames[tilingBrush] );

         writer.WriteStartElement("VisualBrush.Visual");
         {
            writer.WriteStartElement("Canvas");
            {
               WriteForm( writer, tilingBrush.Document.ActiveTarget, tilingBrush.Resources );
            }
            writer.WriteEndElement();
         }
         // Closes VisualBrush.Visual and then VisualBrush; the Canvas was closed above.
         writer.WriteEndElement();
         writer.WriteEndElement();
      }


      /// <summary>
      /// Writes a shading as a keyed radial or linear gradient brush. Its points are mapped through
      /// CurrentMatrix and MappingMode is Absolute, so they are page coordinates, not fractions of
      /// the filled shape.
      /// </summary>
      protected void WriteGradientBrush( XmlWriter writer, GradientColorSpace shading )
      {
         Vector2D start, end;
         double radius;
         if( shading.IsRadial )
         {
            writer.WriteStartElement( "RadialGradientBrush"  );

            start = CurrentMatrix.Transform( shading.Start.X, shading.Start.Y ); 
            writer.WriteAttributeString( "GradientOrigin", FormatPoint( start ) );

            end = CurrentMatrix.Transform( shading.End.X, shading.End.Y ); 
            writer.WriteAttributeString( "Center", FormatPoint( end ) );

            // The radius is taken from the end circle as it is, without applying CurrentMatrix.
            radius = shading.End.R; 

            writer.WriteAttributeString("RadiusX", CommonUtilities.FormatDouble(radius, Precision));
            writer.WriteAttributeString("RadiusY", CommonUtilities.FormatDouble(radius, Precision));
         }
         else
         {
            writer.WriteStartElement( "LinearGradientBrush"  );

            start = CurrentMatrix.Transform( shading.Start.X, shading.Start.Y ); 
            writer.WriteAttributeString( "StartPoint", FormatPoint( start ) );

            end = CurrentMatrix.Transform( shading.End.X, shading.End.Y ); 
            writer.WriteAttributeString( "EndPoint", FormatPoint( end ) );
         }
         writer.WriteAttributeString( "x:Key", UsedColorSpaceNames[shading] );
         writer.WriteAttributeString( "MappingMode", "Absolute" );

         // Reflect maps to Reflect and Wrap to Repeat; any other mode writes no SpreadMethod,
         // which leaves the XAML default.
         switch( shading.Spread )
         {
            case GradientColor.SpreadMode.Reflect:
               writer.WriteAttributeString( "SpreadMethod", "Reflect" );
               break;
            case GradientColor.SpreadMode.Wrap:
               writer.WriteAttributeString( "SpreadMethod", "Repeat" );
               break;
         }

         AffineMatrix matrix3 = shading.Transform; 

         writer.WriteAttributeString("Transform", FormatTransform( matrix3 ) );

         // The stops element has to carry the same type prefix as the brush opened above, so the
         // radial test is repeated here.
         if( shading.IsRadial )
         {
            writer.WriteStartElement( "RadialGradientBrush.GradientStops" ); 
         }
         else
         {
            writer.WriteStartElement( "LinearGradientBrush.GradientStops" ); 
         }
         ColorValue stopColor; 
         foreach (ColorStop range in shading.Stops)
         {
            writer.WriteStartElement("GradientStop");
            stopColor = range.Color;
            // A stop that has no Color falls back to its Out color.
            if( stopColor == null )
            {
               stopColor = range.Out;
            }
            writer.WriteAttributeString("Color", ColorName( stopColor ) );
            writer.WriteAttributeString("Offset", CommonUtilities.FormatDouble(range.Position, Precision));
            writer.WriteEndElement();
         }
         // Closes the GradientStops element, then the brush.
         writer.WriteEndElement();

         writer.WriteEndElement();
      }
      /// <summary>
      /// Writes a form as a keyed VisualBrush. CurrentMatrix is swapped for a matrix built like
      /// GetPageMatrix but from the form's own bounding box, so the form's content is drawn
      /// relative to that box. The saved matrix is put back at the end so that later content keeps
      /// the page transform.
      /// </summary>
      protected void WriteFormBrush( XmlWriter writer, PathRecorder form )
      {
         AffineMatrix transform1 = CurrentMatrix.Clone();
         CurrentMatrix = new  AffineMatrix( 
            1.3333333333333333, 0.0, 
            0.0, -1.3333333333333333, 
            -form.owner.BBox.Left * 96.0 / 72.0, 
            form.owner.BBox.Top * 96.0 / 72.0 
         ); 
         BoundingRect rect = CurrentMatrix.Transform( (IQuadrilateral) form.owner.BBox ) as BoundingRect; 


         writer.WriteStartElement( "VisualBrush"  );
         writer.WriteAttributeString( "TileMode", "None" );
         // The Viewbox starts at the origin with the transformed box's size, and the Viewport
         // places it at the transformed box.
         writer.WriteAttributeString( "Viewbox", CommonUtilities.FormatDoubles( new double[]{ 0, 0, rect.Width, rect.Height }, ",", this.Precision ) );
         writer.WriteAttributeString( "Viewport", FormatRect( rect ) );
         writer.WriteAttributeString( "ViewboxUnits", "Absolute" );
         writer.WriteAttributeString( "ViewportUnits", "Absolute" );
         writer.WriteAttributeString( "x:Key", UsedFormNames[form] );

         writer.WriteStartElement("VisualBrush.Visual");
         {
            writer.WriteStartElement("Canvas");
            WriteObject( writer, form );
            writer.WriteEndElement();
         }
         writer.WriteEndElement();
         writer.WriteEndElement();

         CurrentMatrix = transform1;
      }

       /// <summary>
       /// Writes the page's resource dictionary, or nothing when no forms or color spaces are in
       /// use. Gradient brushes come first, in ResourceStack order. Patterns and forms are then
       /// gathered and ordered by SortResourceOrder so that each entry follows every pattern or
       /// form it refers to, because a StaticResource lookup only finds entries defined before it.
       /// </summary>
       protected override void WritePageContent(XmlWriter writer, PageView pageGroup)
      {
         if (UsedFormNames.Count == 0 && UsedColorSpaceNames.Count == 0)
         {
            return;
         }

         if (isDocumentPage)
         {
            writer.WriteStartElement("FixedPage.Resources");
         }
         else
         {
            writer.WriteStartElement("Canvas.Resources");
         }

         writer.WriteStartElement("ResourceDictionary");

         List<object> patternShadingIterator = new List<object>();
         foreach (object resource in ResourceStack)
         {
            if (resource is ColorModel)
            {
               ColorModel color = resource as ColorModel;
               if (color.Type == ColorSpaceKind.Shading)
               {
                     WriteGradientBrush(writer, (color as GradientColorSpace));
               }
               else if (color.Type == ColorSpaceKind.Pattern)
               {
                  patternShadingIterator.Add((color as PatternColorSpace));
               }
            }
         }
         // Every used form joins the list, whether or not ResourceStack holds it.
         foreach (PathRecorder form in UsedFormNames.Keys)
         {
            patternShadingIterator.Add(form);
         }
         List<object> sortedResources = SortResourceOrder(patternShadingIterator);
         // Any item that isn't a pattern is a form here, since only those two kinds were added.
         for (int i = 0; i < sortedResources.Count; i++)
         {
            if (sortedResources[i] is PatternColorSpace)
            {
               WriteTilingBrush(writer, (sortedResources[i] as PatternColorSpace));
            }
            else
            {
               WriteFormBrush(writer, (sortedResources[i] as PathRecorder));
            }
         }
         writer.WriteEndElement();

         writer.WriteEndElement();
         
      }
      /// <summary>
      /// Orders the resources by depth-first search and emits each one after everything it reaches,
      /// so dependencies come first. For the list [P, F], where pattern P targets form F, the walk
      /// from P visits F first and the result is [F, P]. markArr holds visited flags by list index,
      /// so each resource is emitted once.
      /// </summary>
      private List<object> SortResourceOrder(List<object> sublist)
      {
         bool[] markArr = new bool[sublist.Count];
         List<object> ordered = new List<object>();
         for (int i = 0; i < sublist.Count; i++)
         {
            if (!markArr[i])
            {
               WalkGraphInVertice(i, ref markArr, ref sublist, ref ordered);
            }
         }
         return ordered;
      }
      /// <summary>
      /// Returns the list indexes of the resources this one refers to: for a form, those found
      /// among its child graphics; for a pattern, its target.
      /// </summary>
      private List<int> BuildAdjacentVerticeList(int vertice, ref List<object> sublist)
      {
         List<int> list = new List<int>();
         if (sublist[vertice] is PathRecorder)
         {
            foreach (IGraphicsItem @operator in (sublist[vertice] as PathRecorder).State.Children)
            {
               AdjustVerticeValue(@operator, ref list, ref sublist);
            }
         }
         else if (sublist[vertice] is PatternColorSpace)
         {
            // IndexOf returns -1 when the target is not in the list. WalkGraphInVertice skips
            // that index.
            list.Add(sublist.IndexOf((sublist[vertice] as PatternColorSpace).Document.ActiveTarget));
         }
         return list;
      }
      /// <summary>
      /// Adds the index of the form drawn by a form graphic, or of the pattern filling a path, and
      /// recurses into groups; any other item adds nothing. IndexOf gives -1 for a reference that
      /// isn't in the list, and WalkGraphInVertice skips it.
      /// </summary>
      private void AdjustVerticeValue(IGraphicsItem op, ref List<int> list, ref List<object> sublist)
      {
         if (op is FormGraphic)
         {
            list.Add(sublist.IndexOf((op as FormGraphic).Form));
         }
         else
         {
            if (op is PathGraphic)
            {
               PathGraphic path = op as PathGraphic;
               if (path.FillOptions != null && path.FillOptions.Color.ColorSpace.Type == ColorSpaceKind.Pattern)
               {
                  list.Add(sublist.IndexOf(path.FillOptions.Color.ColorSpace));
                  return;
               }
            }
            else if (op is GraphicsGroup)
            {
               foreach (IGraphicsItem op2 in (op as GraphicsGroup).Children)
               {
                  AdjustVerticeValue(op2, ref list, ref sublist);
               }
            }
         }
      }
      /// <summary>
      /// Marks the vertex before visiting its neighbours, so a cycle stops instead of recursing
      /// forever. The vertex is appended only after its neighbours, which gives post-order, and in
      /// a cycle the vertex reached first is appended last.
      /// </summary>
      private void WalkGraphInVertice(int vertice, ref bool[] vertices, ref List<object> newlist, ref List<object> outlist)
      {
         if (vertice < 0 || vertices[vertice])
         {
            return;
         }
         vertices[vertice] = true;
         List<int> list = BuildAdjacentVerticeList(vertice, ref newlist);
         for (int i = 0; i < list.Count; i++)
         {
            WalkGraphInVertice(list[i], ref vertices, ref newlist, ref outlist);
         }
         outlist.Add(newlist[vertice]);
      }


      protected override string FormatTransform( double[] matrix )
      {
         return CommonUtilities.FormatDoubles( matrix, ",", Precision );
      }

      /// <summary>
      /// Writes the six values in the order M11, M12, M21, M22, OffsetX, OffsetY, which is the
      /// order of the XAML Matrix syntax.
      /// </summary>
      protected string FormatTransform( AffineMatrix transform )
      {
         return FormatTransform( new double[]{   
            transform.M11, transform.M12, 
            transform.M21, transform.M22, 
            transform.OffsetX,  transform.OffsetY 
         } );
      }

      /// <summary>
      /// A null brush writes no Fill attribute; otherwise the indexer supplies the name of the fill
      /// color.
      /// </summary>
      protected override void WriteFillStyle( XmlWriter writer, FillOptions brush )
      {
         if( brush != null )
         {
            writer.WriteAttributeString( "Fill", this[brush.Color] );
         }
      }


      /// <summary>
      /// Writes a text run as a TextBlock through CurrentWriter. The run's transform is wrapped
      /// between CurrentMatrix and its inverse, and the current offsets are then added as a
      /// translation, so the RenderTransform works in output units.
      /// </summary>
      protected override void WriteGlyphRun( AffineMatrix transform, TextLayouter.RunState itExt )
      {
         CurrentWriter.WriteStartElement( "TextBlock" );

         AffineMatrix transform2 = CurrentMatrix.Multiply(transform).Multiply( CurrentMatrix.Invert() );

         transform2 = transform2.Multiply( new AffineMatrix(
            1, 0,
            0, 1, 
            CurrentMatrix.OffsetX, CurrentMatrix.OffsetY 
         ) );

         CurrentWriter.WriteAttributeString( "RenderTransform", FormatTransform( transform2 ) );
         Dalronia.Fonts.Font font3 = itExt.CurrentFont;

         CurrentWriter.WriteAttributeString( "FontFamily", this[font3] );

         string fontStyle = CommonUtilities.FontSlantToString( font3.Style );
         // Only an "italic" slant is written; any other value leaves FontStyle out.
         if (fontStyle == "italic" && fontStyle != "oblique")
         {
            CurrentWriter.WriteAttributeString( "FontStyle", fontStyle );
         }

         // Weight 400 and stretch 100 are left out, and any other value is written.
         if (font3.Weight != 400)
         {
            CurrentWriter.WriteAttributeString("FontWeight", CommonUtilities.FormatDouble((double) font3.Weight, Precision));
         }

         if (font3.Stretch != 100.0)
         {
            CurrentWriter.WriteAttributeString("FontStretch", Dalronia.Fonts.FontStretch.ToString(font3.Stretch));
         }

         // Only the first entry of FontSizes is used, for the whole run.
         CurrentWriter.WriteAttributeString( "FontSize", CommonUtilities.FormatDouble(itExt.FontSizes[0], Precision) ); 

         CurrentWriter.WriteString( itExt.PendingText.ToString() );
         CurrentWriter.WriteEndElement();
      }


      protected override int GetFontId( TextData encoding )
      {
         return 254;
      }



      public override void EndPath()
      {
      }

      /// <summary>
      /// When WritePath found a move-to segment, the data starts with "F 0", which selects the
      /// even-odd fill rule in path markup.
      /// </summary>
      protected override void BeginPath( StringBuilder sbPath )
      {
         if( hasFillRuleSegment )
         {
            sbPath.Append( "F 0 " );
         }
      }

      /// <summary>
      /// Resets the flag for each path and sets it at the first move-to segment. It must be set
      /// before base.WritePath, because BeginPath reads it.
      /// </summary>
      protected override void WritePath( XmlWriter writer, PathGraphic path )
      {
         hasFillRuleSegment = false;
         foreach( IPathBuilder<double> segment in path.Path.Segments )
         {
            if( segment is Dalronia.Drawing.Graphics.PathBuilder<double>.MoveToCommand )
            {
               hasFillRuleSegment = true; 
               break;
            }
         }
         base.WritePath( writer, path );
      }


      protected override void WriteText( XmlWriter writer, TextGraphic op )
      {
         // Stores the text's fill in currentFill before the base class writes the text.
         currentFill = op.FillOptions; 
         base.WriteText( writer, op );
      }


      /// <summary>
      /// Draws a bitmap as a rectangular Path filled by an ImageBrush. The Path data and the
      /// Viewport are the image position scaled by 96/72, so an image at Left 72 starts at 96, and
      /// the Viewbox is the bitmap's width and height scaled the same way.
      /// </summary>
      protected override void WriteImage( XmlWriter writer, BitmapGraphic image )
      { 
         writer.WriteStartElement( "Path" );

         BoundingRect rect1 = new BoundingRect( 
            0,
            0,
            image.Bitmap.Width * 96.0 / 72.0, 
            image.Bitmap.Height * 96.0 / 72.0 
         );
         string boundsRect = FormatRect( rect1 );

         BoundingRect rect = new BoundingRect( 
            image.Position.Left * 96.0 / 72.0, 
            image.Position.Top * 96.0 / 72.0, 
            image.Position.Right * 96.0 / 72.0, 
            image.Position.Bottom * 96.0 / 72.0 
         );

         writer.WriteAttributeString( "Data", BuildRectPathData( rect ) );

         writer.WriteStartElement( "Path.Fill" );
         writer.WriteStartElement( "ImageBrush" );

         writer.WriteAttributeString( "ImageSource", this[image.Bitmap] );
         writer.WriteAttributeString( "TileMode", "None" );
         writer.WriteAttributeString( "Viewbox", boundsRect );
         writer.WriteAttributeString( "Viewport", FormatRect( rect ) );
         writer.WriteAttributeString( "ViewportUnits", "Absolute" );
         writer.WriteAttributeString( "ViewboxUnits", "Absolute" );

         // Closes ImageBrush, Path.Fill and Path, in that order.
         writer.WriteEndElement();
         writer.WriteEndElement();
         writer.WriteEndElement();
      }

      /// <summary>
      /// Gives the Fill value for a form's Path: a StaticResource reference to the VisualBrush that
      /// WriteFormBrush writes.
      /// </summary>
      protected override string GetFormName( PathRecorder tRW )
      {
         return "{StaticResource " + this[tRW] + "}" ;
      }

      /// <summary>
      /// Gives the Path data for a form: a rectangle at the origin, sized like the form's bounding
      /// box after CurrentMatrix.
      /// </summary>
      protected override string GetFormLabel( PathRecorder tRW, BoundingRect kRc )
      {
         BoundingRect rect = CurrentMatrix.Transform( (IQuadrilateral) tRW.owner.BBox ) as BoundingRect; 

         return BuildRectPathData( new BoundingRect( 0, 0, rect.Width, rect.Height ) );
      }

      /// <summary>
      /// Builds a RenderTransform that scales the form box to kRc and moves it to the transformed
      /// left and bottom of kRc. A form box 100 wide drawn into a kRc 50 wide scales x by 0.5, and
      /// a box of zero width or height makes the scale infinite or NaN.
      /// </summary>
      protected override string GetFormOptions( PathRecorder tRW, BoundingRect kRc )
      {
         BoundingRect rect = CurrentMatrix.Transform( (IQuadrilateral) kRc ) as BoundingRect;
         return FormatTransform( new double[]{ 
            kRc.Width / tRW.owner.BBox.Width, 0.0,  
            0.0, kRc.Height / tRW.owner.BBox.Height, 
            rect.Left, rect.Bottom 
         } );
      }

       /// <summary>
       /// Joins the data of each subpath with one space; an empty collection gives an empty string.
       /// </summary>
       protected override string FormatClipPath(PathCollection path)
      {
         string sOps = string.Empty;
         bool isFirst = true; 
         foreach (Dalronia.Drawing.Graphics.PathBuilder<double> segment in path.Paths)
         {
            if( !isFirst )
            {
               sOps += " ";
            }
            sOps += FormatPathData( segment );
            isFirst = false;
         }
         return sOps;
      }

      /// <summary>
      /// Writes the page size in 96-per-inch units, so a page of 612 by 792 points is 816 by 1056,
      /// followed by the XAML namespaces and the undetermined language tag.
      /// </summary>
      protected override void WritePageAttributes( XmlWriter writer, PageView pageGroup )
      {
         double width  = pageGroup.BBox.Width  * 96.0 / 72.0;
         double height = pageGroup.BBox.Height * 96.0 / 72.0; 

         writer.WriteAttributeString( "Width", CommonUtilities.FormatDouble( width, Precision ) );
         writer.WriteAttributeString( "Height", CommonUtilities.FormatDouble( height, Precision ) );

         writer.WriteAttributeString( "xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation" );
         writer.WriteAttributeString( "xmlns:x", "http://schemas.microsoft.com/winfx/2006/xaml" );
         writer.WriteAttributeString( "xml:lang", "und" );
      }

      /// <summary>
      /// Scales points by 96/72, flips y, and picks offsets so the bounding box's left and top map
      /// to zero: for a box with Left 72, x = 72 × 4/3 − 96 = 0.
      /// </summary>
      protected override AffineMatrix GetPageMatrix( PageView pageGroup )
      {
         return new AffineMatrix(
            1.3333333333333333, 0.0,
            0.0, -1.3333333333333333, 
            -pageGroup.BBox.Left * 96.0 / 72.0, 
             pageGroup.BBox.Top * 96.0 / 72.0 
         );
      }

      /// <summary>
      /// Ends the document that WriteStream started and flushes it; the stream is not closed.
      /// </summary>
      public override void Finish()
      {
         writer.WriteEndDocument();
         writer.Flush(); 
      }

      /// <summary>
      /// Writes one page as a complete document in a single call: it opens the writer the same way
      /// WriteStream does, writes the page and ends the document.
      /// </summary>
      public void WriteDocument( Stream stream, Log log, double scale, PageView pageGroup )
      {
         base.WriteStream(stream, log, scale);

         StreamWriter streamWriter = new StreamWriter(stream);
         writer = new XmlTextWriter( streamWriter );
         writer.Formatting  = System.Xml.Formatting.Indented;
         writer.Indentation = 3; 
         writer.IndentChar  = ' ';

         writer.WriteStartDocument();

         WritePage((XmlWriter) writer, pageGroup);

         writer.WriteEndDocument();
         writer.Flush();
      }

      /// <summary>
      /// Writes the page to the open writer only when its index is zero or below; any later page
      /// returns at once.
      /// </summary>
      public override void SetOptions( PageView pageGroup )
      {
         if (pageGroup.PageIndex >  0)
         {
            return;
         }

         WritePage((XmlWriter) writer, pageGroup);
      }

      /// <summary>
      /// Creates an indented writer with three spaces per level and starts the document; pages
      /// follow through SetOptions, and Finish ends the document.
      /// </summary>
      public override void WriteStream( Stream stream, Log log, double scale )
      {
         base.WriteStream(stream, log, scale);

         StreamWriter streamWriter = new StreamWriter(stream);
         writer = new XmlTextWriter( streamWriter );
         writer.Formatting  = System.Xml.Formatting.Indented;
         writer.Indentation = 3; 
         writer.IndentChar  = ' ';

         writer.WriteStartDocument();
      }

      /// <summary>
      /// Fills the shared name table. Page, group and layer all become Canvas, and a form is drawn
      /// as a Path whose Fill comes from GetFormName, its Data from GetFormLabel and its
      /// RenderTransform from GetFormOptions.
      /// </summary>
      private static void InitializeElementAttributeNames()
      {
         elementAttributeNames[OutputItemKind.Page]               = "Canvas";
         elementAttributeNames[OutputItemKind.ZIndex]             = "%z-index";
         elementAttributeNames[OutputItemKind.Group]              = "Canvas";
         elementAttributeNames[OutputItemKind.Layer]              = "Canvas";
         elementAttributeNames[OutputItemKind.Transform]          = "RenderTransform";
         elementAttributeNames[OutputItemKind.Path]               = "Path";
         elementAttributeNames[OutputItemKind.PathData]           = "Data";
         elementAttributeNames[OutputItemKind.Form]               = "Path";
         elementAttributeNames[OutputItemKind.FormName]               = "Fill";
         elementAttributeNames[OutputItemKind.FormLabel]           = "Data";
         elementAttributeNames[OutputItemKind.FormOptions]      = "RenderTransform";
         elementAttributeNames[OutputItemKind.Clip]               = "Clip";
         elementAttributeNames[OutputItemKind.Stroke]             = "Stroke";
         elementAttributeNames[OutputItemKind.StrokeStartLineCap] = "StrokeStartLineCap";
         elementAttributeNames[OutputItemKind.StrokeEndLineCap]   = "StrokeEndLineCap";
         elementAttributeNames[OutputItemKind.StrokeLineJoin]     = "StrokeLineJoin";
         elementAttributeNames[OutputItemKind.StrokeMiterLimit]   = "StrokeMiterLimit";
         elementAttributeNames[OutputItemKind.StrokeThickness]    = "StrokeThickness";
         elementAttributeNames[OutputItemKind.StrokeDashArray]    = "StrokeDashArray";
         elementAttributeNames[OutputItemKind.StrokeDashOffset]   = "StrokeDashOffset";
         elementAttributeNames[OutputItemKind.StrokeDashCap]      = "StrokeDashCap";
      }
   }
}
