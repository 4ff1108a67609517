using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    /// <summary>
    /// Reads the chart line widths of the chosen graphic style: the XSLT file named by the report's
    /// graphics layout, where each width is an xsl:variable named after the palette entry, such as
    /// ProvisionColumnSeriesStrokeWidth with the value "1.5". Widths the style does not set stay null.
    /// </summary>
    public static class GraphicStyleReader
    {
        private static readonly XNamespace Xsl = "http://www.w3.org/1999/XSL/Transform";

        public static StylePalette GetStylesFromGraphicStyles(ReportParameterContainer parameters)
        {
            var palette = new StylePalette();
            string fileName = parameters?.GeneralParameters?.GraphicsLayoutFileName;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return palette;
            }

            var variables = XDocument.Load(fileName).Descendants(Xsl + "variable")
                .Where(v => v.Attribute("name") != null)
                .GroupBy(v => (string)v.Attribute("name"))
                .ToDictionary(g => g.Key, g => g.First().Value.Trim());

            palette.ProvisionColumnSeriesStrokeWidth = GetWidth(variables, nameof(StylePalette.ProvisionColumnSeriesStrokeWidth));
            palette.ProvisionLineBarSeriesStrokeWidth = GetWidth(variables, nameof(StylePalette.ProvisionLineBarSeriesStrokeWidth));
            return palette;
        }

        private static double? GetWidth(System.Collections.Generic.IDictionary<string, string> variables, string name)
        {
            return variables.TryGetValue(name, out string text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double width)
                ? width
                : (double?)null;
        }
    }
}
