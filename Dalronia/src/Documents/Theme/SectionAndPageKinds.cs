namespace Dalronia.Documents.Theme
{
  /// <summary>
  /// Style types, numbered as the style type keywords read them (StyleTypeAttribute: character 1,
  /// paragraph 2, numbering 3, table 4); Document is the document's default style.
  /// </summary>
  internal enum SectionKind { Body = 1, Header, Numbering, Styles, Document }
  /// <summary>
  /// Default is 1, Even is 2 and First is 3, whatever order they are written in.
  /// </summary>
  /// <summary>
  /// Also the numbering suffix, by the suffix keyword codes: space 1 (Default), tab 2 (Even),
  /// nothing 3 (First).
  /// </summary>
  internal enum PageKind { Even = 2, Default = 1, First = 3 }
}
