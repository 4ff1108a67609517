namespace Dalronia.Attributes
{
  using System;
  using System.Xml;
  using Dalronia.Collections;
  using Dalronia.Xml;

  /// <summary>
  /// Represents how cells are updated when rows or columns change.
  /// </summary>
  internal class CellEditMode : Dalronia.Xml.Css.Attributes2.CssValueParser
  {
    #region enum(s)

    /// <summary>
    /// Insert, clearing the cells.
    /// </summary>
    public const Int32 InsertClear = 0;

    /// <summary>
    /// Insert, deleting the cells.
    /// </summary>
    public const Int32 InsertDelete = 1;

    /// <summary>
    /// Overwrite, clearing the cells.
    /// </summary>
    public const Int32 OverwriteClear = 2;

    /// <summary>
    /// Cell edit mode values.
    /// </summary>
    private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateLooseValueTable(
      (Int32) InsertClear, "insertClear",
      (Int32) InsertDelete, "insertDelete",
      (Int32) OverwriteClear, "overwriteClear"
    );

    #endregion enum(s)

    #region Constructor(s)

    /// <summary>
    /// Parameterless form, for use where no element or attribute tag is bound to the parser.
    /// </summary>
    public CellEditMode() {}

    /// <summary>
    /// Binds the parser to one attribute on one element.
    /// </summary>
    internal CellEditMode(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag) {}

    #endregion Constructor(s)

    #region Method(s)

    /// <summary>
    /// Accepts only the three compound keywords, 0 to 2; "insert" or "overwrite" alone are unknown
    /// values.
    /// </summary>
    public override void Parse(
      NumberReader context, IXmlNode node,
      IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
      if (!TryParseKeyword(context, node, valueTable))
      {
        // Unmatched text is reported and nothing is stored.
        ReportUnknownValue(context, node, lineInfo, xmlContext);
      }
    }

    #endregion Method(s)
  }
}
