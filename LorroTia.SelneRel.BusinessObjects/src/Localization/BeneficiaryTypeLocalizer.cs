/*
 * Maps each BeneficiaryType value to its display text by supplying a switch to the
 * EnumLocalizer<BeneficiaryType> base class, which reaches it through the protected override
 * GetLocalizedEnumString. Each listed enum member returns one property of the project's Resources
 * class, and any other value falls through to null. The class stores nothing, so every call reads
 * the Resources property again. The other localizers alongside it follow the same
 * one-switch-per-enum pattern.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    /// <summary>
    /// Has no fields or constructor of its own, so its behaviour is the mapping below plus whatever
    /// the EnumLocalizer base does with the strings it returns.
    /// </summary>
    public class BeneficiaryTypeLocalizer : EnumLocalizer<BeneficiaryType> {

        /// <summary>
        /// Case order has no effect on the result, because each member appears in exactly one case
        /// and returns at once. Adding a member to BeneficiaryType requires a case here and a
        /// matching Resources entry, otherwise that member gets null.
        /// </summary>
        protected override string GetLocalizedEnumString(BeneficiaryType value) {
            switch (value) {
                case BeneficiaryType.Spouse:
                    return Resources.BeneficiaryTypeSpouse;
                case BeneficiaryType.ParentInLaw:
                    return Resources.BeneficiaryTypeParentInLaw;
                case BeneficiaryType.SiblingInLaw:
                    return Resources.BeneficiaryTypeSiblingInLaw;
                case BeneficiaryType.ChildInLaw:
                    return Resources.BeneficiaryTypeChildInLaw;
                case BeneficiaryType.RegisteredPartner:
                    return Resources.BeneficiaryTypeRegisteredPartner;
                case BeneficiaryType.LifePartner:
                    return Resources.BeneficiaryTypeLifePartner;
                case BeneficiaryType.Child:
                    return Resources.BeneficiaryTypeChild;
                case BeneficiaryType.Grandchild:
                    return Resources.BeneficiaryTypeGrandchild;
                case BeneficiaryType.GreatGrandchild:
                    return Resources.BeneficiaryTypeGreatGrandchild;
                case BeneficiaryType.Parent:
                    return Resources.BeneficiaryTypeParent;
                case BeneficiaryType.Sibling:
                    return Resources.BeneficiaryTypeSibling;
                case BeneficiaryType.Nephew:
                    // The property read here is named BeneficiaryTypNephew, unlike the
                    // BeneficiaryType prefix of its neighbours, so searching Resources for
                    // BeneficiaryTypeNephew will not find it.
                    return Resources.BeneficiaryTypNephew;
                case BeneficiaryType.Grandnephew:
                    return Resources.BeneficiaryTypeGrandnephew;
                case BeneficiaryType.GreatGrandnephew:
                    return Resources.BeneficiaryTypeGreatGrandnephew;
                case BeneficiaryType.Grandparent:
                    return Resources.BeneficiaryTypeGrandparent;
                case BeneficiaryType.Uncle:
                    return Resources.BeneficiaryTypeUncle;
                case BeneficiaryType.Cousin:
                    return Resources.BeneficiaryTypeCousin;
                case BeneficiaryType.SmallCousin:
                    return Resources.BeneficiaryTypeSmallCousin;
                case BeneficiaryType.GreatGrandparent:
                    return Resources.BeneficiaryTypeGreatGrandparent;
                case BeneficiaryType.GrandUncle:
                    return Resources.BeneficiaryTypeGrandUncle;
                case BeneficiaryType.SecondCousin:
                    return Resources.BeneficiaryTypeSecondCousin;
                case BeneficiaryType.Stepchild:
                    return Resources.BeneficiaryTypeStepchild;
                case BeneficiaryType.Stepparent:
                    return Resources.BeneficiaryTypeStepparent;
                case BeneficiaryType.Stepsibling:
                    return Resources.BeneficiaryTypeStepsibling;
                case BeneficiaryType.StepUncle:
                    return Resources.BeneficiaryTypeStepUncle;
                case BeneficiaryType.StepNephew:
                    return Resources.BeneficiaryTypeStepNephew;
                case BeneficiaryType.StepGrandchild:
                    return Resources.BeneficiaryTypeStepGrandchild;
                case BeneficiaryType.HalfSibling:
                    return Resources.BeneficiaryTypeHalfSibling;
                case BeneficiaryType.FosterChild:
                    return Resources.BeneficiaryTypeFosterChild;
                case BeneficiaryType.FosterParent:
                    return Resources.BeneficiaryTypeFosterParent;
                case BeneficiaryType.Employee:
                    return Resources.BeneficiaryTypeEmployee;
                case BeneficiaryType.Godchild:
                    return Resources.BeneficiaryTypeGodchild;
                case BeneficiaryType.Unrelated:
                    return Resources.BeneficiaryTypeUnrelated;
                // Any value with no case above, such as an integer cast to BeneficiaryType that
                // matches no listed member, returns null, so no exception is raised here for
                // unknown values.
                default:
                    return null;
            }
        }
    }
}
