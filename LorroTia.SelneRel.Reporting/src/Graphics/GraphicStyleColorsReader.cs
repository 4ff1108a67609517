using System.IO;
using System.Linq;
using System.Xml.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using OxyPlot;

namespace LorroTia.SelneRel.Reporting.Graphics
{
    /// <summary>
    /// Reads the chart colours of the chosen graphic style: the XSLT file named by the report's
    /// graphics layout, where each colour is an xsl:variable named after the palette entry with a
    /// value such as "#FF005E23". Entries the style does not set stay null.
    /// </summary>
    public static class GraphicStyleColorsReader
    {
        private static readonly XNamespace Xsl = "http://www.w3.org/1999/XSL/Transform";

        public static GraphicStyleColorPalette GetColorsFromGraphicStyles(ReportParameterContainer parameters)
        {
            var palette = new GraphicStyleColorPalette();
            string fileName = parameters?.GeneralParameters?.GraphicsLayoutFileName;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return palette;

            var variables = XDocument.Load(fileName).Descendants(Xsl + "variable")
                .Where(v => v.Attribute("name") != null && !string.IsNullOrWhiteSpace(v.Value))
                .GroupBy(v => (string)v.Attribute("name"))
                .ToDictionary(g => g.Key, g => g.First().Value.Trim());
            foreach (var property in typeof(GraphicStyleColorPalette).GetProperties().Where(p => p.PropertyType == typeof(OxyColor?)))
            {
                if (variables.TryGetValue(property.Name, out string color))
                    property.SetValue(palette, OxyColor.Parse(color));
            }

            return palette;
        }
    }
}
