/*
 * Registers the MathML input format and turns a parsed math element tree into a single drawn page.
 * The constructor maps the m prefix to the MathML namespace and offers the schema's math element
 * as the only node definition. Process cascades CSS onto the tree and creates the result document
 * with one page. When the output has a destination, it then initializes the root's style builder,
 * measures text through a TextShaper, formats a horizontal row layout and draws it at the origin,
 * sizing the page box to the layout bounds.
 */
using System;
using System.Xml;
using Dalronia;
using Dalronia.Collections;
using Dalronia.Configuration;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Logs;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;
using Dalronia.Xml.Css;
using Dalronia.Xml.Layout;
using Dalronia.Xml.Layout.Boxes;

namespace Dalronia.Xml.Layout {
	/// <summary>
	/// Summary description for MathMLInput.
	/// </summary>
	internal class MathMlInput : IDocumentSource, IInputNode {
		#region Static Fields
        public static string FormatName = "MathML";
		#endregion
		#region Fields
		private readonly MathSchema schema;
		private readonly TagTable nameTable;
		private PropertyTable properties;
		private readonly Dalronia.Collections.ChainedDictionary<Tag, Tag> namespaceTags;
		private readonly ElementDefinition[] nodes;
		private string[] children = new string[0];
		#endregion
		
		public MathMlInput(InputFormatRegistry registry) {
			nameTable = registry.ItemTable;
			schema = new MathSchema(nameTable, registry.XmlIndex);
			namespaceTags = new Dalronia.Collections.ChainedDictionary<Tag, Tag>();
			namespaceTags.Add(
				nameTable.RegisterTag("m", 3207),
				nameTable.LookupTag("http://www.w3.org/1998/Math/MathML")
				);
			// The math element is the single definition this format exposes.
			nodes = new ElementDefinition[] { schema.MathDefinition };
			properties = registry.XmlIndex;
		}

		#region INput Members
		#region Public Properties

		public string Name {
			get {
				return FormatName;
			}
		}

		public bool IsVisible {
			get {
				return true;
			}
		}

		public ElementDefinition[] Nodes {
			get {
				return nodes;
			}
		}

		public string[] Children {
			get {
				return children;
			}
		}

		Dalronia.Collections.ChainedDictionary<Tag,Tag> IDocumentSource.Tags {
			get {
				return namespaceTags;
			}
		}
		
		#endregion

		#region Public Methods

		public InputDocument Process(IXmlNode root, StyleSheet styleSheet, IOutputContext output, Log log, BoundingRect bounds) {
			CssParser parser = new CssParser(nameTable, properties.Entries);
			CssCascade cascade = new CssCascade(root.Info.TextState, schema.StyleAttr, parser);
			// Styles are cascaded onto the whole tree before any layout work.
			cascade.ApplyStylesRecursive(root, PrintFlags.Default, true);
			
			InputDocument result = new InputDocument(root.Info.Source);
			DrawingContext page = new DrawingContext(result, bounds);
			result.Pages.Add(page);
			
			// The mark returned here is passed to Discard before returning, whether or not
			// anything was drawn.
			int mark = output.BeginElement(bounds, page);
			if (output.Dest != null) {
				// When Dest is set, root is expected to be a LayoutElement, because the cast
				// result is used directly.
				LayoutElement style = root as LayoutElement;
                // Initialize must come before Measure, because each text node's Measure reads its
                // Style, and Style depends on the builder set up here.
                style.Initialize(output.Resources.Configuration);
				Dalronia.Text.TextShaper doc = new Dalronia.Text.TextShaper();
				style.Measure(doc);
				// The layout is built only after every text node has appended its text during
				// Measure.
				doc.BuildLayout(0, false, output.Resources.Resources.FontManager);
				HorizontalRowLayout render = new HorizontalRowLayout(style, null, null);
				render.Settings = schema;
				render.Format();
				// Left and Bottom are negated: bounds with Left 2, Top 10, Right 30 and Bottom 4
				// give a box of (-2, 10, 30, -4).
				output.Dest.BBox = new BoundingRect(-render.bounds[Side.Left], render.bounds[Side.Top], 
					render.bounds[Side.Right], -render.bounds[Side.Bottom]);
				page.BBox = output.Dest.BBox;
				render.Draw(output.Dest, new Vector2D(0, 0));				
			}

			output.Discard(mark);
			return result;
		}

		#endregion
		#endregion
	}
}
