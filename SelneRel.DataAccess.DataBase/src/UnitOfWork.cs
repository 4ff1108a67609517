/*
 * Groups work on the tax database around one connection per instance, optionally inside a
 * System.Transactions scope. The constructor gets the connection from DbContextFactory and, when
 * asked, opens the scope. Every getter then builds a new DAO on that same connection, and
 * GetDbTaskManager builds a context and task manager on it only when no scope exists. Callers call
 * Commit to mark the scope complete and must dispose the instance, which disposes the connection
 * and then the scope, where the transaction is committed or rolled back.
 */
using SelneRel.DataAccess.DataBase.Dao;
using SelneRel.DataAccess.DataBase.Exceptions;
using System;
using System.Data.Common;
using System.Transactions;
using LorroTia.EvriVia.Logging;
using SelneRel.DataAccess.DataBase.Properties;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase
{
    /// <summary>
    /// Apart from the logger, the only state is the connection and the optional scope, both fixed
    /// at construction and never replaced.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(UnitOfWork));
        /// <summary>
        /// Shared by every DAO and task-manager context this instance hands out. Disposing the unit
        /// of work disposes it, so none of those objects should be used afterwards.
        /// </summary>
        private readonly DbConnection dbConnection;
        /// <summary>
        /// Null when the instance was built with useTransaction false; Commit, GetDbTaskManager and
        /// Dispose all branch on this.
        /// </summary>
        private readonly TransactionScope transactionScope;

        /// <summary>
        /// Both flags default to true, so a bare new UnitOfWork() runs inside a transaction scope
        /// and passes true for foreign key enforcement when creating its connection.
        /// </summary>
        public UnitOfWork(bool useTransaction = true, bool enforceForeignKeyConstraints = true)
        {
            // Created even if no DAO is ever requested; only Dispose releases it.
            dbConnection = DbContextFactory.CreateDbConnection(enforceForeignKeyConstraints);
            if (useTransaction)
            {
                // TransactionScopeOption.Required joins a transaction already ambient on this
                // thread or else starts a new one. new TimeSpan(1, 0, 0, 0) is one day and zero
                // hours, minutes and seconds. The scope stays ambient on the creating thread until
                // disposed, so disposal belongs on that same thread.
                transactionScope = new TransactionScope(TransactionScopeOption.Required, new TimeSpan(1, 0, 0, 0));
            }
        }

        /// <summary>
        /// This only marks the scope complete; the actual commit happens when Dispose disposes the
        /// scope, and a scope disposed without this call rolls back. Without a scope this does
        /// nothing. Calling Complete twice on the same scope throws InvalidOperationException.
        /// </summary>
        public void Commit()
        {
            transactionScope?.Complete();
        }
        /// <summary>
        /// Refused whenever a scope exists, which is whenever the constructor got useTransaction
        /// true. With useTransaction false, each call builds a new context on the shared connection
        /// and wraps it in the back end's task manager.
        /// </summary>
        public IDbTaskManager GetDbTaskManager()
        {
            // The error is logged before throwing, so a misuse shows in the log even if the caller
            // swallows the exception.
            if (transactionScope != null)
            {
                Logger.Error("DbTaskManager cannot be used with a transaction");
                throw new InvalidOperationException(Resources.ExceptionMessageDbTaskManagerDoesNotSupportTransaction);
            }
            // The context is built over the existing connection instead of a fresh one, so the
            // task manager talks to the database through the same connection as the DAOs.
            var context = DbContextFactory.CreateContext(dbConnection);
            return DbContextFactory.GetDbTaskManager(context);
        }
        /// <summary>
        /// Every getter from here on follows one pattern: it constructs a new DAO on each call,
        /// with no caching, passing the shared connection. Two calls therefore give two DAO objects
        /// over one connection.
        /// </summary>
        public IVersionDao GetVersionDao()
        {
            return new VersionDbDao(dbConnection);
        }

        /// <summary>
        /// Getters work the same with or without a scope, unlike GetDbTaskManager.
        /// </summary>
        public IDossierDao GetDossierDao()
        {
            return new DossierDbDao(dbConnection);
        }

        public IFamilyDao GetFamilyDao()
        {
            return new FamilyDbDao(dbConnection);
        }
        /// <summary>
        /// A DAO obtained here is usable only while this unit of work is undisposed, because
        /// Dispose disposes the connection the DAO was given.
        /// </summary>
        public IPersonDao GetPersonDao()
        {
            return new PersonDbDao(dbConnection);
        }
        public IChildDao GetChildDao()
        {
            return new ChildDbDao(dbConnection);
        }
        public IEnterpriseDao GetEnterpriseDao()
        {
            return new EnterpriseDbDao(dbConnection);
        }
        public IIncomeDetailDao GetIncomeDetailDao()
        {
            return new IncomeDetailDbDao(dbConnection);
        }
        public IIncomeVariantDao GetIncomeVariantDao()
        {
            return new IncomeVariantDbDao(dbConnection);
        }
        public IIncomeTaxPayerDao GetIncomeTaxPayerDao()
        {
            return new IncomeTaxPayerDbDao(dbConnection);
        }
        public IIncomeTaxPayerRepartitionAssetsDao GetIncomeTaxPayerRepartitionAssetsDao()
        {
            return new IncomeTaxPayerRepartitionAssetsDbDao(dbConnection);
        }

        public IIncomeTaxPayerRepartitionIncomeDao GetIncomeTaxPayerRepartitionIncomeDao()
        {
            return new IncomeTaxPayerRepartitionIncomeDbDao(dbConnection);
        }

        public IIncomeDomicileDao GetIncomeDomicileDao()
        {
            return new IncomeDomicileDbDao(dbConnection);
        }

        public IIncomeDomicileDataDao GetIncomeDomicileDataDao()
        {
            return new IncomeDomicileDataDbDao(dbConnection);
        }
        public IIncomeTaxableValueDao GetIncomeTaxableValuesDao()
        {
            return new IncomeTaxableValueDbDao(dbConnection);
        }

        public IIncomeCreditsPaymentsDao GetIncomeCreditsPaymentsDao()
        {
            return new IncomeCreditsPaymentsDbDao(dbConnection);
        }
        public IIncomeDetailAssetDao GetIncomeDetailAssetDao()
        {
            return new IncomeDetailAssetDbDao(dbConnection);
        }
        public IIncomeDetailBusinessDao GetIncomeDetailBusinessDao()
        {
            return new IncomeDetailBusinessDbDao(dbConnection);
        }
        public IIncomeDetailCorrectionDao GetIncomeDetailCorrectionDao()
        {
            return new IncomeDetailCorrectionDbDao(dbConnection);
        }
        public IIncomeDetailDebtDao GetIncomeDetailDebtDao()
        {
            return new IncomeDetailDebtDbDao(dbConnection);
        }
        public IIncomeDetailPensionDao GetIncomeDetailPensionDao()
        {
            return new IncomeDetailPensionDbDao(dbConnection);
        }
        public IIncomeDetailPurchaseDao GetIncomeDetailPurchaseDao()
        {
            return new IncomeDetailPurchaseDbDao(dbConnection);
        }
        public IIncomeDetailThirdPartyChildCareDao GetIncomeDetailThirdPartyChildCareDao()
        {
            return new IncomeDetailThirdPartyChildCareDbDao(dbConnection);
        }
        public IIncomeDetailRealEstateDao GetIncomeDetailRealEstateDao()
        {
            return new IncomeDetailRealEstateDbDao(dbConnection);
        }
        public IIncomeDetailVariousDao GetIncomeDetailVariousDao()
        {
            return new IncomeDetailVariousDbDao(dbConnection);
        }
        public IIncomeDetailRepartitionAssetsDao GetIncomeDetailRepartitionAssetsDao()
        {
            return new IncomeDetailRepartitionAssetsDbDao(dbConnection);
        }

        public IIncomeDetailRepartitionIncomeDao GetIncomeDetailRepartitionIncomeDao()
        {
            return new IncomeDetailRepartitionIncomeDbDao(dbConnection);
        }

        public IProvidenceCapitalDomicileDao GetProvidencecapitalDomicileDao()
        {
            return new ProvidenceCapitalDomicileDbDao(dbConnection);
        }

        public IProvidence3ARoiContractDao GetProvidencec3ARoiContractDao()
        {
            return new Providence3ARoiContractDbDao(dbConnection);
        }

        public IProvidence3ARoiCapitalPaymentDao GetProvidencec3ARoiCapitalPaymentDao()
        {
            return new Providence3ARoiCapitalPaymentDbDao(dbConnection);
        }

        public IProvidenceCapitalDomicileDataDao GetProvidencecapitalDomicileDataDao()
        {
            return new ProvidenceCapitalDomicileDataDbDao(dbConnection);
        }

        public IProvidenceCapitalTaxableValueDao GetProvidencecapitalTaxableValueDao()
        {
            return new ProvidenceCapitalTaxableValueDbDao(dbConnection);
        }
        public IProvidenceCapitalPaymentDao GetProvidencecapitalPaymentDao()
        {
            return new ProvidenceCapitalPaymentDbDao(dbConnection);
        }

        public IProvidenceCapitalTaxPayerDao GetProvidencecapitalTaxPayerDao()
        {
            return new ProvidenceCapitalTaxPayerDbDao(dbConnection);
        }

        public IProvidence3ARoiPersonDao GetProvidence3ARoiPersonDao()
        {
            return new Providence3ARoiPersonDbDao(dbConnection);
        }
        /// <summary>
        /// A new DAO on the interface needs a getter here of the same shape, constructed from
        /// dbConnection, so that it shares this unit of work's connection and scope lifetime.
        /// </summary>
        public IProvidenceCapitalVariantDao GetProvidencecapitalVariantDao()
        {
            return new ProvidenceCapitalVariantDbDao(dbConnection);
        }

        public IProvidence3ARoiCapitalVariantDao GetProvidence3ARoiVariantDao()
        {
            return new Providence3ARoiVariantDbDao(dbConnection);
        }

        public IRealestateInvestmentDao GetRealestateInvestmentDao()
        {
            return new RealestateInvestmentDbDao(dbConnection);
        }

        public IRealestateSaleDomicileDao GetRealestateSaleDomicileDao()
        {
            return new RealestateSaleDomicileDbDao(dbConnection);
        }

        public IRealestateSaleDomicileDataDao GetRealestateSaleDomicileDataDao()
        {
            return new RealestateSaleDomicileDataDbDao(dbConnection);
        }

        public IRealestateSaleTaxableValueDao GetRealestateSaleTaxableValueDao()
        {
            return new RealestateSaleTaxableValuesDbDao(dbConnection);
        }

        public IRealestateSaleTaxPayerDao GetRealestateSaleTaxPayerDao()
        {
            return new RealestateSaleTaxPayerDbDao(dbConnection);
        }

        public IRealestateSaleVariantDao GetRealestateSaleVariantDao()
        {
            return new RealestateSaleVariantDbDao(dbConnection);
        }

        public IInheritanceGiftDomicileDao GetInheritanceGiftDomicileDao()
        {
            return new InheritanceGiftDomicileDbDao(dbConnection);
        }

        public IInheritanceGiftTaxableValueDao GetInheritanceGiftTaxableValueDao()
        {
            return new InheritanceGiftTaxableValuesDbDao(dbConnection);
        }

        public IInheritanceGiftTaxPayerDao GetInheritanceGiftTaxPayerDao()
        {
            return new InheritanceGiftTaxPayerDbDao(dbConnection);
        }

        public IInheritanceGiftVariantDao GetInheritanceGiftVariantDao()
        {
            return new InheritanceGiftVariantDbDao(dbConnection);
        }

        public IProfitCapitalDetailsDao GetProfitCapitalDetailsDao()
        {
            return new ProfitCapitalDetailsDbDao(dbConnection);
        }

        public IProfitCapitalDomicileDao GetProfitCapitalDomicileDao()
        {
            return new ProfitCapitalDomicileDbDao(dbConnection);
        }

        public IProfitCapitalTaxPayerDao GetProfitCapitalTaxPayerDao()
        {
            return new ProfitCapitalTaxPayerDbDao(dbConnection);
        }

        public IProfitCapitalTaxableValuesDao GetProfitCapitalTaxableValuesDao()
        {
            return new ProfitCapitalTaxableValuesDbDao(dbConnection);
        }

        public IProfitCapitalVariantDao GetProfitCapitalVariantDao()
        {
            return new ProfitCapitalVariantDbDao(dbConnection);
        }

        public ILossesCarriedForwardDao GetLossesCarriedForwardDao()
        {
            return new LossesCarriedForwardDbDao(dbConnection);
        }

        public IProfitCapitalDomicileDataDao GetProfitCapitalDomicileDataDao()
        {
            return new ProfitCapitalDomicileDataDbDao(dbConnection);
        }

        public IProfitCapitalTaxReformOasiFinancingDao GetProfitCapitalTaxReformOasiFinancingDao()
        {
            return new ProfitCapitalTaxReformOasiFinancingDbDao(dbConnection);
        }

        public IProvsionVariantDao GetProvsionVariantDao()
        {
            return new ProvisionVariantDbDao(dbConnection);
        }

        public IProvisionDomicileDataDao GetProvisionDomicileDataDao()
        {
            return new ProvisionDomicileDataDbDao(dbConnection);
        }

        public IProvisionGeneralSettingsDao GetProvisionGeneralSettingsDao()
        {
            return new ProvisionGeneralSettingsDbDao(dbConnection);
        }

        public IProvisionDao GetProvisionDao()
        {
            return new ProvisionDbDao(dbConnection);
        }

        public IProvisionPersonalSettingsDao GetProvisionPersonalSettingsDao()
        {
            return new ProvisionPersonalSettingsDbDao(dbConnection);
        }
        public IAccidentInsuranceDetailsDao GetAccidentInsuranceDetailsDao()
        {
            return new AccidentInsuranceDetailsDbDao(dbConnection);
        }
        public IAccidentInsuranceDao GetAccidentInsuranceDao()
        {
            return new AccidentInsuranceDbDao(dbConnection);
        }
        public IEarnedIncomeDetailsDao GetEarnedIncomeDetailsDao()
        {
            return new EarnedIncomeDetailsDbDao(dbConnection);
        }
        public IEmploymentDao GetEmploymentDao()
        {
            return new EmploymentDbDao(dbConnection);
        }
        public IDailyAllowanceInsuranceDao GetAllowanceInsuranceDao()
        {
            return new DailyAllowanceInsuranceDbDao(dbConnection);
        }
        public IPartialRetirementDao GetPartialRetirementDao()
        {
            return new PartialRetirementDbDao(dbConnection);
        }
        public IFirstPillarDetailsDao GetFirstPillarDetailsDao()
        {
            return new FirstPillarDetailsDbDao(dbConnection);
        }
        public IOasiSimplifiedDao GetOasiSimplifiedDao()
        {
            return new OasiSimplifiedDbDao(dbConnection);
        }
        public IOasiIndividualAccountDao GetIndividualAccountDao()
        {
            return new OasiIndividualAccountDbDao(dbConnection);
        }

        public IOasiIndividualAccountEntryDao GetOasiIndividualAccountEntryDao()
        {
            return new OasiIndividualAccountEntryDbDao(dbConnection);
        }
        public ILobDetailsDao GetLobDetailsDao()
        {
            return new LobDetailsDbDao(dbConnection);
        }
        public ILobPlanDao GetLobPlanDao()
        {
            return new LobPlanDbDao(dbConnection);
        }
        public ILobPlanRetirementBenefitsDao GetLobPlanRetirementBenefitsDao()
        {
            return new LobPlanRetirementBenefitsDbDao(dbConnection);
        }
        public ILobWithdrawalEntryDao GetLobWithdrawalEntryDao()
        {
            return new LobWithdrawalEntryDbDao(dbConnection);
        }
        public ILobPurchaseEntryDao GetLobPurchaseEntryDao()
        {
            return new LobPurchaseEntryDbDao(dbConnection);
        }
        public ILobPlanDefinitionDao GetLobPlanDefinitionDao()
        {
            return new LobPlanDefinitionDbDao(dbConnection);
        }
        public ISavingContributionDao GetSavingContributionDao()
        {
            return new SavingContributionDbDao(dbConnection);
        }
        public IVestedBenefitsAccountDao GetVestedBenefitsAccountDao()
        {
            return new VestedBenefitsAccountDbDao(dbConnection);
        }
        public IVestedBenefitsPolicyDao GetVestedBenefitsPolicyDao()
        {
            return new VestedBenefitsPolicyDbDao(dbConnection);
        }

        public IBridgingPensionDao GetBridgingPensionDao()
        {
            return new BridgingPensionDbDao(dbConnection);
        }

        public IThirdPillarDetailsDao GetThirdPillarDetailsDao()
        {
            return new ThirdPillarDetailsDbDao(dbConnection);
        }
        public IThirdPillarAccountDao GetThirdPillarAccountDao()
        {
            return new ThirdPillarAccountDbDao(dbConnection);
        }
        public IThirdPillarPolicyDao GetThirdPillarPolicyDao()
        {
            return new ThirdPillarPolicyDbDao(dbConnection);
        }
        public IAssetDetailDao GetAssetDetailDao()
        {
            return new AssetsDetailDbDao(dbConnection);
        }
        public IAssetRealEstateDao GetAssetRealEstateDao()
        {
            return new AssetRealEstateDbDao(dbConnection);
        }
        public IAssetSecurityDao GetAssetSecurityDao()
        {
            return new AssetSecurityDbDao(dbConnection);
        }
        public IAssetMiscellaneousDao GetAssetMiscellaneousDao()
        {
            return new AssetMiscellaneousDbDao(dbConnection);
        }

        public IExcelScenarioDao GetExcelScenarioDao()
        {
            return new ExcelScenarioDao(dbConnection);
        }

        public IExcelValueDao GetExcelValueDao()
        {
            return new ExcelValueDao(dbConnection);
        }

        public ILifeAnnuityWithdrawalPlanCalculatorDao GetLifeAnnuityWithdrawalPlanCalculatorDao()
        {
            return new LifeAnnuityWithdrawalPlanCalculatorDbDao(dbConnection);
        }

        public ILifeAnnuityWithdrawalPlanCalculatorPlanDao GetLifeAnnuityWithdrawalPlanCalculatorPlanDao()
        {
            return new LifeAnnuityWithdrawalPlanCalculatorPlanDbDao(dbConnection);
        }

        public ILobCalculatorDao GetLobCalculatorDao()
        {
            return new LobCalculatorDbDao(dbConnection);
        }

        public ILobCalculatorDataDao GetLobCalculatorDataDao()
        {
            return new LobCalculatorDataDbDao(dbConnection);
        }

        public ILobCalculatorPlanDefinitionDao GetLobCalculatorPlanDefinitionDao()
        {
            return new LobCalculatorPlanDefinitionDbDao(dbConnection);
        }

        public ILobCalculatorAgeGroupDao GetLobCalculatorAgeGroupDao()
        {
            return new LobCalculatorAgeGroupDbDao(dbConnection);
        }

        /// <summary>
        /// Nothing checks whether the instance was already disposed. A getter called after Dispose
        /// still returns a DAO, built on the disposed connection.
        /// </summary>
        public IOasiNonGainfulCalculatorDao GetOasiNonGainfulCalculatorDao()
        {
            return new OasiNonGainfulCalculatorDbDao(dbConnection);
        }

        public IOasiNonGainfulCalculatorAssetDao GetOasiNonGainfulAssetDao()
        {
            return new OasiNonGainfulCalculatorCalculatorAssetDbDao(dbConnection);
        }

        public IOasiNonGainfulCalculatorPensionDao GetOasiNonGainfulPensionDao()
        {
            return new OasiNonGainfulCalculatorCalculatorPensionDbDao(dbConnection);
        }

        public IOasiBenefitCalculatorDao GetOasiBenefitCalculatorDao()
        {
            return new OasiBenefitCalculatorDbDao(dbConnection);
        }

        public IOasiBenefitCalculatorDefinitionsDao GetOasiBenefitCalculatorDefinitionsDao()
        {
            return new OasiBenefitCalculatorDefinitionsDbDao(dbConnection);
        }

        public IOasiBenefitCalculatorIndividualAccountDao GetOasiBenefitCalculatorIndividualAccountDao()
        {
            return new OasiBenefitCalculatorIndividualAccountDbDao(dbConnection);
        }

        public IOasiSelfEmployedDao GetOasiSelfEmployedDao()
        {
            return new OasiSelfEmployedDbDao(dbConnection);
        }

        public IOasiSelfEmployedEquityCapitalDao GetOasiSelfEmployedEquityCapitalDao()
        {
            return new OasiSelfEmployedEquityCapitalDbDao(dbConnection);
        }

        public IOasiSelfEmployedRelevantIncomeDao GetOasiSelfEmployedRelevantIncomeDao()
        {
            return new OasiSelfEmployedRelevantIncomeDbDao(dbConnection);
        }

        /// <summary>
        /// Runs the full cleanup and tells the garbage collector this instance needs no
        /// finalization. A using block around the unit of work calls this on exit, including when
        /// an exception escapes.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs only when disposing is true; a call with false does nothing here.
        /// Subclasses can add their own cleanup by overriding this method and calling the base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The connection goes first, so every DAO and task-manager context handed out
                // stops working here whatever the transaction outcome.
                dbConnection.Dispose();
                // Disposing the scope ends the transaction: it commits if Commit ran and rolls
                // back otherwise. Nested TransactionScope objects must be disposed in reverse
                // order of creation, so a scope created before this instance has to outlive it.
                transactionScope?.Dispose();
            }
        }
    }
}
