/*
 * Single access point from which callers get one DAO interface per stored type, grouped by domain:
 * enterprise, database tasks, versioning, dossier and family data, provision, income tax,
 * providence capital, real-estate sale, inheritance and gift, profit capital, Excel and several
 * calculators. No getter takes an argument. A caller moves down a hierarchy by reading a parent
 * item, then passing its id to the child DAO's GetItemsBy or GetBy method. The DAO interfaces
 * declared next to this factory all extend IDao, so saving, deleting and fetching by id work the
 * same way in every group.
 */
namespace LorroTia.SelneRel.DataAccess
{
    public interface IDaoFactory
    {
        // Enterprise
        IEnterpriseDao GetEnterpriseDao();

        // IO            
        IDbTaskManager GetDbTaskManager();

        // Versioning
        IVersionDao GetVersionDao();

        // Tiers
        IDossierDao GetDossierDao();
        /// <summary>
        /// Person and Child items are both listed by family id, and IChildDao can also filter by
        /// either parent.
        /// </summary>
        IFamilyDao GetFamilyDao();
        IPersonDao GetPersonDao();
        IChildDao GetChildDao();

        // Provision
        IProvsionVariantDao GetProvsionVariantDao();
        IProvisionDomicileDataDao GetProvisionDomicileDataDao();
        IProvisionGeneralSettingsDao GetProvisionGeneralSettingsDao();
        IProvisionDao GetProvisionDao();
        IProvisionPersonalSettingsDao GetProvisionPersonalSettingsDao();
        /// <summary>
        /// Accident insurance is two levels deep: details are listed by provision id, then
        /// insurance items by details id.
        /// </summary>
        IAccidentInsuranceDetailsDao GetAccidentInsuranceDetailsDao();
        IAccidentInsuranceDao GetAccidentInsuranceDao();
        /// <summary>
        /// Earned income chain: details by provision id, employments by details id, then daily
        /// allowance insurance and partial retirement by employment id.
        /// </summary>
        IEarnedIncomeDetailsDao GetEarnedIncomeDetailsDao();
        IEmploymentDao GetEmploymentDao();
        IPartialRetirementDao GetPartialRetirementDao();
        /// <summary>
        /// Returns IDailyAllowanceInsuranceDao even though the getter name leaves out "Daily";
        /// search by the interface name when tracing callers.
        /// </summary>
        IDailyAllowanceInsuranceDao GetAllowanceInsuranceDao();
        /// <summary>
        /// First pillar chain: details by provision id, simplified records and individual accounts
        /// by first pillar id, then account entries by individual account id.
        /// </summary>
        IFirstPillarDetailsDao GetFirstPillarDetailsDao();
        IOasiSimplifiedDao GetOasiSimplifiedDao();
        IOasiIndividualAccountDao GetIndividualAccountDao();
        IOasiIndividualAccountEntryDao GetOasiIndividualAccountEntryDao();
        /// <summary>
        /// Lob chain: details by provision id; plans and bridging pensions by details id; plan
        /// definitions, retirement benefits, purchase entries and withdrawal entries by plan id.
        /// </summary>
        ILobDetailsDao GetLobDetailsDao();
        ILobPlanDao GetLobPlanDao();
        ILobPlanRetirementBenefitsDao GetLobPlanRetirementBenefitsDao();
        ILobWithdrawalEntryDao GetLobWithdrawalEntryDao();
        ILobPurchaseEntryDao GetLobPurchaseEntryDao();
        ILobPlanDefinitionDao GetLobPlanDefinitionDao();
        ISavingContributionDao GetSavingContributionDao();
        IVestedBenefitsAccountDao GetVestedBenefitsAccountDao();
        IVestedBenefitsPolicyDao GetVestedBenefitsPolicyDao();
        IBridgingPensionDao GetBridgingPensionDao();
        IThirdPillarDetailsDao GetThirdPillarDetailsDao();
        IThirdPillarAccountDao GetThirdPillarAccountDao();
        IThirdPillarPolicyDao GetThirdPillarPolicyDao();
        /// <summary>
        /// Asset chain: details by provision id, then real estate, security and miscellaneous
        /// items, each by asset detail id.
        /// </summary>
        IAssetDetailDao GetAssetDetailDao();
        IAssetRealEstateDao GetAssetRealEstateDao();
        IAssetSecurityDao GetAssetSecurityDao();
        IAssetMiscellaneousDao GetAssetMiscellaneousDao();

        // IncomeTax
        IIncomeVariantDao GetIncomeVariantDao();
        /// <summary>
        /// Income tax chain: variants by dossier id, tax payers by variant id, then domiciles and
        /// both repartition sets by tax payer id.
        /// </summary>
        IIncomeTaxPayerDao GetIncomeTaxPayerDao();
        IIncomeTaxPayerRepartitionAssetsDao GetIncomeTaxPayerRepartitionAssetsDao();
        IIncomeTaxPayerRepartitionIncomeDao GetIncomeTaxPayerRepartitionIncomeDao();
        IIncomeDomicileDao GetIncomeDomicileDao();
        /// <summary>
        /// Domicile data, taxable values and income details are each listed by income domicile id;
        /// credits and payments are listed by a domicile id.
        /// </summary>
        IIncomeDomicileDataDao GetIncomeDomicileDataDao();
        IIncomeTaxableValueDao GetIncomeTaxableValuesDao();
        IIncomeDetailDao GetIncomeDetailDao();
        IIncomeCreditsPaymentsDao GetIncomeCreditsPaymentsDao();
        /// <summary>
        /// Each detail DAO from here to the end of this group lists its items by income detail id.
        /// </summary>
        IIncomeDetailAssetDao GetIncomeDetailAssetDao();
        IIncomeDetailBusinessDao GetIncomeDetailBusinessDao();
        IIncomeDetailCorrectionDao GetIncomeDetailCorrectionDao();
        IIncomeDetailDebtDao GetIncomeDetailDebtDao();
        IIncomeDetailPensionDao GetIncomeDetailPensionDao();
        IIncomeDetailPurchaseDao GetIncomeDetailPurchaseDao();
        IIncomeDetailThirdPartyChildCareDao GetIncomeDetailThirdPartyChildCareDao();
        IIncomeDetailRealEstateDao GetIncomeDetailRealEstateDao();
        IIncomeDetailVariousDao GetIncomeDetailVariousDao();
        IIncomeDetailRepartitionAssetsDao GetIncomeDetailRepartitionAssetsDao();
        IIncomeDetailRepartitionIncomeDao GetIncomeDetailRepartitionIncomeDao();

        // ProvidenceCapital
        IProvidenceCapitalDomicileDao GetProvidencecapitalDomicileDao();
        /// <summary>
        /// Getter names in this group use the spellings shown, such as Providencecapital and
        /// Providencec3A, which differ from the interface names; callers must match them exactly.
        /// </summary>
        IProvidence3ARoiContractDao  GetProvidencec3ARoiContractDao();    
        IProvidence3ARoiCapitalPaymentDao  GetProvidencec3ARoiCapitalPaymentDao();
        IProvidenceCapitalDomicileDataDao GetProvidencecapitalDomicileDataDao();
        IProvidenceCapitalTaxableValueDao GetProvidencecapitalTaxableValueDao();
        IProvidenceCapitalPaymentDao GetProvidencecapitalPaymentDao();
        IProvidenceCapitalTaxPayerDao GetProvidencecapitalTaxPayerDao();
        IProvidence3ARoiPersonDao GetProvidence3ARoiPersonDao();
        IProvidenceCapitalVariantDao GetProvidencecapitalVariantDao();
        /// <summary>
        /// Returns IProvidence3ARoiCapitalVariantDao, but the word "Capital" appears only in the
        /// interface name.
        /// </summary>
        IProvidence3ARoiCapitalVariantDao GetProvidence3ARoiVariantDao();


        // RealestateSale
        IRealestateInvestmentDao GetRealestateInvestmentDao();
        IRealestateSaleDomicileDao GetRealestateSaleDomicileDao();
        IRealestateSaleDomicileDataDao GetRealestateSaleDomicileDataDao();
        IRealestateSaleTaxableValueDao GetRealestateSaleTaxableValueDao();
        IRealestateSaleTaxPayerDao GetRealestateSaleTaxPayerDao();
        IRealestateSaleVariantDao GetRealestateSaleVariantDao();

        // InheritanceGift
        IInheritanceGiftDomicileDao GetInheritanceGiftDomicileDao();
        /// <summary>
        /// Inheritance and gift chain: variants by dossier id, tax payers by variant id, domiciles
        /// by tax payer id, taxable values by domicile id.
        /// </summary>
        IInheritanceGiftTaxableValueDao GetInheritanceGiftTaxableValueDao();
        IInheritanceGiftTaxPayerDao GetInheritanceGiftTaxPayerDao();
        IInheritanceGiftVariantDao GetInheritanceGiftVariantDao();

        // ProfitCapital
        IProfitCapitalDetailsDao GetProfitCapitalDetailsDao();
        /// <summary>
        /// Profit capital details are listed by profit capital domicile id.
        /// </summary>
        IProfitCapitalDomicileDao GetProfitCapitalDomicileDao();
        IProfitCapitalTaxPayerDao GetProfitCapitalTaxPayerDao();
        IProfitCapitalTaxableValuesDao GetProfitCapitalTaxableValuesDao();
        IProfitCapitalVariantDao GetProfitCapitalVariantDao();
        /// <summary>
        /// Losses carried forward are listed by profit capital details id; the element type is the
        /// singular LossCarriedForward.
        /// </summary>
        ILossesCarriedForwardDao GetLossesCarriedForwardDao();
        IProfitCapitalDomicileDataDao GetProfitCapitalDomicileDataDao();
        IProfitCapitalTaxReformOasiFinancingDao GetProfitCapitalTaxReformOasiFinancingDao();

        // Excel
        IExcelScenarioDao GetExcelScenarioDao();
        /// <summary>
        /// Scenarios are listed by dossier id. Values are listed by scenario id, either as full
        /// items or as ids only.
        /// </summary>
        IExcelValueDao GetExcelValueDao();

        //Calculator
        //LifeAnnuityWithdrawalPlanCalculator
        ILifeAnnuityWithdrawalPlanCalculatorDao GetLifeAnnuityWithdrawalPlanCalculatorDao();
        /// <summary>
        /// Withdrawal plan calculators are listed by dossier id, and their plans by calculator id.
        /// </summary>
        ILifeAnnuityWithdrawalPlanCalculatorPlanDao GetLifeAnnuityWithdrawalPlanCalculatorPlanDao();

        //Lob
        ILobCalculatorDao GetLobCalculatorDao();
        /// <summary>
        /// Lob calculator chain: calculators by dossier id, data by calculator id, plan definitions
        /// by data id, age groups by definition id.
        /// </summary>
        ILobCalculatorDataDao GetLobCalculatorDataDao();
        ILobCalculatorPlanDefinitionDao GetLobCalculatorPlanDefinitionDao();
        ILobCalculatorAgeGroupDao GetLobCalculatorAgeGroupDao();

        // OasiNonGainful
        IOasiNonGainfulCalculatorDao GetOasiNonGainfulCalculatorDao();
        /// <summary>
        /// These getters leave "Calculator" out of their names; assets and pensions are each listed
        /// by non-gainful calculator id, and calculators by dossier id.
        /// </summary>
        IOasiNonGainfulCalculatorAssetDao GetOasiNonGainfulAssetDao();
        IOasiNonGainfulCalculatorPensionDao GetOasiNonGainfulPensionDao();

        // OasiBenefit
        IOasiBenefitCalculatorDao GetOasiBenefitCalculatorDao();
        /// <summary>
        /// Benefit calculators are listed by dossier id, definitions by benefits id, individual
        /// accounts by definition id.
        /// </summary>
        IOasiBenefitCalculatorDefinitionsDao GetOasiBenefitCalculatorDefinitionsDao();
        IOasiBenefitCalculatorIndividualAccountDao GetOasiBenefitCalculatorIndividualAccountDao();

        // OasiSelfEmployed
        IOasiSelfEmployedDao GetOasiSelfEmployedDao();
        /// <summary>
        /// Self-employed lookups are named GetBy rather than GetItemsBy: records by dossier id,
        /// equity capital and relevant income by self-employed id.
        /// </summary>
        IOasiSelfEmployedEquityCapitalDao GetOasiSelfEmployedEquityCapitalDao();
        IOasiSelfEmployedRelevantIncomeDao GetOasiSelfEmployedRelevantIncomeDao();
    }
}
