using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;
using System.Xml;
namespace Dalronia.Documents.Formatting.Attributes{class DualValueAttribute:AttributeValueParser{protected IAttributeValue defaultValue;public DualValueAttribute():base()
{defaultValue=new Dalronia.Xml.Attributes.NumberAttribute(0d);}internal DualValueAttribute(Tag localName,Tag namespaceName):base(localName,namespaceName){defaultValue=new Dalronia.Xml.Attributes.NumberAttribute(0d);}private AttributePair ParsePair(NumberReader reader,ref int position)
{int cachedPosition=position;IAttributeValue width=ParseNumber(reader,ref position);if(width==null){width=defaultValue;}reader.TryExpectChar(',',ref position);IAttributeValue height=ParseNumber(reader,ref position);if(height==null&&!reader.SkipWhitespace(ref position)){height=defaultValue;}
else if(reader.SkipWhitespace(ref position)){position=cachedPosition;return null;}return new AttributePair((LengthAttribute)width,(LengthAttribute)height);}public override void Parse(NumberReader reader,IXmlNode node,IXmlLineInfo lineInfo,Dalronia.Xml.ParseContext context)
{int position=0;AttributePair pair=ParsePair(reader,ref position);if(pair==null){ReportUnknownValue(reader,node,lineInfo,context);return;}node.Attributes[this]=pair;}}}
