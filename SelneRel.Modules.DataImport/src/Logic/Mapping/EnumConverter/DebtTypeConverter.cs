/*
 * Converts debt kinds between the data-model enum DM.DebtType and the business-object enum
 * BO.DebtType in both directions, through one shared instance created on first use. Each
 * TryConvertValue overload starts from a null result and sets it only when the input matches one
 * of five members with the same name on both sides. Success is reported by whether a result was
 * set, so an input outside the switch gives the target enum's zero value and false.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using BO = LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class DebtTypeConverter : EnumConverter<BO.DebtType, DM.DebtType>
    {
        private static DebtTypeConverter instance;

        private DebtTypeConverter()
        {
        }

        /// <summary>
        /// The first read creates the converter and stores it in the static field, so every later
        /// read returns that same object.
        /// </summary>
        public static DebtTypeConverter Instance => instance ?? (instance = new DebtTypeConverter());

        protected override bool TryConvertValue(DM.DebtType value, out BO.DebtType convertedValue)
        {
            // Staying null marks an unmatched input, for example (DM.DebtType)99 cast from an
            // integer that names no member.
            BO.DebtType? result = null;
            switch (value)
            {
                case DM.DebtType.Loan:
                    result = BO.DebtType.Loan;
                    break;
                case DM.DebtType.LombardCredit:
                    result = BO.DebtType.LombardCredit;
                    break;
                case DM.DebtType.Misc:
                    result = BO.DebtType.Misc;
                    break;
                case DM.DebtType.PrivateCredit:
                    result = BO.DebtType.PrivateCredit;
                    break;
                case DM.DebtType.Mortgage:
                    result = BO.DebtType.Mortgage;
                    break;

            }

            // With no match, the out value falls back to the zero value of BO.DebtType and the
            // method returns false, so callers must test the return value before using the out
            // value.
            convertedValue = result ?? default(BO.DebtType);
            return result.HasValue;
        }

        /// <summary>
        /// Mirrors the overload above with the same five members, so Loan converted to the business
        /// object and back comes out as Loan.
        /// </summary>
        protected override bool TryConvertValue(BO.DebtType value, out DM.DebtType convertedValue)
        {
            DM.DebtType? result = null;
            switch (value)
            {
                case BO.DebtType.Loan:
                    result = DM.DebtType.Loan;
                    break;
                case BO.DebtType.LombardCredit:
                    result = DM.DebtType.LombardCredit;
                    break;
                case BO.DebtType.Misc:
                    result = DM.DebtType.Misc;
                    break;
                case BO.DebtType.PrivateCredit:
                    result = DM.DebtType.PrivateCredit;
                    break;
                case BO.DebtType.Mortgage:
                    result = DM.DebtType.Mortgage;
                    break;

            }

            convertedValue = (DM.DebtType)(result ?? default(DM.DebtType));
            return result.HasValue;
        }
    }
}
