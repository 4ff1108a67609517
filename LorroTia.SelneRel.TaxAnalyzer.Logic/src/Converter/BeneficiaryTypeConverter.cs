/*
 * Converts between BeneficiaryType and EnmDegreeOfRelationship as a lazily created singleton built
 * on EnumConverterBase. The class hands its base three pieces. RelationshipTypeConverter.Instance
 * does the enum-to-enum mapping. A new BeneficiaryTypeLocalizer is created for each call that
 * needs localized names. A fixed table turns integer codes into BeneficiaryType values. Instance
 * is created the first time it is read and is reused after that, so all callers share the same
 * converter.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>
    /// Converter for beneficiary type.
    /// </summary>
    internal class BeneficiaryTypeConverter : EnumConverterBase<BeneficiaryType, EnmDegreeOfRelationship>
    {
        #region Variables

        /// <summary>The singleton instance of the beneficiary type converter.</summary>
        private static BeneficiaryTypeConverter instance;

        #endregion

        #region Constructor

        /// <summary>Prevents a default instance of the <see cref="BeneficiaryTypeConverter"/> class from being created.</summary>
        private BeneficiaryTypeConverter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance of the beneficiary type converter.
        /// </summary>
        public static BeneficiaryTypeConverter Instance => instance ?? (instance = new BeneficiaryTypeConverter());

        #endregion

        #region Logic

        /// <summary>
        /// Returns the enum converter.
        /// </summary>
        /// <returns>The enum converter.</returns>
        protected override EnumConverter<BeneficiaryType, EnmDegreeOfRelationship> GetEnumConverter()
            => RelationshipTypeConverter.Instance;

        /// <summary>
        /// Returns the enum localizer.
        /// </summary>
        /// <returns>The enum localizer.</returns>
        protected override EnumLocalizer<BeneficiaryType> GetEnumLocalizer()
            => new BeneficiaryTypeLocalizer();

        /// <summary>
        /// Tries to convert the given code to the actual value.
        /// </summary>
        /// <param name="code">Code that should be converted.</param>
        /// <param name="result">Value when converted successfully or <c>null</c> otherwise.</param>
        /// <returns><c>true</c> when the code could be converted successfully; <c>false</c> otherwise.</returns>
        protected override bool TryConvertFromCode(int code, out BeneficiaryType result)
        {
            // The nullable local separates "no code matched" from a match on whichever member
            // equals the enum's default. A plain enum local could not show that difference.
            BeneficiaryType? value = null;

            // Any code without a case leaves value null, so the method reports failure. For
            // example, code 5 or a negative code falls through every case and returns false.
            switch (code)
            {
                case 1:
                    value = BeneficiaryType.Spouse;
                    break;
                case 8:
                    value = BeneficiaryType.RegisteredPartner;
                    break;
                case 9:
                    value = BeneficiaryType.LifePartner;
                    break;
                case 11:
                    value = BeneficiaryType.Child;
                    break;
                case 12:
                    value = BeneficiaryType.Grandchild;
                    break;
                case 13:
                    value = BeneficiaryType.GreatGrandchild;
                    break;
                case 21:
                    value = BeneficiaryType.Parent;
                    break;
                case 22:
                    value = BeneficiaryType.Sibling;
                    break;
                // Code 23 and code 69 both produce HalfSibling, so the code cannot be recovered
                // from the enum value alone.
                case 23:
                    value = BeneficiaryType.HalfSibling;
                    break;
                case 24:
                    value = BeneficiaryType.Grandnephew;
                    break;
                // Codes 31 and 41 produce the grandparent generations. Code 32 produces
                // FosterChild, which code 71 also produces.
                case 31:
                    value = BeneficiaryType.Grandparent;
                    break;
                case 32:
                    value = BeneficiaryType.FosterChild;
                    break;
                case 33:
                    value = BeneficiaryType.Cousin;
                    break;
                case 41:
                    value = BeneficiaryType.GreatGrandparent;
                    break;
                case 42:
                    value = BeneficiaryType.GrandUncle;
                    break;
                case 43:
                    value = BeneficiaryType.SecondCousin;
                    break;
                // Codes 61 through 66 form a contiguous block that yields the step relationships.
                case 61:
                    value = BeneficiaryType.Stepchild;
                    break;
                case 62:
                    value = BeneficiaryType.Stepparent;
                    break;
                case 63:
                    value = BeneficiaryType.Stepsibling;
                    break;
                case 64:
                    value = BeneficiaryType.StepUncle;
                    break;
                case 65:
                    value = BeneficiaryType.StepNephew;
                    break;
                case 66:
                    value = BeneficiaryType.StepGrandchild;
                    break;
                // This is the second code that maps to HalfSibling, after code 23. Removing either
                // case would change which inputs convert.
                case 69:
                    value = BeneficiaryType.HalfSibling;
                    break;
                // This is the second code that maps to FosterChild, after code 32. Only code 72
                // yields FosterParent.
                case 71:
                    value = BeneficiaryType.FosterChild;
                    break;
                case 72:
                    value = BeneficiaryType.FosterParent;
                    break;
                // Code 91 yields Employee and code 99 yields Unrelated. Codes in between, such as
                // 95, are not mapped and fail.
                case 91:
                    value = BeneficiaryType.Employee;
                    break;
                case 99:
                    value = BeneficiaryType.Unrelated;
                    break;
            }

            // The out parameter must always be assigned, so an unmatched code gets
            // default(BeneficiaryType). Callers must rely on the returned flag and not on result
            // alone.
            result = value ?? default;
            // The return is true only when a case set value. For example, code 12 gives Grandchild
            // and true, while code 14 gives the default and false.
            return value != null;
        }

        #endregion
    }
}
