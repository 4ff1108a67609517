/*
 * Maps civil state values between the import data model enum and the business object enum, with
 * one override per direction and a single lazily created instance. Divorced, Married,
 * Regpartnership, Single and Widowed each map to the member of the same name on the other side.
 * The two directions use different fallbacks for input that matches none of these five: importing
 * yields Single and exporting yields Divorced. Both return false in that case, so the out value on
 * failure depends on the direction.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class CivilTypeConverter : EnumConverter<CivilStateType, SelneRel.Modules.DataImport.DataModel.CivilStateType>
    {
        /// <summary>
        /// Shared instance, set on the first read of Instance and reused afterwards.
        /// </summary>
        private static CivilTypeConverter instance;

        private CivilTypeConverter()
        { }

        public static CivilTypeConverter Instance
        {
            get { return instance ?? (instance = new CivilTypeConverter()); }
        }

        protected override bool TryConvertValue(SelneRel.Modules.DataImport.DataModel.CivilStateType value, out CivilStateType convertedValue)
        {
            // Left null when no case matches, which is what makes the method return false below.
            CivilStateType? convert = null;
            switch (value)
            {
                case SelneRel.Modules.DataImport.DataModel.CivilStateType.Divorced:
                    convert = CivilStateType.Divorced;
                    break;
                case SelneRel.Modules.DataImport.DataModel.CivilStateType.Married:
                    convert = CivilStateType.Married;
                    break;
                case SelneRel.Modules.DataImport.DataModel.CivilStateType.Regpartnership:
                    convert = CivilStateType.Regpartnership;
                    break;
                case SelneRel.Modules.DataImport.DataModel.CivilStateType.Single:
                    convert = CivilStateType.Single;
                    break;
                case SelneRel.Modules.DataImport.DataModel.CivilStateType.Widowed:
                    convert = CivilStateType.Widowed;
                    break;
            }
            // Fallback for import-side values outside the five named members. For example, an
            // integer cast to the enum that names none of them ends here as Single, with false
            // returned.
            convertedValue = convert ?? CivilStateType.Single;
            return convert.HasValue;
        }

        protected override bool TryConvertValue(CivilStateType value, out SelneRel.Modules.DataImport.DataModel.CivilStateType convertedValue)
        {
            SelneRel.Modules.DataImport.DataModel.CivilStateType? convert = null;
            switch (value)
            {
                case CivilStateType.Divorced:
                    convert = SelneRel.Modules.DataImport.DataModel.CivilStateType.Divorced;
                    break;
                case CivilStateType.Married:
                    convert = SelneRel.Modules.DataImport.DataModel.CivilStateType.Married;
                    break;
                case CivilStateType.Regpartnership:
                    convert = SelneRel.Modules.DataImport.DataModel.CivilStateType.Regpartnership;
                    break;
                case CivilStateType.Single:
                    convert = SelneRel.Modules.DataImport.DataModel.CivilStateType.Single;
                    break;
                case CivilStateType.Widowed:
                    convert = SelneRel.Modules.DataImport.DataModel.CivilStateType.Widowed;
                    break;
            }
            // Unlike the import direction, the fallback here is Divorced rather than Single, so
            // code that ignores the return value gets a different member depending on direction.
            convertedValue = convert ?? SelneRel.Modules.DataImport.DataModel.CivilStateType.Divorced;
            return convert.HasValue;
        }
    }
}
