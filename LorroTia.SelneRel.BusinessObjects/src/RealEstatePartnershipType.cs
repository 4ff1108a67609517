using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Partnership of a real-estate sale. Read from the same stored
  /// numbers as PartnershipType (RealestateSaleVariants.Partnership), so the shared members keep their
  /// numbers; MarriageSeparate is the sale's own member.
  /// </summary>
  [Serializable]
  public enum RealEstatePartnershipType
  {
    Single           = 0,
    Marriage         = 2,
    Registered       = 3,
    Concubinage      = 4,
    Separated        = 5,
    MarriageSeparate = 6
  }
}
