/*
 * Four modes; Both is 3, the same number as Partial | Full.
 */
namespace Dalronia.Xml.Fo.Formatting
{
  internal enum FormattingMode { None, Partial, Full, Both }
}
