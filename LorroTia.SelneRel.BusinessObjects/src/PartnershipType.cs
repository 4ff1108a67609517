using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Partnership of a family. Stored as its number (Families, IncomeVariants,
  /// ProvidencecapitalVariants, RealestateSaleVariants); migration 109 merged the former 1 into 0, so 1
  /// is no longer used.
  /// </summary>
  [Serializable]
  public enum PartnershipType
  {
    Single      = 0,
    Marriage    = 2,
    Registered  = 3,
    Concubinage = 4,
    Separated   = 5,
    Child       = 6,
    Widowed     = 7,
    SingleParent = 8,
    SpousesBelow45Above50 = 9
  }
}
