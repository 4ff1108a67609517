using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for converting the contribution type values between the SelneRel and BusinessObject enum values.
    /// </summary>
    public class ContributionTypeConverter : EnumConverter<ContributionType, VelbeVik.BusinessLogic.ContributionType>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static ContributionTypeConverter _instance;

        private ContributionTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static ContributionTypeConverter Instance
        {
            // The null check and assignment are not synchronized, so two threads arriving together
            // may each build an instance; the converter holds no state, so either one behaves the
            // same.
            get { return _instance ?? (_instance = new ContributionTypeConverter()); }
        }

        protected override bool TryConvertValue(VelbeVik.BusinessLogic.ContributionType value, out ContributionType convertedValue)
        {
            // Flags: each set contribution is converted on its own, so combinations convert too.
            ContributionType result = ContributionType.NotSet;
            VelbeVik.BusinessLogic.ContributionType rest = value;

            if (value.HasFlag(VelbeVik.BusinessLogic.ContributionType.AHV))
            {
                result |= ContributionType.OASI_Balance;
                rest &= ~VelbeVik.BusinessLogic.ContributionType.AHV;
            }

            if (value.HasFlag(VelbeVik.BusinessLogic.ContributionType.IV))
            {
                result |= ContributionType.CI;
                rest &= ~VelbeVik.BusinessLogic.ContributionType.IV;
            }

            if (value.HasFlag(VelbeVik.BusinessLogic.ContributionType.EO))
            {
                result |= ContributionType.UVG_normal;
                rest &= ~VelbeVik.BusinessLogic.ContributionType.EO;
            }

            if (value.HasFlag(VelbeVik.BusinessLogic.ContributionType.ALV))
            {
                result |= ContributionType.NBU;
                rest &= ~VelbeVik.BusinessLogic.ContributionType.ALV;
            }

            convertedValue = result;

            // Bits with no counterpart make the value unconvertible.
            return rest == VelbeVik.BusinessLogic.ContributionType.NotSet;
        }

        /// <summary>
        /// OASI balance, CI, UVG and NBU are the engine's AHV, IV, EO and ALV flags (the same bits).
        /// </summary>
        protected override bool TryConvertValue(ContributionType value, out VelbeVik.BusinessLogic.ContributionType convertedValue)
        {
            // Flags: each set contribution is converted on its own, so combinations convert too.
            VelbeVik.BusinessLogic.ContributionType result = VelbeVik.BusinessLogic.ContributionType.NotSet;
            ContributionType rest = value;

            if (value.HasFlag(ContributionType.OASI_Balance))
            {
                result |= VelbeVik.BusinessLogic.ContributionType.AHV;
                rest &= ~ContributionType.OASI_Balance;
            }

            if (value.HasFlag(ContributionType.CI))
            {
                result |= VelbeVik.BusinessLogic.ContributionType.IV;
                rest &= ~ContributionType.CI;
            }

            if (value.HasFlag(ContributionType.UVG_normal))
            {
                result |= VelbeVik.BusinessLogic.ContributionType.EO;
                rest &= ~ContributionType.UVG_normal;
            }

            if (value.HasFlag(ContributionType.NBU))
            {
                result |= VelbeVik.BusinessLogic.ContributionType.ALV;
                rest &= ~ContributionType.NBU;
            }

            convertedValue = result;

            // Bits with no counterpart make the value unconvertible.
            return rest == ContributionType.NotSet;
        }
    }
}
