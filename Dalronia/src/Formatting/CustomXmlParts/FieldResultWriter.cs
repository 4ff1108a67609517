/*
 * Fills a template element with a value selected from custom XML data, using settings read from a
 * sibling element. ProcessChildren walks the direct children in order: the child routed to
 * ProcessTitleNode stores the value kind, XPath, xml:id and namespace prefixes in fields, and the
 * child routed to ProcessTemplateNode reads them, asks the CustomXmlPartCollection for the text
 * and rewrites the template. Text replaces the first text node of the insert element and prunes
 * removable siblings of its parent; base64 data is linked to an image element through a name
 * registered in NodesByName. The fields are never reset, so the settings child must come before
 * the template child, and earlier values carry over unless overwritten.
 */
using System;
using System.IO;

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Formatting.CustomXmlParts
{
    internal class FieldResultWriter
    {
        /// <summary>
        /// Kinds stored in fieldDataType; Unknown, the default 0, is handled like Text, and
        /// ProcessTemplateNode has no branch of its own for Date.
        /// </summary>
        public class ValueKind
        {
            public const int
                Unknown = 0,
                Text = 1,
                Number = 2,
                Date = 3;
        }

        private Dictionary<string, Stream> fieldCache;
        private CoreSchemaLoader schema;
        private CustomXmlPartCollection context;
        /// <summary>
        /// Set by the last matching kind child seen; stays 0 (Unknown) until one appears.
        /// </summary>
        private int fieldDataType = 0;
        /// <summary>
        /// True only when the last settings child carried the XPath attribute; xPath keeps the
        /// value that attribute had.
        /// </summary>
        private bool hasXPath;
        private string xPath;
        /// <summary>
        /// Null until a settings child carries the namespace attribute; each such child replaces it
        /// with a new manager.
        /// </summary>
        private XmlNamespaceManager nsManager; // namespace manager for directive NS

        private string ID;//xml:id attribute value
        public FieldResultWriter(CustomXmlPartCollection context, CoreSchemaLoader schema)
        {
            this.context = context;
            this.schema = schema;
        }

        public Dictionary<string, Stream> ResourceStreams
        {
            get { return fieldCache; }
            set { fieldCache = value; }
        }

        /// <summary>
        /// Dispatches on the local-name code of each direct child; other codes are skipped, and
        /// nothing below the first level is visited here.
        /// </summary>
        public void ProcessChildren(IXmlNode xmlNode)
        {
            foreach (IXmlNode node in xmlNode.Children3)
            {
                switch (node.Name.LocalName.Code)
                {
                    case 4638:
                        ProcessTitleNode(node);
                        break;
                    case 4636:
                        ProcessTemplateNode(node);
                        break;
                }
            }
        }
        /// <summary>
        /// Each recognised child overwrites a field, so when several kind children appear, the last
        /// one wins.
        /// </summary>
        private void ProcessTitleNode(IXmlNode xmlNode)
        {
            foreach (IXmlNode node in xmlNode.Children3)
            {
                switch (node.Name.LocalName.Code)
                {
                    case 5454:
                        fieldDataType = ValueKind.Text;
                        break;
                    case 4026:
                        fieldDataType = ValueKind.Number;
                        break;
                    case 1363:
                        fieldDataType = ValueKind.Date;
                        break;
                    case 1303:
                        hasXPath = true;
                        // The XPath attribute alone decides hasXPath; without it the template step
                        // is skipped even though an older xPath string may remain.
                        if (node.Attributes[486545347] != null)
                        {
                            xPath = node.Attributes[486545347].ToString();
                        }
                        else hasXPath = false;
                        if (node.Attributes[486544414] != null) ID = node.Attributes[486544414].ToString();
                        // The namespace attribute is a list of single-quoted prefix declarations;
                        // the new manager is created before parsing, so a value the pattern
                        // rejects leaves an empty manager in place of any earlier one.
                        var attr = node.Attributes[486543371];
                        if (attr != null)
                        {
                            nsManager = new XmlNamespaceManager(new NameTable());
                            // only possible prefix declarations: "xmlns:prefix1='uri1' xmlns:prefix2='uri2'..."

                            Match m = Regex.Match(attr.ToString(), "^(xmlns(?<prefix>:[a-zA-Z0-9]+)='(?<uri>[^']+)'\\s*)+$");

                            // The repeated group keeps one capture per declaration, in order, so
                            // prefix and uri captures pair up by index, and Substring(1) drops the
                            // colon held in the prefix capture. For "xmlns:a='urn:x'
                            // xmlns:b='urn:y'" this adds a→urn:x and b→urn:y; double quotes or an
                            // unprefixed xmlns make the whole match fail.
                            if (m.Success)
                            {
                                for (int i = 0; i < m.Groups["prefix"].Captures.Count; i++) nsManager.AddNamespace(
                                    m.Groups["prefix"].Captures[i].Value.Substring(1), m.Groups["uri"].Captures[i].Value);
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Does nothing unless an XPath was recorded; the text is looked up in the collection with
        /// the stored xml:id and namespace manager.
        /// </summary>
        private void ProcessTemplateNode(IXmlNode xmlNode)
        {
            if (hasXPath && xPath != "")
            {
                string data = context.SelectText(xPath, ID, nsManager);

                if (data != null)
                {
                    // Only CR and LF are trimmed from both ends, so spaces and tabs survive. Data
                    // made only of line breaks, such as "\r\n", becomes a single space so the Text
                    // branch still writes it instead of treating it as empty.
                    string trimmedData = data.Trim(new char[] { '\n', '\r' });
                    if (trimmedData.Length == 0 && data.Length > 0)
                    {
                        trimmedData = " ";
                    }
                    data = trimmedData;
                }


                // Any kind other than Unknown, Text and Number returns here, so Date values leave
                // the template unchanged.
                switch (fieldDataType)
                {
                    default:
                        return;

                    case ValueKind.Unknown:
                    case ValueKind.Text://Set Text to first Text node and  remove other contents
                        // A null or empty result, or no insert element found, leaves the template
                        // as it is.
                        if (!string.IsNullOrEmpty(data))
                        {
                            IXmlNode nodeT = GetTextInsertNode(xmlNode);
                            if (nodeT != null)
                            {
                                // The first child receives all the data; the rest are removed from
                                // the end back to index 1, so each removal leaves the indexes
                                // still to be visited unchanged.
                                if (nodeT.Children3[0] is TextElement)  //Directly replace with all data
                                {
                                    TextElement textInsert = (TextElement)nodeT.Children3[0];
                                    textInsert.Text = data;

                                    int count = nodeT.Children3.Count; for (int i = count - 1; i >= 1; i--) nodeT.Children3.Remove(nodeT.Children3[i]);
                                }

                                // Runs even when the first child was not a text element and
                                // nothing was replaced.
                                CleanCoordinates(nodeT);
                                return;
                            }
                        }
                        break;

                    case ValueKind.Number:
                        {
                            if (data != null)
                            {
                                // Short values containing a listed image extension anywhere,
                                // compared in lower case, are taken as file names and left alone;
                                // "Logo.PNG" returns here. Values of 100 characters or more skip
                                // this test.
                                if (data.Length < 100)
                                {
                                    //Suppose this is a file name
                                    string strUp = data.ToLower();
                                    string[] exts = new string[] { ".png", ".jpg", ".gif", ".wmf", ".emf", ".wmz", ".emz", ".tiff" };
                                    foreach (string extension in exts)
                                    {
                                        if (strUp.IndexOf(extension) >= 0)
                                        {
                                            return;
                                        }
                                    }
                                }

                                {
                                    //In all other cases, let's assume this is a base64 string

                                    DocumentElement2 imageInsert = (xmlNode as DocumentElement2).SelectSingleNode(new int[] { 486543138, 486543518, 486540964,
                                                            268438181, 620759355, 620759356,
                                                            587206583, 587203054, 620757485 });
                                    //Image name is assembled here

                                    try
                                    {
                                        // The image element is found by a fixed path of name keys
                                        // under the template; when the path finds nothing, the
                                        // template is not changed.
                                        if (imageInsert != null)
                                        {
                                            // xPath "/r/img" and ID "p1" give "xPath:/r/img#p1";
                                            // an ID never set is null and concatenates as an empty
                                            // string.
                                            string imageName = "xPath:" + xPath + "#" + ID;
                                            bool isBase64 = true;
                                            try
                                            {
                                                // Decoding only tests validity; the bytes are
                                                // discarded and the original base64 text is what
                                                // gets stored.
                                                Convert.FromBase64String(data);
                                            }
                                            catch (Exception)
                                            {
                                                isBase64 = false;
                                            }
                                            if (isBase64)
                                            {
                                                // The target attribute and the NodesByName entry share
                                                // imageName, so the image element resolves to the
                                                // documentation node added just after.
                                                imageInsert.Attributes[schema.targetElement] = new StringAttribute(imageName);

                                                // The new element uses the template's Info, the same
                                                // object whose NodesByName receives it, and holds
                                                // the base64 text as an Embedded text child.
                                                DocumentElement2 d = new DocumentElement2(schema.documentationType, null, xmlNode.Info);
                                                d.Children3.Add(new TextElement(schema.annotationType, d, d.Info, data,
                                                    ContentOptions.FontType.Embedded));
                                                xmlNode.Info.NodesByName.Add(imageName, d);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }
                        break;

                }//switch(fieldDataType){
            }//if process directive
        }//end of method
        /// <summary>
        /// Prunes the text element's grandparent: each of its children that IsRemovable accepts is
        /// removed, except the text element's own parent. Targets are gathered first and removed
        /// afterwards, so Children3 is not modified while it is being enumerated.
        /// </summary>
        private void CleanCoordinates(IXmlNode nodeT)
        {
            IXmlNode tableNode = nodeT.Parent.Parent;
            List<IXmlNode> nodesToRemove = new List<IXmlNode>();
            foreach (IXmlNode child in tableNode.Children3)
            {
                if (IsRemovable(child) && child != nodeT.Parent)
                {
                    nodesToRemove.Add(child);
                }
            }


            foreach (IXmlNode node in nodesToRemove)
            {
                tableNode.Children3.Remove(node);
            }
        }
        /// <summary>
        /// A node is removable only if neither it nor any descendant has one of the two name keys;
        /// a leaf with any other key returns true. This compares Name.HashKey, not the local-name
        /// codes used elsewhere in this class.
        /// </summary>
        private bool IsRemovable(IXmlNode node)
        {
            int nameId = node.Name.HashKey;
            if (nameId == 486541380 || nameId == 486543359)
            {
                return false;
            }
            foreach (IXmlNode child in node.Children3)
            {
                if (!IsRemovable(child))
                {
                    return false;
                }
            }
            return true;
        }
        //   Посмотреть первый элемент, если тот элемент - контейнер рекурсивно пройти в контейнер.
        //   Первый же элемент вставки - вернуть. Не нашли - Null

        private IXmlNode GetTextInsertNode(IXmlNode node)
        {

            // First pass: walks the children in order, descending into the two container codes,
            // and returns the first 5302 child found at any depth.
            foreach (IXmlNode childNode in node.Children3)
            {
                switch (childNode.Name.LocalName.Code)
                {
                    case 3874:
                    case 4254:
                        IXmlNode childNode1 = GetTextInsertNode(childNode);
                        if (childNode1 != null)
                        {
                            return childNode1;
                        }
                        break;
                    case 5302:
                        return childNode;
                }
            }
            // Reached only when the first pass found nothing. The loop body returns on its first
            // iteration, so only the first child is examined and the method recurses into it
            // whatever its name; with no children the result is null.
            foreach (IXmlNode childNode in node.Children3)
            {
                if (childNode.Name.LocalName.Code == 5302)
                {
                    return childNode;
                }
                return GetTextInsertNode(childNode);
            }

            // no, not found
            return null;
        }
    }
}
