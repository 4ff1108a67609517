/*
 * Maps a ROI contract between Providence3ARoiContract and IxsaNiaContractEntity, field by field in
 * both directions. Most values pass straight across. Only the two product references change shape,
 * because the entity keeps them as Guid strings while the business object holds Guid ids and
 * product objects. Reading an entity parses the strings into ProductAId and ProductBId, and
 * writing one formats them from the ProductA and ProductB objects.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
  internal class IxsaNiaContractMapper :
    Mapper<Providence3ARoiContract, IxsaNiaContractEntity>
  {
    protected override void Perform (IxsaNiaContractEntity source, Providence3ARoiContract target)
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
      target.Description = source.Description;
      target.ExpectedYieldRateA = source.ExpectedYieldRateA;
      target.ExpectedYieldRateB = source.ExpectedYieldRateB;
      target.ExpirationAge = source.ExpirationAge;
      target.GuaranteedMaturityCapital = source.GuaranteedMaturityCapital;
      target.GuaranteedMaturityCapital3B = source.GuaranteedMaturityCapital3B;
      target.IsExpectedYieldRateCalculated = source.IsExpectedYieldRateCalculated;
      // new Guid(string) throws if ProductAId is null or not in a Guid format, so the entity must
      // carry a valid string here; the empty Guid text written for a missing product parses back
      // to Guid.Empty.
      target.ProductAId = new Guid (source.ProductAId);
      target.ProductBId = new Guid (source.ProductBId);
      target.Sequence = source.Sequence;
      target.StartingCapital = source.StartingCapital;
      target.SurplusMaturityCapital = source.SurplusMaturityCapital;
      target.YearlyPayment = source.YearlyPayment;
      target.Providence3ARoiPersonId = source.Providence3ARoiPersonId;
      target.IncludingReinvestment = source.IncludingReinvestment;
    }




    protected override void Perform (Providence3ARoiContract source, IxsaNiaContractEntity target)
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
      target.Description = source.Description;
      target.ExpectedYieldRateA = source.ExpectedYieldRateA;
      target.ExpectedYieldRateB = source.ExpectedYieldRateB;
      target.ExpirationAge = source.ExpirationAge;
      target.GuaranteedMaturityCapital = source.GuaranteedMaturityCapital;
      target.GuaranteedMaturityCapital3B = source.GuaranteedMaturityCapital3B;
      target.IsExpectedYieldRateCalculated = source.IsExpectedYieldRateCalculated;
      Guid nullGuid;
      // The string comes from the ProductA object's Id, not from ProductAId, so a contract whose
      // ProductA is null is stored as the empty Guid text even if its ProductAId holds a value;
      // ProductB below follows the same rule.
      target.ProductAId = source.ProductA == null
                            ? (nullGuid = Guid.Empty).ToString ()
                            : source.ProductA.Id.ToString ();
      target.ProductBId = source.ProductB == null
                            ? (nullGuid = Guid.Empty).ToString ()
                            : source.ProductB.Id.ToString ();
      target.Sequence = source.Sequence;
      target.StartingCapital = source.StartingCapital;
      target.SurplusMaturityCapital = source.SurplusMaturityCapital;
      target.YearlyPayment = source.YearlyPayment;
      target.Providence3ARoiPersonId = source.Providence3ARoiPersonId;
      target.IncludingReinvestment = source.IncludingReinvestment;
    }
  }
}
