/*
 * Serializable asset categories, each tied to a fixed ordinal from 0 to 8 and to an ExportableCode
 * string that stands for the member in exports.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  [Serializable]
  public enum AssetType
  {
    //ValueName                                     = lfdNr xmlCodeValue // ordinal
    [ExportableCode("m")]                   Misc = 0,
    [ExportableCode("p")]        Participation = 1,
    [ExportableCode("a")]              Account = 2,
    [ExportableCode("s")]              Savings = 3,
    [ExportableCode("li")]        LifeInsurance = 4,
    [ExportableCode("se")]           Securities = 5,
    /// <summary>
    /// Codes run to two letters, so exports cannot assume one character.
    /// </summary>
    [ExportableCode("ui")] UndistributedInheritance = 6,
    [ExportableCode("v")]             Vehicles = 7,
    [ExportableCode("us")]             Usufruct = 8
  }
}
