namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Wraps the database layer's unit of work so that the stores it hands out log their calls;
    /// stores without a logging wrapper are handed out as they are. UnitOfWorkFactory creates it
    /// by name.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        /// <summary>
        /// Every member forwards to this one instance; the wrapper keeps no state of its own and
        /// caches no stores.
        /// </summary>
        private readonly IUnitOfWork wrapped;

        /// <summary>
        /// The single IUnitOfWork parameter must stay, since UnitOfWorkFactory builds this by
        /// reflection with exactly that argument; a changed signature fails only at runtime. There
        /// is no null check here, so a null unit fails on the first member call.
        /// </summary>
        public UnitOfWork(IUnitOfWork wrapped)
        {
            this.wrapped = wrapped;
        }

        /// <summary>
        /// Commit and Dispose go straight through, so transaction and connection handling stay
        /// entirely in the wrapped unit.
        /// </summary>
        public void Commit() => wrapped.Commit();
        /// <summary>
        /// The logging stores handed out are not tracked, so Dispose only forwards to the wrapped
        /// unit.
        /// </summary>
        public void Dispose() => wrapped.Dispose();
        /// <summary>
        /// Each call asks the wrapped unit for a store and wraps it in a new logging dao, so
        /// repeated calls return distinct objects. A getter added to the interface must be added
        /// here too, either wrapped like this or passed through.
        /// </summary>
        public IEnterpriseDao GetEnterpriseDao() => new EnterpriseDao(wrapped.GetEnterpriseDao());
        public IDbTaskManager GetDbTaskManager() => new DbTaskManager(wrapped.GetDbTaskManager());
        /// <summary>
        /// Passed through without a logging wrapper, so version reads are not logged by this layer.
        /// </summary>
        public IVersionDao GetVersionDao() => wrapped.GetVersionDao();
        /// <summary>
        /// Dossier, family, person and child stores are all wrapped, so their calls show in the
        /// log.
        /// </summary>
        public IDossierDao GetDossierDao() => new DossierDao(wrapped.GetDossierDao());
        public IFamilyDao GetFamilyDao() => new FamilyDao(wrapped.GetFamilyDao());
        public IPersonDao GetPersonDao() => new PersonDao(wrapped.GetPersonDao());
        public IChildDao GetChildDao() => new ChildDao(wrapped.GetChildDao());
        /// <summary>
        /// The interface and member names use the spelling Provsion; keep it when matching against
        /// them.
        /// </summary>
        public IProvsionVariantDao GetProvsionVariantDao() => new ProvisionVariantDao(wrapped.GetProvsionVariantDao());
        /// <summary>
        /// The logging class for this store is named ProvisionVariantDomicileDataDao, not after its
        /// interface.
        /// </summary>
        public IProvisionDomicileDataDao GetProvisionDomicileDataDao() => new ProvisionVariantDomicileDataDao(wrapped.GetProvisionDomicileDataDao());
        public IProvisionGeneralSettingsDao GetProvisionGeneralSettingsDao() => new ProvisionGeneralSettingsDao(wrapped.GetProvisionGeneralSettingsDao());
        public IProvisionDao GetProvisionDao() => new ProvisionDao(wrapped.GetProvisionDao());
        public IProvisionPersonalSettingsDao GetProvisionPersonalSettingsDao() => new ProvisionPersonalSettingsDao(wrapped.GetProvisionPersonalSettingsDao());
        public IAccidentInsuranceDetailsDao GetAccidentInsuranceDetailsDao() => new AccidentInsuranceDetailsDao(wrapped.GetAccidentInsuranceDetailsDao());
        public IAccidentInsuranceDao GetAccidentInsuranceDao() => new AccidentInsuranceDao(wrapped.GetAccidentInsuranceDao());
        public IEarnedIncomeDetailsDao GetEarnedIncomeDetailsDao() => new EarnedIncomeDetailsDao(wrapped.GetEarnedIncomeDetailsDao());
        public IEmploymentDao GetEmploymentDao() => new EmploymentDao(wrapped.GetEmploymentDao());
        public IPartialRetirementDao GetPartialRetirementDao() => new PartialRetirementDao(wrapped.GetPartialRetirementDao());
        /// <summary>
        /// The getter is GetAllowanceInsuranceDao while the store type is
        /// IDailyAllowanceInsuranceDao.
        /// </summary>
        public IDailyAllowanceInsuranceDao GetAllowanceInsuranceDao() => new DailyAllowanceInsuranceDao(wrapped.GetAllowanceInsuranceDao());
        public IFirstPillarDetailsDao GetFirstPillarDetailsDao() => new FirstPillarDetailsDao(wrapped.GetFirstPillarDetailsDao());
        public IOasiSimplifiedDao GetOasiSimplifiedDao() => new OasiSimplifiedDao(wrapped.GetOasiSimplifiedDao());
        /// <summary>
        /// GetIndividualAccountDao returns the Oasi individual account store; its logging class is
        /// OasiIndividualAccountDao.
        /// </summary>
        public IOasiIndividualAccountDao GetIndividualAccountDao() => new OasiIndividualAccountDao(wrapped.GetIndividualAccountDao());
        public IOasiIndividualAccountEntryDao GetOasiIndividualAccountEntryDao() => new OasiIndividualAccountEntryDao(wrapped.GetOasiIndividualAccountEntryDao());
        public ILobDetailsDao GetLobDetailsDao() => new LobDetailsDao(wrapped.GetLobDetailsDao());
        public ILobPlanDao GetLobPlanDao() => new LobPlanDao(wrapped.GetLobPlanDao());
        public ILobPlanRetirementBenefitsDao GetLobPlanRetirementBenefitsDao() => new LobPlanRetirementBenefitsDao(wrapped.GetLobPlanRetirementBenefitsDao());
        public ILobWithdrawalEntryDao GetLobWithdrawalEntryDao() => new LobWithdrawalEntryDao(wrapped.GetLobWithdrawalEntryDao());
        public ILobPurchaseEntryDao GetLobPurchaseEntryDao() => new LobPurchaseEntryDao(wrapped.GetLobPurchaseEntryDao());
        public ILobPlanDefinitionDao GetLobPlanDefinitionDao() => new LobPlanDefinitionDao(wrapped.GetLobPlanDefinitionDao());
        public ISavingContributionDao GetSavingContributionDao() => new SavingContributionDao(wrapped.GetSavingContributionDao());
        /// <summary>
        /// Vested benefits stores, this one and the next, are passed through unwrapped, so their
        /// calls are not logged here.
        /// </summary>
        public IVestedBenefitsAccountDao GetVestedBenefitsAccountDao() => wrapped.GetVestedBenefitsAccountDao();
        public IVestedBenefitsPolicyDao GetVestedBenefitsPolicyDao() => wrapped.GetVestedBenefitsPolicyDao();
        public IBridgingPensionDao GetBridgingPensionDao() => new BridgingPensionDao(wrapped.GetBridgingPensionDao());
        /// <summary>
        /// The third pillar details and policy stores wrapped here log each lookup id at debug
        /// level and failures at error level, then rethrow.
        /// </summary>
        public IThirdPillarDetailsDao GetThirdPillarDetailsDao() => new ThirdPillarDetailsDao(wrapped.GetThirdPillarDetailsDao());
        public IThirdPillarAccountDao GetThirdPillarAccountDao() => new ThirdPillarAccountDao(wrapped.GetThirdPillarAccountDao());
        public IThirdPillarPolicyDao GetThirdPillarPolicyDao() => new ThirdPillarPolicyDao(wrapped.GetThirdPillarPolicyDao());
        public IAssetDetailDao GetAssetDetailDao() => new AssetDetailDao(wrapped.GetAssetDetailDao());
        public IAssetRealEstateDao GetAssetRealEstateDao() => new AssetRealEstateDao(wrapped.GetAssetRealEstateDao());
        public IAssetSecurityDao GetAssetSecurityDao() => new AssetSecurityDao(wrapped.GetAssetSecurityDao());
        public IAssetMiscellaneousDao GetAssetMiscellaneousDao() => new AssetMiscellaneousDao(wrapped.GetAssetMiscellaneousDao());
        public IIncomeVariantDao GetIncomeVariantDao() => new IncomeVariantDao(wrapped.GetIncomeVariantDao());
        /// <summary>
        /// From here down to the repartition income detail store, all income stores go through
        /// unwrapped; only the income variant store above is wrapped.
        /// </summary>
        public IIncomeTaxPayerDao GetIncomeTaxPayerDao() => wrapped.GetIncomeTaxPayerDao();
        public IIncomeTaxPayerRepartitionAssetsDao GetIncomeTaxPayerRepartitionAssetsDao() => wrapped.GetIncomeTaxPayerRepartitionAssetsDao();
        public IIncomeTaxPayerRepartitionIncomeDao GetIncomeTaxPayerRepartitionIncomeDao() => wrapped.GetIncomeTaxPayerRepartitionIncomeDao();
        public IIncomeDomicileDao GetIncomeDomicileDao() => wrapped.GetIncomeDomicileDao();
        public IIncomeDomicileDataDao GetIncomeDomicileDataDao() => wrapped.GetIncomeDomicileDataDao();
        public IIncomeTaxableValueDao GetIncomeTaxableValuesDao() => wrapped.GetIncomeTaxableValuesDao();
        public IIncomeDetailDao GetIncomeDetailDao() => wrapped.GetIncomeDetailDao();
        public IIncomeCreditsPaymentsDao GetIncomeCreditsPaymentsDao() => wrapped.GetIncomeCreditsPaymentsDao();
        public IIncomeDetailAssetDao GetIncomeDetailAssetDao() => wrapped.GetIncomeDetailAssetDao();
        public IIncomeDetailBusinessDao GetIncomeDetailBusinessDao() => wrapped.GetIncomeDetailBusinessDao();
        public IIncomeDetailCorrectionDao GetIncomeDetailCorrectionDao() => wrapped.GetIncomeDetailCorrectionDao();
        public IIncomeDetailDebtDao GetIncomeDetailDebtDao() => wrapped.GetIncomeDetailDebtDao();
        public IIncomeDetailPensionDao GetIncomeDetailPensionDao() => wrapped.GetIncomeDetailPensionDao();
        public IIncomeDetailPurchaseDao GetIncomeDetailPurchaseDao() => wrapped.GetIncomeDetailPurchaseDao();
        public IIncomeDetailThirdPartyChildCareDao GetIncomeDetailThirdPartyChildCareDao() => wrapped.GetIncomeDetailThirdPartyChildCareDao();
        public IIncomeDetailRealEstateDao GetIncomeDetailRealEstateDao() => wrapped.GetIncomeDetailRealEstateDao();
        public IIncomeDetailVariousDao GetIncomeDetailVariousDao() => wrapped.GetIncomeDetailVariousDao();
        public IIncomeDetailRepartitionAssetsDao GetIncomeDetailRepartitionAssetsDao() => wrapped.GetIncomeDetailRepartitionAssetsDao();
        public IIncomeDetailRepartitionIncomeDao GetIncomeDetailRepartitionIncomeDao() => wrapped.GetIncomeDetailRepartitionIncomeDao();
        /// <summary>
        /// Getter names in this group use the lower-case spellings Providencec and
        /// Providencecapital; they must match the interface members exactly.
        /// </summary>
        public IProvidenceCapitalDomicileDao GetProvidencecapitalDomicileDao() => new ProvidenceCapitalDomicileDao(wrapped.GetProvidencecapitalDomicileDao());
        /// <summary>
        /// The Providence3ARoi stores here and below are wrapped by IxsaNia-named logging classes.
        /// </summary>
        public IProvidence3ARoiContractDao GetProvidencec3ARoiContractDao() => new IxsaNiaContractDao(wrapped.GetProvidencec3ARoiContractDao());
        public IProvidence3ARoiCapitalPaymentDao GetProvidencec3ARoiCapitalPaymentDao() => new IxsaNiaCapitalPaymentDao(wrapped.GetProvidencec3ARoiCapitalPaymentDao());
        public IProvidenceCapitalDomicileDataDao GetProvidencecapitalDomicileDataDao() => new ProvidenceCapitalDomicileDataDao(wrapped.GetProvidencecapitalDomicileDataDao());
        /// <summary>
        /// The taxable value store is wrapped by ProvidenceCapitalDomicileRatedefDao.
        /// </summary>
        public IProvidenceCapitalTaxableValueDao GetProvidencecapitalTaxableValueDao() => new ProvidenceCapitalDomicileRatedefDao(wrapped.GetProvidencecapitalTaxableValueDao());
        public IProvidenceCapitalPaymentDao GetProvidencecapitalPaymentDao() => new ProvidenceCapitalPaymentDao(wrapped.GetProvidencecapitalPaymentDao());
        public IProvidenceCapitalTaxPayerDao GetProvidencecapitalTaxPayerDao() => new ProvidenceCapitalTaxPayerDao(wrapped.GetProvidencecapitalTaxPayerDao());
        public IProvidence3ARoiPersonDao GetProvidence3ARoiPersonDao() => new IxsaNiaPersonDao(wrapped.GetProvidence3ARoiPersonDao());
        public IProvidenceCapitalVariantDao GetProvidencecapitalVariantDao() => new ProvidenceCapitalVariantDao(wrapped.GetProvidencecapitalVariantDao());
        public IProvidence3ARoiCapitalVariantDao GetProvidence3ARoiVariantDao() => new IxsaNiaVariantDao(wrapped.GetProvidence3ARoiVariantDao());
        public IRealestateInvestmentDao GetRealestateInvestmentDao() => new RealestateInvestmentDao(wrapped.GetRealestateInvestmentDao());
        public IRealestateSaleDomicileDao GetRealestateSaleDomicileDao() => new RealestateSaleDomicileDao(wrapped.GetRealestateSaleDomicileDao());
        public IRealestateSaleDomicileDataDao GetRealestateSaleDomicileDataDao() => new RealestateSaleDomicileDataDao(wrapped.GetRealestateSaleDomicileDataDao());
        public IRealestateSaleTaxableValueDao GetRealestateSaleTaxableValueDao() => new RealestateSaleTaxableValueDao(wrapped.GetRealestateSaleTaxableValueDao());
        public IRealestateSaleTaxPayerDao GetRealestateSaleTaxPayerDao() => new RealestateSaleTaxPayerDao(wrapped.GetRealestateSaleTaxPayerDao());
        public IRealestateSaleVariantDao GetRealestateSaleVariantDao() => new RealestateSaleVariantDao(wrapped.GetRealestateSaleVariantDao());
        public IInheritanceGiftDomicileDao GetInheritanceGiftDomicileDao() => new InheritanceGiftDomicileDao(wrapped.GetInheritanceGiftDomicileDao());
        public IInheritanceGiftTaxableValueDao GetInheritanceGiftTaxableValueDao() => new InheritanceGiftTaxableValueDao(wrapped.GetInheritanceGiftTaxableValueDao());
        public IInheritanceGiftTaxPayerDao GetInheritanceGiftTaxPayerDao() => new InheritanceGiftTaxPayerDao(wrapped.GetInheritanceGiftTaxPayerDao());
        public IInheritanceGiftVariantDao GetInheritanceGiftVariantDao() => new InheritanceGiftVariantDao(wrapped.GetInheritanceGiftVariantDao());
        public IProfitCapitalDetailsDao GetProfitCapitalDetailsDao() => new ProfitCapitalDetailsDao(wrapped.GetProfitCapitalDetailsDao());
        public IProfitCapitalDomicileDao GetProfitCapitalDomicileDao() => new ProfitCapitalDomicileDao(wrapped.GetProfitCapitalDomicileDao());
        public IProfitCapitalTaxPayerDao GetProfitCapitalTaxPayerDao() => new ProfitCapitalTaxPayerDao(wrapped.GetProfitCapitalTaxPayerDao());
        public IProfitCapitalTaxableValuesDao GetProfitCapitalTaxableValuesDao() => new ProfitCapitalTaxableValuesDao(wrapped.GetProfitCapitalTaxableValuesDao());
        public IProfitCapitalVariantDao GetProfitCapitalVariantDao() => new ProfitCapitalVariantDao(wrapped.GetProfitCapitalVariantDao());
        public ILossesCarriedForwardDao GetLossesCarriedForwardDao() => new LossesCarriedForwardDao(wrapped.GetLossesCarriedForwardDao());
        /// <summary>
        /// Profit capital domicile data shares the DomicileData entity with the provision,
        /// providence capital and real estate sale domicile data stores, but each has its own
        /// logging wrapper.
        /// </summary>
        public IProfitCapitalDomicileDataDao GetProfitCapitalDomicileDataDao() => new ProfitCapitalDomicileDataDao(wrapped.GetProfitCapitalDomicileDataDao());
        public IProfitCapitalTaxReformOasiFinancingDao GetProfitCapitalTaxReformOasiFinancingDao() => new ProfitCapitalTaxReformOasiFinancingDao(wrapped.GetProfitCapitalTaxReformOasiFinancingDao());
        public IExcelScenarioDao GetExcelScenarioDao() => new ExcelScenarioDao(wrapped.GetExcelScenarioDao());
        public IExcelValueDao GetExcelValueDao() => new ExcelValueDao(wrapped.GetExcelValueDao());
        public ILifeAnnuityWithdrawalPlanCalculatorDao GetLifeAnnuityWithdrawalPlanCalculatorDao() => new LifeAnnuityWithdrawalPlanCalculatorDao(wrapped.GetLifeAnnuityWithdrawalPlanCalculatorDao());
        public ILifeAnnuityWithdrawalPlanCalculatorPlanDao GetLifeAnnuityWithdrawalPlanCalculatorPlanDao() => new LifeAnnuityWithdrawalPlanCalculatorPlanDao(wrapped.GetLifeAnnuityWithdrawalPlanCalculatorPlanDao());
        public ILobCalculatorDao GetLobCalculatorDao() => new LobCalculatorDao(wrapped.GetLobCalculatorDao());
        public ILobCalculatorDataDao GetLobCalculatorDataDao() => new LobCalculatorDataDao(wrapped.GetLobCalculatorDataDao());
        public ILobCalculatorPlanDefinitionDao GetLobCalculatorPlanDefinitionDao() => new LobCalculatorPlanDefinitionDao(wrapped.GetLobCalculatorPlanDefinitionDao());
        public ILobCalculatorAgeGroupDao GetLobCalculatorAgeGroupDao() => new LobCalculatorAgeGroupDao(wrapped.GetLobCalculatorAgeGroupDao());
        public IOasiNonGainfulCalculatorDao GetOasiNonGainfulCalculatorDao() => new OasiNonGainfulCalculatorDao(wrapped.GetOasiNonGainfulCalculatorDao());
        /// <summary>
        /// The getters here drop Calculator from their names, though the interfaces keep it.
        /// </summary>
        public IOasiNonGainfulCalculatorAssetDao GetOasiNonGainfulAssetDao() => new OasiNonGainfulCalculatorAssetDao(wrapped.GetOasiNonGainfulAssetDao());
        /// <summary>
        /// The logging class name is spelled OasiNonGainfulrCalculatorPensionDao.
        /// </summary>
        public IOasiNonGainfulCalculatorPensionDao GetOasiNonGainfulPensionDao() => new OasiNonGainfulrCalculatorPensionDao(wrapped.GetOasiNonGainfulPensionDao());
        public IOasiBenefitCalculatorDao GetOasiBenefitCalculatorDao() => new OasiBenefitCalculatorDao(wrapped.GetOasiBenefitCalculatorDao());
        public IOasiBenefitCalculatorDefinitionsDao GetOasiBenefitCalculatorDefinitionsDao() => new OasiBenefitCalculatorDefinitionsDao(wrapped.GetOasiBenefitCalculatorDefinitionsDao());
        public IOasiBenefitCalculatorIndividualAccountDao GetOasiBenefitCalculatorIndividualAccountDao() => new OasiBenefitCalculatorIndividualAccountDao(wrapped.GetOasiBenefitCalculatorIndividualAccountDao());
        public IOasiSelfEmployedDao GetOasiSelfEmployedDao() => new OasiSelfEmployedDao(wrapped.GetOasiSelfEmployedDao());
        public IOasiSelfEmployedEquityCapitalDao GetOasiSelfEmployedEquityCapitalDao() => new OasiSelfEmployedEquityCapitalDao(wrapped.GetOasiSelfEmployedEquityCapitalDao());
        public IOasiSelfEmployedRelevantIncomeDao GetOasiSelfEmployedRelevantIncomeDao() => new OasiSelfEmployedRelevantIncomeDao(wrapped.GetOasiSelfEmployedRelevantIncomeDao());
    }
}
