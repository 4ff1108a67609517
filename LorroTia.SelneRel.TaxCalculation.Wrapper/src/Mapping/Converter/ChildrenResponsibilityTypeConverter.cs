/*
 * Translates the children responsibility type between the VelbeVik interface enum and the
 * BusinessObjects enum in both directions, through a lazily created shared EnumConverter instance.
 * Both TryConvertValue overloads map the four members None, Full, Half and Mixed one to one by
 * case label, not by numeric value, so the two enums may number their members differently. A value
 * outside those four returns false, with the target's default in the out parameter.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    #region Using Directives

    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using BusinessObjects = LorroTia.SelneRel.BusinessObjects;
    using VelbeVik.Interface.Enum;

    #endregion

    /// <summary>
    /// Class ChildrenResponsibilityTypeConverter.
    /// </summary>
    /// <seealso cref="LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter{LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType, ChildrenResponsibilityType}" />
    public class ChildrenResponsibilityTypeConverter : EnumConverter<BusinessObjects.ChildrenResponsibilityType, ChildrenResponsibilityType>
    {
        /// <summary>
        /// Single cached converter, null until Instance is first read.
        /// </summary>
        private static ChildrenResponsibilityTypeConverter _instance;

        /// <summary>
        /// Prevents a default instance of the <see cref="ChildrenResponsibilityTypeConverter"/> class from being created.
        /// </summary>
        private ChildrenResponsibilityTypeConverter()
        {
        }

        /// <summary>
        /// Builds the converter on first access and returns the same object on later reads.
        /// </summary>
        public static ChildrenResponsibilityTypeConverter Instance => _instance ?? (_instance = new ChildrenResponsibilityTypeConverter());

        protected override bool TryConvertValue(ChildrenResponsibilityType value, out BusinessObjects.ChildrenResponsibilityType convertedValue)
        {
            BusinessObjects.ChildrenResponsibilityType? result = null;

            switch (value)
            {
                // None has its own case, so a None input is a successful conversion that returns
                // true, not the unmapped fallback.
                case ChildrenResponsibilityType.None:
                    result = BusinessObjects.ChildrenResponsibilityType.None;
                    break;
                case ChildrenResponsibilityType.Full:
                    result = BusinessObjects.ChildrenResponsibilityType.Full;
                    break;
                case ChildrenResponsibilityType.Half:
                    result = BusinessObjects.ChildrenResponsibilityType.Half;
                    break;
                case ChildrenResponsibilityType.Mixed:
                    result = BusinessObjects.ChildrenResponsibilityType.Mixed;
                    break;
            }

            // When no case matched, result is null and the out value becomes the enum default;
            // callers must check the returned flag rather than the out value, because the default
            // may equal a real member.
            convertedValue = result ?? default(BusinessObjects.ChildrenResponsibilityType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(BusinessObjects.ChildrenResponsibilityType value, out ChildrenResponsibilityType convertedValue)
        {
            ChildrenResponsibilityType? result = null;

            switch (value)
            {
                case BusinessObjects.ChildrenResponsibilityType.None:
                    result = ChildrenResponsibilityType.None;
                    break;
                case BusinessObjects.ChildrenResponsibilityType.Full:
                    result = ChildrenResponsibilityType.Full;
                    break;
                case BusinessObjects.ChildrenResponsibilityType.Half:
                    result = ChildrenResponsibilityType.Half;
                    break;
                case BusinessObjects.ChildrenResponsibilityType.Mixed:
                    result = ChildrenResponsibilityType.Mixed;
                    break;
            }

            // Same fallback as the other direction: an unmatched value yields the default and
            // false.
            convertedValue = result ?? default(ChildrenResponsibilityType);

            return result.HasValue;
        }
    }
}
