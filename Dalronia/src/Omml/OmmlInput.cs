/*
 * Registers an OMML input format that turns an element into a new input source and passes it back
 * through the input registry. Process serializes the element as UTF-8 XML into memory and wraps
 * the stream as an InputSource at the element's source location. It then applies the OMML2MML.XSL
 * stylesheet from the executing assembly's manifest resources and hands the result to
 * registry.Append. The format reports itself as not visible, with no children, and its nodes are
 * the schema loader's extended types.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Reflection;
using Dalronia.Collections;
using Dalronia.Publisher.Input;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Dalronia.IO;
using Dalronia.Xml;
using Dalronia.Publishing;
namespace Dalronia.Omml{class OmmlInput:IDocumentSource,IInputNode
{readonly CoreSchemaLoader schemaLoader;private readonly InputFormatRegistry registry;readonly UriResolver resolver;readonly ElementDefinition[] nodes;Dictionary<string,DocumentElement2> elements=new Dictionary<string,DocumentElement2>();readonly ChainedDictionary<Tag,Tag> tags=new ChainedDictionary<Tag,Tag>();public OmmlInput(CoreSchemaLoader schemaLoader,InputFormatRegistry registry){
this.schemaLoader=schemaLoader;this.registry=registry;nodes=schemaLoader.ExtendedTypes;resolver=registry.Streams;}public string Name{get{return"OMML";
}}public bool IsVisible{get{return false;}}public string[] Children{get{return null;}}public ChainedDictionary<Tag,Tag> Tags{get{return tags;}}public ElementDefinition[] Nodes{get{return nodes;}}public InputDocument Process(IXmlNode node,Dalronia.Xml.Css.StyleSheet styleSheet,IOutputContext output,Log log,BoundingRect bounds)
{DocumentElement2 xelement=(DocumentElement2)node;if(xelement!=null){MemoryStream stream=new MemoryStream();XmlTextWriter xmlWriter=new XmlTextWriter(stream,Encoding.UTF8);node.WriteTo(xmlWriter,new Dictionary<string,string>());xmlWriter.Flush();
// The writer leaves the stream at its end, so without rewinding the input source would read no
// data.
stream.Position=0;InputSource source=InputSource.Create(stream,xelement.Info.Source.Location,null,null,xelement.Info.Source.Location,false,resolver);
source.ApplyXSLT(InputSource.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("OMML2MML.XSL"),"OMML2MML.XSL",null,null,"OMML2MML.XSL",false,resolver),log);
// Null is returned only for a null node; the cast requires any other node to be a
// DocumentElement2.
return registry.Append(source,output,log,bounds);}return null;}}}
