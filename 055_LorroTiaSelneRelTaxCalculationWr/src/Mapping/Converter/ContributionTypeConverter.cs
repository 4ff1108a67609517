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

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(
            VelbeVik.BusinessLogic.ContributionType value,
            out ContributionType convertedValue)
        {
            // Stays null unless a case matches, so any value outside the listed cases is reported
            // as not convertible rather than mapped.
            ContributionType? result = null;

            switch (value)
            {
                case VelbeVik.BusinessLogic.ContributionType.NotSet:
                    result = ContributionType.NotSet;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.AccidentDeath:
                    result = ContributionType.AccidentDeath;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.ChildCare:
                    result = ContributionType.ChildCare;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.Disability:
                    result = ContributionType.Disability;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.HospitalSurgical:
                    result = ContributionType.HospitalSurgical;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.Pension:
                    result = ContributionType.Pension;
                    break;

                case VelbeVik.BusinessLogic.ContributionType.Unemployment:
                    result = ContributionType.Unemployment;
                    break;
            }

            // On failure the out value is NotSet, which is indistinguishable from a real NotSet
            // mapping; callers must check the return value.
            convertedValue = result ?? ContributionType.NotSet;

            // True only when one of the explicit cases matched.
            return result.HasValue;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(
            ContributionType value,
            out VelbeVik.BusinessLogic.ContributionType convertedValue)
        {
            // Null here means no mapping found; it may be set by the flag check below before the
            // switch runs.
            VelbeVik.BusinessLogic.ContributionType? result = null;

            // Only one entry if doing this.
            if (value.HasFlag(ContributionType.NotSet))
            {
                result = VelbeVik.BusinessLogic.ContributionType.NotSet;
            }

            // The switch matches only single exact values. A combined value skips every case, so
            // result keeps whatever the flag check set, and the method returns true with NotSet.
            switch (value)
            {
                case ContributionType.NotSet:
                    result = VelbeVik.BusinessLogic.ContributionType.NotSet;
                    break;

                case ContributionType.AccidentDeath:
                    result = VelbeVik.BusinessLogic.ContributionType.AccidentDeath;
                    break;

                case ContributionType.ChildCare:
                    result = VelbeVik.BusinessLogic.ContributionType.ChildCare;
                    break;

                case ContributionType.Disability:
                    result = VelbeVik.BusinessLogic.ContributionType.Disability;
                    break;

                case ContributionType.HospitalSurgical:
                    result = VelbeVik.BusinessLogic.ContributionType.HospitalSurgical;
                    break;

                case ContributionType.Pension:
                    result = VelbeVik.BusinessLogic.ContributionType.Pension;
                    break;

                case ContributionType.Unemployment:
                    result = VelbeVik.BusinessLogic.ContributionType.Unemployment;
                    break;
            }

            // A failed conversion also yields NotSet, so the return value is the only way to tell
            // failure from a real NotSet.
            convertedValue = result ?? VelbeVik.BusinessLogic.ContributionType.NotSet;

            return result.HasValue;
        }
    }
}
