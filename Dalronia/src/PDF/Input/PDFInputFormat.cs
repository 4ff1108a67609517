/*
 * Recognises a PDF by its header bytes, loads it and replays it page by page into the publishing
 * output context. Process opens a PDFDocument, wraps it in a PDFSourceDoc and imports document
 * outlines once. For each page it creates a DrawingContext. When the context has a destination, it
 * also creates a PDFGrCustomObj group, which stays the current graphics state while links, named
 * destinations, optional content and node references are imported, and is then swapped back out.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Dalronia.PDF;

using Dalronia.PDF.Input;
using Dalronia.PDF.Input.CosLevel;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Publisher;
using Dalronia.IO;

#endregion Using Directives


namespace Dalronia.PDF.Input 
{    
    class PDFInputFormat : IStreamSource, IInputNode
    {
        public string Name { get { return "PDF"; } }

        public bool IsVisible { get { return false; } }

        public string[] Children { get { return new string[] { "application/pdf" }; } }

        public string[] SupportedTypes { get { return exts; } }

        /// <summary>
        /// Rewinds the stream, so it must be seekable, and compares the first four bytes with the
        /// ASCII characters of %PDF. If fewer than four bytes are read, the remaining buffer slots
        /// stay zero and the test fails, so an empty stream yields false.
        /// </summary>
        private bool IsPDF(Stream stream)
        {
            byte[] bb = new byte[4];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(bb, 0, 4);
            string pdf = "%PDF"; 
            for (int i = 0; i < 4; i ++)
                if (bb[i] != pdf[i])
                    return false;
            return true;
        }

        public InputDocument Process(InputSource source, IOutputContext owner, Log log, BoundingRect bounds)
        {            
            // A stream without the header produces null instead of a document.
            if (!IsPDF(source.GetStream()))
                return null;
            PDFDocument doc = new PDFDocument(source.GetStream());
            PDFSourceDoc src = new PDFSourceDoc(source, doc);
            PDFProcessor processor = new PDFProcessor();
            if (doc.Catalog.ContainsKey(PDFTags.Outlines))            
                processor.AddOutlineItems(doc, owner, src);

            for (int i = 0; i < doc.Pages.Count; i++)
            {
                PDFPageNode pNode = doc.Pages[i];
                // Checked before each page, so an inactive context stops the import early and the
                // pages built so far are returned.
                if (!owner.IsActive)
                    break;
                DrawingContext page = new DrawingContext(src, pNode.BBox);
                src.Pages.Add(page);
                // The handle returned here is passed to Discard at the end of the same iteration.
                int res = owner.BeginElement(page.BBox, page);
                if (owner.Dest != null)
                {
                    PDFGrCustomObj pageObj = new PDFGrCustomObj(owner.Dest.GraphicsState, pNode, page.BBox);
                    owner.Dest.ActiveTarget.PushState();
                    GraphicsGroup cont = owner.Dest.ActiveTarget.currentState;
                    cont.Children.Add(pageObj);
                    // The page group is attached under the current state and then made current, so
                    // what the processor adds for this page nests inside it; cont keeps the
                    // previous state to put back afterwards.
                    owner.Dest.ActiveTarget.currentState = pageObj;
                    try
                    {
                        processor.ExtractLinks(pNode, owner, src);

                        //bookmark destinations
                        if (doc.Catalog.ContainsKey(PDFTags.Names))
                        {
                            PDFObject val;
                            ((PDFDict)doc.Catalog[PDFTags.Names].AsDirect()).TryGetValue(PDFTags.Dests, out val);
                            // Resources.Pages is indexed with the same i as the document's pages,
                            // so it needs an entry for every page; val stays null when the Names
                            // dictionary has no Dests entry.
                            processor.ProcessDestinationTree(val, owner, src, pNode, page, owner.Resources.Pages[i]);
                        }

                        if (doc.Catalog.ContainsKey(PDFTags.OCProperties))
                        {
                            PDFObject ocpObj = doc.Catalog[PDFTags.OCProperties].AsDirect();
                            processor.ImportOptionalContent(ocpObj, owner, src, pNode, page);
                        }
                        processor.UpdateNodeReferences(owner.Resources.Annotations, owner.Dest, pNode.Dictionary);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    owner.Dest.ActiveTarget.currentState = cont;
                }
                owner.Discard(res);
            }
            
            return src;
        }

        private readonly string[] exts = new string[] { ".pdf" };
    }

    /// <summary>
    /// Graphics group standing for one imported page, exposing its page node and bounds through
    /// Page and Context.
    /// </summary>
    class PDFGrCustomObj : PlainGraphicsGroup
    {
        private PDFPageNode node;        
        private BoundingRect bounds;
        
        internal PDFGrCustomObj(GraphicsStyle parent, PDFPageNode node, BoundingRect bounds) : base(parent)
        {
            this.node = node;            
            this.bounds = bounds;
        }

        public PDFPageNode Page
        {
            get { return node; }
        }

        public BoundingRect Context
        {
            get { return bounds; }
        }
    }

    class PDFSourceDoc : InputDocument
    {        
        private PDFDocument nativeDoc;

        public PDFSourceDoc(InputSource source, PDFDocument doc) : base (source) 
        {
            nativeDoc = doc;
        }
    }
}
