/*
 * Holds a report's layout settings as an XML tree with global sizes and margins, header widths, a
 * container width and per-block type definitions carrying column widths. The constructors create
 * every child object and collection up front, so a new instance can be filled without null checks
 * and serializes with all these elements present. Most sizes are kept as strings and written
 * verbatim; only ids, page numbers and a few flags are typed.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
    [Serializable]
    public class ProtocolParameters
    {
        /// <summary>
        /// Blocks starts empty, while the three single-child sections are created at once so their
        /// elements always exist.
        /// </summary>
        public ProtocolParameters()
        {
            Global = new ProtocolParametersGlobal();
            Header = new ProtocolParametersHeader();
            Container = new ProtocolParametersContainer();
            Blocks = new Collection<ProtocolParametersBlock>();
        }

        [XmlElement("global")]
        public ProtocolParametersGlobal Global { get; set; }

        [XmlElement("header")]
        public ProtocolParametersHeader Header { get; set; }
        
        [XmlElement("container")]
        public ProtocolParametersContainer Container { get; set; }

        /// <summary>
        /// Each entry becomes a repeated block element directly under the root, with no wrapping
        /// element.
        /// </summary>
        [XmlElement("block")]
        public Collection<ProtocolParametersBlock> Blocks { get; set; }
    }

    [Serializable]
    public class ProtocolParametersBlock
    {
        public ProtocolParametersBlock()
        {
            Type = new ProtocolParametersBlockType();            
        }
        
        [XmlElement("type")]
        public ProtocolParametersBlockType Type { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }
    }

    [Serializable]
    public class ProtocolParametersBlockType
    {
        public ProtocolParametersBlockType()
        {
            // Starts empty; each width added becomes one tdwidth element.
            Widths = new Collection<ProtocolParametersBlockTypeTdWidth>();
        }
        
        [XmlElement("tdwidth")]
        public Collection<ProtocolParametersBlockTypeTdWidth> Widths { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }
    }

    [Serializable]
    public class ProtocolParametersBlockTypeTdWidth
    {
        /// <summary>
        /// The id attribute tells which column the width text belongs to.
        /// </summary>
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    public class ProtocolParametersContainer
    {
        public ProtocolParametersContainer()
        {
            Tablewidth = new ProtocolParametersContainerTablewidth();
        }

        /// <summary>
        /// A single tdwidth element here, unlike the repeated tdwidth entries inside a block type.
        /// </summary>
        [XmlElement("tdwidth")]
        public ProtocolParametersContainerTablewidth Tablewidth { get; set; }
    }

    [Serializable]
    public class ProtocolParametersContainerTablewidth
    {
        /// <summary>
        /// A byte, so ids above 255 cannot be stored.
        /// </summary>
        [XmlAttribute("id")]
        public byte Id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    public class ProtocolParametersGlobal
    {
        public ProtocolParametersGlobal()
        {
            // Created up front so setting its page and value does not need a null check.
            Spacebeforepagebreak = new ProtocolParametersGlobalSpacebeforepagebreak();
        }

        [XmlElement("lefttablewidth")]
        public string Lefttablewidth { get; set; }

        [XmlElement("maintablewidth")]
        public string Maintablewidth { get; set; }

        [XmlElement("topmargin")]
        public string Topmargin { get; set; }

        [XmlElement("leftmargin")]
        public string Leftmargin { get; set; }

        [XmlElement("padding")]
        public string Padding { get; set; }

        [XmlElement("vspace")]
        public string Vspace { get; set; }

        [XmlElement("footer1_pos")]
        public string Footer1Pos { get; set; }

        [XmlElement("footer_delta")]
        public string FooterDelta { get; set; }

        [XmlElement("spacebeforepagebreak")]
        public ProtocolParametersGlobalSpacebeforepagebreak Spacebeforepagebreak { get; set; }

        [XmlElement("Seite1OhneSeitenzahl")]
        public int Seite1OhneSeitenzahl { get; set; }

        [XmlElement("UseTitlePage")]
        public bool UseTitlePage { get; set; }
    }

    [Serializable]
    public class ProtocolParametersGlobalSpacebeforepagebreak
    {
        [XmlAttribute("page")]
        public int Page { get; set; }

        /// <summary>
        /// The number is the element's text, while Page travels as an attribute on the same
        /// element.
        /// </summary>
        [XmlText]
        public int Value { get; set; }
    }

    [Serializable]
    public class ProtocolParametersHeader
    {
        /// <summary>
        /// A single width string here, unlike the repeated, id-tagged widths inside block types.
        /// </summary>
        [XmlElement("tdwidth")]
        public string Tdwidth { get; set; }

        [XmlElement("logowidth")]
        public string Logowidth { get; set; }

        [XmlElement("logoheight")]
        public string Logoheight { get; set; }
    }
}
