namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents an org chart option.
  /// </summary>
  internal class OrgChartOption : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// No option.
    /// </summary>
    public const Int32 None = 0;

    /// <summary>
    /// Org chart.
    /// </summary>
    public const Int32 OrgChart = 1;

    /// <summary>
    /// Maximum number of children.
    /// </summary>
    public const Int32 MaxChildren = 2;

    /// <summary>
    /// Preferred number of children.
    /// </summary>
    public const Int32 PrefChildren = 3;

    /// <summary>
    /// Specifies that the organization chart should display bulleted nodes.
    /// </summary>
    public const Int32 BulletsEnabled = 4;

    /// <summary>
    /// Specifies the direction used when arranging nodes.
    /// </summary>
    public const Int32 Direction = 5;

    /// <summary>
    /// Hierarchy branch style.
    /// </summary>
    public const Int32 HierBranch = 6;

    /// <summary>
    /// Animate one by one.
    /// </summary>
    public const Int32 AnimateOne = 7;

    /// <summary>
    /// Animate by level.
    /// </summary>
    public const Int32 AnimateLevel = 8;

    /// <summary>
    /// Specifies that the organization chart should have user resizeable selection handles.
    /// </summary>
    public const Int32 ResizeHandles = 9;

    /// <summary>
    /// Organization chart values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) None, "none",
      (Int32) OrgChart, "orgChart",
      (Int32) MaxChildren, "chMax",
      (Int32) PrefChildren, "chPref",
      (Int32) BulletsEnabled, "bulEnabled",
      (Int32) Direction, "dir",
      (Int32) HierBranch, "hierBranch", (Int32) AnimateOne, "animOne",
      (Int32) AnimateLevel, "animLvl",
      (Int32) ResizeHandles, "resizeHandles"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public OrgChartOption() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal OrgChartOption(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// "hierBranch" stores 6 and "animOne" stores 7, so code can tell the two keywords
    /// apart. "animLvl" stores 8 and "resizeHandles" stores 9. Any keyword added
    /// here needs its own unused number to stay distinguishable.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (!TryParseKeyword(context, node, valueTable))
      {
        // Reached only when the text matches none of the ten keywords; nothing is stored.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
