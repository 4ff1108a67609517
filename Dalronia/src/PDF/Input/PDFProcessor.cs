/*
 * Reads and rewrites parsed PDF object graphs, addressing dictionary keys by numeric codes. It
 * splits page lists into a bounded tree and merges a second document's page tree, named
 * destinations, outlines and optional content into a first one. It also strips script entries and
 * turns links, named destinations, outlines and optional-content settings into output-model
 * objects. MergeDocuments drives merging: it joins the page trees, then mergeCatalogs runs the
 * three catalog merges in a fixed order, all sharing one old-to-new reference table that is passed
 * to every Clone call. Progress goes to the Log held in a field, which MergeDocuments replaces
 * with the caller's log. Optional-content import keeps one dictionary-to-group map so each group
 * dictionary yields a single ContentGroup shared by every list that mentions it.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.Links.Targets;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Publisher.Input;
using Dalronia.PDF.Input.CosLevel;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;

namespace Dalronia.PDF.Input
{
    internal class PDFProcessor
    {
        /// <summary>
        /// Progress sink used by mergeCatalogs. It starts as a fresh Log and is replaced by the one
        /// passed to MergeDocuments, so progress from a merge reaches that caller.
        /// </summary>
        private Log log = new Log();

        public PDFProcessor()
        {
        }

        /// <summary>
        /// Groups a flat array into nested object arrays so no array holds more than ten entries,
        /// recursing on the chunk array itself while there are more than ten chunks. Chunk sizes
        /// differ by at most one, with the larger ones first. Example: 120 pages give 12 chunks of
        /// 10; since 12 exceeds ten, those chunks are split again into 2 arrays of 6 chunks each.
        /// An empty input gives arrCount 0 and the modulo below divides by zero; RebuildPageTree
        /// only calls this with more than ten items.
        /// </summary>
        internal object[] SplitIntoChunks(object[] pages)
        {//идеальный вариант - страниц меньше 10
            //сделаем так, чтобы массив pages в любой момент был меньше 10
            int arrCount = ((pages.Length / 10) + 1);
            if (pages.Length % 10 == 0)
            {
                arrCount--;
            }
            // mod is the number of chunks that receive one extra item, so that every item is
            // placed exactly once.
            int mod = pages.Length % arrCount;

            object[][] arrays = new object[arrCount][];
            int count1 = 0;
            for (int i = 0; i < arrCount; i++)
            {
                // The base size is the integer quotient and the first mod chunks get one more;
                // e.g. 25 items give arrCount 3 and mod 1, so chunks of 9, 8 and 8.
                int j = pages.Length / arrCount;
                if (i < mod)
                {
                    j++;
                }
                arrays[i] = new object[j];
                for (int k = 0; k < j; k++)
                {
                    // count1 walks the source array across all chunks, which keeps the original
                    // page order.
                    arrays[i][k] = pages[count1];
                    count1++;
                }
            }
            // Recursing on the chunk array bounds every level to ten entries, so the resulting
            // tree gains one level each time the page count passes another power of ten.
            if (arrCount > 10)
            {
                return SplitIntoChunks(arrays);
            }
            else
            {
                return arrays;
            }

        }



        /// <summary>
        /// make Kids dictionaries for page tree
        /// </summary>
        internal void RebuildPageTree(PDFDocument doc, Log log)
        {
            // Nothing is rebuilt unless the pages were marked modified; the flag is cleared below,
            // so repeated calls do nothing until pages change again.
            if (!doc.pagesModified)
            {
                return;
            }
            object[] p = new object[doc.Pages.Count];
            p = doc.Pages.ToArray();
            // Up to ten pages go into one flat node; longer lists are nested by SplitIntoChunks so
            // that each node has at most ten kids.
            if (p.Length > 10)
            {
                p = SplitIntoChunks(p);
            }

            doc.pagesModified = false;
            // The root has no parent, so null is passed; the built tree replaces catalog key 202
            // as a registered object.
            doc.Catalog[202] = doc.RegisterDirect(createPagesKid(p, null, doc));

            return;
        }



        /// <summary>
        ///  MAKE KIDS FOR PAGES TREE
        /// </summary>
        private PDFDict createPagesKid(object[] pages, PDFDict parent, PDFDocument doc)
        {
            // Counts the leaf pages under this node, including those in nested nodes; the total is
            // stored under key 52 at the end.
            int number = 0;
            PDFDict t1 = new PDFDict(doc);
            PDFArray t3 = new PDFArray(doc);
            for (int i = 0; i < pages.Length; i++)
            {
                // A page node is a leaf: its dictionary is registered and added to the kids array,
                // and its key 205 is pointed at this node. Any other entry is taken as a nested
                // object array and built into a child node whose parent is this node.
                if (pages[i] is PDFPageNode)
                {
                    number++;
                    t3.Add(doc.RegisterDirect((pages[i] as PDFPageNode).Dictionary));
                    (pages[i] as PDFPageNode)[205] = doc.RegisterDirect(t1);
                }
                else
                {
                    PDFDict temp = createPagesKid(pages[i] as object[], t1, doc);
                    // The child's key 52 already holds its leaf total, so totals add up from the
                    // bottom; e.g. children with 10, 10 and 5 pages give this node 25.
                    number += temp[52].AsInteger();
                    t3.Add(doc.RegisterDirect(temp));
                }
            }
            // Key 259 gets the name that the document's name table holds under id 202.
            t1[259] = new PDFName(doc.Names.GetById(202), doc);

            // Only non-root nodes get a key 205 pointing back to their parent.
            if (parent != null)
            {
                t1[205] = doc.RegisterDirect(parent);
            }
            t1[143] = t3;
            t1[52] = new PDFInteger(number, doc);

            return t1;
        }

        /// <summary>
        /// Runs the three catalog merges in order, advancing progress by 0.2 after each. Together
        /// with the 0.2 that MergeDocuments adds after joining the page trees, a full merge reports
        /// 0.8.
        /// </summary>
        private void mergeCatalogs(PDFDocument curDoc, PDFDocument newDoc, ChainedDictionary<int, int> OldNewRefTable)
        {
            MergeNamedDestinations(curDoc, newDoc, OldNewRefTable);
            log.AdvanceProgress(0.2);
            MergeOutlines(curDoc, newDoc, OldNewRefTable);
            log.AdvanceProgress(0.2);
            MergeOptionalContent(curDoc, newDoc, OldNewRefTable);
            log.AdvanceProgress(0.2);
        }

        private void mergeStructTree(PDFDocument curDoc, PDFDocument newDoc, ChainedDictionary<int, int> OldNewRefTable)
        {
            if ((curDoc.Catalog.ContainsKey(201)) && (newDoc.Catalog.ContainsKey(201)))
            {
                PDFArray curK = curDoc.Catalog[201].AsDictionary()[178].AsDirect().AsArray();
                int curDocPagesCount = curDoc.Pages.Count;
                PDFArray newK = newDoc.Catalog[201].AsDictionary()[178].AsDirect().AsArray();
                PDFDict curLastKid = curK[curK.Count - 1].AsDictionary();
                PDFDict newFirstKid = newK[1].AsDictionary();
                if ((newK[0].AsInteger() == 0) &&
                    (curLastKid.ContainsKey(229)) &&
                    (newFirstKid.ContainsKey(229)) &&
                    (curLastKid[229].AsString().Equals(newFirstKid[229].AsString())) &&
                    (curLastKid[229].AsString().Equals("/D")) &&
                    (!(curLastKid.ContainsKey(199) || newFirstKid.ContainsKey(199)) || (curLastKid[199].AsString().Equals(newFirstKid[199].AsString()))) &&
                    (!newFirstKid.ContainsKey(240) || (newFirstKid[240].AsInteger() == 1)))
                {
                    for (int i = 0; i < newK.Count; i++)
                    {
                        curK.Add(new PDFInteger(newK[i].AsInteger() + curDocPagesCount, curDoc));
                        i++;
                        PDFDict newKid = newK[i].Clone(curDoc, OldNewRefTable).AsDictionary();
                        int p;
                        if (newKid.ContainsKey(240))
                        {
                            p = newKid[240].AsInteger();
                        }
                        else
                        {
                            p = 1;
                        }
                        newKid[240] = new PDFInteger(p + curDocPagesCount, curDoc);

                        curK.Add(newKid);
                    }
                    return;
                }
            }
            if (newDoc.Catalog.ContainsKey(201))
            {
                PDFDict structTreeRoot;

                if (!curDoc.Catalog.ContainsKey(201))
                {
                    structTreeRoot = new PDFDict(curDoc);
                    structTreeRoot[178] = new PDFArray(curDoc);
                    curDoc.Catalog[201] = structTreeRoot;
                }
                PDFArray k = curDoc.Catalog[201].AsDictionary()[178].AsDirect().AsArray();
                int curDocPagesCount = curDoc.Pages.Count - newDoc.Pages.Count;
                PDFArray newK = newDoc.Catalog[201].AsDictionary()[178].AsDirect().AsArray();
                for (int i = 0; i < newK.Count; i++)
                {
                    k.Add(new PDFInteger(newK[i].AsInteger() + curDocPagesCount, curDoc));
                    i++;
                    k.Add(newK[i].Clone(curDoc, OldNewRefTable));
                }
            }
        }

        /// <summary>
        /// Merges the tree under catalog key 174 of newDoc into curDoc. The current and new trees
        /// go through SetStringValues with the prefixes "1_" and "2_" respectively. A key present
        /// on both sides becomes a new node holding both subtrees as kids, so neither side
        /// overwrites the other.
        /// </summary>
        internal void MergeNamedDestinations(PDFDocument curDoc, PDFDocument newDoc, ChainedDictionary<int, int> OldNewRefTable)
        {
            // The current side is passed to SetStringValues only when its key 174 dictionary has
            // key 70.
            if ((curDoc.Catalog.ContainsKey(174)) && (curDoc.Catalog[174].AsDictionary().ContainsKey(70)))
            {
                curDoc.Catalog[174].AsDictionary()[70].AsDictionary().SetStringValues("1_", 174, new int[] { 143 });
            }
            if (newDoc.Catalog.ContainsKey(174))
            {
                // When curDoc has no tree, the new one is cloned across only if it has key 70;
                // otherwise nothing is copied.
                if (!curDoc.Catalog.ContainsKey(174))
                {
                    if (newDoc.Catalog[174].AsDictionary().ContainsKey(70))
                    {
                        curDoc.Catalog[174] = newDoc.Catalog[174].Clone(curDoc, OldNewRefTable);
                        curDoc.Catalog[174].AsDictionary()[70].AsDictionary().SetStringValues("2_", 174, new int[] { 143 });
                    }
                }
                else
                {
                    PDFDict curCat = curDoc.Catalog[174].AsDictionary();
                    PDFDict newCat = newDoc.Catalog[174].AsDictionary();
                    foreach (KeyValuePair<int, PDFObject> p in newCat)
                    {
                        // Collision case: the current entry and a clone of the new entry each get
                        // key 153 filled with the first and last key they cover. Both then become
                        // the kids of a fresh node, which replaces the current entry.
                        if (curCat.ContainsKey(p.Key))
                        {
                            PDFDict newAFKey = new PDFDict(curDoc);
                            PDFArray t = new PDFArray(curDoc);

                            // в любом случае объединяем
                            PDFDict curAFKey = curCat[p.Key].AsDictionary();
                            PDFDict newAFKey2 = (PDFDict)newCat[p.Key].AsDirect().Clone(curDoc, OldNewRefTable);
                            newAFKey2.SetStringValues("2_", 174, new int[] { 143 });
                            PDFArray temp = new PDFArray(curDoc);
                            // A node with kids under 143 takes element 0 of its first kid's 153
                            // and element 1 of its last kid's 153. A leaf reads its 174 array,
                            // which alternates keys and values, so element 0 is its first key and
                            // element Count-2 its last key; for ["a", x, "m", y] the range is
                            // ["a", "m"].
                            if (curAFKey.ContainsKey(143))
                            {
                                PDFArray temp1 = curAFKey[143].AsArray();
                                temp.Add(temp1[0].AsDictionary()[153].AsArray()[0]);
                                temp.Add(temp1[temp1.Count - 1].AsDictionary()[153].AsArray()[1]);
                            }
                            else
                            {
                                PDFArray temp1 = curAFKey[174].AsArray();
                                temp.Add(temp1[0]);
                                temp.Add(temp1[temp1.Count - 2]);
                            }
                            curAFKey[153] = temp;

                            temp = new PDFArray(curDoc);
                            if (newAFKey2.ContainsKey(143))
                            {
                                PDFArray temp1 = newAFKey2[143].AsArray();
                                temp.Add(temp1[0].AsDictionary()[153].AsArray()[0]);
                                temp.Add(temp1[temp1.Count - 1].AsDictionary()[153].AsArray()[1]);
                            }
                            else
                            {
                                PDFArray temp1 = newAFKey2[174].AsArray();
                                temp.Add(temp1[0]);
                                temp.Add(temp1[temp1.Count - 2]);
                            }
                            newAFKey2[153] = temp;
                            t.Add(new PDFObject[] { 
                                curDoc.RegisterDirect(curAFKey),
                                curDoc.RegisterDirect(newAFKey2)});
                            newAFKey[143] = t;
                            curCat[p.Key] = curDoc.RegisterDirect(newAFKey);
                        }
                        else
                        {
                            // An entry present only in newDoc is cloned in directly, without the
                            // SetStringValues call made in the collision case.
                            curCat[p.Key] = newCat[p.Key].Clone(curDoc, OldNewRefTable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the outline roots under catalog key 194. A root is used only if it has key 93 or
        /// a non-zero key 52. The kept current root and the cloned new root go through
        /// SetStringValues with the prefixes "1_" and "2_" respectively.
        /// </summary>
        internal void MergeOutlines(PDFDocument curDoc, PDFDocument newDoc, ChainedDictionary<int, int> OldNewRefTable)
        {
            PDFDict curOL = null;
            PDFDict newOL = null;
            if (curDoc.Catalog.ContainsKey(194))
            {
                if (curDoc.Catalog[194].AsDictionary().ContainsKey(93) || curDoc.Catalog[194].AsDictionary()[52].AsInteger() != 0)
                {
                    curOL = curDoc.Catalog[194].AsDictionary();
                    curOL.SetStringValues("1_", 68, new int[] { 93, 175 });
                }
            }
            if (newDoc.Catalog.ContainsKey(194))
            {
                if ((newDoc.Catalog[194].AsDictionary().ContainsKey(93)) || (newDoc.Catalog[194].AsDictionary()[52].AsInteger() != 0))
                {
                    newOL = (PDFDict)newDoc.Catalog[194].AsDirect().Clone(curDoc, OldNewRefTable);
                    newOL.SetStringValues("2_", 68, new int[] { 93, 175 });
                }
            }

            if (newOL != null)
            {
                // If only newDoc has outlines, its clone becomes the root; if only curDoc has
                // them, nothing changes.
                if (curOL == null)
                {
                    curDoc.Catalog[194] = newOL;
                    return;
                }
                else
                {
                    // When both sides have outlines, a new root takes key 93 from the current root
                    // and key 147 from the new root, and the counts are summed; e.g. 4 and 3 give
                    // 7, while a sum of zero leaves key 52 out.
                    PDFDict outline = new PDFDict(curDoc);
                    outline[259] = new PDFName(curDoc.Names.GetOrAdd("/Outlines"), curDoc);
                    outline[93] = curOL[93];
                    outline[147] = newOL[147];
                    int count = 0;
                    count += (curOL.ContainsKey(52)) ? curOL[52].AsInteger() : 0;
                    count += (newOL.ContainsKey(52)) ? newOL[52].AsInteger() : 0;
                    if (count != 0)
                    {
                        outline[52] = new PDFInteger(count, curDoc);
                    }
                    // Walks the current item chain through key 175 and points each item's key 205
                    // at the new root. The last current item is then linked by 175 to the new
                    // side's 93 item, and the walk continues down the new chain, so every item on
                    // both chains is re-parented.
                    PDFDict kid1 = curOL[93].AsDictionary();
                    kid1[205] = curDoc.RegisterDirect(outline);
                    kid1.Remove(52);
                    while (kid1.ContainsKey(175))
                    {
                        kid1 = kid1[175].AsDictionary();
                        kid1[205] = curDoc.RegisterDirect(outline);
                    }
                    kid1[175] = curDoc.RegisterDirect(newOL[93].AsDirect());
                    kid1[205] = curDoc.RegisterDirect(outline);
                    kid1.Remove(52);
                    while (kid1.ContainsKey(175))
                    {
                        kid1 = (PDFDict)kid1[175].AsDirect();
                        kid1[205] = curDoc.RegisterDirect(outline);
                    }
                    // The new root replaces catalog key 194 only after both chains have been
                    // relinked.
                    curDoc.Catalog[194] = curDoc.RegisterDirect(outline);
                }

            }
        }

        /// <summary>
        /// Merges the optional-content dictionary under catalog key 184. If curDoc has none,
        /// newDoc's dictionary is cloned across whole. Otherwise, clones of the new entries are
        /// appended to the current arrays at key 182, at key 191 inside the key 58 dictionary, and
        /// at keys 186 and 185 of that same dictionary.
        /// </summary>
        internal void MergeOptionalContent(PDFDocument curDoc, PDFDocument newDoc, ChainedDictionary<int, int> OldNewRefTable)
        {
            if (newDoc.Catalog.ContainsKey(184))
            {
                PDFArray temp1;
                PDFArray temp2;
                if (curDoc.Catalog.ContainsKey(184))
                {
                    // Key 182 on both sides and the 191 arrays inside both key 58 dictionaries are
                    // read without a presence check.
                    temp1 = newDoc.Catalog[184].AsDictionary()[182].AsArray();
                    temp2 = curDoc.Catalog[184].AsDictionary()[182].AsArray();

                    foreach (PDFObject p in temp1)
                    {
                        temp2.Add(p.Clone(curDoc, OldNewRefTable));
                    }
                    PDFArray temp3 = curDoc.Catalog[184].AsDictionary()[58].AsDictionary()[191].AsArray();
                    PDFArray temp4 = newDoc.Catalog[184].AsDictionary()[58].AsDictionary()[191].AsArray();
                    foreach (PDFObject p in temp4)
                    {
                        temp3.Add(p.Clone(curDoc, OldNewRefTable));
                    }
                    PDFDict nms = curDoc.Catalog[184].AsDictionary()[58].AsDictionary();
                    // If the current 58 dictionary lacks key 186, an empty array is created and
                    // stored so that the appended clones stay attached. A missing array on the new
                    // side contributes nothing. Key 185 is handled the same way below.
                    PDFArray t1 = (nms.ContainsKey(186)) ? nms[186].AsArray() : new PDFArray(curDoc);
                    if (!nms.ContainsKey(186))
                    {
                        nms[186] = t1;
                    }

                    nms = newDoc.Catalog[184].AsDictionary()[58].AsDictionary();
                    PDFArray t2 = (nms.ContainsKey(186)) ? nms[186].AsArray() : new PDFArray(curDoc);
                    foreach (PDFObject p in t2)
                    {
                        t1.Add(p.Clone(curDoc, OldNewRefTable));
                    }

                    nms = curDoc.Catalog[184].AsDictionary()[58].AsDictionary();
                    PDFArray t3 = (nms.ContainsKey(185)) ? nms[185].AsArray() : new PDFArray(curDoc);
                    if (!nms.ContainsKey(185))
                    {
                        nms[185] = t3;
                    }

                    nms = newDoc.Catalog[184].AsDictionary()[58].AsDictionary();
                    PDFArray t4 = (nms.ContainsKey(185)) ? nms[185].AsArray() : new PDFArray(curDoc);
                    foreach (PDFObject p in t4)
                    {
                        t3.Add(p.Clone(curDoc, OldNewRefTable));
                    }
                }
                else
                {
                    curDoc.Catalog[184] = newDoc.Catalog[184].Clone(curDoc, OldNewRefTable);
                }
            }

        }


        /// <summary>
        /// Turns each annotation in the page's key 12 array whose key 245 name is "/Link" into a
        /// Link in doc.Dest.Paths, with a quadrilateral area and a target. Annotations for which no
        /// target is built are dropped.
        /// </summary>
        internal void ExtractLinks(PDFPageNode kid, IOutputContext doc, PDFSourceDoc ind)
        {
            if (kid.ContainsKey(12))
            {
                foreach (PDFObject pdf in (PDFArray)kid[12].AsDirect())
                {
                    PDFDict t = (PDFDict)pdf.AsDirect();
                    if (t[245].AsName() != "/Link")
                    {
                        continue;
                    }
                    IQuadrilateral c;
                    PDFArray a;
                    // Key 217 supplies eight numbers, used directly as four corners. Otherwise the
                    // four numbers of key 223 (x1, y1, x2, y2) are expanded to the corners
                    // (x1,y1), (x1,y2), (x2,y2), (x2,y1); e.g. [10, 20, 110, 40] gives (10,20),
                    // (10,40), (110,40), (110,20).
                    if (t.ContainsKey(217))
                    {
                        a = (PDFArray)t[217].AsDirect();
                        c = new TransformedQuad(a[0].AsNumber(), a[1].AsNumber(), a[2].AsNumber(), a[3].AsNumber(),
                            a[4].AsNumber(), a[5].AsNumber(), a[6].AsNumber(), a[7].AsNumber());
                    }
                    else
                    {
                        a = (PDFArray)t[223].AsDirect();
                        c = new TransformedQuad(a[0].AsNumber(), a[1].AsNumber(), a[0].AsNumber(), a[3].AsNumber(),
                            a[2].AsNumber(), a[3].AsNumber(), a[2].AsNumber(), a[1].AsNumber());
                    }
                    IElementHolder d = null;
                    //dest
                    if (t.ContainsKey(1))
                    {
                        PDFDict dd = (PDFDict)t[1].AsDirect();
                        if (dd.ContainsKey(264))
                        {
                            d = new ExternalReference(new NavigationItem(), true, dd[264].AsString(), null);
                        }
                    }
                    else if (t.ContainsKey(68))
                    {
                        // A string under key 68 is looked up by name in the output's NamedRegistry
                        // for this source document. An array gives an XYZ destination on the first
                        // output page with fixed values.
                        if (t[68].Type() == CosType.String)
                        {
                            d = new GotoStatement(doc.Resources.NamedRegistry[t[68].AsString(), ind], ind);
                        }
                        if (t[68].Type() == CosType.Array)
                        {
                            d = new GotoStatement(new Destination(Destination.FitMode.XYZ, doc.Resources.Pages[0],
                                0d, 0d, 400d, 400d, 1d), ind);
                        }
                    }
                    if (d != null)
                    {
                        doc.Dest.Paths.Add(new Link(c, null, d, null));
                    }
                }
            }
        }

        /// <summary>
        /// Walks a destination tree recursively. Nodes with kids under key 143 recurse into each
        /// kid; other nodes are read as leaves whose key 174 array alternates names and destination
        /// arrays. For each destination array containing this page's dictionary, element 0 is
        /// replaced by a new registered dictionary whose Content is the view, and a PageDestination
        /// is added to the NamedRegistry.
        /// </summary>
        internal void ProcessDestinationTree(PDFObject PP, IOutputContext doc, PDFSourceDoc ind, PDFPageNode kid, DrawingContext ctx, PageView view)
        {
            // A null subtree is ignored, so callers may pass an absent entry directly.
            if (PP == null)
            {
                return;
            }
            PDFDict temp = (PDFDict)PP.AsDirect();
            if (temp.ContainsKey(143))
            {
                foreach (PDFObject p in (PDFArray)temp[143])
                {
                    ProcessDestinationTree(p, doc, ind, kid, ctx, view);
                }
                return;
            }
            PDFArray T = (PDFArray)temp[174];
            {

                for (int i = 0; i < T.Count;)
                {
                    // Only string entries start a pair; any other entry is stepped over one
                    // element at a time.
                    if (T[i].Type() != CosType.String)
                    {
                        i++;
                        continue;
                    }
                    String s = T[i].AsString();
                    i++;
                    PDFObject po = T[i];
                    // When a name is followed by something other than an array, the index already
                    // points past the name, so that following entry is examined again as a
                    // possible name rather than skipped.
                    if (!(po is PDFArray))
                    {
                        continue;
                    }

                    PDFArray t = po as PDFArray;
                    // The whole array is searched for the page dictionary, but only element 0 is
                    // replaced.
                    if (t.Contains(kid.Dictionary))
                    {
                        PDFDict pageRef = new PDFDict(kid.Dictionary.Document);
                        pageRef.Content = view;
                        t[0] = kid.Dictionary.Document.RegisterDirect(pageRef);
                        // The tag comes from imageCache.LookupTag, called with the name string
                        // from the tree.
                        PageDestination dest = new PageDestination(po, (InputDocument)ind, doc.Resources.imageCache.LookupTag(s));
                        doc.Resources.NamedRegistry.Add(dest);
                    }
                }
            }
        }

        /// <summary>
        /// Bookmark that keeps the source outline item dictionary in GroupDict, so
        /// UpdateNodeReferences can later rewrite the destinations in that item's subtree.
        /// </summary>
        internal class OcGroupNode : Bookmark
        {
            public PDFDict GroupDict;
            public OcGroupNode(String title, TextStyle style, ColorValue color, InputDocument source, IElementHolder target, bool open, OutputContext doc) : base(title, style, color, source, target, open, doc)
            {
            }

            /// <summary>
            /// Built from a dictionary alone: empty title, normal style, no color, source or
            /// target, and not open.
            /// </summary>
            internal OcGroupNode(PDFDict dict, OutputContext doc)
                : base("", TextStyle.Normal, null, null, null, false, doc)
            {
                this.GroupDict = dict;
            }
        }

        /// <summary>
        /// Outline anchor that keeps the raw destination object it was built from in Target.
        /// </summary>
        internal class PageDestination : OutlineAnchor
        {
            public PDFObject Target;
            public PageDestination(InputDocument source, Tag tag)
                : base(source, tag)
            {
            }
            public PageDestination(PDFObject target, InputDocument source, Tag tag)
                : base(source, tag)
            {
                this.Target = target;
            }
        }

        /// <summary>
        /// Copies settings from a group's usage dictionary into g. Each sub-dictionary is optional,
        /// and absent ones leave the group's values unchanged. Flags compared with "/ON" become
        /// true on a match and false for any other value.
        /// </summary>
        private void addOCContentProps(PDFDict d, ref ContentGroup g)
        {
            if (d.ContainsKey(55))
            {
                g.Creator = d[55].AsDictionary()[54].AsString();
                g.ContentType = d[55].AsDictionary()[245].AsString();
            }
            if (d.ContainsKey(146))
            {
                g.Language = d[146].AsDictionary()[145].AsString();
            }
            if (d.ContainsKey(85))
            {
                g.ExportEnabled = (d[85].AsDictionary()[86].AsString().Equals("/ON")) ? true : false;
            }
            if (d.ContainsKey(269))
            {
                g.ExportEnabled = (d[269].AsDictionary()[270].AsName().Equals("/ON")) ? true : false;
            }
            // The two zoom limits are read separately, so either bound can be set without the
            // other.
            if (d.ContainsKey(283))
            {
                PDFDict t = d[283].AsDictionary();
                if (t.ContainsKey(168))
                {
                    g.MinimumZoom = (float)t[168].AsNumber();
                }
                if (t.ContainsKey(162))
                {
                    g.MaximumZoom = (float)t[162].AsNumber();
                }
            }
            if (d.ContainsKey(212))
            {
                g.CanPrint = (d[212].AsDictionary()[213].AsString().Equals("/ON")) ? true : false;
                if ((d[212].AsDictionary()).ContainsKey(245))
                {
                    g.DisplayLabel = d[212].AsDictionary()[245].AsString();
                }
            }
            // Audience is set only when key 259 of this dictionary matches one of the three names;
            // User is always read from key 173.
            if (d.ContainsKey(266))
            {
                PDFDict u = d[266].AsDictionary();
                if (u[259].Equals("/Ind"))
                {
                    g.Audience = ContentPart.Ind;
                }
                if (u[259].Equals("/Org"))
                {
                    g.Audience = ContentPart.Org;
                }
                if (u[259].Equals("/Ttl"))
                {
                    g.Audience = ContentPart.Ttl;
                }
                g.User = u[173].AsString();
            }
        }

        /// <summary>
        /// Creates the ContentGroup for a group dictionary once and records it both in links and in
        /// the dictionary's Content. Later calls with the same dictionary return at once, so every
        /// reference resolves to the same instance.
        /// </summary>
        private void makeOrFindOptionalGroup(PDFDict d, OutputContext oc, ChainedDictionary<PDFDict, ContentGroup> links)
        {
            if (links.ContainsKey(d))
            {
                return;
            }
            ContentGroup g = null;
            // A dictionary whose key 259 name is not "/OCG" is recorded with a null group, which
            // still marks it as seen.
            if (d[259].AsName().Equals("/OCG"))
            {
                g = new ContentGroup(d[173].AsString(), null, oc);
                // An array intent means both usages, and a single name whose token code is 269
                // means view only. Any other name leaves the group's default intent.
                if (d.ContainsKey(141))
                {
                    if (d[141] is PDFArray)
                    {
                        g.Intent = UsageFlags.Both;
                    }
                    if (d[141] is PDFName)
                    {
                        int to = ((PDFName)d[141]).Token.Code;
                        if (to == 269)
                        {
                            g.Intent = UsageFlags.View;
                        }
                    }
                }
                if (d.ContainsKey(265))
                {
                    addOCContentProps(d[265].AsDictionary(), ref g);
                }
            }
            links[d] = g;
            d.Content = g;
        }

        /// <summary>
        /// Accepts a single group dictionary or an array of references and returns their groups in
        /// the same order, creating any that are not yet in links. A group listed twice appears
        /// twice in the result as the same object.
        /// </summary>
        private ContentGroup[] getGroupsOrMemberships(PDFObject p, ChainedDictionary<PDFDict, ContentGroup> links, OutputContext oc)
        {

            if (p.Type() == CosType.Dictionary)
            {
                makeOrFindOptionalGroup(p.AsDictionary(), oc, links);
                return new ContentGroup[] { links[p.AsDictionary()] };
            }
            PDFArray g = p.AsArray();
            List<ContentGroup> g1 = new List<ContentGroup>();
            foreach (PDFObject o in g)
            {
                makeOrFindOptionalGroup(o.AsDirect().AsDictionary(), oc, links);
                g1.Add(links[o.AsDirect().AsDictionary()]);
            }
            return g1.ToArray();
        }

        /// <summary>
        /// Builds the display order tree. Entries of CosType.Array2 are looked up in links and
        /// added as leaves, and nested arrays become label nodes built recursively. The lookups
        /// assume the groups are already in links, which ImportOptionalContent ensures by
        /// processing key 182 first.
        /// </summary>
        private void createOrderTree(PDFArray Order, ContentOrderNode er, ChainedDictionary<PDFDict, ContentGroup> links)
        {
            for (int i = 0; i < Order.Count; i++)
            {
                PDFObject t = Order[i];
                if (t.Type() == CosType.Array2)
                {
                    er.Add(links[t.AsDirect().AsDictionary()]);
                }
                if (t.Type() == CosType.Array)
                {
                    // A nested array that starts with a string uses it as its label; other nested
                    // arrays use the empty label. Inside the recursion, the label string itself
                    // matches neither branch and is skipped.
                    if (t.AsArray()[0].Type() == CosType.String)
                    {
                        createOrderTree(Order[i] as PDFArray, er.GetOrAddLabel(t.AsArray()[0].AsString()), links);
                    }
                    else
                    {
                        createOrderTree(Order[i] as PDFArray, er.GetOrAddLabel(""), links);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the listed keys of d and returns true as soon as one of them holds a dictionary
        /// that checkType classifies as a script action. Missing keys and non-dictionary values are
        /// skipped.
        /// </summary>
        private bool hasJavaScript(PDFDict d, int[] els)
        {
            for (int i = 0; i < els.Length; i++)
            {
                if (d.ContainsKey(els[i]) && d[els[i]].AsDirect() is PDFDict)
                {
                    PDFDict temp = d[els[i]].AsDirect().AsDictionary();
                    if (checkType(temp, 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Classifies a dictionary by a kind code: kinds 37, 200 and 11 inspect fixed key lists,
        /// and kind 1 tests a single action. Any other code throws PDFInputException.
        /// </summary>
        private bool checkType(PDFDict d, int type)
        {
            switch (type)
            {
                // Kind 37 is true if any of the five keys is present, whatever its value.
                case 37:
                    int[] j37 = new int[] { 286, 287, 288, 289, 290 };
                    for (int i = 0; i < j37.Length; i++)
                    {
                        if (d.ContainsKey(j37[i]))
                        {
                            return true;
                        }
                    }
                    break;
                case 200:
                    int[] j200 = new int[] { 291, 292, 293 };
                    return hasJavaScript(d, j200);
                // Kind 11 is true if any of the ten keys holds a script action, or else if any of
                // four further keys is present at all.
                case 11:
                    int[] j11 = new int[] { 294, 295, 58, 296, 297, 298, 299, 300, 301, 302 };
                    if (hasJavaScript(d, j11))
                    {
                        return true;
                    }
                    j11 = new int[] { 293, 88, 267, 291 };
                    for (int i = 0; i < j11.Length; i++)
                    {
                        if (d.ContainsKey(j11[i]))
                        {
                            return true;
                        }
                    }
                    break;
                // Kind 1 is true when key 229 is the name "/JavaScript". Otherwise it recurses
                // down the chain under key 175, and at the first script action found it removes
                // the link to it and returns false. For A→B→C where only C is a script, B loses
                // key 175 and A keeps its link to B.
                case 1:
                    if (d[229].AsName().Equals("/JavaScript"))
                    {
                        return true;
                    }
                    if (d.ContainsKey(175) && checkType(d[175].AsDictionary(), 1))
                    {
                        d.Remove(175);
                    }
                    break;
                default:
                    throw new PDFInputException("Wrong dictionary type");

            }
            return false;
        }

        /// <summary>
        /// Walks an outline tree depth-first through keys 93 and 175, removing key 1 from any item
        /// whose key 1 action checkType classifies as a script. Recursion depth grows with the
        /// length of each chain.
        /// </summary>
        private void removeJavaScript(PDFDict d)
        {
            if (d.ContainsKey(93))
            {
                removeJavaScript(d[93].AsDictionary());
            }
            if (d.ContainsKey(175))
            {
                removeJavaScript(d[175].AsDictionary());
            }
            if (d.ContainsKey(1) && checkType(d[1].AsDictionary(), 1))
            {
                d.Remove(1);
            }
        }

        /// <summary>
        /// Removes script entries in place. Catalog key 284 goes when any kind-37 key is present,
        /// and a page's key 284 goes when kind 200 finds a script. An annotation loses key 1 if it
        /// is a script action, and key 284 under kind 11. Catalog key 285 goes if it is a script
        /// action, and key 1 actions are removed across the outline tree under catalog key 194.
        /// </summary>
        internal void RemoveScripts(PDFDocument doc)
        {
            //root dictionary
            if (doc.Catalog.ContainsKey(284) && checkType(doc.Catalog[284].AsDirect().AsDictionary(), 37))
            {
                doc.Catalog.Remove(284);
            }

            foreach (PDFPageNode node in doc.Pages)
            {
                if (node.ContainsKey(284) && checkType(node[284].AsDictionary(), 200))
                {
                    node.Remove(284);
                }
                if (node.ContainsKey(12))
                {
                    PDFArray arr = node[12].AsArray();
                    foreach (PDFObject p in arr)
                    {
                        // A kind-1 check can itself trim the action chain under key 175, even when
                        // key 1 is kept.
                        if (p.AsDirect().AsDictionary().ContainsKey(1) && checkType(p.AsDirect().AsDictionary()[1].AsDictionary(), 1))
                        {
                            p.AsDirect().AsDictionary().Remove(1);
                        }
                        if (p.AsDirect().AsDictionary().ContainsKey(284) && checkType(p.AsDirect().AsDictionary()[284].AsDictionary(), 11))
                        {
                            p.AsDirect().AsDictionary().Remove(284);
                        }
                    }
                }
            }

            if (doc.Catalog.ContainsKey(285) && doc.Catalog[285].AsDirect() is PDFDict && checkType(doc.Catalog[285].AsDirect().AsDictionary(), 1))
            {
                doc.Catalog.Remove(285);
            }

            if (doc.Catalog.ContainsKey(194))
            {
                removeJavaScript(doc.Catalog[194].AsDirect().AsDictionary());
            }
        }

        /// <summary>
        /// For each annotation item that is an OcGroupNode, rewrites the destinations in its
        /// outline subtree that refer to page; all other items are ignored.
        /// </summary>
        internal void UpdateNodeReferences(AnnotationCollection annotations, GraphicsContext graphics, PDFDict page)
        {
            foreach (Bookmark item in (IEnumerable<Bookmark>)annotations)
            {
                if (item is OcGroupNode)
                {
                    UpdateNodeReferences(((OcGroupNode)item).GroupDict, graphics, page);
                }
            }
        }

        /// <summary>
        /// Recurses through keys 93 and 175. Where key 68 is an array containing page, element 0 is
        /// replaced by a new registered dictionary whose Content is the graphics, the same
        /// substitution ProcessDestinationTree makes with a view.
        /// </summary>
        private void UpdateNodeReferences(PDFDict node, GraphicsContext graphics, PDFDict page)
        {
            if (node.ContainsKey(68) && node[68].AsDirect() is PDFArray)
            {
                PDFArray dest = node[68].AsDirect() as PDFArray;
                if (dest.Contains(page))
                {
                    PDFDict pageRef = new PDFDict(node.Document);
                    pageRef.Content = graphics;
                    dest[0] = node.Document.RegisterDirect(pageRef);
                }
            }
            if (node.ContainsKey(93))
            {
                UpdateNodeReferences(node[93].AsDictionary(), graphics, page);
            }
            if (node.ContainsKey(175))
            {
                UpdateNodeReferences(node[175].AsDictionary(), graphics, page);
            }
        }

        /// <summary>
        /// Adds one OcGroupNode per item along the chain that starts at key 93 of the outline root
        /// and follows key 175. Items nested below them are not added here, but
        /// UpdateNodeReferences reaches them later through GroupDict. Catalog key 194 is read
        /// without a presence check.
        /// </summary>
        internal void AddOutlineItems(PDFDocument d, IOutputContext doc, PDFSourceDoc ind)
        {
            PDFDict catalog1 = d.Catalog[194].AsDirect().AsDictionary();
            if (catalog1.ContainsKey(93))
            {
                PDFDict dict1 = catalog1[93].AsDictionary();
                while (true)
                {
                    doc.Resources.Annotations.Items.Add(new OcGroupNode(dict1, doc.Resources));
                    if (!dict1.ContainsKey(175))
                    {
                        break;
                    }
                    dict1 = dict1[175].AsDictionary();
                }

            }

        }

        /// <summary>
        /// Converts optional-content properties into the output's optional-content model. The
        /// groups under key 182 are registered first, which fills links. The default configuration
        /// under key 58 then supplies the name, creator, base visibility, on and off overrides,
        /// locked groups, group sets and order tree, all resolved through the same links map.
        /// </summary>
        internal void ImportOptionalContent(PDFObject ocProperties, IOutputContext d, PDFSourceDoc ind, PDFPageNode kid, DrawingContext ctx)
        {
            ChainedDictionary<PDFDict, ContentGroup> links = new ChainedDictionary<PDFDict, ContentGroup>();
            PDFDict device = ocProperties.AsDirect() as PDFDict;

            PDFArray temp = device[182].AsArray();
            foreach (ContentGroup ocg in getGroupsOrMemberships(temp, links, d.Resources))
            {
                d.Resources.OptionalContent.Groups.Add(ocg);
            }

            //OCProperties dictionary
            PDFDict props = device[58].AsDirect().AsDictionary();
            if (props.ContainsKey(173))
            {
                d.Resources.OptionalContent.Default.Name = props[173].AsString();
            }

            if (props.ContainsKey(54))
            {
                d.Resources.OptionalContent.Default.Creator = props[54].AsString();
            }

            // Only "/ON" and "/OFF" change DefaultVisibility; any other value leaves it unchanged.
            if (props.ContainsKey(18))
            {
                if (props[18].AsName().Equals("/ON"))
                {
                    d.Resources.OptionalContent.Default.DefaultVisibility = true;
                }
                if (props[18].AsName().Equals("/OFF"))
                {
                    d.Resources.OptionalContent.Default.DefaultVisibility = false;
                }
            }

            //Array of states
            if (props.ContainsKey(186))
            {
                // Groups listed under key 186 get an override of true and those under key 185 get
                // false. Only the first override for a group is kept, so a group listed in both
                // stays true.
                foreach (ContentGroup ocg in getGroupsOrMemberships(props[186].AsDirect(), links, d.Resources))
                {
                    if (!d.Resources.OptionalContent.Default.groupOverrides.ContainsKey(ocg))
                    {
                        d.Resources.OptionalContent.Default.groupOverrides.Add(ocg, true);
                    }
                }
            }
            if (props.ContainsKey(185))
            {
                foreach (ContentGroup ocg in getGroupsOrMemberships(props[185].AsDirect(), links, d.Resources))
                {
                    if (!d.Resources.OptionalContent.Default.groupOverrides.ContainsKey(ocg))
                    {
                        d.Resources.OptionalContent.Default.groupOverrides.Add(ocg, false);
                    }
                }
            }

            //Array of locked groups
            if (props.ContainsKey(156))
            {
                // A group listed more than once is added to Locked only once.
                foreach (ContentGroup ocg in getGroupsOrMemberships(props[156].AsDirect(), links, d.Resources))
                {
                    if (!d.Resources.OptionalContent.Default.Locked.ContainsKey(ocg))
                    {
                        d.Resources.OptionalContent.Default.Locked.Add(ocg);
                    }
                }
            }

            if (props.ContainsKey(221))
            {
                // Each array under key 221 becomes its own GroupSetHolder, holding its groups in
                // order.
                foreach (PDFObject p in props[221].AsArray())
                {
                    GroupSetHolder rbgroup = new GroupSetHolder(null);
                    foreach (ContentGroup ocg in getGroupsOrMemberships(p.AsArray(), links, d.Resources))
                    {
                        rbgroup.Groups.Add(ocg);
                    }
                    d.Resources.OptionalContent.Default.GroupSets.Add(rbgroup);
                }
            }
            //Optional Order
            if (props.ContainsKey(191))
            {
                // Runs last, after key 182 has put every listed group into links.
                createOrderTree(props[191].AsArray(), d.Resources.OptionalContent.Default.Order, links);
            }
        }


        /// <summary>
        /// Merge one file with other
        /// </summary>
        /// <param name="curDoc">main document</param>
        /// <param name="newDoc">one into second</param>
        /// <returns>main document</returns>
        internal PDFDocument MergeDocuments(PDFDocument curDoc, PDFDocument newDoc, Log log)
        {
            // The caller's log replaces the field, so the catalog merges report their progress to
            // it.
            this.log = log;
            // A single reference table is shared by every Clone in this merge, including those
            // made by the catalog merges.
            ChainedDictionary<int, int> OldNewRefTable = new ChainedDictionary<int, int>();
            PDFDict newRoot = new PDFDict(curDoc);

            PDFDict t2 = curDoc.Catalog[202].AsDictionary();
            // newDoc's page tree is cloned into curDoc before any catalog merge runs.
            PDFDict t1 = newDoc.Catalog[202].Clone(curDoc, OldNewRefTable).AsDictionary();

            // If either tree has a key 52 count of zero, the other tree becomes the root and the
            // empty one is dropped; the preset newRoot is then discarded.
            if (t2[52].AsInteger() == 0)
            {
                newRoot = t1;
            }
            else if (t1[52].AsInteger() == 0)
            {
                newRoot = t2;
            }
            else
            {
                // Otherwise, a new root with the name "/Pages" under key 259 takes both trees as
                // kids, each pointing back to it through key 205, and its count is the sum: 3 and
                // 5 pages give 8.
                t2[205] = curDoc.RegisterDirect(newRoot);
                t1[205] = curDoc.RegisterDirect(newRoot);
                newRoot[259] = new PDFName(curDoc.Names.GetOrAdd("/Pages"), curDoc);
                newRoot[52] = new PDFInteger(t2[52].AsInteger() + t1[52].AsInteger(), curDoc);
                PDFArray t3 = new PDFArray(curDoc);
                t3.Add(curDoc.RegisterDirect(t2));
                t3.Add(curDoc.RegisterDirect(t1));
                newRoot[143] = t3;
            }
            curDoc.Catalog[202] = curDoc.RegisterDirect(newRoot);
            log.AdvanceProgress(0.2);
            // The catalog merges run after the page trees are joined, and only then is
            // BuildPageList called on curDoc.
            mergeCatalogs(curDoc, newDoc, OldNewRefTable);
            curDoc.BuildPageList();
            return curDoc;
        }
    }
}
