using BO = LorroTia.SelneRel.BusinessObjects;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps the application's beneficiary types to the engine's degrees of relationship and back.
    /// Every pair listed in both methods converts back to the value it started from, so a new pair
    /// has to be added to both switches.
    /// </summary>
    public class RelationshipTypeConverter : EnumConverter<BO.BeneficiaryType, EnmDegreeOfRelationship>
    {
        static RelationshipTypeConverter instance;

        RelationshipTypeConverter() { }

        public static RelationshipTypeConverter Instance
        {
            // The instance is created on first access and reused after that. The constructor is
            // private, so this property is the only way to get a converter.
            get { return RelationshipTypeConverter.instance ?? (RelationshipTypeConverter.instance = new RelationshipTypeConverter()); }
        }

        /// <summary>
        /// Returns true only for the beneficiary types listed in the switch. For any other value,
        /// including an undefined number cast to the enum, it returns false and the output is the
        /// zero value.
        /// </summary>
        protected override bool TryConvertValue(BO.BeneficiaryType value, out EnmDegreeOfRelationship convertedValue)
        {
            // A nullable result is used so that "no case matched" can be told apart from a match
            // whose enum value happens to be zero.
            EnmDegreeOfRelationship? result = null;

            switch (value)
            {
                case BO.BeneficiaryType.ADOPTED_CHILD:
                    result = EnmDegreeOfRelationship.ADOPTED_CHILD;
                    break;

                // The business type names the relative from the deceased's side ("of deceased").
                // The engine uses the plain name for this and the "in law" name for the spouse's
                // side.
                case BO.BeneficiaryType.AUNT_OF_DECEASED:
                    result = EnmDegreeOfRelationship.AUNT;
                    break;

                // The business types ending in "of spouse" map to the engine's "in law" members.
                // Aunts, uncles and brothers follow this rule.
                case BO.BeneficiaryType.AUNT_OF_SPOUSE:
                    result = EnmDegreeOfRelationship.AUNT_IN_LAW;
                    break;

                case BO.BeneficiaryType.BROTHER_OF_SPOUSE:
                    result = EnmDegreeOfRelationship.BROTHER_IN_LAW;
                    break;

                case BO.BeneficiaryType.BROTHER_STEP:
                    result = EnmDegreeOfRelationship.STEPBROTHER;
                    break;

                case BO.BeneficiaryType.CHILD:
                    result = EnmDegreeOfRelationship.CHILD;
                    break;

                case BO.BeneficiaryType.CHILD_STEP:
                    result = EnmDegreeOfRelationship.STEPCHILD;
                    break;

                case BO.BeneficiaryType.DAUGHTER_IN_LAW:
                    result = EnmDegreeOfRelationship.DAUGHTER_IN_LAW;
                    break;

                case BO.BeneficiaryType.GRANDCHILD:
                    result = EnmDegreeOfRelationship.GrandChild;
                    break;

                case BO.BeneficiaryType.GRANDPARENT:
                    result = EnmDegreeOfRelationship.GrandParent;
                    break;

                case BO.BeneficiaryType.GREAT_GRANDCHILD:
                    result = EnmDegreeOfRelationship.GreatGrandchildren;
                    break;

                case BO.BeneficiaryType.GREAT_GRANDPARENT:
                    result = EnmDegreeOfRelationship.GreatGrandParent;
                    break;

                case BO.BeneficiaryType.GRAND_AUNT:
                    result = EnmDegreeOfRelationship.GRAND_AUNT;
                    break;

                case BO.BeneficiaryType.GRAND_UNCLE:
                    result = EnmDegreeOfRelationship.GRAND_UNCLE;
                    break;

                case BO.BeneficiaryType.LEGAL_GUARDIAN:
                    result = EnmDegreeOfRelationship.LEGAL_GUARDIAN;
                    break;

                case BO.BeneficiaryType.MOTHER:
                    result = EnmDegreeOfRelationship.MOTHER;
                    break;

                case BO.BeneficiaryType.MOTHER_IN_LAW:
                    result = EnmDegreeOfRelationship.MOTHER_IN_LAW;
                    break;

                case BO.BeneficiaryType.NIECE:
                    result = EnmDegreeOfRelationship.NIECE;
                    break;

                case BO.BeneficiaryType.PARENT:
                    result = EnmDegreeOfRelationship.Parent;
                    break;

                case BO.BeneficiaryType.FATHER_STEP:
                    result = EnmDegreeOfRelationship.STEPFATHER;
                    break;

                case BO.BeneficiaryType.GRANDPARENT_STEP:
                    result = EnmDegreeOfRelationship.STEPGRANDPARENT;
                    break;

                case BO.BeneficiaryType.LEGAL_GUARDIAN_STEP:
                    result = EnmDegreeOfRelationship.STEPLEGAL_GUARDIAN;
                    break;

                case BO.BeneficiaryType.MOTHER_STEP:
                    result = EnmDegreeOfRelationship.STEPMOTHER;
                    break;

                case BO.BeneficiaryType.SISTER_STEP:
                    result = EnmDegreeOfRelationship.STEPSISTER;
                    break;

                case BO.BeneficiaryType.SON_IN_LAW:
                    result = EnmDegreeOfRelationship.SON_IN_LAW;
                    break;

                case BO.BeneficiaryType.NIECE_STEP:
                    result = EnmDegreeOfRelationship.StepNiece;
                    break;

                case BO.BeneficiaryType.SPOUSE:
                    result = EnmDegreeOfRelationship.Spouse;
                    break;

                // Sister of spouse and sister-in-law-spouse are separate business types. They go
                // to two different engine members, so merging them would make one of them fail to
                // round-trip.
                case BO.BeneficiaryType.SISTER_OF_SPOUSE:
                    result = EnmDegreeOfRelationship.SisterInLaw;
                    break;

                case BO.BeneficiaryType.UNCLE:
                    result = EnmDegreeOfRelationship.UNCLE;
                    break;

                case BO.BeneficiaryType.UNCLE_OF_SPOUSE:
                    result = EnmDegreeOfRelationship.UNCLE_IN_LAW;
                    break;

                case BO.BeneficiaryType.SISTER_IN_LAW_SPOUSE:
                    result = EnmDegreeOfRelationship.WifeSSister;
                    break;
                case BO.BeneficiaryType.SIBLING_SPOUSE:
                    result = EnmDegreeOfRelationship.SIBLING_SPOUSE;
                    break;
                case BO.BeneficiaryType.TRUE_STRANGER:
                    result = EnmDegreeOfRelationship.TRUE_STRANGER;
                    break;
            }
            // The zero value is only a placeholder for the out parameter. It may not be a named
            // member of the enum, so callers must check the return value before using it.
            convertedValue = result.HasValue ? result.Value : (EnmDegreeOfRelationship)0;

            return result.HasValue;
        }

        /// <summary>
        /// This is the reverse mapping, from engine member to business type. It returns false, with
        /// a zero output, for any engine member not listed below.
        /// </summary>
        protected override bool TryConvertValue(EnmDegreeOfRelationship value,
            out BO.BeneficiaryType convertedValue)
        {
            BO.BeneficiaryType? result = null;

            switch (value)
            {
                case EnmDegreeOfRelationship.ADOPTED_CHILD:
                    result = BO.BeneficiaryType.ADOPTED_CHILD;
                    break;

                case EnmDegreeOfRelationship.AUNT:
                    result = BO.BeneficiaryType.AUNT_OF_DECEASED;
                    break;

                case EnmDegreeOfRelationship.AUNT_IN_LAW:
                    result = BO.BeneficiaryType.AUNT_OF_SPOUSE;
                    break;

                case EnmDegreeOfRelationship.BROTHER_IN_LAW:
                    result = BO.BeneficiaryType.BROTHER_OF_SPOUSE;
                    break;

                case EnmDegreeOfRelationship.STEPBROTHER:
                    result = BO.BeneficiaryType.BROTHER_STEP;
                    break;

                case EnmDegreeOfRelationship.CHILD:
                    result = BO.BeneficiaryType.CHILD;
                    break;

                case EnmDegreeOfRelationship.STEPCHILD:
                    result = BO.BeneficiaryType.CHILD_STEP;
                    break;

                case EnmDegreeOfRelationship.DAUGHTER_IN_LAW:
                    result = BO.BeneficiaryType.DAUGHTER_IN_LAW;
                    break;

                case EnmDegreeOfRelationship.GrandChild:
                    result = BO.BeneficiaryType.GRANDCHILD;
                    break;

                case EnmDegreeOfRelationship.GrandParent:
                    result = BO.BeneficiaryType.GRANDPARENT;
                    break;

                case EnmDegreeOfRelationship.GreatGrandchildren:
                    result = BO.BeneficiaryType.GREAT_GRANDCHILD;
                    break;

                case EnmDegreeOfRelationship.GreatGrandParent:
                    result = BO.BeneficiaryType.GREAT_GRANDPARENT;
                    break;

                case EnmDegreeOfRelationship.GRAND_AUNT:
                    result = BO.BeneficiaryType.GRAND_AUNT;
                    break;

                case EnmDegreeOfRelationship.GRAND_UNCLE:
                    result = BO.BeneficiaryType.GRAND_UNCLE;
                    break;

                case EnmDegreeOfRelationship.LEGAL_GUARDIAN:
                    result = BO.BeneficiaryType.LEGAL_GUARDIAN;
                    break;

                case EnmDegreeOfRelationship.MOTHER:
                    result = BO.BeneficiaryType.MOTHER;
                    break;

                case EnmDegreeOfRelationship.MOTHER_IN_LAW:
                    result = BO.BeneficiaryType.MOTHER_IN_LAW;
                    break;

                case EnmDegreeOfRelationship.NIECE:
                    result = BO.BeneficiaryType.NIECE;
                    break;

                case EnmDegreeOfRelationship.Parent:
                    result = BO.BeneficiaryType.PARENT;
                    break;

                case EnmDegreeOfRelationship.STEPFATHER:
                    result = BO.BeneficiaryType.FATHER_STEP;
                    break;

                case EnmDegreeOfRelationship.STEPGRANDPARENT:
                    result = BO.BeneficiaryType.GRANDPARENT_STEP;
                    break;

                case EnmDegreeOfRelationship.STEPLEGAL_GUARDIAN:
                    result = BO.BeneficiaryType.LEGAL_GUARDIAN_STEP;
                    break;

                case EnmDegreeOfRelationship.STEPMOTHER:
                    result = BO.BeneficiaryType.MOTHER_STEP;
                    break;

                case EnmDegreeOfRelationship.STEPSISTER:
                    result = BO.BeneficiaryType.SISTER_STEP;
                    break;

                case EnmDegreeOfRelationship.SON_IN_LAW:
                    result = BO.BeneficiaryType.SON_IN_LAW;
                    break;

                case EnmDegreeOfRelationship.StepNiece:
                    result = BO.BeneficiaryType.NIECE_STEP;
                    break;

                case EnmDegreeOfRelationship.Spouse:
                    result = BO.BeneficiaryType.SPOUSE;
                    break;

                case EnmDegreeOfRelationship.SisterInLaw:
                    result = BO.BeneficiaryType.SISTER_OF_SPOUSE;
                    break;

                case EnmDegreeOfRelationship.UNCLE:
                    result = BO.BeneficiaryType.UNCLE;
                    break;

                case EnmDegreeOfRelationship.UNCLE_IN_LAW:
                    result = BO.BeneficiaryType.UNCLE_OF_SPOUSE;
                    break;

                case EnmDegreeOfRelationship.WifeSSister:
                    result = BO.BeneficiaryType.SISTER_IN_LAW_SPOUSE;
                    break;
                case EnmDegreeOfRelationship.TRUE_STRANGER:
                    result = BO.BeneficiaryType.TRUE_STRANGER;
                    break;
            }
            // The same zero placeholder is used as in the other direction. The output is
            // meaningful only when the method returns true.
            convertedValue = result.HasValue ? result.Value : (BO.BeneficiaryType)0;

            return result.HasValue;
        }
    }
}
