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
        private static ChildrenResponsibilityTypeConverter _instance;

        /// <summary>
        /// Prevents a default instance of the <see cref="ChildrenResponsibilityTypeConverter"/> class from being created.
        /// </summary>
        private ChildrenResponsibilityTypeConverter()
        {
        }

        public static ChildrenResponsibilityTypeConverter Instance => _instance ?? (_instance = new ChildrenResponsibilityTypeConverter());

        /// <summary>
        /// Tries the convert value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="convertedValue">The converted value.</param>
        /// <returns>bool.</returns>
        protected override bool TryConvertValue(ChildrenResponsibilityType value, out BusinessObjects.ChildrenResponsibilityType convertedValue)
        {
            // Four members are supported: OnlyTemporary, OnlySpouse, OnlyMotherStatutory and Full.
            // An unknown value returns false with the default, and the handling of that false
            // result is left to the EnumConverter base.
            switch (value)
            {
                case ChildrenResponsibilityType.OnlyTemporary:
                    convertedValue = BusinessObjects.ChildrenResponsibilityType.OnlyTemporary;
                    return true;
                case ChildrenResponsibilityType.OnlySpouse:
                    convertedValue = BusinessObjects.ChildrenResponsibilityType.OnlySpouse;
                    return true;
                case ChildrenResponsibilityType.OnlyMotherStatutory:
                    convertedValue = BusinessObjects.ChildrenResponsibilityType.OnlyMotherStatutory;
                    return true;
                case ChildrenResponsibilityType.Full:
                    convertedValue = BusinessObjects.ChildrenResponsibilityType.Full;
                    return true;
                default:
                    convertedValue = default(BusinessObjects.ChildrenResponsibilityType);
                    return false;
            }
        }

        /// <summary>
        /// Tries the convert value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="convertedValue">The converted value.</param>
        /// <returns>bool.</returns>
        protected override bool TryConvertValue(BusinessObjects.ChildrenResponsibilityType value, out ChildrenResponsibilityType convertedValue)
        {
            // The reverse mapping lists the same four members. Keeping both lists equal makes sure
            // a round trip neither loses nor alters a value.
            switch (value)
            {
                case BusinessObjects.ChildrenResponsibilityType.OnlyTemporary:
                    convertedValue = ChildrenResponsibilityType.OnlyTemporary;
                    return true;
                case BusinessObjects.ChildrenResponsibilityType.OnlySpouse:
                    convertedValue = ChildrenResponsibilityType.OnlySpouse;
                    return true;
                case BusinessObjects.ChildrenResponsibilityType.OnlyMotherStatutory:
                    convertedValue = ChildrenResponsibilityType.OnlyMotherStatutory;
                    return true;
                case BusinessObjects.ChildrenResponsibilityType.Full:
                    convertedValue = ChildrenResponsibilityType.Full;
                    return true;
                default:
                    convertedValue = default(ChildrenResponsibilityType);
                    return false;
            }
        }
    }
}
