/*
 * A serializable row of a ranking that holds one municipality's tax total, its difference, its
 * canton, its rank and its lowest or highest flags within the canton.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    [Serializable]
    public class RankingRowResult
    {
        [ExportableValue("difference")]
        public decimal Difference { get; set; }
        [ExportableValue("canton")]
        public CantonType CantonType { get; set; }
        /// <summary>
        /// IsCapital, Bfs, the two canton flags and Rank carry no ExportableValue attribute, so
        /// they have no export key.
        /// </summary>
        public bool IsCapital { get; set; }
        [ExportableValue("municipality")]
        public string Municipality { get; set; }
        public int Bfs { get; set; }
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }
        public bool IsLowestPriceMunicipalityInCanton { get; set; }
        public bool IsMostExpensiveMunicipalityInCanton { get; set; }
        public int Rank { get; set; }
    }
}
