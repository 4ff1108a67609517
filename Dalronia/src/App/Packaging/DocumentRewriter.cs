/*
 * Walks a parsed document tree depth-first from the context's root node and rewrites it in place
 * while the object is being constructed. Base64 image elements are decoded into memory streams,
 * deduplicated by the MD5 of their bytes, and collected by id. Bookmark elements are replaced by
 * new start or end elements. The first non-empty element of one kind has its first child lifted to
 * the top of the root, and another kind gets a generated seven-element subtree whose font
 * attributes come from an element visited earlier. Construct returns true to ask its caller to
 * detach the visited node, and the caller does this only after visiting all siblings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;
using System.IO;
using System.Security.Cryptography;

namespace App.Packaging
{
    class DocumentRewriter
    {
        /// <summary>
        /// Returns the live id-to-stream map filled during construction, not a copy; ids whose
        /// decoded bytes match share one Stream object.
        /// </summary>
        public Dictionary<string, Stream> EmbeddedStreams
        {
            get { return images; }
        }

        private Dictionary<string, Stream> images = new Dictionary<string, Stream>();
        /// <summary>
        /// Cleared once the first non-empty node of the lifting case is handled, so at most one
        /// node is ever lifted per rewriter.
        /// </summary>
        protected bool isFirstParagraph = true;
        private ParseContext context;
        public ParseContext Context { get { return context; } }

        private CoreSchemaLoader wordDocument;
        public CoreSchemaLoader Names { get { return wordDocument; } }

        /// <summary>
        /// Hashes the decoded image bytes; the hex digest keys the cache so that identical images
        /// reuse the first stream.
        /// </summary>
        MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
        /// <summary>
        /// Maps a hex MD5 digest to the first stream decoded with those bytes.
        /// </summary>
        private Dictionary<string, Stream> cache = new Dictionary<string, Stream>();

        /// <summary>
        /// All rewriting happens here. Both fields are assigned before Construct runs because the
        /// traversal reads Context and the schema loader. The root's own return value is ignored,
        /// so the root is never detached.
        /// </summary>
        public DocumentRewriter(ParseContext context, CoreSchemaLoader wordDocument)
        {
            this.wordDocument = wordDocument;
            this.context = context;
            Construct(Context.RootNode);
        }

        /// <summary>
        /// Renders each byte as two uppercase hex digits, e.g. bytes 0x0A, 0xFF give "0AFF"; a
        /// 16-byte MD5 digest yields 32 characters.
        /// </summary>
        private string getHashString(byte[] hash)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                str.Append(hash[i].ToString("X2"));
            }
            return str.ToString();
        }

        /// <summary>
        /// Set when the traversal meets an element with code 1423 and read by the subtree-building
        /// case, so it only takes effect when that element comes earlier in depth-first order.
        /// </summary>
        private IXmlNode fontNode;

        /// <summary>
        /// Dispatches on the node's local-name code. Cases that break fall through to recursion
        /// into the children. Cases that return skip recursion entirely, so children of image,
        /// lifted and bookmark nodes are not visited. A true result makes the caller detach this
        /// node.
        /// </summary>
        private bool Construct(IXmlNode node)
        {
            switch (node.Name.LocalName.Code)
            {
                // Image case: the first child's text is taken as the base64 payload. An id that is
                // already present is skipped, so the first element with a given id wins; the node
                // is detached either way.
                case 470:
                    string id = node.Attributes[486542801].ToString();
                    if (!images.ContainsKey(id))
                    {
                        string data = (node.Children3[0] as TextElement).Text;
                        Stream img = DecodeBase64(ref data);
                        // ComputeHash reads the stream to its end, so Position is reset to 0
                        // before the stream is stored.
                        string hashString = getHashString(provider.ComputeHash(img));
                        img.Position = 0;
                        Stream cachedImage;
                        // When the same bytes arrive under a new id, the cached stream is reused
                        // and the freshly decoded duplicate is closed.
                        cache.TryGetValue(hashString, out cachedImage); // try to get existing image
                        if (cachedImage != null)
                        {
                            images.Add(id, cachedImage);
                            img.Close();
                        } else
                        {
                            cache.Add(hashString, img);
                            images.Add(id, img);
                        }
                    }
                    return true;
                // The node is only remembered and stays in place here; recursion still continues
                // into its children.
                case 1423:
                    fontNode = node;
                    break;
                // The links added below form this tree: count holds pageCount and sheetCount,
                // pageCount holds suiteCount and suitePageCount, and sheetCount holds
                // sheetPageCount, which holds sheetSuiteCount. Only sheetSuiteCount carries
                // attributes.
                case 5219:
                    DocumentElement2 count = new DocumentElement2(wordDocument.complexTypeType, node, node.Info);
                    DocumentElement2 pageCount = new DocumentElement2(wordDocument.sequenceType, count, node.Info);
                    DocumentElement2 suiteCount = new DocumentElement2(wordDocument.choiceType, pageCount, node.Info);
                    DocumentElement2 suitePageCount = new DocumentElement2(wordDocument.groupType, pageCount, node.Info);
                    DocumentElement2 sheetCount = new DocumentElement2(wordDocument.allType, count, node.Info);
                    DocumentElement2 sheetPageCount = new DocumentElement2(wordDocument.groupType, sheetCount, node.Info);
                    DocumentElement2 sheetSuiteCount = new DocumentElement2(wordDocument.anyGroupType, sheetPageCount, node.Info);

                    // If no font element was seen earlier, fixed family names are written.
                    // Otherwise its four attribute values are copied and the element is detached.
                    if (fontNode == null)
                    {
                        sheetSuiteCount.Attributes[wordDocument.memberTypesElement] = new StringAttribute("Calibri");
                        sheetSuiteCount.Attributes[wordDocument.itemTypeElement] = new StringAttribute("Calibri");
                        sheetSuiteCount.Attributes[wordDocument.elementAttribute] = new StringAttribute("Calibri");
                        sheetSuiteCount.Attributes[wordDocument.baseElement] = new StringAttribute("Times New Romans");
                    }
                    else
                    {
                        sheetSuiteCount.Attributes[wordDocument.memberTypesElement] = new StringAttribute(fontNode.Attributes[486539535].ToString());
                        sheetSuiteCount.Attributes[wordDocument.itemTypeElement] = new StringAttribute(fontNode.Attributes[486541004].ToString());
                        sheetSuiteCount.Attributes[wordDocument.elementAttribute] = new StringAttribute(fontNode.Attributes[486541719].ToString());
                        sheetSuiteCount.Attributes[wordDocument.baseElement] = new StringAttribute(fontNode.Attributes[486540442].ToString());
                        // Detaching means the font element no longer appears in its original
                        // place; only the copied values remain in the output.
                        fontNode.Parent.Children3.Remove(fontNode);
                    }
                    sheetPageCount.Children3.Add(sheetSuiteCount);
                    pageCount.Children3.Add(suiteCount);
                    pageCount.Children3.Add(suitePageCount);
                    sheetCount.Children3.Add(sheetPageCount);
                    count.Children3.Add(pageCount);
                    count.Children3.Add(sheetCount);
                    // The subtree is appended as the last child before the snapshot below is
                    // taken, so the recursion visits it as well.
                    node.Children3.Add(count);

                    break;
                case 365 :
                    // While the flag is set and the node has children, every later child is moved
                    // under the first child. That first child then becomes the root's first child,
                    // and true is returned so the caller detaches the now-empty node. With a
                    // single child, the loop does not run and the child is simply moved.
                    if (isFirstParagraph && (node.Children3.Count > 0))
                    {
                        IXmlNode newSpan = node.Children3[0];
                        for (int i = node.Children3.Count - 1; i >= 1; i--)
                        {
                            newSpan.Children3.Add(node.Children3[i]);
                            node.Children3.RemoveAt(i);
                        }
                        node.Children3.Remove(newSpan);
                        // The root's loop iterates a snapshot, so this insert does not disturb it;
                        // the lifted child and everything it now holds are not traversed.
                        Context.RootNode.Children3.Insert(0, newSpan);
                        isFirstParagraph = false;
                        return true;
                    }
                    break;

                // Bookmark case: the name attribute selects start or end and is compared
                // case-insensitively via ToLower. A missing name or any other value returns false,
                // which keeps the node but skips its children.
                case 198:
                    object nameObj = node.Attributes[486544959];
                    if (nameObj == null)
                    {
                        return false;
                    }

                    string name = nameObj.ToString();
                    if (name.ToLower() == "word.bookmark.start")
                    {
                        DocumentElement2 bmStart = new DocumentElement2(wordDocument.elementType, node.Parent, node.Info);
                        // Only attributes that are present on the source node are copied; absent
                        // ones stay unset on the new element.
                        if (node.Attributes[486541879] != null)
                        {
                            bmStart.Attributes[wordDocument.complexTypeAttribute] = node.Attributes[486541879];
                        }

                        if (node.Attributes[486542801] != null)
                        {
                            bmStart.Attributes[wordDocument.simpleTypeAttribute] = node.Attributes[486542801];
                        }

                        // The replacement is inserted directly after the original, and returning
                        // true makes the caller detach the original, so the new element takes its
                        // exact position. Because it is not in the parent's snapshot, it is not
                        // visited.
                        int insertIdx = node.Parent.Children3.IndexOf(node);
                        node.Parent.Children3.Insert(insertIdx+1, bmStart);

                    } else if (name.ToLower() == "word.bookmark.end")
                    {
                        DocumentElement2 bmEnd = new DocumentElement2(wordDocument.attributeType, node.Parent, node.Info);
                        if (node.Attributes[486541879] != null)
                        {
                            bmEnd.Attributes[wordDocument.complexTypeAttribute] = node.Attributes[486541879];
                        }

                        if (node.Attributes[486542801] != null)
                        {
                            bmEnd.Attributes[wordDocument.simpleTypeAttribute] = node.Attributes[486542801];
                        }

                        int insertIdx = node.Parent.Children3.IndexOf(node);
                        node.Parent.Children3.Insert(insertIdx + 1, bmEnd);
                    } else
                    {
                        return false;
                    }
                    return true;
            }

            // Children reported as handled are collected here and detached only after the loop,
            // each through its own Parent.
            System.Collections.Generic.List<IXmlNode> processed = new System.Collections.Generic.List<IXmlNode>();

            // Iterating a copy keeps the loop stable while cases insert siblings or remove nodes;
            // elements added by a child's case during the loop are not visited.
            IXmlNode[] snapshot = new IXmlNode[node.Children3.Count];
            node.Children3.CopyTo(snapshot, 0);

            foreach (IXmlNode child in snapshot)
            {
                if (Construct(child))
                {
                    processed.Add(child);
                }
            }

            foreach (IXmlNode removed in processed)
            {
                removed.Parent.Children3.Remove(removed);
            }

            // A node that reaches the generic recursion is never detached by its caller.
            return false;
        }

        /// <summary>
        /// Converts base64 text into a memory stream positioned at 0; the ref argument is not
        /// modified. Invalid base64 makes Convert.FromBase64String throw a FormatException, which
        /// propagates out of the constructor.
        /// </summary>
        protected Stream DecodeBase64(ref String Text)
        {
            byte[] bytes;
            bytes = Convert.FromBase64String(Text);
            MemoryStream memstr = new MemoryStream();
            memstr.Write(bytes, 0, bytes.Length);
            memstr.Position = 0;
            return memstr;
        }
    }
}
