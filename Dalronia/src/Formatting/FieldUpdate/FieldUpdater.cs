/*
 * Rebuilds table-of-contents paragraphs in formatted content when field updating is on. For each
 * given element that names a known bookmark, it removes paragraphs that have no qualifying text
 * and inserts a one-character paragraph at the front. It then puts a copy of every collected
 * heading entry in front of that paragraph, with cloned and re-resolved styles. The children lists
 * are edited in place, so the caller's content tree is changed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Documents.Theme;
using Dalronia.Formatting.CustomXmlParts;
using Dalronia.Xml;
using Dalronia.Packaging;
using Dalronia.Publishing;

namespace Dalronia.Formatting.FieldUpdate
{
    internal class FieldUpdater
    {
        /// <summary>
        /// Only the elements passed in are checked; their descendants are not visited.
        /// </summary>
        public static void UpdateFields(CoreSchemaLoader engine, List<Dalronia.Formatting.Contents.ContentElement> children, Dictionary<string, List<Dalronia.Formatting.Contents.ContentElement>> headers, Dalronia.Publisher.Configuration.WordInputSettings settings)
        {
            foreach (var child in children)
            {
                HandleTableOfContentsNode(engine, child, headers, settings);
            }
        }

        private static void HandleTableOfContentsNode(CoreSchemaLoader engine, Dalronia.Formatting.Contents.ContentElement node, Dictionary<string, List<Dalronia.Formatting.Contents.ContentElement>> headers, Dalronia.Publisher.Configuration.WordInputSettings settings)
        {
            if (!settings.UpdateFields)
                return;

            List<Dalronia.Formatting.Contents.ContentElement> bookmark = null;

            string bookmarkName;
            // Attribute 486539426 names the entry list in headers. A missing attribute or an
            // unknown name leaves the node untouched.
            if (node.source.Attributes[486539426] != null)
            {
                bookmarkName = node.source.Attributes[486539426].ToString();

                if (!headers.ContainsKey(bookmarkName))
                    return;
                bookmark = headers[bookmarkName];
            }
            else
            {
                return;
            }

            // The cast needs Children4 to be a List, because entries are inserted and removed by
            // index below.
            var childrenList = (List<Dalronia.Formatting.Contents.ContentElement>)(node.Children4);

            // Remove the text child element from the paragraph with TOC field.
            bool hasValidValue = CheckForValidData(bookmark);
            // Nothing changes unless at least one entry has children. An empty entry list counts
            // as having no valid data.
            if (!hasValidValue)
                return;

            // Walking backwards keeps the indices valid while removing. A child with code 4254 is
            // removed when every grandchild counts as empty, which includes having no
            // grandchildren.
            for (int i = childrenList.Count - 1; i >= 0; i--)
            {
                var child = childrenList[i];

                if (child.source.Name.LocalName.Code == 4254)
                {
                    bool hasEmptyText = true;
                    // determine whether paragraph contains a text child with empty value
                    foreach (var grandChild in child.Children4)
                    {
                        if (!HasEmptyValue(grandChild))
                        {
                            hasEmptyText = false;
                            break;
                        }
                    }
                    if (hasEmptyText)
                        childrenList.RemoveAt(i);
                }
            }

            // Place a special paragraph for the TOC field. 
            var paragraph = new DocumentElement2(engine.keyType, node.source, node.source.Info);
            // The placeholder paragraph holds a single "." text node. It is inserted at index 0
            // first, so the entry copies inserted later end up in front of it.
            var content = new TextElement(engine.anyType, paragraph, paragraph.Info, ".", ContentOptions.FontType.Decimal);
            var pNode = new Dalronia.Formatting.Contents.ContentElement(paragraph, node.Context, node, new List<Dalronia.Formatting.Contents.ContentElement>(), Dalronia.Formatting.Layout.ElementKind.Break, Dalronia.Formatting.Contents.ContentKind.Inline);
            var tNode = new Dalronia.Formatting.Contents.ContentElement(content, node.Context, pNode, new List<Dalronia.Formatting.Contents.ContentElement>(), Dalronia.Formatting.Layout.ElementKind.Text, Dalronia.Formatting.Contents.ContentKind.Inline);
            tNode.Attach(pNode);
            paragraph.Children3.Add(content);
            childrenList.Insert(0, pNode);

            // Entries are handled from last to first, each inserted at index 0. For entries A, B,
            // C the list therefore begins A, B, C, then the placeholder, then the kept original
            // children.
            for (var groupIdx = bookmark.Count - 1; groupIdx >= 0; groupIdx--)
            {
                var group = new DocumentElement2(bookmark[groupIdx].source.Name, node.source, node.source.Info);
                var areaNode = new Dalronia.Formatting.Contents.ContentElement(group, node.Context, node, new List<Dalronia.Formatting.Contents.ContentElement>(), Dalronia.Formatting.Layout.ElementKind.Group, Dalronia.Formatting.Contents.ContentKind.Inline);

                // Each copy gets a cloned style that points back at the copy, with its Keys.Items
                // tab stops set to null before Resolve.
                group.ElementStyle = ((DocumentElement2)bookmark[groupIdx].source).ElementStyle.Clone();
                group.ElementStyle.Element = group;
                group.ElementStyle.Set<TabStopCollection>(Keys.Items, null);
                group.ElementStyle.Resolve();

                // When an entry has exactly three runs, its first run with local name hash 5305 is
                // dropped; in every other entry, all runs are copied.
                bool skipEntry = bookmark[groupIdx].Children4.Count == 3;
                foreach (var run in bookmark[groupIdx].Children4)
                {
                    if (run.source.Name.LocalNameHash == 5305 && skipEntry)
                    {
                        skipEntry = false;
                    }
                    else
                    {
                        DocumentElement2 pText;
                        // Text runs are copied with their text and type, and other runs become
                        // plain elements. The run's child elements are added by reference, not
                        // cloned.
                        if (run.source is TextElement)
                            pText = new TextElement(run.source.Name, group, node.source.Info, ((TextElement)run.source).Text, ((TextElement)run.source).type);
                        else
                            pText = new DocumentElement2(run.source.Name, group, node.source.Info);

                        foreach (DocumentElement2 runChild in run.source.Children3)
                            pText.Children3.Add(runChild);

                        var pRun = new Dalronia.Formatting.Contents.ContentElement(pText, node.Context, areaNode, new List<Dalronia.Formatting.Contents.ContentElement>(), run.Kind, run.Options);
                        pText.ElementStyle = ((DocumentElement2)run.source).ElementStyle.Clone();
                        pText.ElementStyle.Element = pText;
                        pText.ElementStyle.Resolve();

                        group.Children3.Add(pText);
                        areaNode.Children4.Add(pRun);
                    }
                }
                childrenList.Insert(0, areaNode);
            }
        }

        /// <summary>
        /// Returns true when any entry has at least one child; the loop does not stop early.
        /// </summary>
        private static bool CheckForValidData(List<Dalronia.Formatting.Contents.ContentElement> bookmark)
        {
            bool hasChildrenWithValue = false;
            foreach (var bm in bookmark)
            {
                if (bm.Children4.Count > 0)
                    hasChildrenWithValue = true; //If at least one children contains non empty value then process data
            }
            return hasChildrenWithValue;
        }

        /// <summary>
        /// Only elements with code 5302 can count as non-empty. Such an element is non-empty when
        /// one of its TextElement children has both the empty-string class and "TOC"; every other
        /// element counts as empty.
        /// </summary>
        private static bool HasEmptyValue(Dalronia.Formatting.Contents.ContentElement node)
        {
            if (node.source.Name.LocalName.Code == 5302)
            {
                foreach (var innerChild in node.source.Children3)
                {
                    var innerRun = innerChild as TextElement;
                    if (innerRun == null)
                        continue;
                    if (innerRun.HasClass(string.Empty) && innerRun.HasClass("TOC"))
                        return false;
                }
                return true;
            }
            return true;
        }
    }
}
