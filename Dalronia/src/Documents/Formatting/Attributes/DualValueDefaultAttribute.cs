using Dalronia.Xml.Attributes;
namespace Dalronia.Documents.Formatting.Attributes{class DualValueDefaultAttribute:DualValueAttribute{public DualValueDefaultAttribute():base(){defaultValue=new Dalronia.Xml.Attributes.NumberAttribute(2d,Dalronia.Xml.Attributes.AttributeKind.Percent);}}}
