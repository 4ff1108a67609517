namespace Dalronia.Documents.Theme
{
  internal enum SectionKind { Body = 1, Header, Numbering, Styles, Document }
  /// <summary>
  /// Default is 1, Even is 2 and First is 3, whatever order they are written in.
  /// </summary>
  internal enum PageKind { Even = 2, Default = 1, First = 3 }
}
