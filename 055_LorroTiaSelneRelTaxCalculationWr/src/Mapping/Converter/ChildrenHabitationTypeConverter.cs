namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    #region Using Directives

    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using BusinessObjects = LorroTia.SelneRel.BusinessObjects;
    using VelbeVik.Interface.Enum;

    #endregion

    /// <summary>
    /// Class ChildrenHabitationTypeConverter.
    /// </summary>
    /// <seealso cref="LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter{LorroTia.SelneRel.BusinessObjects.ChildrenHabitationType, ChildrenHabitationType}" />
    public class ChildrenHabitationTypeConverter : EnumConverter<BusinessObjects.ChildrenHabitationType, ChildrenHabitationType>
    {
        /// <summary>
        /// Lazy, unsynchronised singleton. A duplicate instance created in a race is harmless
        /// because the converter keeps no state.
        /// </summary>
        private static ChildrenHabitationTypeConverter _instance;

        /// <summary>
        /// Prevents a default instance of the <see cref="ChildrenHabitationTypeConverter"/> class from being created.
        /// </summary>
        private ChildrenHabitationTypeConverter()
        {

        }

        public static ChildrenHabitationTypeConverter Instance => _instance ?? (_instance = new ChildrenHabitationTypeConverter());

        /// <summary>
        /// Tries the convert value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="convertedValue">The converted value.</param>
        /// <returns>bool.</returns>
        protected override bool TryConvertValue(ChildrenHabitationType value, out BusinessObjects.ChildrenHabitationType convertedValue)
        {
            // Only WithApprovedRelative and InPayment are supported. Any other value returns false
            // and sets convertedValue to the type's default, so a member added to either enum must
            // be added in both switches.
            switch (value)
            {
                case ChildrenHabitationType.WithApprovedRelative:
                    convertedValue = BusinessObjects.ChildrenHabitationType.WithApprovedRelative;
                    return true;
                case ChildrenHabitationType.InPayment:
                    convertedValue = BusinessObjects.ChildrenHabitationType.InPayment;
                    return true;
                default:
                    convertedValue = default(BusinessObjects.ChildrenHabitationType);
                    return false;
            }
        }

        /// <summary>
        /// Tries the convert value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="convertedValue">The converted value.</param>
        /// <returns>bool.</returns>
        protected override bool TryConvertValue(BusinessObjects.ChildrenHabitationType value, out ChildrenHabitationType convertedValue)
        {
            // The reverse direction must stay symmetric with the switch above so that a value
            // survives a round trip unchanged.
            switch (value)
            {
                case BusinessObjects.ChildrenHabitationType.WithApprovedRelative:
                    convertedValue = ChildrenHabitationType.WithApprovedRelative;
                    return true;
                case BusinessObjects.ChildrenHabitationType.InPayment:
                    convertedValue = ChildrenHabitationType.InPayment;
                    return true;
                default:
                    convertedValue = default(ChildrenHabitationType);
                    return false;
            }
        }
    }
}
