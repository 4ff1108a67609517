/*
 * Copies a ProvidenceCapital domicile between ProvidenceCapitalDomicile and
 * ProvidenceCapitalDomicileEntity. Four enum fields (TaxAtSourceCanton, Tariff, TariffFederation
 * and ChildrenResponsibility) are nullable enums on the business side and nullable ints on the
 * entity, and three of them use entity names ending in Value. The rest, such as Year,
 * ChildrenCount and the two ages, are copied directly.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class ProvidenceCapitalDomicileMapper :
    Mapper<ProvidenceCapitalDomicile, ProvidenceCapitalDomicileEntity>
  {


    protected override void Perform (ProvidenceCapitalDomicileEntity source, ProvidenceCapitalDomicile target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Id = source.Id;
      target.ProvidencecapitalTaxPayerId = source.ProvidencecapitalTaxPayerId;
      target.TaxAtSource = source.TaxAtSource;
      // Null stays null; any other number is cast to CantonType without a range check, so 3
      // becomes (CantonType)3 whether or not a member has that value.
      target.TaxAtSourceCanton = source.TaxAtSourceCanton == null
                                   ? (CantonType?) null
                                   : (CantonType) source.TaxAtSourceCanton;
      target.Year = source.Year;
      target.Tariff = source.TariffValue == null ? (TariffType?) null : (TariffType) source.TariffValue;
      target.TariffFederation = source.TariffFederationValue == null
                                  ? (TariffType?) null
                                  : (TariffType) source.TariffFederationValue;
      target.ChildrenCount = source.ChildrenCount;
      // Casts the int? straight to the nullable enum instead of casting a plain value first; null
      // still maps to null.
      target.ChildrenResponsibility = source.ChildrenResponsibilityValue == null
                                        ? null
                                        : (ChildrenResponsibilityType?) source.ChildrenResponsibilityValue;
      target.AgeLeading = source.AgeLeading;
      target.AgeSecond = source.AgeSecond;
      target.Sequence = source.Sequence;
    }



    protected override void Perform (ProvidenceCapitalDomicile source, ProvidenceCapitalDomicileEntity target)
    {
      if (source == null)
      {
        throw new ArgumentNullException ("source");
      }

      if (target == null)
      {
        throw new ArgumentNullException ("target");
      }

      target.Id = source.Id;
      target.ProvidencecapitalTaxPayerId = source.ProvidencecapitalTaxPayerId;
      target.TaxAtSource = source.TaxAtSource;
      // Writing back stores each enum's underlying number, or null when the business value is
      // null, so a round trip keeps both nulls and numbers unchanged.
      target.TaxAtSourceCanton = source.TaxAtSourceCanton == null ? (int?) null : (int) source.TaxAtSourceCanton;
      target.Year = source.Year;
      target.TariffValue = source.Tariff == null ? (int?) null : (int) source.Tariff;
      target.TariffFederationValue = source.TariffFederation == null ? (int?) null : (int) source.TariffFederation;
      target.ChildrenCount = source.ChildrenCount;
      target.ChildrenResponsibilityValue = source.ChildrenResponsibility == null
                                             ? (int?) null
                                             : (int) source.ChildrenResponsibility;
      target.AgeLeading = source.AgeLeading;
      target.AgeSecond = source.AgeSecond;
      target.Sequence = source.Sequence;
    }
  }
}
