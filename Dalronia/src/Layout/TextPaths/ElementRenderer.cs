/*
 * Turns shape elements into drawing on a GraphicsContext, keeping a stack of RenderState entries
 * that Begin pushes and End pops so that bounds, matrices, canvas save points and clip flags stay
 * scoped to one element. Path data is replayed through the overridden MoveTo, SetPosition,
 * SetEndPoint and BeginPath callbacks, which act according to the current RenderMode. Several
 * methods switch that mode for a while and then restore it: DrawPath to BBox, CollectPaths to
 * Collect, ApplyEffects to Hidden. Lengths and angles are resolved through Convert, using factor
 * tables filled in the constructor. Output, and for some methods the DrawingContext passed to
 * SetInput, must be set before the drawing methods run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using Dalronia.Xml.Attributes;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Collections;
using Dalronia.Text;
using Dalronia.Fonts;
using Dalronia.Drawing;
using Dalronia.Publisher;
using Dalronia.Publishing;
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Shapes.Presets;

namespace Dalronia.Layout.TextPaths
{
  /// <summary>
  /// Walks a shape tree with a stack of per-element states and writes to the GraphicsContext in
  /// Output. The RenderMode in kind decides whether a path call draws, only grows the bounding box
  /// through markers, or is gathered into MeasuredPath outlines.
  /// </summary>
  class ElementRenderer : LengthConverter
  {
    /// <summary>
    /// Saved states of the enclosing elements. _current is not on this stack: Begin pushes it and
    /// End pops the parent back into it.
    /// </summary>
    readonly Stack<RenderState> _state;
    /// <summary>
    /// State of the element being processed. The constructor creates a root state with a null node,
    /// so Begin always has a parent to inherit from.
    /// </summary>
    RenderState _current;
    /// <summary>
    /// The current node as a ShapeElement, or null when the node is of another type.
    /// </summary>
    ShapeElement _cr;
    /// <summary>
    /// Used only in Collect mode. Segments are appended to _currentPath, and finished paths move
    /// into _paths when a new MoveTo starts.
    /// </summary>
    MeasuredPath _currentPath;
    List<MeasuredPath> _paths;
    public Dictionary<string, IXmlNode> Resources;
    DrawingContext _data;
    /// <summary>
    /// Starts at Measure, the enum's first value. Inside this class it only changes for a while and
    /// is then put back.
    /// </summary>
    ElementRenderer.RenderMode kind;
    GraphicsContext _canv;
    public TextStyle.TextStyleBuilder TextState;

    readonly Log log;
    Dalronia.IO.UriResolver _list;
    Dalronia.IO.InputSource source;

    public readonly CoreSchemaLoader Resolver;
    public readonly PropertyTable geometry;

    protected MatrixMapper Transformer;
    protected IValueMapper<double, double> IdentityTransform;
    /// <summary>
    /// Width passed to DrawMarkerAt for on-curve points in BBox mode, so the bounding box covers
    /// the stroke. DrawPath sets it for each sub-path.
    /// </summary>
    private double _lineWidth;

    public ElementRenderer(ParseContext mod_, BoundingRect bbox, CoreSchemaLoader resolver, Dalronia.IO.UriResolver list_, Dalronia.Configuration.SettingsCollection config, Log log)
    {
      // unitFactors and mapper are inherited from LengthConverter. Each entry here is the factor
      // that Convert uses to turn a value in that unit into the Percent unit.
      unitFactors.Add(AttributeKind.Emu, 7.87401574803149606299212598425e-5);
      // The F factor is the None factor times 2^-16, so converting F to None gives exactly
      // 1/65536.
      unitFactors.Add(AttributeKind.F, 0.7443 * Math.Pow(2, -16));      
      unitFactors[AttributeKind.None] = 0.7443;

      // Factors to degrees, used by Convert for the FullTurn context. For example, 1 radian
      // converts to 180/π ≈ 57.2958 and 65536 FixedDegree units convert to 1 degree.
      baseFactors = new Dictionary<AttributeKind, double>();
      baseFactors.Add(AttributeKind.Degree, 1);
      baseFactors.Add(AttributeKind.None, 1);
      baseFactors.Add(AttributeKind.Radian, 180d/Math.PI);

      baseFactors.Add(AttributeKind.Gradian, 0.9);            
      baseFactors.Add(AttributeKind.FixedDegree, Math.Pow(2, -16));      

      Resources = mod_.NodesByName;
      // mapper and Transformer start as the same object. DrawPath may swap mapper for a while, but
      // Transformer always keeps the matrix mapper.
      mapper = Transformer = new MatrixMapper();
      IdentityTransform = Dalronia.Drawing.Identity.Instance;

      _state = new Stack<RenderState>();
      // Root state with no node, the given bounds and an identity matrix. It is the bottom entry
      // that End finally pops back to.
      _current = new RenderState(null, bbox, Dalronia.Drawing.AffineMatrix.Identity);
      this.log = log;

      source = mod_.Source;
      _list = list_;
      geometry = (PropertyTable)mod_.Extensions[NodeKind.PropertyTable];
      this.Resolver = resolver;

      // Each builder gets a set seeded with its empty value. These builders feed the TextStyle
      // builder below.
      Dalronia.Collections.Set<FuzzyValue.Scalar> attributeSet = new Dalronia.Collections.Set<FuzzyValue.Scalar>();
      attributeSet.Add((FuzzyValue.Scalar)FuzzyValue.Empty);

      var dataConstraintSet = new Dalronia.Collections.Set<FuzzyValue.Data>();
      dataConstraintSet.Add(FuzzyValue.EmptyData);

      var fontFamilyParserSet = new Dalronia.Collections.Set<FontFamilyChain>();
      var fontSet = new Dalronia.Collections.Set<FontDescriptor>();

      var textSet = new Dalronia.Collections.Set<TextStyle>();
      var fontConstraint = new FontDescriptor.FontDescriptorBuilder(fontSet, new FontFamilyChain.FontFamilyChainBuilder(fontFamilyParserSet));
      var dataConstraint = new FuzzyValue.Data.DataBuilder(dataConstraintSet, new FuzzyValue.Data(double.NaN, int.MaxValue));
      var attSettConstraint = new FuzzyValue.Scalar.ScalarBuilder(dataConstraint, attributeSet, new FuzzyValue.Scalar(dataConstraint.Original, false));
      TextState = new TextStyle.TextStyleBuilder(textSet, null, attSettConstraint, fontConstraint, (Dalronia.Publisher.Configuration.FontsSettings)config[Dalronia.Configuration.SettingsSection.FontsSettings], 0.7443);

      // Default text style: Arial at size 10, weight 400, stretch 100, normal style.
      TextState.FontDescriptor.Families.Add("Arial");
      TextState.FontSize = 10;
      TextState.LineHeight = double.NaN;
      TextState.FontDescriptor.Stretch = 100;
      TextState.FontDescriptor.Style = Dalronia.Fonts.FontStyle.Normal;
      TextState.FontDescriptor.Stretch2 = Hinting.Normal;
      TextState.FontDescriptor.Weight = 400;
      TextState.Spacing = Dalronia.Text.ScriptClass.Left;
      TextState.Decoration = CaseMode.None;
      TextState.IsPositioned = true;
      TextState.IsSpaced = true;
      TextState.Justification = BreakClass.Normal;
      // The created style is assigned to Base before Reset, so the defaults set above are held in
      // Base.
      var result = TextState.Create();

      TextState.Base = result;
      TextState.Reset();
    }

    public void SetInput(DrawingContext input)
    {
      _data = input;
    }
    public GraphicsContext Output
    {
      get { return _canv; }
      set { _canv = value; }
    }
    public Log Log
    {
      get { return log; }
    }
    public Dalronia.IO.UriResolver Folder
    {
      get { return _list; }
    }
    public Dalronia.IO.InputSource Source
    {
      get { return source; }
    }
    public BoundingRect Bounds
    {
      get { return _current.Bounds; }
    }
    public ElementRenderer.RenderMode Mode
    {
      get { return kind; }
    }
    public Dalronia.Drawing.LineOptions ClipFlags
    {
      get { return _current.ClipFlags; }
      set { _current.ClipFlags = value; }
    }

    public void Begin(DocumentElement2 mod_)
    {
      // The child starts with the parent's bounds, accumulated Matrix and Transform. Changes made
      // for the child go into the new state object and do not reach the parent's state.
      var state = new RenderState(mod_, _current != null ? _current.Bounds : null, 
        (_current != null ? _current.Matrix : Dalronia.Drawing.AffineMatrix.Identity));
      state.Transform = _current == null ? null : _current.Transform;
      // The parent is pushed before it is replaced, so that End can restore it.
      _state.Push(_current);
      _current = state;
      _cr = mod_ as ShapeElement;
    }
    public void End(DocumentElement2 mod_)
    {
      // ApplyMatrix or DrawExternalPage saved the canvas for this element. Restoring to that index
      // undoes the matrices concatenated and the clip added since then.
      if (_current.SaveIndex != -1)
      {
        _canv.RestoreTo(_current.SaveIndex);
      }

      // Calling End more times than Begin empties the stack, and Stack.Pop then throws
      // InvalidOperationException.
      _current = _state.Pop();
      // Applies the parent's Transform to the shared Transformer again, so later mapping uses the
      // enclosing element's flip.
      Transformer.FlipY(_current.Transform);
      _cr = _current.Node as ShapeElement;
    }

    public ShapeElement CurrentElement
    {
      get { return _cr; }
    }

    public double Scale(double r)
    {
      // Divides by the length that a unit gets under the stroke transform. If that transform
      // doubles lengths, Scale(10) returns 5.
      return r / _canv.GraphicsState.StrokeTransform.ScaleLength(1);
    }

    public void ApplyMatrix(Dalronia.Drawing.AffineMatrix f)
    {
      // Null or identity matrices change nothing, so they neither cause a canvas save nor change
      // Matrix.
      if (Dalronia.Drawing.AffineMatrix.IsNullOrIdentity(f))
        return;

      switch (kind)
      {
        case ElementRenderer.RenderMode.Measure:
          // The canvas is saved at most once per element. End restores to this index.
          if (_current.SaveIndex == -1)
          {
            _current.SaveIndex = _canv.Save();
          }

          _canv.ConcatMatrix(Transformer.Rebase(f));
          break;

        default:
          // In other modes the matrix is only accumulated in the state. Collect mode uses it to
          // transform the points it gathers.
          _current.Matrix = _current.Matrix.Multiply(f);
          break;
      }
    }

    public void SetBounds(double x, double y, double width, double height)
    {
      if (kind == ElementRenderer.RenderMode.Hidden)
        return;

      // Converts the size to corners: (10, 20, 30, 40) gives the rect (10, 20)–(40, 60).
      _current.Bounds = new BoundingRect(x, y, x + width, y + height);
      // When the y axis of Transformer is not flipped, the box is mirrored onto itself. With y 20
      // and height 40, the offset 2y+h is 80, so y 20 maps to 60 and y 60 maps to 20.
      if (Transformer.GetMatrix().M22 > 0)
      {
        if (mapper is MatrixMapper)
          ((MatrixMapper)mapper).FlipHeight = 2 * y + height;

        _current.Transform = 
          new Dalronia.Drawing.AffineMatrix(1, 0, 0, -1, 0, 2 * y + height);
        _data.RenderBounds = _current.Bounds;
      }
    }

    public void UpdateBounds()
    {
      if (kind == ElementRenderer.RenderMode.Hidden) return;

      // Position is Left plus MarginLeft and Top plus MarginTop, with 0 for a missing part. A
      // missing width or height falls back to 55.
      var x = GetLength(geometry.Left, 0) + GetLength(geometry.MarginLeft, 0);
      var y = GetLength(geometry.Top, 0) + GetLength(geometry.MarginTop, 0);
      var width = GetLength(geometry.Width, 55);
      var height = GetLength(geometry.Height, 55);
      SetBounds(x, y, width, height);
    }

    public void ApplyFillClip()
    {
      // Acts only in Measure and Hidden modes.
      if (kind != ElementRenderer.RenderMode.Measure && kind != ElementRenderer.RenderMode.Hidden)
        return;

      // When the fill cannot be set, the mask keeps only the StrokeFlag bits. Because DrawPath
      // ANDs each path's flags with ClipFlags, later paths of this element are not filled.
      if (!_cr.Fill.Set(this, _canv))
        _current.ClipFlags &= Dalronia.Drawing.LineOptions.StrokeFlag;
    }

    public void ApplyStrokeClip()
    {
      if (kind != ElementRenderer.RenderMode.Measure && kind != ElementRenderer.RenderMode.Hidden)
        return;

      // The same rule for the stroke: when it cannot be set, only the FillFlag bits remain.
      if (!_cr.Stroke.Set(this, _canv))
        _current.ClipFlags &= Dalronia.Drawing.LineOptions.FillFlag;
    }

    public void DrawExternalPage(ref InputDocument res, BoundingRect bbox)
    {
      // The reference is taken from one attribute id, or from a second one if the first is
      // missing. With neither, nothing is drawn.
      var href = _current.Node.Attributes.Get(5071) as StringAttribute;

      if (href == null)
        href = _current.Node.Attributes.Get(285215287) as StringAttribute;

      if (href == null)
        return;

      string sres = href.ToString();

      // A document passed in by ref is reused, and a newly loaded one is returned through res. If
      // creating the source throws IOException, LoadDocument is called with a null source.
      if (res == null)
      {
        Dalronia.IO.InputSource src;
        try
        {
          src = _current.Node.Info.CreateSource(sres, string.Empty, _list, _current.Node);
        }
        catch (IOException)
        {
          src = null;
        }

        res = _canv.Document.Resources.LoadDocument(src, log, null);

      }
      BoundingRect bbox_ = res.Pages[0].BBox;
      // With no target box, it is built from the geometry properties with the same defaults as
      // UpdateBounds.
      if (bbox == null)
      {
        var left = GetLength(geometry.Left, 0) + GetLength(geometry.MarginLeft, 0);
        var top = GetLength(geometry.Top, 0) + GetLength(geometry.MarginTop, 0);
        bbox = new BoundingRect(
          left,
          top,
          left + GetLength(geometry.Width, 55),
          top + GetLength(geometry.Height, 55));
      }

      // Four optional fractions, each 0 when missing, crop the page box. With Left 0, Width 100, a
      // left fraction of 0.1 and a right fraction of 0.2, the cropped box runs from 10 to 80.
      var ia = _current.Node.Attributes.Get(1162) as LengthAttribute;
      double ml = ia == null ? 0 : ia.GetLength(AttributeKind.None, null, 1d);

      ia = _current.Node.Attributes.Get(1165) as LengthAttribute;
      double mt = ia == null ? 0 : ia.GetLength(AttributeKind.None, null, 1d);

      ia = _current.Node.Attributes.Get(1164) as LengthAttribute;
      double mr = ia == null ? 0 : ia.GetLength(AttributeKind.None, null, 1d);

      ia = _current.Node.Attributes.Get(1161) as LengthAttribute;
      double mb = ia == null ? 0 : ia.GetLength(AttributeKind.None, null, 1d);

      bbox_ = new BoundingRect(bbox_.Left + bbox_.Width * ml, bbox_.Top - bbox_.Height * mt,
        bbox_.Right - bbox_.Width * mr, bbox_.Bottom + bbox_.Height * mb);

      // Maps the target box into canvas coordinates, then ct maps the cropped page box onto it.
      bbox = Transformer.TransformPoint(bbox);

      var ct = Dalronia.Drawing.AffineMatrix.CreateRectMapping(bbox_, bbox);

      // Saves the canvas so that End removes both the clip and the matrix added here.
      if (_current.SaveIndex == -1)
      {
        _current.SaveIndex = _canv.Save();
      }

      var p = new Dalronia.Drawing.Graphics.PathBuilder<double>();

      p.Rect(bbox.Left, bbox.Bottom, bbox.Right, bbox.Top);
      // The four corner markers grow the canvas bounding box by the target area, even though the
      // page is drawn through AppendContext.
      _canv.DrawMarkerAt(bbox.Left, bbox.Top, 0);
      _canv.DrawMarkerAt(bbox.Right, bbox.Bottom, 0);
      _canv.DrawMarkerAt(bbox.Left, bbox.Bottom, 0);
      _canv.DrawMarkerAt(bbox.Right, bbox.Top, 0);

      // The clip is set before ConcatMatrix, so it stays in target coordinates while the page
      // content is drawn through ct.
      _canv.IntersectClip(p);

      _canv.ConcatMatrix(ct);
      _canv.AppendContext(res.Pages[0].Dest, res.Pages[0].BBox);
    }

    public double GetLength(AttributeDefinition name, double defval)
    {
      // Reads from the current node, not from _cr. The value is converted to the Percent unit on
      // axis R. A missing attribute or a NaN result gives defval.
      var attr = _current.Node.Attributes.Get(name) as LengthAttribute;
      if (attr != null)
      {
        double rv = attr.GetLength(AttributeKind.Percent, this, ShapeAxis.R);
        if (!Double.IsNaN(rv))
          return rv;
      }
      return defval;
    }

    public void ScaleToViewport()
    {
      if (kind == ElementRenderer.RenderMode.Hidden)
        return;

      // An element without its own bounds adopts the current ones, and no scaling is done.
      if (CurrentElement.Bounds == null)
      {
        CurrentElement.Bounds = _current.Bounds;
        return;
      }

      // Equal sizes give a factor of 1, which also avoids dividing by zero when both sizes are 0.
      // A Bounds width of 200 over an element width of 100 gives wx = 2.
      var wx = Bounds.Width == CurrentElement.Bounds.Width ? 1 : Bounds.Width / CurrentElement.Bounds.Width;
      var wy = Bounds.Height == CurrentElement.Bounds.Height ? 1 : Bounds.Height / CurrentElement.Bounds.Height;
      // The translation moves the element's left edge onto Bounds.Left. With Bounds.Left 50,
      // element left 10 and wx 2, the offset is 30, so 2·10+30 = 50.
      var mtx = new Dalronia.Drawing.AffineMatrix(
          wx, 0,
          0, wy,
         Bounds.Left - CurrentElement.Bounds.Left * wx, Bounds.Top - CurrentElement.Bounds.Top * wy);

      ((MatrixMapper)mapper).Append(mtx);

      // Takes a snapshot of the combined mapping, then switches to the element's own coordinate
      // box so that children measure against it.
      _current.Transform = ((MatrixMapper)mapper).GetMatrix();
      _current.Bounds = CurrentElement.Bounds;

      return;
    }

    public void ApplyTransformAttributes()
    {
      if (kind == ElementRenderer.RenderMode.Hidden) return;

      // Rotation is read from one attribute id, or else from the geometry Rotation property.
      LengthAttribute angle = _current.Node.Attributes.Get(4474) as LengthAttribute;
      angle = angle ?? _current.Node.Attributes.Get(geometry.Rotation) as LengthAttribute;
      if (angle != null)
      {
        var dAngle = angle.GetLength(AttributeKind.Radian, this, ShapeAxis.FullTurn);
        // BoundedShape elements rotate in the opposite direction.
        if (CurrentElement is BoundedShape) dAngle = -dAngle;
        var cx = (Bounds.Left + Bounds.Right) / 2;
        var cy = (Bounds.Top + Bounds.Bottom) / 2;

        // The translation terms are the centre minus the rotated centre, so the rotation pivots on
        // the middle of Bounds and not on the origin.
        var m = new Dalronia.Drawing.AffineMatrix(
          Math.Cos(dAngle), Math.Sin(dAngle),
          -Math.Sin(dAngle), Math.Cos(dAngle),
          cx * (1 - Math.Cos(dAngle)) + cy * Math.Sin(dAngle),
          -cx * Math.Sin(dAngle) + cy * (1 - Math.Cos(dAngle)));

        ApplyMatrix(m);

        // Only the top-level element, whose parent is the root state, updates the render bounds.
        // They become the bounding box of the rotated box.
        if (kind == ElementRenderer.RenderMode.Measure && _state.Count == 1)
          _data.RenderBounds = m.Transform((IQuadrilateral)_data.RenderBounds).BBox;
      }

      var flip = _current.Node.Attributes.Get(2117);
      flip = flip ?? _current.Node.Attributes.Get(geometry.Flip);
      if (flip == null)
      {
        return;
      }

      // Each flip mirrors about the centre of Bounds. For Horizontal with Left 10 and Right 30, x'
      // = −x + 40, so 10 maps to 30. An unknown axis type applies no flip.
      switch (flip.Type)
      {
        case Dalronia.Xml.Css.Attributes2.AxisAttribute.Horizontal:
          ApplyMatrix(new Dalronia.Drawing.AffineMatrix(
            -1, 0,
            0, 1,
            Bounds.Left + Bounds.Right, 0));
          break;
        case Dalronia.Xml.Css.Attributes2.AxisAttribute.Vertical:
          ApplyMatrix(new Dalronia.Drawing.AffineMatrix(
            1, 0,
            0, -1,
            0, Bounds.Top + Bounds.Bottom));
          break;
        case Dalronia.Xml.Css.Attributes2.AxisAttribute.Both:
          ApplyMatrix(new Dalronia.Drawing.AffineMatrix(
            -1, 0,
            0, -1,
            Bounds.Left + Bounds.Right, Bounds.Top + Bounds.Bottom));
          break;
      }
    }

    public void ProcessChildren()
    {
      // Only ShapeElement children are drawn, and each receives this renderer.
      foreach (IXmlNode attr in _current.Node.Children3)
      {
        var ih = attr as ShapeElement;
        if (ih != null)
          ih.Draw(this);
      }
    }

    public void DrawPath()
    {
      // A missing or empty path list leaves both the canvas and the collected paths unchanged.
      if (_cr.path == null || _cr.path.Children.Count == 0)
        return;

      foreach (VmlPathAttribute p in _cr.path.Children)
      {
        // The marker width is zero unless the sub-path's flags, ClipFlags and StrokeFlag all share
        // a bit.
        _lineWidth = ((p.ShapeId & _current.ClipFlags &
          Dalronia.Drawing.LineOptions.StrokeFlag) == 0 ? 0 : _canv.GraphicsState.LineWidth);

        switch (kind)
        {
          case RenderMode.Measure:
          case RenderMode.Hidden:
            var gp = new Dalronia.Drawing.Graphics.PathBuilder<double>();

            try
            {
              p.Path.Transfer<double>(gp, this);
            }
            catch (ArgumentException)
            {
              // A path that fails to convert ends the whole method, so any remaining sub-paths are
              // skipped too.
              return;
            }

            var tc = kind;
            // Replays the built path into this renderer in BBox mode, so its points grow the
            // canvas bounding box. The mode is then restored.
            kind = RenderMode.BBox;
            gp.Transfer(this);
            kind = tc;

            // An enabled text frame suppresses drawing the shape itself. RenderGroup then draws
            // the text along the path.
            if (_cr.TextFrame == null || !_cr.TextFrame.IsEnabled)
            {
              if (_cr is BoundedRectangle)
              {
                BoundedRectangle outline = _cr as BoundedRectangle;
                var emps = new Dictionary<NumberAttribute, double>();

                // Splits the line into parallel strokes by side offset and width. With width 12,
                // pattern 1 gives offsets −5, 0 and 5 with widths 2, 4 and 2, spanning −6 to 6.
                // Pattern 4 gives ±4 with width 4, leaving a gap from −2 to 2. Pattern 3 gives
                // −4.5 with width 3 and 3 with width 6. Pattern 2 mirrors pattern 3. Any other
                // value gives one full stroke.
                switch (_cr.Stroke.Pattern)
                {
                  case 3:
                    emps.Add(CreateLength(-0.375 * Output.GraphicsState.LineWidth), Output.GraphicsState.LineWidth / 4);
                    emps.Add(CreateLength(Output.GraphicsState.LineWidth / 4), Output.GraphicsState.LineWidth / 2);
                    break;
                  case 2:
                    emps.Add(CreateLength(0.375 * Output.GraphicsState.LineWidth), Output.GraphicsState.LineWidth / 4);
                    emps.Add(CreateLength(-Output.GraphicsState.LineWidth / 4), Output.GraphicsState.LineWidth / 2);
                    break;
                  case 4:
                    emps.Add(CreateLength(-Output.GraphicsState.LineWidth / 3), Output.GraphicsState.LineWidth / 3);
                    emps.Add(CreateLength(Output.GraphicsState.LineWidth / 3), Output.GraphicsState.LineWidth / 3);
                    break;
                  case 1:
                    emps.Add(CreateLength(-0.4166666666666667 * Output.GraphicsState.LineWidth), Output.GraphicsState.LineWidth / 6);
                    emps.Add(CreateLength(0), Output.GraphicsState.LineWidth / 3);
                    emps.Add(CreateLength(0.4166666666666667 * Output.GraphicsState.LineWidth), Output.GraphicsState.LineWidth / 6);
                    break;
                  default:
                    emps.Add(CreateLength(0), Output.GraphicsState.LineWidth);
                    break;
                }

                var baseWidth = _canv.GraphicsState.LineWidth;
                foreach (var empNLen in emps)
                {
                  // Each offset is applied along sin and cos of the line's angle, so every
                  // parallel line moves sideways from the landanor of the outline.
                  var angle = Dalronia.Xml.UnitMath.AngleBetween(outline.Right - outline.Left, outline.Bottom - outline.Top, 1, 0);
                  var path = new Dalronia.Drawing.Graphics.PathBuilder<LengthAttribute>();

                  path.MoveTo(CreateLength(outline.Left) + Math.Sin(angle) * empNLen.Key, CreateLength(outline.Top) + Math.Cos(angle) * empNLen.Key);
                  path.SetPosition(CreateLength(outline.Right) + Math.Sin(angle) * empNLen.Key, CreateLength(outline.Bottom) + Math.Cos(angle) * empNLen.Key);

                  gp = new Dalronia.Drawing.Graphics.PathBuilder<double>();
                  path.Transfer<double>(gp, this);

                  // Each part sets its own width. The original width is put back after the last
                  // part.
                  _canv.SetLineWidth(empNLen.Value);
                  _canv.ActiveTarget.DrawPath(gp, p.ShapeId & _current.ClipFlags);
                }
                // Puts back the width that was read before the loop.
                _canv.SetLineWidth(baseWidth);
              }
              else
              {
                _canv.ActiveTarget.DrawPath(gp, p.ShapeId & _current.ClipFlags);
              }
            }

            break;
          case RenderMode.Collect:
            // Replays directly into this renderer, so the Collect branches of the callbacks append
            // transformed segments.
            p.Path.Transfer<double>(this, this);
            break;
          default:
            // Paint and BBox replay with the identity mapper in place of the matrix mapper, and
            // the matrix mapper is restored afterwards.
            var tf = mapper;
            mapper = IdentityTransform;
            p.Path.Transfer<double>(this, this);
            mapper = tf;
            break;
        }
      }
    }

    NumberAttribute CreateLength(double len)
    {
      // Percent is the unit Convert maps to with factor 1, so these lengths resolve to exactly the
      // given number.
      return new NumberAttribute(len, AttributeKind.Percent);
    }

    public List<MeasuredPath> CollectPaths()
    {
      // Returns null outside Measure mode. Otherwise it returns a list, which may be empty.
      if (kind != ElementRenderer.RenderMode.Measure)
        return null;

      _paths = new List<MeasuredPath>();
      _currentPath = new MeasuredPath();
      var vp = kind;
      kind = ElementRenderer.RenderMode.Collect;
      DrawPath();
      // The last path is never ended by a MoveTo, so it is added here if it has any length.
      if (_currentPath.Length > 0)
      {
        _paths.Add(_currentPath);
      }
      kind = vp;
      return _paths;
    }

    public void ApplyEffects()
    {
      if (kind != ElementRenderer.RenderMode.Measure) return;
      // Effects run only when something is visible. In Hidden mode, ApplyFillClip, ApplyStrokeClip
      // and DrawPath's measure branch still act, while SetBounds, UpdateBounds and the other
      // Hidden-guarded methods do nothing.
      if (_cr.Stroke.IsVisible || _cr.Fill.IsVisible)
      {
        kind = ElementRenderer.RenderMode.Hidden;
        _cr.Effects.Set(this, _canv, _cr);
        // Setting Measure directly is correct because the guard above only lets Measure through.
        kind = ElementRenderer.RenderMode.Measure;
      }
    }

    public void RenderContent()
    {
      if (kind == ElementRenderer.RenderMode.Hidden)
        return;

      // Looks up a child by a fixed id. Without that child, nothing is drawn.
      var cat = _cr.FindChild(117443164);
      if (cat == null)
        return;

      InputDocument result = null;

      // Begin and End scope the child, so the canvas save made in DrawExternalPage is undone in
      // End. Because result starts as null, the page is loaded on every call.
      Begin(cat);

      DrawExternalPage(ref result, _current.Bounds);

      End(cat);
    }

    public void AddLinkAnnotations()
    {
      if (kind == ElementRenderer.RenderMode.Hidden) return;

      BoundingRect vr;
      // ExtraPath holds left, top, right and bottom lengths. Without it, the element's Bounds are
      // used.
      if (CurrentElement.ExtraPath != null)
      {
        vr = new BoundingRect(
          CurrentElement.ExtraPath[0].GetLength(AttributeKind.Percent, this, ShapeAxis.X), CurrentElement.ExtraPath[1].GetLength(AttributeKind.Percent, this, ShapeAxis.Y),
          CurrentElement.ExtraPath[2].GetLength(AttributeKind.Percent, this, ShapeAxis.X), CurrentElement.ExtraPath[3].GetLength(AttributeKind.Percent, this, ShapeAxis.Y));
      }
      else
      {
        vr = Bounds;
      }

      vr = Transformer.TransformPoint(vr);
      // The box is mapped through Transformer and then the fill transform, and the bounding box of
      // the result is kept.
      vr = _canv.GraphicsState.FillTransform.Transform((IQuadrilateral)vr).BBox;
      var fa = CurrentElement.FindChild(117445980);

      if (fa != null)
      {
        // Insets come from the child's attribute or from the default insets, in left, top, right,
        // bottom order.
        var ca = (fa.Attributes[2746] as MultipleAttribute) ?? InsetAttributeParser.DefaultInsets;
        _data.Items.Add(new Dalronia.Publisher.Input.PositionedItem(
          new BoundingRect(
            vr.Left + ca[0].GetLength(AttributeKind.Percent, this, ShapeAxis.X),
            vr.Top - ca[1].GetLength(AttributeKind.Percent, this, ShapeAxis.Y),
            vr.Right - ca[2].GetLength(AttributeKind.Percent, this, ShapeAxis.X),
            vr.Bottom + ca[3].GetLength(AttributeKind.Percent, this, ShapeAxis.Y)),
          fa.FindChild(486544947)));

        // Infinite coordinates mean nothing has grown the canvas box yet. The new item's box then
        // becomes both the canvas and the data bounding box.
        if (double.IsInfinity(_canv.BBox.Left) || double.IsInfinity(_canv.BBox.Top))
        {
          _canv.BBox = _data.Items[_data.Items.Count - 1].BBox;
          _data.BBox = _canv.BBox;
        }
      }
    }

    public void RenderGroup()
    {
      if (kind == ElementRenderer.RenderMode.Hidden)
        return;

      // Renders only when the element has an enabled text frame. DrawPath skips the shape outline
      // in that case.
      if (CurrentElement.TextFrame != null && CurrentElement.TextFrame.IsEnabled)
        CurrentElement.TextFrame.RenderAlongPath(this, CurrentElement, WritingOrientation.Default);
    }

    /// <summary>
    /// Returns the factor that turns a value in src into dest. An unknown unit gives NaN, which
    /// spreads to any result that uses it.
    /// </summary>
    public override double Convert(AttributeKind src, AttributeKind dest, object context)
    {
      double sc = 1;
      var ctx = (ShapeAxis)context;

      // Angles go through degrees. Radian to Gradian is (180/π)/0.9 ≈ 63.66.
      if (ctx == ShapeAxis.FullTurn)
      {
        if (dest == AttributeKind.Degree)
        {
          if (src != dest && !baseFactors.TryGetValue(src, out sc))
            sc = Double.NaN;
          return sc;
        }

        return Convert(src, AttributeKind.Degree, context) / Convert(dest, AttributeKind.Degree, context);
      }

      // Other lengths go through Percent. Percent2 uses the axis factor from GetPercentFactor
      // divided by 100.
      if (dest == AttributeKind.Percent)
      {
        if (src != dest)
        {
          if (src == AttributeKind.Percent2)
            sc = GetPercentFactor((ShapeAxis)context) / 100;
          else if (!unitFactors.TryGetValue(src, out sc))
            sc = Double.NaN;
        }
        return sc;
      }

      // For example, F to None is (0.7443·2^-16)/0.7443, which is 1/65536.
      return Convert(src, AttributeKind.Percent, context) / Convert(dest, AttributeKind.Percent, context);
    }

    public override void MoveTo(double x, double y)
    {
      // A NaN coordinate drops the whole call, including the base update, so the pen stays where
      // it was.
      if (Double.IsNaN(x)) return;
      if (Double.IsNaN(y)) return;

      switch (kind)
      {
        case ElementRenderer.RenderMode.BBox:
          _canv.DrawMarkerAt(x, y, _lineWidth);
          break;

        case ElementRenderer.RenderMode.Collect:
          // A move starts a new sub-path, so a non-empty current path is finished first.
          if (_currentPath.Length > 0)
          {
            _paths.Add(_currentPath);
            _currentPath = new MeasuredPath();
          }
          break;
      }

      base.MoveTo(x, y);
    }

    public override void SetPosition(double x, double y)
    {
      if (Double.IsNaN(x)) return;
      if (Double.IsNaN(y)) return;

      switch (kind)
      {
        case ElementRenderer.RenderMode.BBox:
          _canv.DrawMarkerAt(x, y, _lineWidth);
          break;
        case ElementRenderer.RenderMode.Collect:
          // The base class moves the pen only after this, so PenX and PenY still hold the start of
          // the segment. Both ends go through the state's Matrix.
          Vector2D pt_0 = _current.Matrix.Transform(PenX, PenY);
          Vector2D pt_1 = _current.Matrix.Transform(x, y);

          _currentPath.AddLine(pt_0.X, pt_0.Y, pt_1.X, pt_1.Y);
          break;
      }
      base.SetPosition(x, y);
    }

    public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
    {
      if (Double.IsNaN(x1)) return;
      if (Double.IsNaN(y1)) return;
      if (Double.IsNaN(x2)) return;
      if (Double.IsNaN(y2)) return;
      if (Double.IsNaN(x3)) return;
      if (Double.IsNaN(y3)) return;

      switch (kind)
      {
        case ElementRenderer.RenderMode.BBox:
          // The end point carries the line width. Control points get zero-width markers, so the
          // curve's hull is covered as well.
          _canv.DrawMarkerAt(x3, y3, _lineWidth);
          _canv.DrawMarkerAt(x1, y1, 0);
          _canv.DrawMarkerAt(x2, y2, 0);
          break;
        case ElementRenderer.RenderMode.Collect:
          Vector2D pt_1 = _current.Matrix.Transform(x1, y1);
          Vector2D pt_2 = _current.Matrix.Transform(x2, y2);
          Vector2D pt_3 = _current.Matrix.Transform(x3, y3);
          Vector2D pt_0 = _current.Matrix.Transform(PenX, PenY);
          // The start point comes from the pen before base.SetEndPoint moves it.
          _currentPath.AddCubic(pt_0.X, pt_0.Y, pt_1.X, pt_1.Y, pt_2.X, pt_2.Y, pt_3.X, pt_3.Y);
          break;
      }

      base.SetEndPoint(x1, y1, x2, y2, x3, y3);
    }

    public override void BeginPath()
    {
      Vector2D pt_0, pt_1;
      switch (kind)
      {
        // In Collect mode, adds a straight segment from the pen to OriginX and OriginY. The base
        // method is not called here.
        case ElementRenderer.RenderMode.Collect:
          pt_0 = _current.Matrix.Transform(PenX, PenY);
          pt_1 = _current.Matrix.Transform(OriginX, OriginY);

          _currentPath.AddLine(pt_0.X, pt_0.Y, pt_1.X, pt_1.Y);
          break;
      }
    }

    public override void EndPath()
    {
    }

    public BoundingRect TransformRect(BoundingRect rect)
    {
      // Uses Transformer rather than mapper, so the result does not change while DrawPath has
      // swapped mapper for the identity.
      return Transformer.TransformPoint(rect);
    }

    public Vector2D TransformPoint(double x, double y)
    {
      return new Vector2D(
        this.Transformer.TransformX(x),
        Transformer.TransformY(y));
    }

    public override double TransformAngle(Dalronia.Xml.Attributes.LengthAttribute src)
    {
      // Converts the angle to radians in the FullTurn context and then maps it through mapper,
      // which may be the identity during a DrawPath replay.
      var rv = mapper.TransformAngle(src.GetLength(AttributeKind.Radian, this, ShapeAxis.FullTurn));
      return rv;
    }

    /// <summary>
    /// Measure draws through the canvas. BBox only places markers. Collect gathers MeasuredPath
    /// outlines. Hidden skips most methods. Paint replays paths with the identity mapper.
    /// </summary>
    public enum RenderMode
    {
      Measure,
      BBox,
      Collect,
      Paint,
      Hidden
    }

    private class RenderState
    {
      internal IXmlNode Node;
      internal BoundingRect Bounds;
      internal Dalronia.Drawing.AffineMatrix Matrix;
      internal Dalronia.Drawing.AffineMatrix Transform;
      /// <summary>
      /// -1 means the canvas has not been saved for this element. ClipFlags starts at NoPaint and
      /// is only narrowed by the clip methods.
      /// </summary>
      internal int SaveIndex = -1;
      internal Dalronia.Drawing.LineOptions ClipFlags = LineOptions.NoPaint;

      public RenderState(IXmlNode mod_, BoundingRect clip, AffineMatrix trans)
      {
        this.Node = mod_;
        this.Bounds = clip;
        this.Matrix = trans;
      }
    }
  }
}
