/*
 * Translates a relation code string from tax data into a BeneficiaryType through one switch, with
 * a catch-all fallback and no way back.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class BeneficiaryTypeMapper
    {
        /// <summary>
        /// Matching is exact and ordinal, as with any C# string switch: no trimming or case
        /// folding, so " 11" or "011" falls to the default. The method never throws and never
        /// returns null.
        /// </summary>
        public static BeneficiaryType Map(string relationId)
        {
            switch (relationId)
            {
                case "1":
                    return BeneficiaryType.Spouse;
                // Two distinct codes, "100" and "9", both yield LifePartner, so the mapping cannot
                // be reversed uniquely.
                case "100":
                    return BeneficiaryType.LifePartner;
                case "9":
                    return BeneficiaryType.LifePartner;
                case "11":
                    return BeneficiaryType.Child;
                case "12":
                    return BeneficiaryType.Grandchild;
                case "13":
                    return BeneficiaryType.GreatGrandchild;
                case "21":
                    return BeneficiaryType.Parent;
                case "22":
                    return BeneficiaryType.Sibling;
                case "23":
                    return BeneficiaryType.Nephew;
                case "24":
                    return BeneficiaryType.Grandnephew;
                case "31":
                    return BeneficiaryType.Grandparent;
                case "32":
                    return BeneficiaryType.Uncle;
                case "33":
                    return BeneficiaryType.Cousin;
                case "41":
                    return BeneficiaryType.GreatGrandparent;
                case "42":
                    return BeneficiaryType.GrandUncle;
                case "43":
                    return BeneficiaryType.SecondCousin;
                // Codes "2", "3" and "4" join "11" as Child; their place after the higher codes
                // has no effect, since constant switch cases are not tried in order.
                case "2":
                    return BeneficiaryType.Child;
                case "3":
                    return BeneficiaryType.Child;
                case "4":
                    return BeneficiaryType.Child;
                case "61":
                    return BeneficiaryType.Stepchild;
                case "62":
                    return BeneficiaryType.Stepparent;
                case "63":
                    return BeneficiaryType.Stepsibling;
                case "64":
                    return BeneficiaryType.StepUncle;
                case "65":
                    return BeneficiaryType.StepNephew;
                case "66":
                    return BeneficiaryType.StepGrandchild;
                case "69":
                    return BeneficiaryType.HalfSibling;
                case "71":
                    return BeneficiaryType.FosterChild;
                case "72":
                    return BeneficiaryType.FosterParent;
                case "91":
                    return BeneficiaryType.Employee;
                // Null, empty and every unlisted code end here, so a mistyped code in the source
                // data silently becomes Unrelated instead of raising an error.
                default:
                    return BeneficiaryType.Unrelated;
            }
        }
    }
}
