// Written from its callers (APEngine, APDestination, ArgumentValidator): the engine's configuration,
// one Settings object per section. A new configuration inherits every value it does not set from the
// one it is made from; it is read from an XML file, stream or reader, or from the program's
// configuration file as a configuration section.
using System.Configuration;
using System.Xml;
using Dalronia.Configuration;
using Dalronia.Publisher.Configuration;

namespace Dalronia.Publisher
{
    public class APConfig : ConfigurationSection
    {
        /// <summary>The sections by kind, as the output context reads them.</summary>
        internal readonly SettingsCollection config = new SettingsCollection();

        public APConfig() : this(null)
        {
        }

        public APConfig(APConfig parent)
        {
            Page = parent == null ? new PageSettings() : new PageSettings(parent.Page);
            Fonts = parent == null ? new FontsSettings() : new FontsSettings(parent.Fonts);
            Security = parent == null ? new SecuritySettings() : new SecuritySettings(parent.Security);
            GeneralOutput = parent == null ? new GeneralOutputSettings() : new GeneralOutputSettings(parent.GeneralOutput);
            GeneralInput = parent == null ? new GeneralInputSettings() : new GeneralInputSettings(parent.GeneralInput);
            // Page, Fonts, Security and GeneralOutput are built first because FoInput, HtmlInput
            // and PdfOutput take them. FoInput gets this configuration's own sections, not the
            // parent's, and copies only its own values from the parent.
            FoInput = parent == null ? new FoInputSettings(Page, Fonts, GeneralOutput) : new FoInputSettings(Page, Fonts, GeneralOutput, parent.FoInput);
            SvgInput = parent == null ? new SvgInputSettings() : new SvgInputSettings(parent.SvgInput);
            HtmlInput = parent == null ? new HtmlInputSettings(Page) : new HtmlInputSettings(Page, parent.HtmlInput);
            WordInput = parent == null ? new WordInputSettings() : new WordInputSettings(parent.WordInput);
            WordMetadata = parent == null ? new WordMetadataSettings() : new WordMetadataSettings(parent.WordMetadata);
            PdfOutput = parent == null ? new PdfOutputSettings(Security, GeneralOutput) : new PdfOutputSettings(Security, GeneralOutput, parent.PdfOutput);
            AltOutput = parent == null ? new AltOutputSettings() : new AltOutputSettings(parent.AltOutput);
            PSOutput = parent == null ? new PSOutputSettings() : new PSOutputSettings(parent.PSOutput);
            XpsOutput = parent == null ? new XPSOutputSettings() : new XPSOutputSettings(parent.XpsOutput);
            TiffOutput = parent == null ? new TIFFOutputSettings() : new TIFFOutputSettings(parent.TiffOutput);

            // The same objects are stored here and in the properties, so a change made through
            // either is seen by both. LoadXml finds sections only through this collection.
            config.Add(SettingsSection.PageSettings, Page);
            config.Add(SettingsSection.FontsSettings, Fonts);
            config.Add(SettingsSection.SecuritySettings, Security);
            config.Add(SettingsSection.FoInputSettings, FoInput);
            config.Add(SettingsSection.SvgInputSettings, SvgInput);
            config.Add(SettingsSection.HtmlInputSettings, HtmlInput);
            config.Add(SettingsSection.WordInputSettings, WordInput);
            config.Add(SettingsSection.WordMetadataSettings, WordMetadata);
            config.Add(SettingsSection.GeneralInputSettings, GeneralInput);
            config.Add(SettingsSection.PdfOutputSettings, PdfOutput);
            config.Add(SettingsSection.AltOutputSettings, AltOutput);
            config.Add(SettingsSection.PSOutputSettings, PSOutput);
            config.Add(SettingsSection.XPSOutputSettings, XpsOutput);
            config.Add(SettingsSection.TIFFOutputSettings, TiffOutput);
            config.Add(SettingsSection.GeneralOutputSettings, GeneralOutput);
        }

        public PageSettings Page { get; }
        public FontsSettings Fonts { get; }
        public SecuritySettings Security { get; }
        public FoInputSettings FoInput { get; }
        public SvgInputSettings SvgInput { get; }
        public HtmlInputSettings HtmlInput { get; }
        public WordInputSettings WordInput { get; }
        public WordMetadataSettings WordMetadata { get; }
        public GeneralInputSettings GeneralInput { get; }
        public PdfOutputSettings PdfOutput { get; }
        public AltOutputSettings AltOutput { get; }
        public PSOutputSettings PSOutput { get; }
        public XPSOutputSettings XpsOutput { get; }
        public TIFFOutputSettings TiffOutput { get; }
        public GeneralOutputSettings GeneralOutput { get; }

        /// <summary>
        /// Reads the section elements (page, fonts, pdf-output, ...) under the current element; each is
        /// read by the settings of that name, and unknown elements are skipped.
        /// </summary>
        internal void LoadXml(XmlReader xml)
        {
            xml.MoveToContent();
            // An empty element holds no sections, and the reader is left on it.
            if (xml.IsEmptyElement)
                return;
            // Children lie deeper than this element, so the loop stops on its end tag and leaves
            // the reader there.
            int depth = xml.Depth;
            xml.Read();
            while (!xml.EOF && xml.Depth > depth)
            {
                if (xml.NodeType != XmlNodeType.Element)
                {
                    xml.Read();
                    continue;
                }
                Settings section = null;
                // The loop does not stop at a match, so if two sections shared a name the later
                // one in the collection would be used.
                foreach (Settings settings in config)
                {
                    if (settings.SectionName == xml.LocalName)
                        section = settings;
                }
                if (section != null)
                {
                    // This is read before the section moves the reader. An empty element gets one
                    // extra Read so the loop moves past it. An unknown element is skipped along
                    // with all its children.
                    bool empty = xml.IsEmptyElement;
                    section.LoadXml(xml);
                    if (empty)
                        xml.Read();
                }
                else
                    xml.Skip();
            }
        }

        /// <summary>
        /// The configuration system calls this when the section is read from the program's
        /// configuration file, so both ways of loading share LoadXml.
        /// </summary>
        protected override void DeserializeSection(XmlReader reader)
        {
            LoadXml(reader);
        }
    }
}
