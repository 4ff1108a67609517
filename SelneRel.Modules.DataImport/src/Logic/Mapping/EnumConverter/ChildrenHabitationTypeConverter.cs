/*
 * Converts children habitation values between the import data model enum and the business object
 * enum, in both directions, using one shared instance. Each override maps Home and External to the
 * member of the same name on the other side, matching by name rather than by numeric value. The
 * return value reports whether a match was found. When nothing matches, the out value is still set
 * to Home, so callers always receive a defined value.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class ChildrenHabitationTypeConverter :
            EnumConverter<ChildrenHabitationType, SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType>
    {
        /// <summary>
        /// Holds the single instance, which is created on the first read of Instance and returned
        /// on every later read.
        /// </summary>
        private static ChildrenHabitationTypeConverter instance;

        private ChildrenHabitationTypeConverter()
        { }

        public static ChildrenHabitationTypeConverter Instance
        {
            get { return instance ?? (instance = new ChildrenHabitationTypeConverter()); }
        }

        protected override bool TryConvertValue(SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType value,
               out ChildrenHabitationType convertedValue)
        {
            // Stays null unless a case below matches. Input that names neither Home nor External,
            // such as an integer cast to the enum, leaves it null, so the method returns false
            // with Home as the out value.
            ChildrenHabitationType? convert = null;
            switch (value)
            {
                case SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType.Home:
                    convert = ChildrenHabitationType.Home;
                    break;
                case SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType.External:
                    convert = ChildrenHabitationType.External;
                    break;
            }
            convertedValue = convert ?? ChildrenHabitationType.Home;
            return convert.HasValue;
        }

        protected override bool TryConvertValue(ChildrenHabitationType value,
                       out SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType convertedValue)
        {
            SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType? convert = null;
            switch (value)
            {
                case ChildrenHabitationType.Home:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType.Home;
                    break;
                case ChildrenHabitationType.External:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType.External;
                    break;
            }
            // The reverse direction falls back to the import model's Home, the same default the
            // forward direction uses.
            convertedValue = convert ?? SelneRel.Modules.DataImport.DataModel.ChildrenHabitationType.Home;
            return convert.HasValue;
        }
    }
}
