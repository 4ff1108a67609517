using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic
{
  /// <summary>
  /// OASI steps the views share: the simplified data of a provision and the calculation methods of
  /// both persons of a variant.
  /// </summary>
  internal static class CommonLogic
  {
    /// <summary>
    /// Gives the provision first pillar details and simplified data where they are missing; new
    /// simplified data starts with the provision's OASI incomes.
    /// </summary>
    public static void CreateAndInitializeOasiSimplifiedDataIfRequired(this Provision provision)
    {
      if (provision.FirstPillarDetails == null)
      {
        provision.FirstPillarDetails = BusinessObjectFactory.CreateFirstPillarDetails();
      }

      if (provision.FirstPillarDetails.SimplifiedData != null)
      {
        return;
      }

      var simplified = BusinessObjectFactory.CreateOasiSimplified();
      simplified.OasiIncomeBeforeMarriage = provision.OasiIncomeBeforeMarriage;
      simplified.OasiIncomeDuringMarriage = provision.OasiIncomeDuringMarriage;
      simplified.OasiIncomeUntilRetirement = provision.OasiIncomeUntilRetirement;
      provision.FirstPillarDetails.SimplifiedData = simplified;
    }

    /// <summary>
    /// The methods of both persons after one of them chose <paramref name="value"/>. The income-based
    /// (simplified) methods are worked out for the couple, so a simplified choice is taken over by the
    /// other person where that one uses a simplified method too; the individual account and None stay
    /// per person. The second method is null when the variant needs no second person.
    /// </summary>
    public static (ProvisionOasiCalculationMethodType leadingType, ProvisionOasiCalculationMethodType? secondType)
      GetOasiCalculationMethods(ProvisionVariant variant, ProvisionOasiCalculationMethodType value, bool forLeading)
    {
      if (variant.ProvisionSecond == null || !ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
      {
        return (forLeading ? value : variant.ProvisionLeading.OasiCalculationMethodType, null);
      }

      var other = forLeading ? variant.ProvisionSecond.OasiCalculationMethodType : variant.ProvisionLeading.OasiCalculationMethodType;
      if (IsSimplified(value) && IsSimplified(other))
      {
        other = value;
      }

      return forLeading ? (value, other) : (other, value);
    }

    private static bool IsSimplified(ProvisionOasiCalculationMethodType type) =>
      type != ProvisionOasiCalculationMethodType.IndividualAccount && type != ProvisionOasiCalculationMethodType.None;
  }
}
