/*
 * Translates contributor types one to one between the application's ContributorType and
 * VelbeVik.BusinessLogic.ContributorType, in both directions, through a single lazily created
 * instance. Each TryConvertValue override switches on the incoming member, records the match in a
 * nullable local and reports success by whether that local was set. The two directions are exact
 * inverses for the four listed members.
 */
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
        /// Cached instance; it stays null until Instance is first read.
        /// </summary>
        private static ContributorTypeConverter _instance;

        /// <summary>
        /// Private, so Instance is the only way to obtain a converter.
        /// </summary>
        private ContributorTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static ContributorTypeConverter Instance
        {
            get { return _instance ?? (_instance = new ContributorTypeConverter()); }
        }

        protected override bool TryConvertValue(VelbeVik.BusinessLogic.ContributorType value, out ContributorType convertedValue)
        {
            // Null means that no case matched; NotSet is a real match, so it cannot serve as the
            // failure marker.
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

            // The out parameter needs a value even on failure, so it receives the enum's default,
            // which callers should ignore because the method then returns false.
            convertedValue = result ?? default(ContributorType);

            // For example, (VelbeVik.BusinessLogic.ContributorType)42 hits no case, leaves result
            // null and returns false.
            return result.HasValue;
        }

        /// <summary>
        /// Mirror of the method above; a member added to either enum must be added to both
        /// switches, or it fails to convert.
        /// </summary>
        protected override bool TryConvertValue(ContributorType value, out VelbeVik.BusinessLogic.ContributorType convertedValue)
        {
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

            convertedValue = result ?? default(VelbeVik.BusinessLogic.ContributorType);

            return result.HasValue;
        }
    }
}
