/*
 * Translates the children habitation type between the VelbeVik interface enum and the
 * BusinessObjects enum in both directions, through one shared instance of an EnumConverter
 * subclass. Each TryConvertValue overload maps Home to Home and External to External. Any other
 * value leaves the nullable result empty, so the out value becomes the target enum's default and
 * the method returns false.
 */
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
        /// Holds the single instance; it stays null until Instance is first read.
        /// </summary>
        private static ChildrenHabitationTypeConverter _instance;

        /// <summary>
        /// Prevents a default instance of the <see cref="ChildrenHabitationTypeConverter"/> class from being created.
        /// </summary>
        private ChildrenHabitationTypeConverter()
        {

        }

        /// <summary>
        /// Creates the converter on first access and returns that same object afterwards; the
        /// private constructor makes this the only way to get one.
        /// </summary>
        public static ChildrenHabitationTypeConverter Instance => _instance ?? (_instance = new ChildrenHabitationTypeConverter());

        protected override bool TryConvertValue(ChildrenHabitationType value, out BusinessObjects.ChildrenHabitationType convertedValue)
        {
            BusinessObjects.ChildrenHabitationType? result = null;

            switch (value)
            {
                case ChildrenHabitationType.Home:
                    result = BusinessObjects.ChildrenHabitationType.Home;
                    break;
                case ChildrenHabitationType.External:
                    result = BusinessObjects.ChildrenHabitationType.External;
                    break;
            }

            // Unmatched input, such as a value cast from an undefined number, falls through the
            // switch, so the out value is default and the false return below tells the caller the
            // conversion failed.
            convertedValue = result ?? default(BusinessObjects.ChildrenHabitationType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(BusinessObjects.ChildrenHabitationType value, out ChildrenHabitationType convertedValue)
        {
            ChildrenHabitationType? result = null;

            switch (value)
            {
                case BusinessObjects.ChildrenHabitationType.Home:
                    result = ChildrenHabitationType.Home;
                    break;
                case BusinessObjects.ChildrenHabitationType.External:
                    result = ChildrenHabitationType.External;
                    break;
            }

            convertedValue = result ?? default(ChildrenHabitationType);

            return result.HasValue;
        }
    }
}
