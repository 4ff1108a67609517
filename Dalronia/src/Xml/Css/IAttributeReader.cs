/*
 * Interface whose Read takes a NumberReader with position and end passed by reference.
 */
namespace Dalronia.Xml.Css
{
  internal interface IAttributeReader
  {
    Dalronia.Xml.Attributes.IAttributeValue Read(NumberReader buffer, ref int position, ref int end, IXmlNode node);
  }
}
