using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for handling translating the contributor type values between the SelneRel and BusinessObject enum
    ///     values.
    /// </summary>
    public class ContributorTypeConverter : EnumConverter<ContributorType, VelbeVik.BusinessLogic.ContributorType>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static ContributorTypeConverter _instance;

        private ContributorTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static ContributorTypeConverter Instance
        {
            // Unsynchronized lazy creation; concurrent first calls may build more than one
            // instance, which is harmless because the converter holds no state.
            get { return _instance ?? (_instance = new ContributorTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(
            VelbeVik.BusinessLogic.ContributorType value,
            out ContributorType convertedValue)
        {
            // Remains null for any value not listed below, which makes the method return false.
            ContributorType? result = null;

            switch (value)
            {
                case VelbeVik.BusinessLogic.ContributorType.NotSet:
                    result = ContributorType.NotSet;
                    break;

                case VelbeVik.BusinessLogic.ContributorType.Employee:
                    result = ContributorType.Employee;
                    break;

                case VelbeVik.BusinessLogic.ContributorType.Employer:
                    result = ContributorType.Employer;
                    break;

                case VelbeVik.BusinessLogic.ContributorType.Other:
                    result = ContributorType.Other;
                    break;
            }

            // On failure the out value is the enum's zero value, which may coincide with a real
            // member; rely on the return value instead.
            convertedValue = result ?? default(ContributorType);

            return result != null;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(
            ContributorType value,
            out VelbeVik.BusinessLogic.ContributorType convertedValue)
        {
            // Null means the value has no counterpart in the library enum.
            VelbeVik.BusinessLogic.ContributorType? result = null;

            switch (value)
            {
                case ContributorType.NotSet:
                    result = VelbeVik.BusinessLogic.ContributorType.NotSet;
                    break;

                case ContributorType.Employee:
                    result = VelbeVik.BusinessLogic.ContributorType.Employee;
                    break;

                case ContributorType.Employer:
                    result = VelbeVik.BusinessLogic.ContributorType.Employer;
                    break;

                case ContributorType.Other:
                    result = VelbeVik.BusinessLogic.ContributorType.Other;
                    break;
            }

            // Falls back to the library enum's zero value when unmapped; the return value reports
            // whether the mapping succeeded.
            convertedValue = result ?? default(VelbeVik.BusinessLogic.ContributorType);

            return result != null;
        }
    }
}
