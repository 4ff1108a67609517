/*
 * Picks the leading person, the second person or both as the ones something is assigned to, each
 * with a fixed ordinal and an export code.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects
{
  [Serializable]
  public enum AssignedPersonsType
  {
    //ValueName            = lfdNr xmlCodeValue // ordinal
    [ExportableCode("l")]Leading = 0,
    [ExportableCode("s")]Second = 1,
    [ExportableCode("b")]Both   = 2
  }
}
