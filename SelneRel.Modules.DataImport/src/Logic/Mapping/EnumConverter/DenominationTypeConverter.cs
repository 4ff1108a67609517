/*
 * Converts denomination values between DM.DenominationType and BO.DenominationType in both
 * directions, through one lazily created shared instance. Both TryConvertValue overloads match the
 * same five same-named members, Evangelical, Jewish, ChristianCatholic, Other and RomanCatholic,
 * and report success by whether a match was found. Any other input yields the target enum's zero
 * value together with false.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class DenominationTypeConverter : EnumConverter<BO.DenominationType, DM.DenominationType>
    {
        private static DenominationTypeConverter instance;

        private DenominationTypeConverter()
        {
        }

        /// <summary>
        /// Creates the converter on the first read and caches it in the static field; the private
        /// constructor leaves this property as the only way to obtain an instance.
        /// </summary>
        public static DenominationTypeConverter Instance => instance ?? (instance = new DenominationTypeConverter());

        /// <summary>
        /// For example, DM.DenominationType.RomanCatholic reaches the last case, sets result to
        /// BO.DenominationType.RomanCatholic and the method returns true.
        /// </summary>
        protected override bool TryConvertValue(DM.DenominationType value, out BO.DenominationType convertedValue)
        {
            // Null until a case matches, which lets the method tell a real mapping apart from the
            // zero-value fallback.
            BO.DenominationType? result = null;
            switch (value)
            {
                case DM.DenominationType.Evangelical:
                    result = BO.DenominationType.Evangelical;
                    break;
                case DM.DenominationType.Jewish:
                    result = BO.DenominationType.Jewish;
                    break;
                case DM.DenominationType.ChristianCatholic:
                    result = BO.DenominationType.ChristianCatholic;
                    break;
                case DM.DenominationType.Other:
                    result = BO.DenominationType.Other;
                    break;
                case DM.DenominationType.RomanCatholic:
                    result = BO.DenominationType.RomanCatholic;
                    break;

            }

            // An input no case lists keeps result null, so the out value becomes
            // default(BO.DenominationType) and the return value is false.
            convertedValue = result ?? default(BO.DenominationType);
            return result.HasValue;
        }

        /// <summary>
        /// Must list the same members as the overload above; a member added to only one switch
        /// would convert one way and fail the other.
        /// </summary>
        protected override bool TryConvertValue(BO.DenominationType value, out DM.DenominationType convertedValue)
        {
            DM.DenominationType? result = null;
            switch (value)
            {
                case BO.DenominationType.Evangelical:
                    result = DM.DenominationType.Evangelical;
                    break;
                case BO.DenominationType.Jewish:
                    result = DM.DenominationType.Jewish;
                    break;
                case BO.DenominationType.ChristianCatholic:
                    result = DM.DenominationType.ChristianCatholic;
                    break;
                case BO.DenominationType.Other:
                    result = DM.DenominationType.Other;
                    break;
                case BO.DenominationType.RomanCatholic:
                    result = DM.DenominationType.RomanCatholic;
                    break;

            }

            convertedValue = (DM.DenominationType)(result ?? default(DM.DenominationType));
            return result.HasValue;
        }
    }
}
