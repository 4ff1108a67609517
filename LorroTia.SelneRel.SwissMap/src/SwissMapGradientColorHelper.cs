/*
 * Colors municipalities on a map layer by how their tax compares with a reference municipality,
 * using one gradient for lower taxes and another for higher ones. SetColors picks the default or
 * alternative palette and rebuilds both gradient calculators, so it must run before
 * SetMapColorGradients. Both constructors do this with the default palette.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.SwissMap.DataModel;

namespace LorroTia.SelneRel.SwissMap
{
    class SwissMapGradientColorHelper
    {
        private GradientColorCalculator gradientColorCalculatorMoreTax;
        private GradientColorCalculator gradientColorCalculatorLessTax;

        private readonly MapColorPalette defaultColorPalette = new MapColorPalette
        {
            InactiveColor = new Color(255, 211, 211, 211),
            LessTaxColor = new Color(255, 0, 128, 0),
            MoreTaxColor = new Color(255, 255, 0, 0),
            NeutralTaxColor = new Color(255, 255, 255, 255),
            ReferenceColor = new Color(255, 255, 255, 0)
        };

        private readonly MapColorPalette alternativeColorPalette = new MapColorPalette
        {
            InactiveColor = new Color(255, 211, 211, 211),
            LessTaxColor = new Color(255, 0, 0, 255),
            MoreTaxColor = new Color(255, 255, 140, 0),
            NeutralTaxColor = new Color(255, 255, 255, 255),
            ReferenceColor = new Color(255, 0, 0, 0)
        };

        public SwissMapGradientColorHelper()
        {
            SetColors(false);
        }

        /// <summary>
        /// Null arguments keep the built-in palettes; a call with no arguments binds to the
        /// parameterless constructor, which has the same effect.
        /// </summary>
        public SwissMapGradientColorHelper(MapColorPalette defaultColorPalette = null, MapColorPalette alternativeColorPalette = null)
        {
            if (defaultColorPalette != null)
            {
                this.defaultColorPalette = defaultColorPalette;
            }

            if (alternativeColorPalette != null)
            {
                this.alternativeColorPalette = alternativeColorPalette;
            }

            SetColors(false);
        }

        public Color MapMoreTaxColor { get; private set; }
        public Color MapLessTaxColor { get; private set; }
        public Color MapNeutralTaxColor { get; private set; }
        public Color MapReferenceColor { get; private set; }
        public Color MapInactiveColor { get; private set; }

        /// <summary>
        /// Switching palettes affects only later SetMapColorGradients calls; colors already written
        /// to feature styles stay as they are.
        /// </summary>
        public void SetColors(bool useAlternativeColors)
        {
            var colorPalette = useAlternativeColors ? alternativeColorPalette : defaultColorPalette;

            MapMoreTaxColor = colorPalette.MoreTaxColor;
            MapLessTaxColor = colorPalette.LessTaxColor;
            MapNeutralTaxColor = colorPalette.NeutralTaxColor;
            MapReferenceColor = colorPalette.ReferenceColor;
            MapInactiveColor = colorPalette.InactiveColor;

            gradientColorCalculatorLessTax = new GradientColorCalculator(MapNeutralTaxColor, MapLessTaxColor);
            gradientColorCalculatorMoreTax = new GradientColorCalculator(MapNeutralTaxColor, MapMoreTaxColor);
        }

        public void SetMapColorGradients(ISwissMapLayer swissMapLayer, HashSet<IMapFeature> usedFeatures, decimal minTax, decimal maxTax, decimal referenceTotalTax, int referenceMunicipalityBfs, IEnumerable<Tuple<int, decimal>> results)
        {
            // maxDifference is the larger distance of either extreme from the reference and sets
            // the width of both gradient ranges, making them symmetric: minTax 80, maxTax 130 and
            // reference 100 give 30, so the ranges are [70, 100] and [100, 130].
            var maxDifference = Math.Max(Math.Abs(minTax - referenceTotalTax), Math.Abs(maxTax - referenceTotalTax));

            foreach (var x in results)
            {
                var tax = x.Item2;
                var municipality = swissMapLayer.Municipalities.GetByBfs(x.Item1);
                if (municipality != null)
                {
                    usedFeatures.Add(municipality);
                    if (tax > referenceTotalTax)
                    {
                        // The value is mirrored within [reference, reference + maxDifference]:
                        // with the numbers above, a tax of 130 maps to 100 and a tax of 101 maps
                        // to 129.
                        municipality.FeatureStyle.Background = gradientColorCalculatorMoreTax.GetColor((double)(referenceTotalTax + maxDifference - (tax - referenceTotalTax)), (double)referenceTotalTax, (double)(referenceTotalTax + maxDifference));
                    }
                    else
                    {
                        // Taxes equal to the reference land here too. The tax itself is the value,
                        // so 80 stays 80 within [70, 100] and the reference tax of 100 sits at the
                        // top end.
                        municipality.FeatureStyle.Background = gradientColorCalculatorLessTax.GetColor((double)tax, (double)(referenceTotalTax - maxDifference), (double)referenceTotalTax);
                    }

                    // Checked after the gradient step, so the reference municipality always shows
                    // ReferenceColor.
                    if (municipality.Bfs == referenceMunicipalityBfs)
                    {
                        municipality.FeatureStyle.Background = MapReferenceColor;
                    }
                }
            }

            // Municipalities that received no result get the inactive color. Because the caller
            // supplies usedFeatures, any feature already in the set from earlier use is also left
            // unchanged.
            foreach (var feature in swissMapLayer.Municipalities.Features)
            {
                if (!usedFeatures.Contains(feature))
                {
                    feature.FeatureStyle.Background = MapInactiveColor;
                }
            }
        }
    }
}
