/*
 * Declares the input-side contracts: two kinds of source that each produce an InputDocument, the
 * node base they share, a target with a graphics destination and a bounding box, and the list of
 * source kinds. A document source works from an XML node and a style sheet. A stream source works
 * from an InputSource and lists its supported types. Both also receive the output context, a log
 * and bounds.
 */
namespace Dalronia.Publisher.Input
{
    internal interface IDocumentSource : IInputNode
    {
        [Dalronia.Annotations.Children]
        Dalronia.Collections.ChainedDictionary<Tag, Tag> Tags { get; }

        [Dalronia.Annotations.Inject]
        Dalronia.Xml.ElementDefinition[] Nodes { get; }

        [Dalronia.Annotations.Children]
        InputDocument Process(
            [Dalronia.Annotations.Inject] Dalronia.Xml.IXmlNode node,
            [Dalronia.Annotations.Children] Dalronia.Xml.Css.StyleSheet styleSheet,
            [Dalronia.Annotations.Inject] Dalronia.Publisher.Output.IOutputContext output,
            [Dalronia.Annotations.Inject] Log log,
            [Dalronia.Annotations.Children] BoundingRect bounds);
    }

    internal interface IStreamSource : IInputNode
    {
        string[] SupportedTypes { get; }

        [Dalronia.Annotations.Children]
        InputDocument Process(
            [Dalronia.Annotations.Inject] Dalronia.IO.InputSource source,
            [Dalronia.Annotations.Inject] Dalronia.Publisher.Output.IOutputContext output,
            [Dalronia.Annotations.Inject] Log log,
            [Dalronia.Annotations.Children] BoundingRect bounds);
    }

    internal enum SourceKind : int
    {
        /// <summary>
        /// Being zero, XSLT is also the default value of a SourceKind field, and naming it in code
        /// raises the obsolete warning. Unknown is 13.
        /// </summary>
        [System.Obsolete("XSLT sources are obsolete. Use Source.ApplyXSLT methods instead.")]
        XSLT = 0,
        FO = 1,
        SVG = 2,
        SVGZ = 3,
        XHTML = 4,
        WordDoc = 5,
        Word2003Xml = 6,
        Word2007Xml = 7,
        Word2007DocX = 8,
        Excel2007XlsX = 9,
        PowerPoint2007PptX = 10,
        ALT = 11,
        MHT = 12,
        Unknown = 13,
    }

    internal interface IInputTarget
    {
        /// <summary>
        /// Dest has a setter, so the graphics context of a target can be replaced after creation.
        /// </summary>
        Dalronia.Publisher.Output.GraphicsContext Dest { get; set; }

        BoundingRect BBox { get; }
    }

    internal interface IInputNode
    {
        [Dalronia.Annotations.Inject]
        string Name { get; }

        bool IsVisible { get; }

        string[] Children { get; }
    }
}
