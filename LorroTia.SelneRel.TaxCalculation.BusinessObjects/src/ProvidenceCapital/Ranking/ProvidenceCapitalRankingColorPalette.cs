/*
 * Holds the colours for the federal, cantonal, municipal and parish tax parts of a capital tax
 * ranking.
 */
using System.Drawing;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking
{
    public class ProvidenceCapitalRankingColorPalette
    {
        public Color TaxFederal { get; set; }

        public Color TaxCanton { get; set; }

        public Color TaxMunicipality { get; set; }

        public Color TaxParish { get; set; }
    }
}
