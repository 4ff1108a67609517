/*
 * Classifies each XML node the content formatter meets into layout flags, chosen by the numeric
 * code of the node's local name: whether it is inline, its content kind, its element kind, and
 * whether it is transparent or terminal. Many cases also act on the tree while classifying.
 * Property-like children are read into their parent's ElementStyle, and field nodes are handed to
 * Fields, which can raise IsSecondPass. Embedded objects are loaded once per node into elementMap
 * and rebuilt as ContentElements, and marker or placeholder text elements are appended. When
 * parent.source (or parent.ParentElement2.source) is the node itself, the node gets a fixed final
 * kind and source is cleared, so that branch fires once per setting.
 */
namespace Dalronia.Layout.Formatting
{
    using System.Collections.Generic;

    using Dalronia.Publishing;
    using Dalronia.Documents.Theme;
    using Dalronia.Formatting.CustomXmlParts;

    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    using Dalronia.Formatting.Contents;
    using Dalronia.Formatting.Layout;
    using Dalronia.Publisher.Input;

    internal partial class ContentFormatter : WordContentFormatter
    {
        /// <summary>
        /// Every path assigns all six outputs before leaving. handled is set false at the start and
        /// no case changes it. The inline argument matters only to the cases that copy it through
        /// (145, 1969, 2588, 524, 528, 198, 3657, 842, 4926 and anonymous names), which give Inline
        /// content when it is true and Block content when it is false.
        /// </summary>
        protected override void Flags(IXmlNode node, ContentElement parent, bool inline, out bool isInline, out ContentKind contentKind, out ElementKind elementKind, out bool transparent, out bool terminal, out bool handled)
        {
            handled = false;

            // The switch reads LocalName.Code, while the tests inside the cases compare
            // LocalNameHash or HashKey, which are separate properties with their own value ranges.
            switch (node.Name.LocalName.Code)
            {
                case 143:
                    // ProcessField runs before the flags are set. The node then becomes a
                    // transparent block group, so only its children take part in layout.
                    ProcessField(node);
                    contentKind = ContentKind.Block;
                    isInline = false;
                    terminal = false;
                    transparent = true;
                    elementKind = ElementKind.Group;
                    break;

                // These two codes are also tested on a node's great-grandparent in the image cases
                // below, where they switch wrapping off.
                case 2296:
                case 2465:
                    contentKind = ContentKind.Inline;
                    isInline = false;
                    terminal = false;
                    transparent = true;
                    elementKind = ElementKind.None;
                    break;

                case 3874:
                    {
                        // When the header section has a style for this node, that style becomes
                        // the base of the node's own ElementStyle before any frame decision is
                        // made.
                        if (contentBuilder.HasStyle(SectionKind.Header, node))
                        {
                            ((DocumentElement2)node).ElementStyle.Base = contentBuilder.FindStyle(SectionKind.Header, node);
                        }

                        // This case checks the source on parent.ParentElement2, not on parent as
                        // the other cases do. A match yields an inline Frame, and clearing source
                        // makes the next call take the else branch.
                        if (parent.ParentElement2 != null && parent.ParentElement2.source == node)
                        {
                            isInline = true;
                            terminal = false;
                            elementKind = ElementKind.Frame;
                            contentKind = ContentKind.Block;
                            transparent = false;
                            parent.ParentElement2.source = null;
                        }
                        else
                        {
                            // If the node needs a group wrapper, it is placed as the only child of
                            // a new block-group element, and the ContentKind is built from that
                            // wrapper. The early return skips every later test for this node.
                            if (NeedsGroupWrap(node))
                            {
                                isInline = false;
                                elementKind = ElementKind.Group;
                                terminal = true;
                                transparent = false;
                                DocumentElement2 wrapper = new DocumentElement2(DocumentStyles.BlockGroupElement, null, node.Info);
                                wrapper.Children3.Add(node);
                                contentKind = new ContentKind(wrapper, true, false, false);
                                return;
                            }

                            isInline = true;
                            transparent = false;
                            terminal = false;
                            elementKind = ElementKind.Frame;
                            contentKind = ContentKind.Block;
                        }

                        // When the three-step descendant path exists, the node becomes transparent
                        // and terminal. The exception is a node whose next sibling has
                        // LocalNameHash 5407: the method then returns with the frame flags set
                        // above.
                        if (((DocumentElement2)node).SelectSingleNode(new int[] { 486543359, 486543774, 486545141 }) != null)
                        {
                            // The test index < Count - 1 ensures that index + 1 is a valid
                            // position before the next sibling is read.
                            int index = node.Parent.Children3.IndexOf(node);
                            if (index < node.Parent.Children3.Count - 1 && node.Parent.Children3[index + 1].Name.LocalNameHash == 5407)
                            {
                                return;
                            }
                            transparent = true;
                            terminal = true;
                        }

                        // The last promotion needs all of these: a parent with HashKey 486543900,
                        // a single wrapper, and the node, its parent, grandparent and
                        // great-grandparent each being the last child. If any test fails, the
                        // current flags are kept.
                        if (node.Parent.Name.HashKey != 486543900 || !IsSingleWrapper(node) || !IsLastChild(node) || !IsLastChild(node.Parent) || !IsLastChild(node.Parent.Parent) || !IsLastChild(node.Parent.Parent.Parent))
                        {
                            break;
                        }

                        IXmlNode ancestor = node.Parent.Parent.Parent.Parent;
                        // The ancestor four levels up must be second to last among its siblings,
                        // and the last sibling must have HashKey 486543918. For example, with five
                        // siblings the ancestor must sit at index 3, and index 4 must carry that
                        // key.
                        if (ancestor == null || ancestor.Parent.Children3.IndexOf(ancestor) != ancestor.Parent.Children3.Count - 2 || ancestor.Parent.Children3[ancestor.Parent.Children3.Count - 1].Name.HashKey != 486543918)
                        {
                            break;
                        }

                        transparent = true;
                        terminal = true;
                        break;
                    }

                case 4254:
                    // The result is ORed into IsSecondPass, so a later false result never clears a
                    // true already set.
                    IsSecondPass |= Fields.ProcessElement(node);
                    transparent = false;
                    contentKind = ContentKind.Inline;
                    isInline = true;
                    elementKind = ElementKind.Group;
                    terminal = false;
                    break;

                case 1:
                case 1829:
                case 1830:
                case 2235:
                case 2236:
                case 3574:
                case 4945:
                case 5283:
                    // Leaf text-like codes: inline, terminal Text with no transparency.
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.Text;
                    transparent = false;
                    terminal = true;
                    break;

                case 4213:
                case 5305:
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.Break;
                    transparent = false;
                    terminal = false;
                    // Inherited styles are copied before the child is added. The appended
                    // TextElement holds a one-character string, so the break always has text
                    // content to lay out.
                    CopyInheritedStyles(node);
                    node.Children3.Add(new TextElement(DocumentStyles.TextElementName, node, node.Info, new string('·', 1), ContentOptions.FontType.Regular));
                    break;

                case 4510:
                case 5877:
                    {
                        transparent = true;
                        terminal = false;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                        // These properties belong to the enclosing element. They are read into the
                        // parent's style, and this node stays transparent with no kind of its own.
                        // Resolve is called only after Element and StopsCascade are set.
                        DocumentElement2 owner = (DocumentElement2)node.Parent;
                        contentBuilder.ReadRunProperties(node, owner.ElementStyle);
                        // Only this property reader sets the owner's style Type, here to
                        // SectionKind.Body. The 4095 and 5420 cases leave Type as it was.
                        owner.ElementStyle.Type = SectionKind.Body;
                        owner.ElementStyle.StopsCascade = true;
                        owner.ElementStyle.Element = owner;
                        owner.ElementStyle.Resolve();
                        break;
                    }

                case 1827:
                    // An opaque, non-terminal block group with no side effects.
                    transparent = false;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 2230:
                    // A matching source gives a Body block and clears source. Otherwise the node
                    // is a terminal group, and its ContentKind is built with the same flag pattern
                    // (false, false, true) that is used for wrapped images.
                    if (parent.source == node)
                    {
                        transparent = false;
                        terminal = false;
                        isInline = false;
                        elementKind = ElementKind.Body;
                        contentKind = ContentKind.Block;
                        parent.source = null;
                        break;
                    }
                    transparent = false;
                    terminal = true;
                    isInline = false;
                    elementKind = ElementKind.Group;
                    contentKind = new ContentKind(node, false, false, true);
                    break;

                case 4095:
                    {
                        transparent = true;
                        terminal = false;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                        DocumentElement2 owner = (DocumentElement2)node.Parent;
                        // Unlike the other property readers, ReadTextStyle also receives the
                        // parent ContentElement.
                        contentBuilder.ReadTextStyle(node, parent, owner.ElementStyle);
                        owner.ElementStyle.Element = owner;
                        owner.ElementStyle.StopsCascade = true;
                        owner.ElementStyle.Resolve();
                        break;
                    }

                case -8349:
                case 2928:
                case 4025:
                case 4184:
                case 4211:
                case 5412:
                    // These codes, including the negative one, are transparent inline nodes with
                    // no element kind of their own.
                    transparent = true;
                    terminal = false;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 1213:
                case 2384:
                case 2647:
                case 3046:
                case 3860:
                case 4083:
                case 4305:
                case 4482:
                case 4737:
                    {
                        // On the matching-source call the node is fixed as a block Image, and
                        // source is cleared.
                        if (parent.source == node)
                        {
                            isInline = false;
                            terminal = true;
                            elementKind = ElementKind.Image;
                            contentKind = ContentKind.Block;
                            transparent = false;
                            parent.source = null;
                            break;
                        }

                        bool skipLoad = false;
                        // For code 4305 only: when attribute 520096256 has Type 2, loading is
                        // skipped if the Width attribute gives a length of 0, or if attribute
                        // 520096264 is present.
                        if (node.Name.LocalName.Code == 4305)
                        {
                            IAttributeValue heightAttribute = node.Attributes[520096256];
                            if (heightAttribute != null && heightAttribute.Type == 2)
                            {
                                IAttributeValue length = PublisherSettings.XmlIndex.Width.GetAttribute(node);
                                if (((LengthAttribute)length).GetLength(AttributeKind.None, null, null) == 0d)
                                {
                                    skipLoad = true;
                                }
                                if (node.Attributes[520096264] != null)
                                {
                                    skipLoad = true;
                                }
                            }
                        }

                        // elementMap ensures a node is loaded at most once, even if Flags is
                        // called for it again. Only the items on the first page of the loaded
                        // document are converted. Items that are not DocumentElement2 are left as
                        // they are.
                        if (!skipLoad && !elementMap.ContainsKey(node))
                        {
                            InputDocument document = Output.Resources.Resources.LoadXmlElement(node, node.Info.TextState, Output.Log, (BoundingRect)null, (InputDocument)this);
                            elementMap.Add(node, document);
                            foreach (PositionedItem item in document.Pages[0].Items)
                            {
                                DocumentElement2 element = item.Item as DocumentElement2;
                                if (element != null)
                                {
                                    // Each item becomes a Body block under the current parent.
                                    // BuildNodes fills a separate list, each child is normalized
                                    // before it is added, and ApplyNodeFormatting runs last, once
                                    // the full child list is in place.
                                    ContentElement content = new ContentElement(element, this, parent, new List<ContentElement>(), ElementKind.Body, ContentKind.Block);
                                    List<ContentElement> children = new List<ContentElement>();
                                    BuildNodes(element, content, children, false);
                                    foreach (ContentElement child in children)
                                    {
                                        NormalizeNode(child, false);
                                        content.Children4.Add(child);
                                    }
                                    ApplyNodeFormatting(content);
                                    item.Item = content;
                                }
                            }
                        }

                        bool wrap = false;
                        // Wrapping is chosen when the descendant at path 553654157 carries
                        // attribute 5695 with a Type of 1, 2, 3 or 4. Any other Type, or a missing
                        // attribute, leaves wrap false.
                        DocumentElement2 anchor = ((DocumentElement2)node).SelectSingleNode(new int[] { 553654157 });
                        if (anchor != null && anchor.Attributes[5695] != null)
                        {
                            if (anchor.Attributes[5695].Type == 1 || anchor.Attributes[5695].Type == 4 || anchor.Attributes[5695].Type == 3 || anchor.Attributes[5695].Type == 2)
                            {
                                wrap = true;
                            }
                        }
                        // Under a great-grandparent with code 2296 or 2465, wrapping is always
                        // turned off for these codes.
                        if (node.Parent.Parent.Parent.Name.LocalNameHash == 2296 || node.Parent.Parent.Parent.Name.LocalNameHash == 2465)
                        {
                            wrap = false;
                        }

                        // A wrapped node becomes a terminal group. Otherwise it is an Image whose
                        // content kind is Inline, even though isInline is false.
                        if (wrap)
                        {
                            isInline = false;
                            elementKind = ElementKind.Group;
                            terminal = true;
                            transparent = false;
                            contentKind = new ContentKind(node, false, false, true);
                            break;
                        }

                        isInline = false;
                        transparent = false;
                        terminal = true;
                        elementKind = ElementKind.Image;
                        contentKind = ContentKind.Inline;
                        break;
                    }

                case 4693:
                    // An opaque, terminal block group.
                    isInline = false;
                    transparent = false;
                    terminal = true;
                    elementKind = ElementKind.Group;
                    contentKind = ContentKind.Block;
                    break;

                case 1700:
                    {
                        // Handles the matching source the same way as the image codes above.
                        if (parent.source == node)
                        {
                            isInline = false;
                            terminal = true;
                            elementKind = ElementKind.Image;
                            contentKind = ContentKind.Block;
                            transparent = false;
                            parent.source = null;
                            break;
                        }

                        bool wrap = false;
                        DocumentElement2 graphic = ((DocumentElement2)node).SelectSingleNode(new int[] { 268435618 });
                        if (graphic != null)
                        {
                            // wrap is set if any child of the graphic node has one of four hash
                            // codes. The break leaves only the inner switch, so the scan goes on,
                            // but that cannot reset wrap.
                            foreach (DocumentElement2 child in graphic.Children3)
                            {
                                switch (child.Name.LocalNameHash)
                                {
                                    case 6041:
                                    case 6044:
                                    case 6045:
                                    case 6046:
                                        wrap = true;
                                        break;
                                }
                            }
                        }
                        // Unlike the image codes above, the 2296 and 2465 great-grandparents clear
                        // wrap here only when the graphic's child 268439544 has attribute 4371
                        // with Type 6.
                        if (node.Parent.Parent.Parent.Name.LocalNameHash == 2296 || node.Parent.Parent.Parent.Name.LocalNameHash == 2465)
                        {
                            if (graphic != null)
                            {
                                DocumentElement2 inner = graphic.FindChild(268439544);
                                if (inner != null && inner.Attributes[4371] != null && inner.Attributes[4371].Type == 6)
                                {
                                    wrap = false;
                                }
                            }
                        }

                        if (wrap)
                        {
                            isInline = false;
                            elementKind = ElementKind.Group;
                            terminal = true;
                            transparent = false;
                            contentKind = new ContentKind(node, false, false, true);
                            break;
                        }

                        isInline = false;
                        transparent = false;
                        terminal = true;
                        elementKind = ElementKind.Image;
                        contentKind = ContentKind.Inline;
                        break;
                    }

                case 627:
                    {
                        transparent = false;
                        terminal = true;
                        isInline = true;
                        // A missing attribute 486544959, or one of Type 2, makes the node inline
                        // Text. Any other Type makes it a block group.
                        if (node.Attributes[486544959] == null || node.Attributes[486544959].Type == 2)
                        {
                            contentKind = ContentKind.Inline;
                            elementKind = ElementKind.Text;
                            break;
                        }
                        contentKind = ContentKind.Block;
                        elementKind = ElementKind.Group;
                        // A marker is added only while a field is open and the node's parent is
                        // the last 4254 child of its grandparent, as IsFirstInContainer checks.
                        if (!isFieldOpen || !IsFirstInContainer(node))
                        {
                            break;
                        }
                        // The empty TextElement is appended to the node's parent and tagged with
                        // processContentsElement = 1. The 5302 case keeps any node that carries
                        // that attribute opaque.
                        TextElement marker = new TextElement(DocumentStyles.TextElementName, node.Parent, node.Info, "", ContentOptions.FontType.Regular);
                        marker.Attributes[documentStyles.processContentsElement] = new NumberAttribute(1d);
                        node.Parent.Children3.Add(marker);
                        break;
                    }

                case 4654:
                    transparent = false;
                    terminal = true;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 2116:
                    // Simple fields are transparent inline Text, and their result also feeds
                    // IsSecondPass.
                    IsSecondPass |= Fields.ProcessSimpleField(node);
                    transparent = true;
                    terminal = false;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.Text;
                    break;

                case 4635:
                    // A new FieldResultWriter is created on each call, shares streamCache, and
                    // processes the node's children before the flags are set.
                    new FieldResultWriter(ResourceProvider, DocumentStyles) { ResourceStreams = streamCache }.ProcessChildren(node);
                    transparent = true;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Body;
                    break;

                case 2527:
                case 4636:
                case 5683:
                    transparent = true;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Body;
                    break;

                case 3708:
                    transparent = true;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 2756:
                    // The same call as case 4254, but here the node is transparent and terminal
                    // with no element kind.
                    IsSecondPass |= Fields.ProcessElement(node);
                    transparent = true;
                    terminal = true;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 2112:
                    // Differs from 2756 only in being non-terminal.
                    IsSecondPass |= Fields.ProcessElement(node);
                    transparent = true;
                    terminal = false;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 1999:
                case 2114:
                    // For these two codes the return value of ProcessElement is not folded into
                    // IsSecondPass.
                    Fields.ProcessElement(node);
                    transparent = true;
                    terminal = true;
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 145:
                case 1969:
                case 2588:
                    transparent = false;
                    terminal = false;
                    // Opaque groups that follow the caller's inline context.
                    isInline = inline;
                    contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 4638:
                case 4748:
                    // Transparent and terminal block bodies.
                    transparent = true;
                    terminal = true;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Body;
                    break;

                case 470:
                case 1158:
                    // Transparent and terminal, with Inline content but isInline false.
                    transparent = true;
                    terminal = true;
                    isInline = false;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.None;
                    break;

                case 524:
                case 528:
                    transparent = false;
                    // Terminal, opaque groups that follow the caller's inline context.
                    terminal = true;
                    isInline = inline;
                    contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 3724:
                    // A terminal Image with Inline content, not marked inline.
                    transparent = false;
                    terminal = true;
                    isInline = false;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.Image;
                    break;

                case 198:
                case 3657:
                    // Transparent groups that follow the inline context. Code 842 below is the
                    // same but terminal.
                    transparent = true;
                    terminal = false;
                    isInline = inline;
                    contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 842:
                    transparent = true;
                    terminal = true;
                    isInline = inline;
                    contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                    elementKind = ElementKind.Group;
                    break;

                case 5302:
                    // While a TOC field is open, every TextElement child gets the class "TOC".
                    // Because the transparency scan below treats any class as content, tagged
                    // children keep the node opaque.
                    if (Fields.HasOpenField("TOC"))
                    {
                        // Only text children are tagged; other children are skipped.
                        foreach (DocumentElement2 tocChild in node.Children3)
                        {
                            TextElement text = tocChild as TextElement;
                            if (text != null)
                            {
                                text.classes.Add("TOC");
                            }
                        }
                    }
                    isInline = true;
                    contentKind = ContentKind.Inline;
                    elementKind = ElementKind.Text;
                    transparent = false;
                    terminal = true;

                    // && binds tighter than ||. The node stays opaque when its inherited attribute
                    // exists with a type other than 1, when the parent is not a Group, or when
                    // attribute processContentsElement is set.
                    if (((DocumentElement2)node).FindInheritedAttribute() != null && ((DocumentElement2)node).FindInheritedAttribute().Type != 1 || parent.Kind != ElementKind.Group || node.Attributes[DocumentStyles.processContentsElement] != null)
                    {
                        break;
                    }

                    // The node becomes transparent only when no TextElement child has text left
                    // after trimming spaces and tabs, and none has classes. For example, a child
                    // whose Name2 is " \t" keeps it transparent, while "x" makes it opaque.
                    transparent = true;
                    foreach (DocumentElement2 child in node.Children3)
                    {
                        if (child is TextElement)
                        {
                            TextElement text = (TextElement)child;
                            if (text.Name2.Trim(new char[] { ' ', '\t' }).Length > 0 || text.classes != null && text.classes.Count > 0)
                            {
                                transparent = false;
                                break;
                            }
                        }
                    }
                    break;

                case 5420:
                    {
                        // Style-element properties are read with false as the third argument and
                        // applied to the owner, in the same order as the 4095 case.
                        transparent = true;
                        terminal = false;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                        DocumentElement2 owner = (DocumentElement2)node.Parent;
                        contentBuilder.ReadStyleElement(owner.ElementStyle, node, false);
                        owner.ElementStyle.Element = owner;
                        owner.ElementStyle.StopsCascade = true;
                        owner.ElementStyle.Resolve();
                        break;
                    }

                case 5441:
                    {
                        // Unlike the cases above, Resolve is called here before StopsCascade is set.
                        DocumentElement2 owner = (DocumentElement2)node.Parent;
                        // Border settings go into the owner's style. The node itself stays
                        // transparent and inline with no kind.
                        contentBuilder.ReadBorderSettings(node, owner.ElementStyle);
                        owner.ElementStyle.Element = owner;
                        owner.ElementStyle.Resolve();
                        owner.ElementStyle.StopsCascade = true;
                        transparent = true;
                        terminal = false;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                        break;
                    }

                case 5666:
                    {
                        DocumentElement2 owner = (DocumentElement2)node.Parent;
                        // Position settings follow the same order as the border case: Resolve is
                        // called before StopsCascade is set.
                        contentBuilder.ReadPositionSettings(node, owner.ElementStyle);
                        owner.ElementStyle.Element = owner;
                        owner.ElementStyle.Resolve();
                        owner.ElementStyle.StopsCascade = true;
                        transparent = true;
                        terminal = false;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                        break;
                    }

                case 5407:
                    // The matching source gives a Row and clears source. Otherwise
                    // ResolveSpanBreak decides between a group, whose ContentKind is built from
                    // the node with flags (true, false, false), and a plain Row. ResolveSpanBreak
                    // may also tag the node as a side effect.
                    if (parent.source == node)
                    {
                        isInline = false;
                        terminal = true;
                        elementKind = ElementKind.Row;
                        contentKind = ContentKind.Block;
                        transparent = false;
                        parent.source = null;
                    }
                    else if (ResolveSpanBreak((DocumentElement2)node))
                    {
                        isInline = false;
                        elementKind = ElementKind.Group;
                        terminal = true;
                        transparent = false;
                        contentKind = new ContentKind(node, true, false, false);
                    }
                    else
                    {
                        isInline = false;
                        transparent = false;
                        terminal = true;
                        elementKind = ElementKind.Row;
                        contentKind = ContentKind.Block;
                    }
                    break;

                case 5436:
                case 6036:
                    // Opaque block bodies whose children are still processed. A parent with code
                    // 5436 also stops NeedsGroupWrap from wrapping.
                    transparent = false;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.Body;
                    break;

                case 5633:
                    // A transparent block node with no kind.
                    transparent = true;
                    terminal = false;
                    isInline = false;
                    contentKind = ContentKind.Block;
                    elementKind = ElementKind.None;
                    break;

                case 4926:
                    // A transparent node with no kind that follows the inline context.
                    transparent = true;
                    terminal = false;
                    isInline = inline;
                    contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                    elementKind = ElementKind.None;
                    break;

                default:
                    // Anonymous names follow the caller's inline context and are not terminal. Any
                    // other unlisted name is treated as transparent, terminal inline content.
                    if (node.Name is Dalronia.Elements.Names.AnonymousName)
                    {
                        transparent = true;
                        terminal = false;
                        isInline = inline;
                        contentKind = inline ? ContentKind.Inline : ContentKind.Block;
                        elementKind = ElementKind.None;
                    }
                    else
                    {
                        transparent = true;
                        terminal = true;
                        isInline = true;
                        contentKind = ContentKind.Inline;
                        elementKind = ElementKind.None;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true when the node has no parent or no grandparent. Otherwise it returns true
        /// only if the grandparent's last child with code 4254 is the node's own parent. For
        /// example, with a grandparent holding two 4254 children, only a node under the second one
        /// gets true.
        /// </summary>
        private bool IsFirstInContainer(IXmlNode node)
        {
            DocumentElement2 container = (DocumentElement2)node.Parent;
            if (container == null)
                return true;

            DocumentElement2 owner = (DocumentElement2)container.Parent;
            if (owner == null)
                return true;

            if (owner.FindLastChild(4254) == container)
                return true;
            else
                return false;
        }

        #region Form FIELD
        /// <summary>
        /// Acts only when the grandparent has LocalNameHash 3874 and a child 486543359. The node's
        /// style is resolved first, and then every value of that child's style is copied over the
        /// node's own values, except TextAlign and Bold.
        /// </summary>
        static private void CopyInheritedStyles(IXmlNode node)
        {
            DocumentElement2 source = null;
            if (node.Parent != null)
            {
                if ((source = (DocumentElement2)node.Parent.Parent) != null)
                {
                    if (node.Parent.Parent.Name.LocalNameHash == 3874)
                    {
                        if ((source = source.FindChild(486543359)) != null)
                        {
                            ((DocumentElement2)node).ElementStyle.Resolve();
                            foreach (KeyValuePair<int, object> i in source.ElementStyle.Values)
                            {
                                if (i.Key != Keys.TextAlign.Id && i.Key != Keys.Bold.Id)
                                {
                                    ((DocumentElement2)node).ElementStyle.Values.Set(i.Key, i.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when the node has the path 486543359/486541553, lacks the path
        /// 486543359/486543918, and its parent's LocalNameHash is not 5436.
        /// </summary>
        private static bool NeedsGroupWrap(IXmlNode node)
        {
            if (((DocumentElement2)node).SelectSingleNode(new int[] { 486543359, 486541553 }) != null)
            {
                if (((DocumentElement2)node).SelectSingleNode(new int[] { 486543359, 486543918 }) == null)
                {
                    if (node.Parent.Name.LocalNameHash == 5436)
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests for the same two-step descendant path that ResolveSpanBreak reads.
        /// </summary>
        public bool HasSpanChild(DocumentElement2 node)
        {
            return node.SelectSingleNode(new int[] { 486544684, 486544683 }) != null;
        }

        /// <summary>
        /// With no descendant at the path, this returns false and leaves the node untouched. It
        /// returns true when attribute 486545166 is missing or has a Type other than 2. With Type
        /// 2, it returns true only if 486544690 is the number 1 and 486544688 is a number above 1.
        /// Any other Type 2 case tags the node with GeneratedMark and returns false.
        /// </summary>
        private bool ResolveSpanBreak(DocumentElement2 node)
        {
            DocumentElement2 columnsNode = null;
            DocumentElement2 u = node.SelectSingleNode(new int[] { 486544684, 486544683 });
            if (u != null)
            {
                columnsNode = u;
                {
                    IAttributeValue attr = columnsNode.Attributes[486545166];
                    // The as-casts give null for attributes that are not NumberAttribute, which
                    // makes the numeric test fail.
                    NumberAttribute attr2 = columnsNode.Attributes[486544688] as NumberAttribute;
                    NumberAttribute attr3 = columnsNode.Attributes[486544690] as NumberAttribute;

                    // Example: Type 2, 486544690 = 1 and 486544688 = 3 give true. With 486544688 =
                    // 1 the code falls through, tags the node and returns false.
                    if (attr != null && attr.Type == 2 && attr3 != null && attr3.Number == 1 && attr2 != null && attr2.Number > 1)
                    {
                        return true;
                    }
                    else if (attr == null || attr.Type != 2)
                    {
                        return true;
                    }

                    node.Attributes[DocumentStyles.GeneratedMark] = new StringAttribute(DocumentStyles.getname_7C224160_84B8ED4F32);
                }
            }

            return false;
        }
    }
}
