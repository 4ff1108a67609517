/*
 * Supplies the keys and localized captions for two shared ribbon groups, one for benefits
 * calculators and one for provision analysis.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.ModuleLogic
{
  internal class ProvisionMenu
  {
    /// <summary>
    /// The keys are fixed strings, while the captions are read from resources on each access, so
    /// they follow the current resource culture.
    /// </summary>
    private const string SHARED_RIBBON_GROUP_BENEFITS_CALCULATORS = "ProvisionRibbonGroupOne";
    private const string SHARED_RIBBON_GROUP_PROVISION_ANALYSIS = "ProvisionRibbonGroupTwo";

    public static string SharedProvisionBenefitsCalculatorsRibbonGroupKey
    {
      get { return SHARED_RIBBON_GROUP_BENEFITS_CALCULATORS; }
    }

    public static string SharedProvisionBenefitsCalculatorsRibbonGroupCaption
    {
      get { return Properties.Resources.MenuGroupPageCaptionBenefitsCalculators; }
    }

    public static string SharedProvisionProvisionAnalysisRibbonGroupKey
    {
      get { return SHARED_RIBBON_GROUP_PROVISION_ANALYSIS; }
    }

    public static string SharedProvisionProvisionAnalysisRibbonGroupCaption
    {
      get { return Properties.Resources.MenuGroupPageCaptionProvisionAnalysis; }
    }
  }
}
