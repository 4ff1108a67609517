using System;

namespace LorroTia.SelneRel.BusinessObjects
{
  /// <summary>
  /// Legal form of an enterprise. Migration 115 moved the former 11 to 0.
  /// </summary>
  [Serializable]
  public enum LegalFormType
  {
    CorporateEntity              = 0,
    Cooperative                  = 1,
    InvestmentCompany            = 2,
    HoldingCompany               = 3,
    DomiciliaryCompany           = 4,
    ManagementCompany            = 5,
    Association                  = 6,
    Foundation                   = 7,
    OtherLegalEntity             = 8,
    CollectiveCapitalInvestments = 9
  }
}
