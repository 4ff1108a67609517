using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// Names a pension fund plan in lists, reports and benefits: by its plan type.
    /// </summary>
    public static class LobPlanDescriptionGenerator
    {
        public static string GenerateDescription(LobPlan lobPlan)
        {
            return new LobPlanTypeLocalizer().GetLocalizedString(lobPlan.LobPlanType);
        }
    }
}
