/*
 * Wraps an attribute's text together with the line and column where it was read. Only the text
 * takes part in equality and hashing. Two values with the same text at different places therefore
 * compare equal.
 */
using System;

namespace Dalronia.Xml.Attributes
{
#pragma warning disable 1591

  internal class PositionedAttribute : IAttributeValue, System.IEquatable<IAttributeValue>, System.IEquatable<PositionedAttribute>
  {
    private readonly string value;
    private readonly int lineNumber;
    private readonly int linePosition;

    public PositionedAttribute(string value, int lineNumber, int linePosition)
    {
      this.value = value;
      this.lineNumber = lineNumber;
      this.linePosition = linePosition;
    }

    public string Value
    {
      get { return value; }
    }

    public int LineNumber
    {
      get { return lineNumber; }
    }

    public int LinePosition
    {
      get { return linePosition; }
    }


    /// <summary>
    /// This is the constant 1 for every instance, whatever the value or position.
    /// </summary>
    public int Type
    {
      get { return 1; }
    }

    public void ToString(TextBuilder writer)
    {
      writer.Append(value);
    }

    /// <summary>
    /// Any other IAttributeValue implementation becomes null through the as-cast, so it compares
    /// unequal.
    /// </summary>
    public bool Equals(IAttributeValue other)
    {
      return Equals(other as PositionedAttribute);
    }

    public bool Equals(PositionedAttribute attribute)
    {
      if (ReferenceEquals(attribute, null))
      {
        return false;
      }

      // LineNumber and LinePosition are ignored here. This matches GetHashCode, which also hashes
      // only the text.
      return value.Equals(attribute.value);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as PositionedAttribute);
    }

    public override int GetHashCode()
    {
      return value.GetHashCode();
    }

    public override string ToString()
    {
      return value;
    }
  }
#pragma warning restore 1591
}
