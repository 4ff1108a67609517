/*
 * Supplies fixed lists of bool values paired with localized display texts, one list per
 * EnumBooleanLocalizerType. Two shared instances are built lazily on first access. GetValues hands
 * out the instance's own list, so a caller that changes it changes it for every user of that
 * instance.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;


namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class BooleanLocalizer
    {
        /// <summary>
        /// Each shared instance is created on first read of its property and then reused;
        /// Lazy&lt;T&gt; makes that first creation thread-safe by default.
        /// </summary>
        private static readonly Lazy<BooleanLocalizer> YesNoLocalizerInstance = new Lazy<BooleanLocalizer>(() => new BooleanLocalizer(EnumBooleanLocalizerType.YesNo));
        private static readonly Lazy<BooleanLocalizer> ExistingOfferLocalizerInstance = new Lazy<BooleanLocalizer>(() => new BooleanLocalizer(EnumBooleanLocalizerType.ExistingOffer));
        public static BooleanLocalizer YesNoInstance { get { return YesNoLocalizerInstance.Value; } }
        public static BooleanLocalizer ExistingOfferInstance { get { return ExistingOfferLocalizerInstance.Value; } }

        private readonly List<EnumLocalized<bool>> booleanValues = new List<EnumLocalized<bool>>();
        
        /// <summary>
        /// YesNo lists false before true, while ExistingOffer lists true before false, and that
        /// order carries into any list filled from GetValues. A type matching neither branch leaves
        /// the list empty.
        /// </summary>
        public BooleanLocalizer(EnumBooleanLocalizerType type)
        {
            if (type == EnumBooleanLocalizerType.YesNo)
            {
                booleanValues.Add(new EnumLocalized<bool>(false, Resources.BooleanNo));
                booleanValues.Add(new EnumLocalized<bool>(true, Resources.BooleanYes));
            }

            if (type == EnumBooleanLocalizerType.ExistingOffer)
            {
                booleanValues.Add(new EnumLocalized<bool>(true, Resources.ExistingText));
                booleanValues.Add(new EnumLocalized<bool>(false, Resources.OfferText));
            }
        }

        public List<EnumLocalized<bool>> GetValues()
        {
            return booleanValues;
        }
    }
}
