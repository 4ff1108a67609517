/*
 * Reads an ALT-schema source tree into an InputDocument of pages, using the definitions built by
 * SchemaNames. Process finds the pages and resources elements among the source's children and has
 * CMLParser load the resources into the output. It then adds one DrawingContext per page and,
 * while the output stays active, hands each page node to CMLParser.
 */
using System;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using Dalronia.Publisher.Output;

namespace Dalronia.Publisher.Input.Elements
{
  internal class AltDocumentReader : IDocumentSource, IInputNode
  {
    /// <summary>
    /// The same namespace string that SchemaNames registers as the namespace of the ALT elements.
    /// </summary>
    internal const string AltNamespace = "http://www.alt-soft.com/schemas/alt";

    private SchemaNames _ConstantsHolder;
    private ElementDefinition[] _Head;
    private ChainedDictionary<Tag,Tag> _TagDefCache = new ChainedDictionary<Tag,Tag>();

    public AltDocumentReader(InputFormatRegistry Registry) {
      _ConstantsHolder = new SchemaNames(Registry);
      // DocumentElement is the only top-level element, and Nodes exposes it.
      _Head = new ElementDefinition[] { _ConstantsHolder.DocumentElement };
    }

		public ChainedDictionary<Tag, Tag> Tags
		{
			get { return _TagDefCache; }
		}

    public SchemaNames Schema
    {
      get { return _ConstantsHolder; }
    }
    public ElementDefinition[] Nodes
    {
      get {
	      return _Head; 
      }
    }

    public InputDocument Process(IXmlNode Source, StyleSheet Styles, IOutputContext Output, Log log, BoundingRect Bounds)
    {
      InputDocument Document = new InputDocument(Source.Info.Source);
      XmlElementNode xmlDocumentElement = null;
      XmlElementNode xmlResourcesElement = null;

      // gather pages and resources
      foreach (XmlElementNode node in Source.Children3)
      {
        // These are the codes SchemaNames registers for "pages" (3919) and "resources" (4416), so
        // changing either there needs the same change here. If several children match, the last
        // one wins.
        switch (node.Name.LocalName.Code)
        {
          case 3919:
            xmlDocumentElement = node;
            break;
          case 4416:
            xmlResourcesElement = node;
            break;
        }
      }

      CMLParser resourceSet = new CMLParser(_ConstantsHolder);
      resourceSet.ParseResources(xmlResourcesElement, Output.Resources, _ConstantsHolder.Settings.Streams);
      // Source must contain the pages element; each of its children is read as a page.
      foreach (XmlElementNode node in xmlDocumentElement.Children3) {
        BoundingRect pageBounds;
        if (!BoundingRect.TryParse((NumberReader) node.Attributes[_ConstantsHolder.BBox].ToString(), out pageBounds))
          throw new Exception("Incorrect page bbox");
        string label = node.Attributes[_ConstantsHolder.Label].ToString();
        DrawingContext page = new DrawingContext(Document, pageBounds);
        Document.Pages.Add(page);
        // The page is added before this check, so it is kept even when output is inactive, but no
        // later page is.
        if (!Output.IsActive)
          break;
        int element = Output.BeginElement(page.BBox, page);
        if (Output.Dest != null)
          resourceSet.ParseFormPage(node, Output.Dest);
        Output.Discard(element);
      }

      return Document;
    }

#region Driver methods

    public string[] Children
    {
      get { return null; }
    }

    public string Name
    {
      get { return "ALT"; }
    }

    /// <summary>ALT is one of the engine's own source formats, listed with the others.</summary>
    public bool IsVisible
    {
      get { return true; }
    }

#endregion

  }

}
