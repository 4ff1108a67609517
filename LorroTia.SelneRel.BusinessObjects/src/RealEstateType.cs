using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Kind of a real estate in the income and asset details.
  /// </summary>
  [Serializable]
  public enum RealEstateType
  {
    Appartment           = 0,
    ApartmentBuilding    = 1,
    Business             = 2,
    FamilyHome           = 3,
    Misc                 = 4,
    Usufructuary         = 5,
    AgriculturalBuilding = 6
  }
}
