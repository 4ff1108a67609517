/*
 * Converts children responsibility values between the import data model enum and the business
 * object enum, in both directions, through one instance shared by all callers. The two overrides
 * mirror each other: Full, Half, Mixed and None each map to the member of the same name on the
 * other side. Any other input, such as an integer cast to the enum, matches no case. The method
 * then returns false but still fills the out value with Full, so callers must check the return
 * value to tell a real Full from the fallback.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class ChildrenResponsibilityTypeConverter :
            EnumConverter<ChildrenResponsibilityType, SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType>
    {
        /// <summary>
        /// Created lazily by the Instance getter. Because the constructor is private, that getter
        /// is the only way to obtain a converter.
        /// </summary>
        private static ChildrenResponsibilityTypeConverter instance;

        private ChildrenResponsibilityTypeConverter()
        { }

        public static ChildrenResponsibilityTypeConverter Instance
        {
            get { return instance ?? (instance = new ChildrenResponsibilityTypeConverter()); }
        }

        protected override bool TryConvertValue(SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType value,
               out ChildrenResponsibilityType convertedValue)
        {
            ChildrenResponsibilityType? convert = null;
            switch (value)
            {
                case SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Full:
                    convert = ChildrenResponsibilityType.Full;
                    break;
                case SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Half:
                    convert = ChildrenResponsibilityType.Half;
                    break;
                case SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Mixed:
                    convert = ChildrenResponsibilityType.Mixed;
                    break;
                // None is mapped explicitly, so it counts as a successful conversion and returns
                // true, unlike an unmatched value.
                case SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.None:
                    convert = ChildrenResponsibilityType.None;
                    break;
            }
            convertedValue = convert ?? ChildrenResponsibilityType.Full;
            return convert.HasValue;
        }

        protected override bool TryConvertValue(ChildrenResponsibilityType value,
                       out SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType convertedValue)
        {
            SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType? convert = null;
            switch (value)
            {
                case ChildrenResponsibilityType.Full:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Full;
                    break;
                case ChildrenResponsibilityType.Half:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Half;
                    break;
                case ChildrenResponsibilityType.Mixed:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Mixed;
                    break;
                case ChildrenResponsibilityType.None:
                    convert = SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.None;
                    break;
            }
            // Uses the same fallback as the forward direction: Full on the import side, with false
            // returned.
            convertedValue = convert ?? SelneRel.Modules.DataImport.DataModel.ChildrenResponsibilityType.Full;
            return convert.HasValue;
        }
    }
}
