using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.SwissMap;
using LorroTia.SelneRel.SwissMap.DataModel;
using Xunit;

public class SwissMapSvgTests
{
    /// <summary>
    /// SVG elements live in this namespace; Descendants with a bare name would find none.
    /// </summary>
    private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";

    [Fact]
    public void DrawsTheTaxMapOfAYearWithLegend()
    {
        var controller = SwissMapPlotController.Instance;
        Map map = controller.BuildMapDataStructure(2023, null);
        Assert.Equal(CantonType.ZH, map.Cantons.GetByCanton(CantonType.ZH).Canton);
        Assert.Equal("Glattwil", map.Municipalities.GetByBfs(9952).Municipality);

        // Made-up ZH principal town Limmatstadt (9951) is the reference, Glattwil (9952) dearer, BE's
        // Aarenburg (9909) cheaper, the other municipalities have no result.
        var results = new List<Tuple<int, decimal>> { Tuple.Create(9951, 100m), Tuple.Create(9952, 130m), Tuple.Create(9909, 80m) };
        controller.SetColorPalette(false);
        // 80, 130 and 100 are the lowest, highest and reference results of the list above; the
        // empty set marks no feature.
        controller.SetMapColorGradients(map, new HashSet<IMapFeature>(), 80m, 130m, 100m, 9951, results);

        // 30 is the spread of 130 over the reference 100 and shows up as the "+ 30" legend text
        // checked below.
        string svg = SvgHelper.CreateSvgFromMapWithLegend(map, 800, 500, 100m, 30m, controller.MapLessTaxColor, controller.MapMoreTaxColor,
                                                          controller.MapNeutralTaxColor, m => controller.GetBoundaryForCantons(m, new[] { CantonType.ZH }));

        XDocument doc = XDocument.Parse(svg);
        List<string> styles = doc.Descendants(Svg + "polygon").Select(p => (string)p.Attribute("style")).ToList();
        Assert.Equal(80, styles.Count); // country, lake, 26 cantons, 52 municipalities
        Assert.Contains(styles, s => s.StartsWith("fill:rgb(255,255,0);"));   // reference
        Assert.Contains(styles, s => s.StartsWith("fill:rgb(211,211,211);")); // no result
        Assert.Contains(styles, s => s.StartsWith("fill:rgb(255,0,0);"));     // most expensive
        // The ZH boundary from the last argument is drawn unfilled with a black stroke.
        Assert.Contains(styles, s => s.StartsWith("fill:none;stroke:rgb(0,0,0);stroke-width:300"));
        Assert.Contains(doc.Descendants(Svg + "text"), t => t.Value == "+ 30");
        Assert.Contains(doc.Descendants(Svg + "svg"), s => (string)s.Attribute("viewBox") != null && ((string)s.Attribute("viewBox")).StartsWith("485000"));
    }

    [Fact]
    public void MapDataChangesOnlyBetweenTheYearsThatHaveTheirOwnFiles()
    {
        var controller = SwissMapPlotController.Instance;
        // Years that read the same files give false, even when far apart, as 2026 and 2030 do.
        Assert.False(controller.HasDifferentMapData(2012, 2015));
        Assert.True(controller.HasDifferentMapData(2015, 2016));
        Assert.False(controller.HasDifferentMapData(2026, 2030));
    }
}
