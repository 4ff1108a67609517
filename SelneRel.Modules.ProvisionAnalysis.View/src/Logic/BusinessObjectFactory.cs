/*
 * Creates provision business objects by asking the repository's provision-variant factory for a
 * blank instance and then filling in starting values. Most methods only set flags, a description,
 * or default waiting periods and durations taken from WaitingPeriodHelper, so those defaults stay
 * in one place. CreateLobPlan does the most work. It starts from the mandatory default plan
 * definition valid at the analysis date, maps that definition into repository-created objects,
 * links the employment and derives the reporting date. The class keeps no state of its own, and
 * every object comes from Repository.Instance.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic
{
  internal static class BusinessObjectFactory
  {
    public static PartialRetirement CreatePartialRetirement()
    {
      return Repository.Instance.ProvisionVariants.CreatePartialRetirement();
    }

    /// <summary>
    /// Builds a plan registered by plan definition, with no desired retirement ages and an empty
    /// retirement benefits object. Employment must not be null, because its Id is read below.
    /// </summary>
    public static LobPlan CreateLobPlan(Employment employment, LobPlanType lobPlanType, DateTime dateOfAnalysis)
    {
      LobPlan lobPlan = Repository.Instance.ProvisionVariants.CreateLobPlan();
      lobPlan.LobPlanType = lobPlanType;
      lobPlan.LobRegistrationType = LobRegistrationType.PlanDefinition;
      lobPlan.RetirementFirstDesiredAge = null;
      lobPlan.RetirementFinalDesiredAge = null;
      lobPlan.RetirementBenefitsAtRegularRetirement = new LobPlanRetirementBenefits();

      // The default definition depends on dateOfAnalysis. The coordination deduction flag is set
      // on it before mapping, so the flag is already in place when the mapper reads the
      // definition.
      var defaultLobPlan = MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis);
      defaultLobPlan.IsCoordinationDeductionLaw = true;
      // The mapper receives factory delegates rather than ready objects, so each plan definition
      // and saving contribution it needs is created through the repository when the mapper asks
      // for it.
      lobPlan.PlanDefinition = LobPlanDefinitionMapper.Map(defaultLobPlan, () => Repository.Instance.ProvisionVariants.CreateLobPlanDefinition(), () => Repository.Instance.ProvisionVariants.CreateSavingContribution());
      lobPlan.Employment = employment;
      // Both the navigation property and the key are set, so the plan is consistent whether it is
      // read through Employment or through EmploymentId.
      lobPlan.EmploymentId = employment.Id;
      // The reporting date is the calculator's end-of-previous-year value for the analysis date,
      // not the analysis date itself.
      lobPlan.ReportingDate = ProvisionAnalysisCalculator.GetEndOfPreviousYear(dateOfAnalysis);
      return lobPlan;
    }

    public static OasiIndividualAccount CreateOasiIndividualAccount()
    {
      OasiIndividualAccount oasiIndividualAccount = Repository.Instance.ProvisionVariants.CreateOasiIndividualAccount();
      // Starting with an empty collection lets callers add entries without checking for null.
      oasiIndividualAccount.IndividualAccountEntries = new System.Collections.ObjectModel.Collection<OasiIndividualAccountEntry>();
      return oasiIndividualAccount;
    }

    public static OasiIndividualAccountEntry CreateOasiIndividualAccountEntry()
    {
      OasiIndividualAccountEntry oiae = Repository.Instance.ProvisionVariants.CreateOasiIndividualAccountEntry();
      return oiae;
    }

    public static FirstPillarDetails CreateFirstPillarDetails()
    {
      return Repository.Instance.ProvisionVariants.CreateFirstPillarDetails();
    }

    public static AccidentInsurance CreateAccidentInsurance()
    {
      AccidentInsurance accidentInsurance = Repository.Instance.ProvisionVariants.CreateAccidentInsurance();
      // New accident insurance is flagged as present and gets the helper's default supplementary
      // daily-allowance waiting period.
      accidentInsurance.HasAccidentInsurance = true;
      accidentInsurance.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary = WaitingPeriodHelper.GetDefaultAccidentInsuranceWaitingPeriodInDays();
      return accidentInsurance;
    }

    public static OasiSimplified CreateOasiSimplified()
    {
      return Repository.Instance.ProvisionVariants.CreateOasiSimplified();
    }

    public static DailyAllowanceInsurance CreateDailyAllowanceInsurance()
    {
      DailyAllowanceInsurance dailyAllowanceInsurance = Repository.Instance.ProvisionVariants.CreateDailyAllowanceInsurance();
      // The waiting period and payment duration come from the helper, and both insurance rates
      // start at zero.
      dailyAllowanceInsurance.DailyAllowanceWaitingPeriodDays = WaitingPeriodHelper.GetDefaultThirdPillarWaitingPeriodInDays();
      dailyAllowanceInsurance.DailyAllowancePaymentDurationDays = WaitingPeriodHelper.GetDefaultDailyAllowanceBenefitDurationInDays();
      dailyAllowanceInsurance.DailyAllowanceInsuranceRateIllness = 0;
      dailyAllowanceInsurance.DailyAllowanceInsuranceRateAccident = 0;
      return dailyAllowanceInsurance;
    }

    public static ThirdPillarPolicy CreateThirdPillarPolicy(string description)
    {
      ThirdPillarPolicy thirdPillarPolicy = Repository.Instance.ProvisionVariants.CreateThirdPillarPolicy();
      // A new policy counts as an existing pillar 3a policy. Its three waiting periods all use the
      // third-pillar default, and its daily allowance duration uses the benefit-duration default.
      thirdPillarPolicy.IsExisting = true;
      thirdPillarPolicy.IsPillar3a = true;
      thirdPillarPolicy.Description = description;
      thirdPillarPolicy.DisabilityPensionWaitingPeriodInDays = WaitingPeriodHelper.GetDefaultThirdPillarWaitingPeriodInDays();
      thirdPillarPolicy.DailyAllowanceWaitingPeriodInDays = WaitingPeriodHelper.GetDefaultThirdPillarWaitingPeriodInDays();
      thirdPillarPolicy.DisabilityCapitalWaitingPeriodInDays = WaitingPeriodHelper.GetDefaultThirdPillarWaitingPeriodInDays();
      thirdPillarPolicy.DailyAllowanceDurationInDays = WaitingPeriodHelper.GetDefaultDailyAllowanceBenefitDurationInDays();

      return thirdPillarPolicy;
    }

    public static ThirdPillarAccount CreateThirdPillarAccount(string description)
    {
      ThirdPillarAccount thirdPillarAccount = Repository.Instance.ProvisionVariants.CreateThirdPillarAccount();
      thirdPillarAccount.IsExisting = true;
      thirdPillarAccount.IsPillar3a = true;
      thirdPillarAccount.Description = description;
      return thirdPillarAccount;
    }

    public static VestedBenefitsPolicy CreateVestedBenefitsPolicy()
    {
      VestedBenefitsPolicy vestedBenefitsPolicy = Repository.Instance.ProvisionVariants.CreateVestedBenefitsPolicy();
      // Only the disability pension waiting period is preset, using the helper's general default
      // called with false.
      vestedBenefitsPolicy.DisabilityPensionWaitingPeriodInDays = WaitingPeriodHelper.GetDefaultWaitingPeriodInDays(false);
      return vestedBenefitsPolicy;
    }

    /// <summary>
    /// Returns the repository object unchanged, with no defaults applied.
    /// </summary>
    public static BridgingPension CreateCreateBridgingPension()
    {
      return Repository.Instance.ProvisionVariants.CreateBridgingPension();
    }

    public static LobPlanRetirementBenefits CreateLobPlanRetirementBenefits(LobPlanRetirementBenefitsType lobPlanRetirementBenefitsType)
    {
      LobPlanRetirementBenefits benefits = Repository.Instance.ProvisionVariants.CreateRetirementBenefits();
      benefits.LobPlanRetirementBenefitsType = lobPlanRetirementBenefitsType;
      return benefits;
    }
  }
}
