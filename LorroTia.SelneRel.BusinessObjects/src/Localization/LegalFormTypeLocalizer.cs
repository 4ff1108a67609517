/*
 * Maps each of the ten LegalFormType members it lists to its own resource string; as a concrete
 * class with a parameterless constructor, it is one that EnumLocalizerFactory can find and create.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class LegalFormTypeLocalizer : EnumLocalizer<LegalFormType>
  {
    protected override string GetLocalizedEnumString(LegalFormType value)
    {
      switch (value)
      {
        case LegalFormType.CorporateEntity:
          return Resources.LegalFormTypeCorporateEntity;
        case LegalFormType.Cooperative:
          return Resources.LegalFormTypeCooperative;
        case LegalFormType.InvestmentCompany:
          return Resources.LegalFormTypeInvestmentCompany;
        case LegalFormType.HoldingCompany:
          return Resources.LegalFormTypeHoldingCompany;
        case LegalFormType.DomiciliaryCompany:
          return Resources.LegalFormTypeDomiciliaryCompany;
        case LegalFormType.ManagementCompany:
          return Resources.LegalFormTypeManagementCompany;
        case LegalFormType.Association:
          return Resources.LegalFormTypeAssociation;
        case LegalFormType.Foundation:
          return Resources.LegalFormTypeFoundation;
        case LegalFormType.OtherLegalEntity:
          return Resources.LegalFormTypeOtherLegalEntity;
        case LegalFormType.CollectiveCapitalInvestments:
          return Resources.LegalFormTypeCollectiveCapitalInvestments;
        // A value outside those ten, such as one added to the enum without a case here, returns
        // null.
        default:
          return null;
      }
    }

  }
}
