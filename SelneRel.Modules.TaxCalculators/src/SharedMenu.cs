/*
 * Central set of keys and captions for the ribbon pages and groups that several modules share.
 * Keys are fixed strings, so modules that place items under the same key end up on one page or in
 * one group. Captions come from localized resources and are read on each access. Modules pass
 * these key and caption pairs to the menu handler and to GetRibbonPageGroup, which looks groups up
 * by key.
 */
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public static class SharedMenu {
        /// <summary>
        /// Key of the shared tax calculator page; the quick settings and progression ranking
        /// buttons are placed on it.
        /// </summary>
        private const string SHARED_RIBBON_MENU_KEY = "TaxCalculatorRibbonPage";
        private const string SHARED_RIBBON_GROUP_INVIDUALS_CALCULATORS = "TaxCalculatorsRibbonGroupIndividuals";
        private const string SHARED_RIBBON_GROUP_LEGAL_BODIES_CALCULATORS = "TaxCalculatorsRibbonGroupLegalBodies";
        private const string SHARED_RIBBON_GROUP_QUICK_SETTINGS = "TaxCalculatorsRibbonGroupQuickSettings";
        private const string SHARED_RIBBON_GROUP_TOOLS = "TaxCalculatorsRibbonGroupTools";
        private const string SHARED_RIBBON_GROUP_TOOLS_PLANNING = "TaxCalculatorsRibbonGroupPlanning";
        /// <summary>
        /// SharedTaxCalculatorOptionsRibbonGroupKey has no matching caption property in this class.
        /// </summary>
        private const string SHARED_RIBBON_GROUP_CALCULATOR_OPTIONS = "TaxCalculatorsRibbonGroupOptions";
        
        private const string SHARED_RIBBON_GROUP_OASI_CALCULATORS = "OasiCalculatorsRibbonGroup";
        /// <summary>
        /// Key of a second shared page, whose caption is ProvisionRibbonCaption.
        /// </summary>
        private const string SHARED_RIBBON_MENU_KEY_PROVISION = "ProvisionRibbonPage";

        /// <summary>
        /// Captions are resource lookups that follow the UI culture at the time of the call; keys
        /// stay the same in every language, so lookups by key still work after a language change.
        /// </summary>
        public static string SharedProvisionRibbonPageCaption => Properties.Resources.ProvisionRibbonCaption;

        public static string SharedProvisionRibbonPageKey => SHARED_RIBBON_MENU_KEY_PROVISION;

        public static string SharedTaxCalculatorRibbonPageKey => SHARED_RIBBON_MENU_KEY;

        public static string SharedTaxCalculatorRibbonPageCaption => Properties.Resources.MenuPageCaption;

        public static string SharedTaxCalculatorIndividualsRibbonGroupKey => SHARED_RIBBON_GROUP_INVIDUALS_CALCULATORS;

        public static string SharedTaxCalculatorIndividualsRibbonGroupCaption => Properties.Resources.MenuGroupPageCaptionIndividuals;

        public static string SharedTaxCalculatorLegalBodiesRibbonGroupKey => SHARED_RIBBON_GROUP_LEGAL_BODIES_CALCULATORS;

        public static string SharedTaxCalculatorLegalBodiesRibbonGroupCaption => Properties.Resources.MenuGroupPageCaptionLegalBodies;

        public static string SharedTaxCalculatorQuickSettingsRibbonGroupKey => SHARED_RIBBON_GROUP_QUICK_SETTINGS;

        public static string SharedTaxCalculatorQuickSettingsRibbonGroupCaption => Properties.Resources.MenuGroupPageCaptionQuickSettings;

        /// <summary>
        /// Group used for the progression and ranking buttons; QuickSettingsModule also passes this
        /// key and its caption as a page key and page caption.
        /// </summary>
        public static string SharedTaxCalculatorToolsRibbonGroupKey => SHARED_RIBBON_GROUP_TOOLS;

        public static string SharedTaxCalculatorToolsPlanningRibbonGroupKey => SHARED_RIBBON_GROUP_TOOLS_PLANNING;
        public static string SharedTaxCalculatorToolsPlanningRibbonGroupCaption => Properties.Resources.MenuPageGroupCaptionToolsPlanning;

        public static string SharedTaxCalculatorOptionsRibbonGroupKey => SHARED_RIBBON_GROUP_CALCULATOR_OPTIONS;


        public static string SharedTaxCalculatorToolsRibbonGroupCaption => Properties.Resources.MenuPageGroupCaptionTools;

        public static string SharedOasiCalculatorToolsRibbonGroupKey => SHARED_RIBBON_GROUP_OASI_CALCULATORS;

        public static string SharedOasiCalculatorToolsRibbonGroupCaption => Properties.Resources.MenuGroupPageCaptionOasiCalculators;
    }
}
