/*
 * Serializable beneficiary relationships. Unlike the other enums here, each member's number equals
 * its ExportableCode text, so the integer and the exported string carry the same digits, and
 * values come in groups of tens with gaps between them.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  [Serializable]
  public enum BeneficiaryType
  {
    //ValueName                            = lfdNr // ordinal
    [ExportableCode("1")] Spouse = 1,
    [ExportableCode("8")] RegisteredPartner = 8,
    [ExportableCode("9")] LifePartner = 9,
    [ExportableCode("11")] Child = 11,
    [ExportableCode("12")] Grandchild = 12,
    [ExportableCode("13")] GreatGrandchild = 13,
    [ExportableCode("21")] Parent = 21,
    [ExportableCode("22")] Sibling = 22,
    [ExportableCode("23")] Nephew = 23,
    [ExportableCode("24")] Grandnephew = 24,
    [ExportableCode("25")] GreatGrandnephew = 25,
    [ExportableCode("31")] Grandparent = 31,
    [ExportableCode("32")] Uncle = 32,
    [ExportableCode("33")] Cousin = 33,
    [ExportableCode("34")] SmallCousin = 34,
    [ExportableCode("41")] GreatGrandparent = 41,
    [ExportableCode("42")] GrandUncle = 42,
    [ExportableCode("43")] SecondCousin = 43,
    [ExportableCode("51")] ParentInLaw = 51,
    [ExportableCode("52")] SiblingInLaw = 52,
    [ExportableCode("53")] ChildInLaw = 53,
    [ExportableCode("61")] Stepchild = 61,
    [ExportableCode("62")] Stepparent = 62,
    [ExportableCode("63")] Stepsibling = 63,
    [ExportableCode("64")] StepUncle = 64,
    [ExportableCode("65")] StepNephew = 65,
    [ExportableCode("66")] StepGrandchild = 66,
    [ExportableCode("69")] HalfSibling = 69,
    [ExportableCode("71")] FosterChild = 71,
    [ExportableCode("72")] FosterParent = 72,
    [ExportableCode("91")] Employee = 91,
    [ExportableCode("92")] Godchild = 92,
    /// <summary>
    /// Number and code are separate literals that nothing here checks against each other, so
    /// editing one needs the other edited too.
    /// </summary>
    [ExportableCode("99")] Unrelated = 99
  }
}
