/*
 * Formats input content as a specialization of the Word content formatter, holding per-run caches
 * and maps for streams, nodes, page names and content entries. A field processor is created on
 * first use and stamped with the configured creation time, falling back to the current time.
 * Elements are treated as static content according to the code of their local tag name. Node
 * building defers to the base class, then, for one tag code, also builds the node that Paragraphs
 * links to the source, so Paragraphs must be assigned before such tags are processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dalronia.Xml;
using Dalronia.Collections;

using Dalronia.Documents.Theme;
using Dalronia.Publishing;
using Dalronia.Publishing.Formatting.Fields;
using Dalronia.Formatting.Contents;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Dalronia.Drawing.Colors;
using Dalronia.IO;
using Dalronia.Packaging;

using Dalronia.Formatting.CustomXmlParts;
using String = System.String;

namespace Dalronia.Layout.Formatting {

	internal partial class ContentFormatter : WordContentFormatter {

		public ContentFormatter(InputSource source, InputFormatRegistry publisherSettings, IOutputContext output, PackagePart contentCollection, BoundingRect context) 
			: base(source, publisherSettings, output, contentCollection, context)
		{
		}

		public ContentFormatter(InputSource source, InputFormatRegistry publisherSettings, IOutputContext output, BoundingRect context, CoreSchemaLoader workbookContext) : base(source, publisherSettings, output, context, workbookContext) {
		}

		#region ================ Private variables ================

		internal NumberingReader Columns;

		private StyleReader contentBuilder;

		internal NumberingSequence Context5;

		internal NumberingFormatter Paragraphs;

		private readonly Hashtable hashCache = new Hashtable();

		private readonly TagTable
			names = new TagTable(7, true) { AllowNewTags = true };

		private readonly List<ContentElement> pendingContents = new List<ContentElement>();

		public System.Collections.Generic.Dictionary<int, LevelCounter> blockById = new Dictionary<int, LevelCounter>();
		#endregion

		internal CustomXmlPartCollection ResourceProvider = new CustomXmlPartCollection();

		#region --- Streams ---
		private System.Collections.Generic.Dictionary<String, System.IO.Stream> streamCache = new Dictionary<string, System.IO.Stream>();

		/// <summary>
		/// Returns the cache dictionary itself, so callers that add or remove streams change the
		/// formatter's own cache.
		/// </summary>
		protected System.Collections.Generic.Dictionary<string, System.IO.Stream> Streams {
			get { return streamCache; }
		}

		private System.Collections.Generic.Dictionary<String, IXmlNode> nodeCache = new Dictionary<string, IXmlNode>();
		#endregion

		#region ================ Pages ================
		private int pageNumberBase = -1;

		private int endIndex = -1;

		private bool isFirstPass = true;
		#endregion

		#region ================ Maps ================
		private System.Collections.Generic.Dictionary<Int32, String> 
			pageNames = new Dictionary<Int32, string>();
		private System.Collections.Generic.Dictionary<Int32, String>
			altStringsById = new Dictionary<Int32, string>();

		private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ContentElement>> entriesByKey =
			new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ContentElement>>();

		private System.Collections.Generic.List<Int32> pendingIds = new List<int>();

		private List<ContentElement> collectedNodes = new List<ContentElement>();

		private Dictionary<ContentElement, string> entryNames =
			new Dictionary<ContentElement, string>();
		#endregion

		private DocumentElement2 borderElement;

		/// <summary>
		/// The new double array is zero-filled, so all three sRGB components start at zero.
		/// </summary>
		private readonly ColorValue borderColor = new ColorValue(SRgbColorSpace.Instance, new double[3]);

		#region ========= STUFF =========
		internal FieldProcessor Fields {
			get {
				if (fieldBuilder == null) {
					fieldBuilder = new FieldProcessor(documentStyles, inputSettings, this);
					DateTime creationTime;
					String value = ((Dalronia.Publisher.Configuration.GeneralOutputSettings) Output.Resources.Configuration[Dalronia.Configuration.SettingsSection.GeneralOutputSettings]).CreationTime;
					// An empty value or one such as "not a date" fails here, so the processor gets
					// DateTime.Now instead.
					if (String.IsNullOrEmpty(value) || !DateTime.TryParse(value, out creationTime))
						creationTime = DateTime.Now;
					Fields.Time = creationTime;
				}
				return fieldBuilder;
			}
		}
		private FieldProcessor fieldBuilder;

		/// <summary>
		/// Exposes the fontAlternateNames dictionary directly rather than a copy.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> ResourceNames {
			get { return fontAlternateNames; }
		}

		#endregion

		#region --- Nodes ---
		private IXmlNode headerNode;

		private int autoNumber = 0;

		private IXmlNode footerNode;

		private Style defaultStyle;
		#endregion

		#region --- Formatting ---
		protected override bool IsStaticContent(ContentElement element)
		{
			// Only tag codes 2296 and 2465 count as static; code 512 and every other code return
			// false.
			switch (element.source.Name.LocalName.Code) {
			case 512:
                return false;
			
			case 2296:
			case 2465:
				return true;

			default:
				return false;
			}
		}

		public override void BuildNodes(IXmlNode source, ContentElement parent, List<ContentElement> nodes, bool force)
		{
			// The base nodes go into the list first, so nodes from a linked node are appended
			// after them under the same parent.
			base.BuildNodes(source, parent, nodes, force);
			
			if (source.Name.LocalName.Code == 2236) { 
				// A null result means no linked node, and only the base output is kept.
				IXmlNode linkedNode = Paragraphs.GetNode(source);

				if (linkedNode != null) { 
					BuildNodes(linkedNode, parent, nodes, force);
				}
			}
		}
		#endregion
	}
}
