
/*
 * Length and angle unit kinds, an interface for converting between them and resolving functions,
 * and negative size codes for attribute value categories.
 */
namespace Dalronia.Xml.Attributes
{
  internal enum AttributeKind
  {
    None, Millimeter, Centimeter, Percent, Pixel, Inch, Pica, Percent2, Radian,
    Degree, Gradian, Em, Ex, Point, Number, F, Auto,
    /// <summary>
    /// Relative = 17 restates what implicit numbering gives after Auto (16); Emu and FixedDegree
    /// follow as 18 and 19.
    /// </summary>
    Relative = 17,
    Emu, FixedDegree,
  }
  internal interface IAttributeResolver
  {
    double Convert(AttributeKind src, AttributeKind target, object context);
    double ResolveLengthWithFallback(AttributeKind left, AttributeKind right, ArithmeticOperator op, out AttributeKind target, object context);
    IAttributeValue ResolveFunction(IAttributeValue[] args, Tag name, object context);
  }
  internal static class AttributeSizes
  {
    /// <summary>
    /// Inherit and Keyword are both -6, so a test for one also matches the other.
    /// </summary>
    public const int Inherit = -6;
    public const int Length = -1;
    public const int String = -2;
    public const int Number = -3;
    public const int Color = -4;
    public const int List = -5;
    public const int Keyword = -6;
    public const int Uri = -7;
  }
}
