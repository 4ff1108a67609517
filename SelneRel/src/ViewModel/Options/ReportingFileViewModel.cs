namespace LorroTia.SelneRel.ViewModel.Options
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using LorroTia.EvriVia.Logging;
    using LorroTia.SelneRel.Properties;

    /// <summary>
    /// Contains information about a reporting file
    /// </summary>
    public class ReportingFileViewModel : ReportingFileViewModelBase
    {
        #region Member Fields

        private const string XslTFileExtension = ".xslt";
        private const string NameAttribute = "name";
        private const string ValueAttribute = "layout_style_filename";

        private const string XmlElementTagName = "xsl:variable";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportingFileViewModel));

        #endregion

        #region Constructor(s)

        public ReportingFileViewModel(string filePath)
            : base(filePath)
        {
        }

        #endregion

        /// <summary>
        /// Retrieves the name of a reporting file (xslt). If names of a xslt file are filled in the content, the name according the culture will be taken. 
        /// Otherwise the default file name is returned.
        /// </summary>
        /// <param name="filePath">The path of the file to retrieve the name from</param>
        /// <returns>Returns the name of the file if it is an xslt file. The name will be the custom name if it is named like that, or the default name.</returns>
        protected override string GetFileDisplayName(string filePath)
        {
            var fileExtension = Path.GetExtension(filePath);

            var fileDefaultName = Path.GetFileName(filePath);
            var fileName = fileDefaultName;

            // The extension test ignores case, so ".XSLT" files are parsed too; any other file
            // shows its plain file name.
            if (!string.Equals(fileExtension, XslTFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return fileName;
            }

            try
            {
                // IO and XML errors are caught, so malformed XML or a missing file falls back to
                // the default name.
                var doc = new XmlDocument();
                
                // Use FileStream because Load(string) often leads to "file-in-use-error",
                // even though the file is closed obviously.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    doc.Load(fs);
                }
                
                // Searches for the xsl:variable whose name attribute is "layout_style_filename",
                // ignoring case; it holds the localised names as child elements.
                var xmlElements = doc.GetElementsByTagName(XmlElementTagName);
                var currentCultureLanguage = CultureInfo.CurrentUICulture.Name;
                var xmlElement =
                    xmlElements.OfType<XmlNode>()
                               .FirstOrDefault(
                                   xmlNode =>
                                   xmlNode.Attributes != null && xmlNode.Attributes.GetNamedItem(NameAttribute) != null
                                   && xmlNode.Attributes[NameAttribute].Value != null
                                   && xmlNode.Attributes[NameAttribute].Value.Equals(
                                       ValueAttribute,
                                       StringComparison.OrdinalIgnoreCase));

                if (xmlElement == null)
                {
                    return fileName;
                }

                // The child is matched by its name attribute against the UI culture name, such as
                // "de-CH"; a bare "de" would not match that culture.
                var childNode =
                    xmlElement.ChildNodes.OfType<XmlNode>()
                              .FirstOrDefault(
                                  node =>
                                  node.Attributes != null
                                  && node.Attributes.GetNamedItem(NameAttribute) != null
                                  && node.Attributes[NameAttribute].Value != null
                                  && node.Attributes[NameAttribute].Value.Equals(
                                      currentCultureLanguage, StringComparison.OrdinalIgnoreCase));

                if (childNode != null)
                {
                    // The display name combines the localised name with the real file name through
                    // the resource template.
                    fileName = string.Format(CultureInfo.CurrentCulture, Resources.ReportFileDisplayNameTemplate, childNode.InnerText, fileDefaultName);
                }
            }
            catch (IOException)
            {
                Logger.WarnFormat("Reading reporting layout/style name from xslt file '{0}' failed", filePath);
            }
            catch (XmlException)
            {
                Logger.WarnFormat("Reading reporting layout/style name from xslt file '{0}' failed", filePath);
            }

            return fileName;
        }
    }
}
