/*
 * Collects the parts related to a content part and to its parent package, and sorts them by
 * content type. It feeds each part it finds to a matching reader in a fixed order, then formats
 * the body. Packages targeted by hyperlink relationships are opened so that their named styles
 * join the main style reader.
 */
namespace Dalronia.Layout.Formatting {
    using System.Collections.Generic;
    using System.IO;
    using Dalronia.Documents.Theme;
    using Dalronia.Packaging;
    using Dalronia.Publishing;
    using PDFContentType = Dalronia.Packaging.ContentType;
    using PropertyType = Dalronia.Publishing.Formatting.Fields.FieldProcessor.PropertyType;
    internal partial class ContentFormatter : WordContentFormatter {
        /// <summary>
        /// Every part is optional. The readers are built whether or not their parts exist, so later
        /// formatting can use them. Properties are loaded before styles, base styles are read
        /// before linked named styles, and Format runs last.
        /// </summary>
        public override void Finish() {
            PackagePart fonts = null;
            PackagePart pageBorder = null, pageBackground = null,metadata= null,outlines = null,embeddedFiles = null;
            PackagePart algorithmic = null,condition = null,segment = null;

            ResourceProvider.LoadParts(contentCollection);

            // Border, background, algorithmic and condition parts come only from the parent
            // package's relationships. If two relationships point to parts of the same type, the
            // later one replaces the earlier.
            foreach (var item in contentCollection.ParentPackage.Relationships) {
                // A relationship with no target part is compared using a default-constructed type
                // rather than being dereferenced.
                var type = (item.Value.GetTargetPart() == null ? new PDFContentType() : item.Value.GetTargetPart().Type);
                if (type == PDFContentType.DocumentPageBorder) pageBorder = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentBackground) pageBackground = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentAlgorithmic) algorithmic = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentCondition) condition = item.Value.GetTargetPart();
            }

            var sysElements = new List<PackagePart>();

            foreach (var item in contentCollection.Relationships) {
                var type = (item.Value.GetTargetPart() == null ? new PDFContentType() : item.Value.GetTargetPart().Type);
                if (type == PDFContentType.DocumentFonts)fonts = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentMetadata) metadata = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentOutlines) outlines = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentEmbeddedFiles) embeddedFiles = item.Value.GetTargetPart();
                if (type == PDFContentType.DocumentSegment) segment = item.Value.GetTargetPart();
                
                // Only hyperlink relationships that resolve to a part are kept, so
                // ApplyEmbeddedStyle never receives null.
                if (item.Value.Type == RelationshipType.Hyperlink && item.Value.GetTargetPart()!=null) {
                    sysElements.Add(item.Value.GetTargetPart());
                }
            }

            if (pageBorder != null) {
                // Each of these property parts is loaded under its own PropertyType: Simple, Named
                // or Custom.
                Fields.LoadProperties(PropertyType.Simple, (DocumentElement2)pageBorder.XmlContent);
            }

            if (algorithmic != null) {
                SetDocumentMetadata((DocumentElement2)algorithmic.XmlContent);
            }

            if (condition != null) {
                Fields.LoadProperties(PropertyType.Named, (DocumentElement2)condition.XmlContent);
            }

            if (pageBackground!= null) {
                Fields.LoadProperties(PropertyType.Custom, (DocumentElement2)pageBackground.XmlContent);
            }

            // Columns wraps contentBuilder, so contentBuilder must be created first.
            contentBuilder = new StyleReader(documentStyles, this);
            Columns = new NumberingReader(contentBuilder);
            
            Context5 = new NumberingSequence(this);
            Paragraphs = new NumberingFormatter();

            if (fonts != null) {
                // defaultStyle is updated only when a fonts part exists; otherwise it keeps its
                // earlier value.
                contentBuilder.ReadStyles(fonts.XmlContent);
                defaultStyle = contentBuilder.DefaultStyle;
            }

            if (sysElements.Count>0) {
                foreach (var link in sysElements) {
                    // Every linked package adds its named styles to the same contentBuilder, after
                    // the styles from the fonts part.
                    ApplyEmbeddedStyle(contentBuilder, link);
                }
            }

            if (metadata != null) {
                Columns.ReadNumbering(metadata.XmlContent);
            }

            if (outlines != null) {
                Context5.Parse((DocumentElement2)outlines.XmlContent);
            }

            if (embeddedFiles != null) {
                Paragraphs.Parse((DocumentElement2)embeddedFiles.XmlContent);
            }

            if (segment != null) {
                // textCursor is replaced only when a segment part exists.
                textCursor = new ThemeSettings((DocumentElement2)segment.XmlContent);
            }

            var node = (DocumentElement2)contentCollection.XmlContent;
            // When the root's NameId is 3957, formatting starts at the first child of its first
            // child. This assumes both levels have at least one child.
            if (node.NameId == 3957) {
                node = (DocumentElement2)node.Children3[0].Children3[0];
            }

            if (segment != null) {
                // Settings are read after textCursor is rebuilt from the same segment part.
                ReadSettings((DocumentElement2)segment.XmlContent);
            }

            Format(node);
        }

        /// <summary>
        /// Each step here can find nothing: the stream, the package, the document part or the
        /// styles part. In any of those cases the method returns without changing destStyleSheet.
        /// </summary>
        private void ApplyEmbeddedStyle(StyleReader destStyleSheet, PackagePart specification) {
            Stream stream = ToSeekableStream(specification.Content);
            // A part whose content cannot be made seekable is skipped.
            if (stream == null) return;

            Package doc = Package.Open(
                stream, false, DocumentStyles, PublisherSettings.ItemTable, PublisherSettings.Streams, PublisherSettings, documentStyles.CoreTypes);
            if (doc != null) {
                PackagePart documentSheet = null;
                foreach (var item in doc.Relationships) {
                    if (item.Value.Type == RelationshipType.OfficeDocument) {
                        documentSheet = item.Value.GetTargetPart();
                        // Only the first OfficeDocument relationship is used.
                        break;
                    }
                }

                PackagePart selectorSetSheet = null;
                if (documentSheet != null) {
                    foreach (var item in documentSheet.Relationships) {
                        // There is no break here, so if several Styles relationships exist, the
                        // last one found is read.
                        if (item.Value.Type == RelationshipType.Styles) {
                            selectorSetSheet = item.Value.GetTargetPart();
                        }
                    }
                }

                if (selectorSetSheet != null) {
                    destStyleSheet.ReadNamedStyles(selectorSetSheet.XmlContent);
                }
            }
        }
    }
}
