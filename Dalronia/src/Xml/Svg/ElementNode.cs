/*
 * Holds one parsed SVG element: its definition, attributes, child nodes, parent and optional owner
 * links, and the source position it was read at. The constructor also makes sure the shared parse
 * context carries an SvgSchema, taken from the registered SvgInput format on first use, so every
 * later node reads the same instance. WriteTo turns the node and its subtree back into XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Publisher.Logs;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Svg
{
	internal class ElementNode : IXmlNode
	{
		public SvgSchema Schema;

		private readonly ElementDefinition name;

		private Int32 depth;

		private readonly AttributeCollection2 attributes;

		private readonly IList<IXmlNode> children;

		private IXmlNode parent;

		/// <summary>
		/// Set only through Owner; when it is null, Owner reports the parent instead.
		/// </summary>
		private IXmlNode owner;

		private readonly ParseContext parseContext;

		private readonly Int32 lineNumber;

		private readonly Int32 linePosition;
		
		public ColorSpaceConverter context = new ColorSpaceConverter();

		#region Initialization
		internal ElementNode(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			this.name = name;
			this.parent = parent;
			this.parseContext = parseContext;

			this.attributes = new AttributeCollection2(this);
			this.children = new List<IXmlNode>();

			// Both positions are -1 when the parse context has no line information.
			if(parseContext.HasLineInfo())
			{
				lineNumber = parseContext.LineNumber;
				linePosition = parseContext.LinePosition;
			}
			else
			{
				lineNumber = linePosition = -1;
			}

			// Only the first node created for a context finds the key missing and registers the
			// schema; the registry extension must already be present by then.
			if(!parseContext.Extensions.ContainsKey(NodeKind.SvgSchema))
			{
				Dalronia.Publisher.InputFormatRegistry registry = (Dalronia.Publisher.InputFormatRegistry) parseContext.Extensions[NodeKind.InputFormatRegistry];
				SvgInput template = (SvgInput) registry.GetFormat(SvgInput.DisplayName);
				parseContext.Extensions.Add(NodeKind.SvgSchema, template.StyleResolver);
			}

			Schema = (SvgSchema) parseContext.Extensions[NodeKind.SvgSchema];
		}
		#endregion

		#region Properties
		public String BaseURI
		{
			get
			{
				return Info.Source.Location;
			}
		}

		public ElementDefinition Name
		{
			get
			{
				return name;
			}
		}

		public Int32 Depth
		{
			get
			{
				return depth;
			}
			set
			{
				depth = value;
			}
		}

		public AttributeCollection2 Attributes
		{
			get
			{
				return attributes;
			}
		}

		public IList<IXmlNode> Children3
		{
			get
			{
				return children;
			}
		}

		public IXmlNode Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		public virtual IXmlNode Owner
		{
			get
			{
				return owner ?? parent;
			}
			set
			{
				owner = value;
			}
		}
		#endregion

		/// <summary>
		/// Returns the first child whose definition hash key matches; if that child is not an
		/// ElementNode, the result is null and later children are not checked.
		/// </summary>
		public ElementNode FindChild(ElementDefinition definition)
		{
			foreach (IXmlNode child in children)
			{
				if (child.Name.HashKey == definition.HashKey)
				{
					return child as ElementNode;
				}
			}
			return null;
		}

		#region IWithLineInfo Members
		public ParseContext Info
		{
			get
			{
				return parseContext;
			}
		}

		public Int32 LineNumber
		{
			get
			{
				return lineNumber;
			}
		}

		public Int32 LinePosition
		{
			get
			{
				return linePosition;
			}
		}
		#endregion

		public virtual void WriteTo(XmlWriter xml, IDictionary<String, String> prefixes)
		{
			String lnNamespace;

			// A null name.Namespace gets an empty prefix, as the next call allows it to
			// be null.
			if(name.Namespace == null || !prefixes.TryGetValue(name.Namespace.Name, out lnNamespace))
			{
				lnNamespace = "";
			}

			xml.WriteStartElement(lnNamespace, name.LocalName.Name, name.Namespace != null ? name.Namespace.Name : null);

			// Each attribute value is written into a fresh TextBuilder. Attributes whose namespace
			// has a Code above zero are written qualified, and are silently left out when that
			// namespace has no entry in prefixes; all others are written with their bare local
			// name.
			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in attributes)
			{
				TextBuilder text = new TextBuilder();

				attribute.Value.ToString(text);

				if ((attribute.Key.Namespace != null) && (attribute.Key.Namespace.Code > 0))
				{
					if(prefixes.TryGetValue(attribute.Key.Namespace.Name, out lnNamespace))
					{
						xml.WriteAttributeString(
							lnNamespace,
							attribute.Key.LocalName.Name,
							attribute.Key.Namespace.Name,
							text.ToString()
						);
					}
				}
				else
				{
					xml.WriteAttributeString(attribute.Key.LocalName.Name, text.ToString());
				}
			}

			// Children are written in list order, each recursing through its own subtree before
			// the end tag closes this element.
			foreach (IXmlNode tag in children)
			{
				tag.WriteTo(xml, prefixes);
			}

			xml.WriteEndElement();
		}

		public APLogWarningType UnknownAttribute
		{
			get
			{
				return APLogWarningType.Unknown;
			}
		}
	}
}
