/*
 * Holds a fixed mapping from legacy workbook cell names to current ones. The mapping is built
 * lazily on first access and shared for the rest of the process. Legacy names starting with tw_
 * map to tw_ia_ names, and those starting with twu_ map to tw_pc_ names. A caller can look up an
 * old name and rename that cell to the value.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper
{
    /// <summary>
    /// A static class which contains all old cell names and their new equivalent.
    /// </summary>
    internal static class OldCellNames
    {
        /// <summary>
        /// Backing field. It stays null until OldNameToNewNameDictionary is first read.
        /// </summary>
        private static IDictionary<string, string> _oldNameToNewNameDictionary;

        /// <summary>
        /// Returns the same dictionary instance every time, so any change a caller makes to it is
        /// seen by later lookups.
        /// </summary>
        public static IDictionary<string, string> OldNameToNewNameDictionary
        {
            get
            {
                // Builds the dictionary only while the field is still null and stores it. Every
                // later read returns the stored instance.
                return _oldNameToNewNameDictionary ?? (_oldNameToNewNameDictionary = GetOldNameToNewNameDictionary());
            }
        }

        /// <summary>
        /// Gets a dictionary with all old cell names as keys and their new equivalent as values.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, string> GetOldNameToNewNameDictionary()
        {
            // Holds 33 entries, each old name mapping to one new name. Keys use the default
            // case-sensitive comparer, so "tw_steuerjahr" would not match "tw_Steuerjahr". A
            // duplicate key in this initializer would make the first access throw.
            return new Dictionary<string, string>
                   {
                       { "tw_Steuerjahr", "tw_ia_year" },
                       { "tw_Kanton", "tw_ia_canton" },
                       { "tw_Gemeinde", "tw_ia_municipality" },
                       { "tw_Zivilstand", "tw_ia_partnership" },
                       { "tw_Konfession1", "tw_ia_denominationLeading" },
                       { "tw_Konfession2", "tw_ia_denominationSecond" },
                       { "tw_Kirchgde1", "tw_ia_parishLeading" },
                       { "tw_Kirchgde2", "tw_ia_parishSecond" },
                       { "tw_AnzKinder", "tw_ia_childrenCount" },
                       { "tw_EinkommenKantonGemeinde", "tw_ia_taxableIncomeCanton" },
                       { "tw_EinkommenBund", "tw_ia_taxableIncomeFederation" },
                       { "tw_Vermoegen", "tw_ia_taxableAssets" },
                       { "tw_EinkommenKtGdeSatzbest", "tw_ia_ratedefIncomeCanton" },
                       { "tw_EinkommenBundSatzbest", "tw_ia_ratedefIncomeFederation" },
                       { "tw_VermoegenSatzbest", "tw_ia_ratedefAssets" },
                       { "tw_EinkommenKtGdeQualBet", "tw_ia_privilegedIncomeCanton" },
                       { "tw_EinkommenBundQualBet", "tw_ia_privilegedIncomeFederation" },
                       { "tw_VermoegenQualBet", "tw_ia_privilegedAssets" },
                       { "twu_Jahr", "tw_pc_year" },
                       { "twu_Kanton", "tw_pc_canton" },
                       { "twu_Gemeinde", "tw_pc_municipality" },
                       { "twu_GewinnKtGde", "tw_pc_taxableProfitCanton" },
                       { "twu_Kapital", "tw_pc_taxableCapital" },
                       { "twu_GewinnReg", "tw_pc_taxableProfitCantonRegular" },
                       { "twu_GewinnRegSatzbest", "tw_pc_ratedefProfitCantonRegular" },
                       { "twu_GewinnBund", "tw_pc_taxableProfitFederation" },
                       { "twu_GewinnKtGdeSatzbest", "tw_pc_ratedefProfitCanton" },
                       { "twu_KapitalSatzbest", "tw_pc_ratedefCapital" },
                       { "twu_GewinnBundSatzbest", "tw_pc_ratedefProfitFederation" },
                       { "twu_KapitalZusatz", "tw_pc_proportionalCapital" },
                       { "twu_GewinnBetAbzugKtGde", "tw_pc_participationRateCanton" },
                       { "twu_KapitalBetAbzugKtGde", "tw_pc_participationRateCapital" },
                       { "twu_GewinnBetAbzugBund", "tw_pc_participationRateFederation" }
                   };
        }
    }
}
