/*
 * Serializable business kinds whose export code and Sequence value both start at 1 while the
 * ordinal starts at 0, so SoleProprietorship is ordinal 0, code "1" and sequence 1.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  [Serializable]
  public enum BusinessType
  {
    //ValueName                                     = lfdNr xmlCodeValue // ordinal
    [ExportableCode("1")][Sequence(1)]SoleProprietorship      = 0,
    [ExportableCode("2")][Sequence(2)]CollectiveCompany       = 1,
  }
}
