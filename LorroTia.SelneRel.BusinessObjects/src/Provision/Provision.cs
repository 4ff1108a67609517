/*
 * Holds one person's provision figures for a provision variant, grouped by pillar. These are
 * personal settings, accident insurance details, first-pillar income and oasi figures, Lob details
 * and totals, third-pillar details and totals, and asset details. Each detail block is a child
 * object, and flat nullable totals sit beside the block they belong to. There is no constructor,
 * so every child object starts null until it is assigned.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.BusinessObjects.Provision
{
    [Serializable]
    public class Provision:IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        
        /// <summary>
        /// Foreign key to the owning provision variant; it carries no export attribute.
        /// </summary>
        public int ProvisionVariantId { get; set; }

        /// <summary>
        /// Has no export attribute, so the flag is not part of the exported data.
        /// </summary>
        public bool IsLeading { get; set; }
        
        [ExportableChildObject("personalSettings")]
        public ProvisionPersonalSettings PersonalSettings { get; set; }

        //Pillar 0

        [ExportableChildObject("accidentInsuranceDetails")]
        public AccidentInsuranceDetails AccidentInsuranceDetails { get; set; }

        //Pillar 1

        [ExportableValue("grossIncomeTotal")]
        public decimal? GrossIncomeTotal { get; set; }

        /// <summary>
        /// ExportableEnumKey gives a second key for the enum's code besides the value key
        /// 'EmploymentType'.
        /// </summary>
        [ExportableValue("EmploymentType", ExportableEnumKey = "EmploymentTypeCode")]
        public EmploymentType? EmploymentType { get; set; }

        [ExportableChildObject("earnedIncomeDetails")]
        public EarnedIncomeDetails EarnedIncomeDetails { get; set; }

        /// <summary>
        /// Not nullable, unlike EmploymentType, so an unset value reads as the enum's default.
        /// </summary>
        [ExportableValue("oasiCalculationMethodType", ExportableEnumKey = "oasiCalculationMethodTypeCode")]
        public ProvisionOasiCalculationMethodType OasiCalculationMethodType { get; set; }

        /// <summary>
        /// The three oasi incomes are nullable, so null keeps a missing figure apart from an
        /// entered zero.
        /// </summary>
        [ExportableValue("oasiIncomeBeforeMarriage")]
        public decimal? OasiIncomeBeforeMarriage { get; set; }

        [ExportableValue("oasiIncomeDuringMarriage")]
        public decimal? OasiIncomeDuringMarriage { get; set; }

        [ExportableValue("oasiIncomeUntilRetirement")]
        public decimal? OasiIncomeUntilRetirement { get; set; }

        /// <summary>
        /// A plain int, so missing data reads as 0 rather than null.
        /// </summary>
        [ExportableValue("missingYears")]
        public int MissingYears { get; set; }


        /// <summary>
        /// Exported as a child object; like the other detail blocks, it is null until assigned.
        /// </summary>
        [ExportableChildObject("firstPillarDetails")]
        public FirstPillarDetails FirstPillarDetails { get; set; }

        //Pillar 2

        [ExportableChildObject("lobDetails")]
        public LobDetails LobDetails { get; set; }

        /// <summary>
        /// These Lob totals sit beside LobDetails, but nothing in this class computes them from the
        /// details.
        /// </summary>
        [ExportableValue("lobExistingCapitalTotal")]
        public decimal? LobExistingCapitalTotal { get; set; }

        [ExportableValue("lobRetirementCapitalTotal")]
        public decimal? LobRetirementCapitalTotal { get; set; }

        [ExportableValue("lobSurvivorsPensionIllnessTotal")]
        public decimal? LobSurvivorsPensionIllnessTotal { get; set; }

        [ExportableValue("lobDisabilityPensionIllnessTotal")]
        public decimal? LobDisabilityPensionIllnessTotal { get; set; }

        //Pillar 3

        [ExportableChildObject("thirdPillarDetails")]
        public ThirdPillarDetails ThirdPillarDetails { get; set; }

        /// <summary>
        /// The third-pillar totals are nullable decimals stored beside ThirdPillarDetails; none is
        /// derived here.
        /// </summary>
        [ExportableValue("thirdPillarAnnualPremiumTotal")]
        public decimal? ThirdPillarAnnualPremiumTotal { get; set; }

        [ExportableValue("thirdPillarExistingCapitalTotal")]
        public decimal? ThirdPillarExistingCapitalTotal { get; set; }

        [ExportableValue("thirdPillarRetirementCapitalTotal")]
        public decimal? ThirdPillarRetirementCapitalTotal { get; set; }

        [ExportableValue("thirdPillarDisabilityPensionTotal")]
        public decimal? ThirdPillarDisabilityPensionTotal { get; set; }

        [ExportableValue("thirdPillarDeathCapitalTotal")]
        public decimal? ThirdPillarDeathCapitalTotal { get; set; }

        //Pillar 4
        [ExportableChildObject("assetsDetail")]
        public AssetsDetail AssetsDetail { get; set; }

        /// <summary>
        /// The asset figures are nullable and set independently of AssetsDetail.
        /// </summary>
        [ExportableValue("assetRetirementCapital")]
        public decimal? AssetRetirementCapital { get; set; }

        [ExportableValue("assetRetirementPension")]
        public decimal? AssetRetirementPension { get; set; }
    }
}
