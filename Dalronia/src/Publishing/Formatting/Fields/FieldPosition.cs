/*
 * Four field states numbered 0 to 3; Begin is the unset default.
 */
namespace Dalronia.Publishing.Formatting.Fields
{
  internal enum FieldPosition { Begin, Evaluated, Updated, Skipped }
}
