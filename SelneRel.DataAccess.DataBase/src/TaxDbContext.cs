/*
 * Defines the Entity Framework 6 context for the tax database, with one DbSet per entity type,
 * grouped by area: dossiers and persons, income, providence capital, IxsaNia, real estate sales,
 * inheritance and gifts, profit and capital, provision planning, Excel scenarios and several
 * calculators. OnModelCreating adds no configuration, so the model comes only from EF conventions
 * and attributes on the entity classes. Instances handed out by DbContextFactory have change
 * detection and lazy loading switched off, so code using them must load related data and mark
 * changes explicitly.
 */
using System.Data.Common;
using System.Data.Entity;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase
{
    /// <summary>
    /// Klasse: TaxDbContext
    /// </summary>
    public class TaxDbContext : DbContext
    {
        #region dbsets

        /// <summary>
        /// EF assigns each DbSet property when the context is constructed, which needs the setter;
        /// under EF6 defaults the table name follows the entity class, not the property name, so
        /// renaming a property alone does not move data.
        /// </summary>
        public DbSet<VersionEntity> Versions { get; set; }
        public DbSet<DossierEntity> Dossiers { get; set; }
        public DbSet<FamilyEntity> Families { get; set; }
        public DbSet<ChildEntity> Children { get; set; }
        public DbSet<PersonEntity> Persons { get; set; }
        public DbSet<EnterpriseEntity> Enterprises { get; set; }

        /// <summary>
        /// Property names here mix plural and singular forms, such as IncomeDetailVarious and
        /// IncomeTaxPayerRepartitionIncome; queries must use the exact names as they stand.
        /// </summary>
        public DbSet<IncomeVariantEntity> IncomeVariants { get; set; }
        public DbSet<IncomeTaxPayerEntity> IncomeTaxPayers { get; set; }
        public DbSet<IncomeTaxPayerRepartitionAssetsEntity> IncomeTaxPayerRepartitionAssets { get; set; }
        public DbSet<IncomeTaxPayerRepartitionIncomeEntity> IncomeTaxPayerRepartitionIncome { get; set; }
        public DbSet<IncomeDomicileEntity> IncomeDomiciles { get; set; }
        public DbSet<IncomeDomicileDataEntity> IncomeDomicileDatas { get; set; }
        public DbSet<IncomeTaxableValueEntity> IncomeTaxableValues { get; set; }
        public DbSet<IncomeDetailEntity> IncomeDetails { get; set; }
        public DbSet<IncomeDetailAssetEntity> IncomeDetailAssets { get; set; }
        public DbSet<IncomeDetailBusinessEntity> IncomeDetailBusinesses { get; set; }
        public DbSet<IncomeDetailDebtEntity> IncomeDetailDebts { get; set; }
        public DbSet<IncomeDetailPurchaseEntity> IncomeDetailPurchases { get; set; }
        public DbSet<IncomeDetailPensionEntity> IncomeDetailPensions { get; set; }
        public DbSet<IncomeDetailThirdPartyChildCareEntity> IncomeDetailThirdPartyChildCares { get; set; }
        public DbSet<IncomeDetailRealEstateEntity> IncomeDetailRealEstates { get; set; }
        public DbSet<IncomeDetailVariousEntity> IncomeDetailVarious { get; set; }
        public DbSet<IncomeDetailCorrectionEntity> IncomeDetailCorrections { get; set; }
        public DbSet<IncomeDetailRepartitionAssetsEntity> IncomeDetailRepartitionAssets { get; set; }
        public DbSet<IncomeDetailRepartitionIncomeEntity> IncomeDetailRepartitionIncome { get; set; }

        public DbSet<IncomeCreditsPaymentsEntity> IncomeCreditsPayments { get; set; }

        /// <summary>
        /// These properties spell Providencecapital with a lowercase c while the entity types use
        /// ProvidenceCapital; code must use the property spelling.
        /// </summary>
        public DbSet<ProvidenceCapitalVariantEntity> ProvidencecapitalVariants { get; set; }
        public DbSet<ProvidenceCapitalTaxPayerEntity> ProvidencecapitalTaxPayers { get; set; }
        public DbSet<ProvidenceCapitalDomicileEntity> ProvidencecapitalDomiciles { get; set; }
        public DbSet<ProvidenceCapitalDomicileDataEntity> ProvidencecapitalDomicileDatas { get; set; }
        public DbSet<ProvidenceCapitalTaxableValueEntity> ProvidencecapitalTaxableValues { get; set; }
        public DbSet<ProvidenceCapitalPaymentEntity> ProvidencecapitalPayments { get; set; }

        /// <summary>
        /// The IxsaNia area, like the other areas, starts with its own variant set, here followed
        /// by person, contract and capital payment sets.
        /// </summary>
        public DbSet<IxsaNiaVariantEntity> IxsaNiaVariants { get; set; }
        public DbSet<IxsaNiaPersonEntity> IxsaNiaPersons { get; set; }
        public DbSet<IxsaNiaContractEntity> IxsaNiaContracts { get; set; }
        public DbSet<IxsaNiaCapitalPaymentEntity> IxsaNiaCapitalPayments { get; set; }
        
        public DbSet<RealestateSaleVariantEntity> RealestateSaleVariants { get; set; }
        public DbSet<RealestateSaleTaxPayerEntity> RealestateSaleTaxPayers { get; set; }
        public DbSet<RealestateSaleDomicileEntity> RealestateSaleDomiciles { get; set; }
        public DbSet<RealestateSaleDomicileDataEntity> RealestateSaleDomicileDatas { get; set; }
        public DbSet<RealestateSaleTaxableValueEntity> RealestateSaleTaxableValues { get; set; }
        public DbSet<RealestateInvestmentEntity> RealestateInvestments { get; set; }

        public DbSet<InheritanceGiftVariantEntity> InheritanceGiftVariants { get; set; }
        public DbSet<InheritanceGiftTaxPayerEntity> InheritanceGiftTaxPayers { get; set; }
        public DbSet<InheritanceGiftDomicileEntity> InheritanceGiftDomiciles { get; set; }
        public DbSet<InheritanceGiftTaxableValueEntity> InheritanceGiftTaxableValues { get; set; }

        /// <summary>
        /// Unlike most areas, these properties use singular names such as ProfitCapitalVariant;
        /// LossesCarriedForward belongs to this group although it lacks the ProfitCapital prefix.
        /// </summary>
        public DbSet<ProfitCapitalVariantEntity> ProfitCapitalVariant { get; set; }
        public DbSet<ProfitCapitalTaxPayerEntity> ProfitCapitalTaxPayer { get; set; }
        public DbSet<ProfitCapitalDomicileEntity> ProfitCapitalDomicile { get; set; }
        public DbSet<ProfitCapitalDomicileDataEntity> ProfitCapitalDomicileData { get; set; }
        public DbSet<ProfitCapitalTaxableValuesEntity> ProfitCapitalTaxableValues { get; set; }
        public DbSet<ProfitCapitalDetailsEntity> ProfitCapitalDetails { get; set; }
        public DbSet<LossesCarriedForwardEntity> LossesCarriedForward { get; set; }
        public DbSet<ProfitCapitalTaxReformOasiFinancingEntity> ProfitCapitalTaxReformOasiFinancing { get; set; }
        
        /// <summary>
        /// The largest group, mixing plan, employment, insurance, pension pillar and asset sets;
        /// names are mostly singular, except ProvisionVariants and ProvisionDomicileDatas.
        /// </summary>
        public DbSet<ProvisionVariantEntity> ProvisionVariants { get; set; }
        public DbSet<ProvisionDomicileDataEntity> ProvisionDomicileDatas { get; set; }
        public DbSet<ProvisionGeneralSettingsEntity> ProvisionGeneralSettings { get; set; }
        public DbSet<ProvisionEntity> Provision { get; set; }
        public DbSet<EarnedIncomeDetailsEntity> EarnedIncomeDetails { get; set; }
        public DbSet<EmploymentEntity> Employment { get; set; }
        public DbSet<DailyAllowanceInsuranceEntity> DailyAllowanceInsurance { get; set; }
        public DbSet<PartialRetirementEntity> PartialRetirement { get; set; }
        public DbSet<FirstPillarDetailsEntity> FirstPillarDetails { get; set; }
        public DbSet<OasiSimplifiedEntity> OasiSimplified { get; set; }
        public DbSet<OasiIndividualAccountEntity> OasiIndividualAccount { get; set; }
        public DbSet<OasiIndividualAccountEntryEntity> OasiIndividualAccountEntry { get; set; }
        public DbSet<AccidentInsuranceDetailsEntity> AccidentInsuranceDetails { get; set; }
        public DbSet<AccidentInsuranceEntity> AccidentInsurance { get; set; }
        public DbSet<LobDetailsEntity> LobDetails { get; set; }
        public DbSet<LobPlanEntity> LobPlan { get; set; }
        public DbSet<LobPlanRetirementBenefitsEntity> LobPlanRetirementBenefits { get; set; }
        public DbSet<LobWithdrawalEntryEntity> LobWithdrawalEntry { get; set; }
        public DbSet<LobPurchaseEntryEntity> LobPurchaseEntry { get; set; }
        public DbSet<LobPlanDefinitionEntity> LobPlanDefinition { get; set; }
        public DbSet<SavingContributionEntity> SavingContribution { get; set; }
        public DbSet<VestedBenefitsAccountEntity> VestedBenefitsAccount { get; set; }
        public DbSet<VestedBenefitsPolicyEntity> VestedBenefitsPolicy { get; set; }
        public DbSet<BridgingPensionEntity> BridgingPension { get; set; }
        public DbSet<ThirdPillarDetailsEntity> ThirdPillarDetails { get; set; }
        public DbSet<ThirdPillarPolicyEntity> ThirdPillarPolicy { get; set; }
        public DbSet<ThirdPillarAccountEntity> ThirdPillarAccount { get; set; }
        public DbSet<AssetsDetailEntity> AssetsDetail { get; set; }
        public DbSet<AssetRealEstateEntity> AssetRealEstate { get; set; }
        public DbSet<AssetSecurityEntity> AssetSecurity { get; set; }
        public DbSet<AssetMiscellaneousEntity> AssetMiscellaneous { get; set; }
        public DbSet<ProvisionPersonalSettingsEntity> ProvisionPersonalSettings { get; set; }

        /// <summary>
        /// Excel scenarios and their values are kept in two sets without a variant set of their
        /// own.
        /// </summary>
        public DbSet<ExcelScenarioEntity> ExcelScenarios { get; set; }
        public DbSet<ExcelValueEntity> ExcelValues { get; set; }

        /// <summary>
        /// LifeAnnuityWithdrawalPlan holds the plan entity and LifeAnnuityWithdrawalPlanCalculators
        /// the calculator entity, so property and type names line up differently here than
        /// elsewhere.
        /// </summary>
        public DbSet<LifeAnnuityWithdrawalPlanCalculatorPlanEntity> LifeAnnuityWithdrawalPlan { get; set; }
        public DbSet<LifeAnnuityWithdrawalPlanCalculatorEntity> LifeAnnuityWithdrawalPlanCalculators{ get; set; }
        
        public DbSet<LobCalculatorEntity> LobCalculators { get; set; }
        public DbSet<LobCalculatorDataEntity> LobCalculatorData { get; set; }
        public DbSet<LobCalculatorPlanDefinitionEntity> LobCalculatorPlanDefinitions { get; set; }
        public DbSet<LobCalculatorAgeGroupEntity> LobCalculatorAgeGroups { get; set; }
        
        /// <summary>
        /// The companions of OasiBenefitCalculator are shortened to OasiDefinitions and
        /// OasiIndividualAccounts; the latter is a different set from OasiIndividualAccount in the
        /// provision area, which maps another entity type.
        /// </summary>
        public DbSet<OasiBenefitCalculatorEntity> OasiBenefitCalculator { get; set; }
        public DbSet<OasiBenefitCalculatorDefinitionEntity> OasiDefinitions { get; set; }
        public DbSet<OasiBenefitCalculatorIndividualAccountEntity> OasiIndividualAccounts { get; set; }

        public DbSet<OasiNonGainfulCalculatorEntity> OasiNonGainfulCalculators { get; set; }
        public DbSet<OasiNonGainfulCalculatorAssetEntity> OasiNonGainfulAssets { get; set; }
        public DbSet<OasiNonGainfulCalculatorPensionEntity> OasiNonGainfulPension { get; set; }

        public DbSet<OasiSelfEmployedEntity> OasiSelfEmployeds { get; set; }
        public DbSet<OasiSelfEmployedRelevantIncomeEntity> OasiSelfEmployedRelevantIncomes { get; set; }
        public DbSet<OasiSelfEmployedEquityCapitalEntity> OasiSelfEmployedEquityCapitals { get; set; }
        
        #endregion

        #region constructor

        /// <summary>
        /// Leaves connection lookup to the base DbContext convention, which resolves the database
        /// from this class's name or a matching connection string in configuration.
        /// </summary>
        public TaxDbContext()
        {
            
        }
        /// <summary>
        /// Builds the context over a caller's connection; with contextOwnsConnection true,
        /// disposing the context also disposes the connection, and with false the caller must
        /// dispose it, which lets several contexts share one connection.
        /// </summary>
        public TaxDbContext(DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection)
        {
        }

        #endregion

        /// <summary>
        /// EF6 calls this once per context type, when the model is first needed, and caches the
        /// result for every later instance in the process; no mappings are added and the base
        /// method is not called, so only conventions and entity attributes shape the model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {            
            if (modelBuilder == null)
            {
                throw new System.ArgumentNullException("modelBuilder");
            }
        }
    }
}
