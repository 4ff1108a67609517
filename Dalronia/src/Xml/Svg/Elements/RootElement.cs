/*
 * Represents the top SVG element and the state shared beneath it: an id-to-element map used for
 * reference lookups, and a text-style builder that holds the starting text values. Nested roots in
 * the same namespace reuse the map of the nearest root above them. TextBuilder falls back to an
 * outer root's builder, so CreateTextBuilder only needs to be called on the outermost root before
 * rendering. Render adjusts spacing, resets text state when this is the outermost root, enters the
 * computed viewport, processes definitions and renders the children.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Publisher.Configuration;
using Dalronia.Text;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Root SVG tag.
  /// </summary>
  internal class RootElement : GraphicElement
  {
    internal int depth;

    /// <summary>
    /// Словарь элементов, где id элемента является ключом,
    /// а сам элемент - значением.
    /// </summary>
    public Dictionary<string, ElementNode> definitions;

    private TextStyle.TextStyleBuilder textStyleBuilder;

    private RootElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
      // A root whose parent is in the same namespace takes the map of the nearest root above it,
      // so ids declared anywhere in that tree resolve from any nested root. A root with no parent
      // starts a new map.
      if (parent != null &&
          CommonUtilities.Equals<Tag>(parent.Name.Namespace, name.Namespace))
      {
        this.definitions = FindRootElement(parent).definitions;
      }
      else
      {
        this.definitions = new Dictionary<string, ElementNode>();
      }
    }

    /// <summary>
    /// Поиск ближайшего корневого элемента SVG из любого места документа.
    /// </summary>
    public static RootElement FindRootElement(IXmlNode parent)
    {
      // The walk starts at the given node itself, so passing Parent skips this element. It returns
      // null when no node up the chain is a RootElement.
      IXmlNode node = parent;
      while (null != node && !(node is RootElement))
      {
        node = node.Parent;
      }

      return node as RootElement;
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new RootElement(name, parent, context);
    }

    /// <summary>
    /// Builds the style builder from empty sets and from the fonts and general input settings. The
    /// last argument converts pixels to points: for example, 72 / 96 = 0.75 at 96 pixels per inch.
    /// </summary>
    public void CreateTextBuilder(SettingsCollection config)
    {
      Set<FuzzyValue.Scalar> scalarSet = new Set<FuzzyValue.Scalar>();
      scalarSet.Add((FuzzyValue.Scalar)FuzzyValue.Empty);
      Set<FuzzyValue.Data> dataSet = new Set<FuzzyValue.Data>();
      dataSet.Add(FuzzyValue.EmptyData);
      Set<Dalronia.Fonts.FontFamilyChain> unicodeMappingSet = new Set<Dalronia.Fonts.FontFamilyChain>();
      Set<Dalronia.Fonts.FontDescriptor> fontDescriptorSet = new Set<Dalronia.Fonts.FontDescriptor>();
      Set<TextStyle> textStyleSet = new Set<TextStyle>();
      Dalronia.Fonts.FontDescriptor.FontDescriptorBuilder fontDescriptorTextCategoryBuilder =
          new Dalronia.Fonts.FontDescriptor.FontDescriptorBuilder(fontDescriptorSet, new Dalronia.Fonts.FontFamilyChain.FontFamilyChainBuilder(unicodeMappingSet));
      FuzzyValue.Data.DataBuilder dataTextCategoryBuilder = new FuzzyValue.Data.DataBuilder(dataSet, new FuzzyValue.Data(double.NaN, int.MaxValue));
      FuzzyValue.Scalar.ScalarBuilder textUnderlineStyleTextCategoryBuilder = new FuzzyValue.Scalar.ScalarBuilder(
          dataTextCategoryBuilder, scalarSet, new FuzzyValue.Scalar(dataTextCategoryBuilder.Original, false));
      textStyleBuilder = new TextStyle.TextStyleBuilder(textStyleSet, null,
          textUnderlineStyleTextCategoryBuilder,
          fontDescriptorTextCategoryBuilder,
          (FontsSettings)config[SettingsSection.FontsSettings],
          72.0 / ((GeneralInputSettings)config[SettingsSection.GeneralInputSettings]).PixelsPerInch);

      // Starting values: a default family, size 10, normal style, weight 400 and stretch 100. A
      // LineHeight of NaN leaves the line height unset.
      textStyleBuilder.FontDescriptor.Families.Add("Arial");
      textStyleBuilder.FontSize = 10;
      textStyleBuilder.LineHeight = double.NaN;
      textStyleBuilder.FontDescriptor.Stretch = 100;
      textStyleBuilder.FontDescriptor.Style = Fonts.FontStyle.Normal;
      textStyleBuilder.FontDescriptor.Stretch2 = Fonts.Hinting.Normal;
      textStyleBuilder.FontDescriptor.Weight = 400;
      textStyleBuilder.Spacing = ScriptClass.n0FF4;
      textStyleBuilder.Decoration = CaseMode.None;
      textStyleBuilder.IsPositioned = true;
      textStyleBuilder.IsSpaced = true;
      textStyleBuilder.Justification = BreakClass.n25F4;
    }

    public TextStyle.TextStyleBuilder TextBuilder
    {
      get
      {
        // Lazily borrows the nearest ancestor root's builder and caches it. Throws
        // InvalidOperationException when neither this root nor any root above it has a builder.
        if (null == textStyleBuilder)
        {
          RootElement root = FindRootElement(Parent);
          if (null != root)
          {
            textStyleBuilder = root.TextBuilder;
          }
          else
          {
            throw new InvalidOperationException("Call method CreateTextCategoryBuilder " +
                "on root SVG firstly.");
          }
        }
        return textStyleBuilder;
      }
    }

    public override void Render(SvgRenderer renderer)
    {
      // A space attribute of type 2 turns spacing off on the builder, which nested roots share by
      // reference.
      if (this.Attributes[renderer.attributeNames.Space].Type == 2)
      {
        TextBuilder.IsSpaced = false;
      }

      if (null == FindRootElement(Parent))
      {
        // Текущий элемент является верхушкой дерева XMLElements.
        // Поэтому нужно сбросить текущие финально зафиксированные значения,
        // которые могли быть использованы в предыдущем документе 
        // (если они не финализировались).
        TextStyle textStyle = TextBuilder.Create();
        // Create must come before Reset: the style built from the current values becomes Base, and
        // Reset then clears the pending values.
        TextBuilder.Base = textStyle;
        TextBuilder.Reset();
      }

      renderer.Begin(this);

      // The viewport is entered before the children render, so they draw inside the root's
      // computed view box.
      renderer.EnterViewport(renderer.ComputeViewBox());
      renderer.ProcessDefinitions(this);

      renderer.RenderChildren();
      renderer.End(this);

      ReportProgress(renderer);
    }
  }
}
