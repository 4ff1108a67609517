using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// A variant to analyse together with the user's own pension conversion rates (null: the
    /// legal rates apply).
    /// </summary>
    public class ProvisionVariantAndPensionConversionRates
    {
        public ProvisionVariantAndPensionConversionRates(ProvisionVariant variant, CustomPensionConversionRates customPensionConversionRates)
        {
            Variant = variant;
            CustomPensionConversionRates = customPensionConversionRates;
        }

        public ProvisionVariant Variant { get; }

        public CustomPensionConversionRates CustomPensionConversionRates { get; }
    }
}
