/*
 * Translates a beneficiary's relationship between the business objects' BeneficiaryType and the
 * engine's EnmDegreeOfRelationship, in both directions. Each direction is a protected
 * TryConvertValue override of EnumConverter. In each, a switch fills a nullable result, the out
 * value gets that result or the target enum's zero value, and the returned bool tells whether a
 * case matched. Both switches hold the same 33 same-named pairs, so converting one of those values
 * and back returns where it started, while any other value of either enum returns false. One
 * converter is shared through Instance, and it holds no instance fields, so sharing it does not
 * change results.
 */
using BO = LorroTia.SelneRel.BusinessObjects;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Public, unlike the special-field and target-person converters, so code outside this assembly
    /// can use Instance too. A member added to either enum has no case until one is written, so its
    /// direction returns false; adding the pair to both switches keeps round trips returning the
    /// starting value.
    /// </summary>
    public class RelationshipTypeConverter : EnumConverter<BO.BeneficiaryType, EnmDegreeOfRelationship>
    {
        /// <summary>
        /// Holds the shared converter after Instance is first read; null before that.
        /// </summary>
        static RelationshipTypeConverter instance;

        /// <summary>
        /// Private, so code outside the class obtains the converter only through Instance.
        /// </summary>
        RelationshipTypeConverter() { }

        /// <summary>
        /// Returns the same converter on every read; nothing outside the getter assigns the field,
        /// so it is never replaced or reset.
        /// </summary>
        public static RelationshipTypeConverter Instance
        {
            // The ?? assignment creates the converter only while the field is still null and
            // stores it, so later reads skip construction.
            get { return RelationshipTypeConverter.instance ?? (RelationshipTypeConverter.instance = new RelationshipTypeConverter()); }
        }

        /// <summary>
        /// Matched by name: the in-laws carry other numbers on each side (ParentInLaw is 51 here, 2 in the engine),
        /// so a cast by value would be wrong.
        /// </summary>
        protected override bool TryConvertValue(BO.BeneficiaryType value, out EnmDegreeOfRelationship convertedValue)
        {
            // A nullable marks no match as null, so no real engine member has to double as the
            // not-found value.
            EnmDegreeOfRelationship? result = null;

            // A value without a case, such as an integer cast to BeneficiaryType that no member
            // carries, falls through the switch and leaves result null.
            switch (value)
            {
                // Every case below assigns the engine member of the same name; case order does not
                // matter, and a repeated case label would not compile.
                case BO.BeneficiaryType.Spouse:
                    result = EnmDegreeOfRelationship.Spouse;
                    break;
                case BO.BeneficiaryType.RegisteredPartner:
                    result = EnmDegreeOfRelationship.RegisteredPartner;
                    break;
                case BO.BeneficiaryType.LifePartner:
                    result = EnmDegreeOfRelationship.LifePartner;
                    break;
                case BO.BeneficiaryType.Child:
                    result = EnmDegreeOfRelationship.Child;
                    break;
                case BO.BeneficiaryType.Grandchild:
                    result = EnmDegreeOfRelationship.Grandchild;
                    break;
                case BO.BeneficiaryType.GreatGrandchild:
                    result = EnmDegreeOfRelationship.GreatGrandchild;
                    break;
                case BO.BeneficiaryType.Parent:
                    result = EnmDegreeOfRelationship.Parent;
                    break;
                case BO.BeneficiaryType.Sibling:
                    result = EnmDegreeOfRelationship.Sibling;
                    break;
                case BO.BeneficiaryType.Nephew:
                    result = EnmDegreeOfRelationship.Nephew;
                    break;
                case BO.BeneficiaryType.Grandnephew:
                    result = EnmDegreeOfRelationship.Grandnephew;
                    break;
                case BO.BeneficiaryType.GreatGrandnephew:
                    result = EnmDegreeOfRelationship.GreatGrandnephew;
                    break;
                case BO.BeneficiaryType.Grandparent:
                    result = EnmDegreeOfRelationship.Grandparent;
                    break;
                case BO.BeneficiaryType.Uncle:
                    result = EnmDegreeOfRelationship.Uncle;
                    break;
                case BO.BeneficiaryType.Cousin:
                    result = EnmDegreeOfRelationship.Cousin;
                    break;
                case BO.BeneficiaryType.SmallCousin:
                    result = EnmDegreeOfRelationship.SmallCousin;
                    break;
                case BO.BeneficiaryType.GreatGrandparent:
                    result = EnmDegreeOfRelationship.GreatGrandparent;
                    break;
                case BO.BeneficiaryType.GrandUncle:
                    result = EnmDegreeOfRelationship.GrandUncle;
                    break;
                case BO.BeneficiaryType.SecondCousin:
                    result = EnmDegreeOfRelationship.SecondCousin;
                    break;
                // ParentInLaw, SiblingInLaw and ChildInLaw are the pairs whose numbers differ
                // between the enums, so these three cases are what keeps them correct.
                case BO.BeneficiaryType.ParentInLaw:
                    result = EnmDegreeOfRelationship.ParentInLaw;
                    break;
                case BO.BeneficiaryType.SiblingInLaw:
                    result = EnmDegreeOfRelationship.SiblingInLaw;
                    break;
                case BO.BeneficiaryType.ChildInLaw:
                    result = EnmDegreeOfRelationship.ChildInLaw;
                    break;
                case BO.BeneficiaryType.Stepchild:
                    result = EnmDegreeOfRelationship.Stepchild;
                    break;
                case BO.BeneficiaryType.Stepparent:
                    result = EnmDegreeOfRelationship.Stepparent;
                    break;
                case BO.BeneficiaryType.Stepsibling:
                    result = EnmDegreeOfRelationship.Stepsibling;
                    break;
                case BO.BeneficiaryType.StepUncle:
                    result = EnmDegreeOfRelationship.StepUncle;
                    break;
                case BO.BeneficiaryType.StepNephew:
                    result = EnmDegreeOfRelationship.StepNephew;
                    break;
                case BO.BeneficiaryType.StepGrandchild:
                    result = EnmDegreeOfRelationship.StepGrandchild;
                    break;
                case BO.BeneficiaryType.HalfSibling:
                    result = EnmDegreeOfRelationship.HalfSibling;
                    break;
                case BO.BeneficiaryType.FosterChild:
                    result = EnmDegreeOfRelationship.FosterChild;
                    break;
                case BO.BeneficiaryType.FosterParent:
                    result = EnmDegreeOfRelationship.FosterParent;
                    break;
                case BO.BeneficiaryType.Employee:
                    result = EnmDegreeOfRelationship.Employee;
                    break;
                case BO.BeneficiaryType.Godchild:
                    result = EnmDegreeOfRelationship.Godchild;
                    break;
                case BO.BeneficiaryType.Unrelated:
                    result = EnmDegreeOfRelationship.Unrelated;
                    break;
            }

            // With no match the out value becomes default(EnmDegreeOfRelationship), the enum's
            // zero value, which can equal a real member, so callers must read the returned bool
            // before using it.
            convertedValue = result ?? default(EnmDegreeOfRelationship);

            // True exactly when a case ran: Spouse yields EnmDegreeOfRelationship.Spouse and true,
            // while the uncovered cast described above yields the zero value and false.
            return result.HasValue;
        }

        /// <summary>
        /// The engine's unnamed codes (Relationship14 ...) have no beneficiary type and return false.
        /// </summary>
        protected override bool TryConvertValue(EnmDegreeOfRelationship value, out BO.BeneficiaryType convertedValue)
        {
            // Null again marks an engine value that has no case in the switch below.
            BO.BeneficiaryType? result = null;

            // Covers the same 33 names as the forward switch, so any covered value converted to
            // the engine and back returns unchanged.
            switch (value)
            {
                case EnmDegreeOfRelationship.Spouse:
                    result = BO.BeneficiaryType.Spouse;
                    break;
                case EnmDegreeOfRelationship.RegisteredPartner:
                    result = BO.BeneficiaryType.RegisteredPartner;
                    break;
                case EnmDegreeOfRelationship.LifePartner:
                    result = BO.BeneficiaryType.LifePartner;
                    break;
                case EnmDegreeOfRelationship.Child:
                    result = BO.BeneficiaryType.Child;
                    break;
                case EnmDegreeOfRelationship.Grandchild:
                    result = BO.BeneficiaryType.Grandchild;
                    break;
                case EnmDegreeOfRelationship.GreatGrandchild:
                    result = BO.BeneficiaryType.GreatGrandchild;
                    break;
                case EnmDegreeOfRelationship.Parent:
                    result = BO.BeneficiaryType.Parent;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                    result = BO.BeneficiaryType.Sibling;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                    result = BO.BeneficiaryType.Nephew;
                    break;
                case EnmDegreeOfRelationship.Grandnephew:
                    result = BO.BeneficiaryType.Grandnephew;
                    break;
                case EnmDegreeOfRelationship.GreatGrandnephew:
                    result = BO.BeneficiaryType.GreatGrandnephew;
                    break;
                case EnmDegreeOfRelationship.Grandparent:
                    result = BO.BeneficiaryType.Grandparent;
                    break;
                case EnmDegreeOfRelationship.Uncle:
                    result = BO.BeneficiaryType.Uncle;
                    break;
                case EnmDegreeOfRelationship.Cousin:
                    result = BO.BeneficiaryType.Cousin;
                    break;
                case EnmDegreeOfRelationship.SmallCousin:
                    result = BO.BeneficiaryType.SmallCousin;
                    break;
                case EnmDegreeOfRelationship.GreatGrandparent:
                    result = BO.BeneficiaryType.GreatGrandparent;
                    break;
                case EnmDegreeOfRelationship.GrandUncle:
                    result = BO.BeneficiaryType.GrandUncle;
                    break;
                case EnmDegreeOfRelationship.SecondCousin:
                    result = BO.BeneficiaryType.SecondCousin;
                    break;
                case EnmDegreeOfRelationship.ParentInLaw:
                    result = BO.BeneficiaryType.ParentInLaw;
                    break;
                case EnmDegreeOfRelationship.SiblingInLaw:
                    result = BO.BeneficiaryType.SiblingInLaw;
                    break;
                case EnmDegreeOfRelationship.ChildInLaw:
                    result = BO.BeneficiaryType.ChildInLaw;
                    break;
                case EnmDegreeOfRelationship.Stepchild:
                    result = BO.BeneficiaryType.Stepchild;
                    break;
                case EnmDegreeOfRelationship.Stepparent:
                    result = BO.BeneficiaryType.Stepparent;
                    break;
                case EnmDegreeOfRelationship.Stepsibling:
                    result = BO.BeneficiaryType.Stepsibling;
                    break;
                case EnmDegreeOfRelationship.StepUncle:
                    result = BO.BeneficiaryType.StepUncle;
                    break;
                case EnmDegreeOfRelationship.StepNephew:
                    result = BO.BeneficiaryType.StepNephew;
                    break;
                case EnmDegreeOfRelationship.StepGrandchild:
                    result = BO.BeneficiaryType.StepGrandchild;
                    break;
                case EnmDegreeOfRelationship.HalfSibling:
                    result = BO.BeneficiaryType.HalfSibling;
                    break;
                case EnmDegreeOfRelationship.FosterChild:
                    result = BO.BeneficiaryType.FosterChild;
                    break;
                case EnmDegreeOfRelationship.FosterParent:
                    result = BO.BeneficiaryType.FosterParent;
                    break;
                case EnmDegreeOfRelationship.Employee:
                    result = BO.BeneficiaryType.Employee;
                    break;
                case EnmDegreeOfRelationship.Godchild:
                    result = BO.BeneficiaryType.Godchild;
                    break;
                case EnmDegreeOfRelationship.Unrelated:
                    result = BO.BeneficiaryType.Unrelated;
                    break;
            }

            // A false return leaves the out value at BeneficiaryType's zero value, which callers
            // must not take as a found relationship.
            convertedValue = result ?? default(BO.BeneficiaryType);

            // For example EnmDegreeOfRelationship.Child yields BeneficiaryType.Child and true.
            return result.HasValue;
        }
    }
}
