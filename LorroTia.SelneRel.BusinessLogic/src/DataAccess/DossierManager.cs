/*
 * Loads and saves a dossier together with its dependent variant and calculator data. Every child
 * manager is built on the same unit of work this manager received, so all reads and writes in one
 * call share it. GetDossier reads the dossier row first and then fills each child collection or
 * single calculator by dossier id. SaveDossier writes the dossier row first and then hands the
 * whole dossier to each child manager. GetDossiers returns the rows only. No method here commits;
 * the caller that owns the unit of work must call Commit afterwards, as DossierFacade does.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// DossierManager
    /// </summary>
    internal class DossierManager : ManagerBase
    {
        #region constructor (1)

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="unitOfWork"></param>
        public DossierManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        #endregion constructor (1)

        #region methods (3)

        /// <summary>
        /// Gets the dossier.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        /// <returns><see cref="Dossier"/></returns>
        public Dossier GetDossier(int dossierId)
        {
            // A missing dossier comes back as null. It then skips all child loading and is
            // returned unchanged.
            Dossier dossier = UnitOfWork.GetDossierDao().GetItem(dossierId);

            if (dossier != null)
            {
                // Each child manager is created on the shared UnitOfWork, so its reads run in the
                // same unit as the dossier read.
                IncomeVariantManager incomeVariantManager = new IncomeVariantManager(UnitOfWork);
                // Collection<T> takes an IList and throws ArgumentNullException on null, so each
                // child lookup must return a list, even an empty one.
                dossier.IncomeVariants =
                    new Collection<IncomeVariant>(incomeVariantManager.GetIncomeVariantsByDossier(dossierId));

                ProvidencecapitalVariantManager providencecapitalVariantManager =
                    new ProvidencecapitalVariantManager(UnitOfWork);
                dossier.ProvidencecapitalVariants =
                    new Collection<ProvidenceCapitalVariant>(
                        providencecapitalVariantManager.GetProvidencecapitalVariantsByDossier(dossierId));

                RealestateSaleVariantManager realestateSaleVariantManager = new RealestateSaleVariantManager(UnitOfWork);
                dossier.RealestateSaleVariants =
                    new Collection<RealestateSaleVariant>(
                        realestateSaleVariantManager.GetRealestateSaleVariantsByDossier(dossierId));

                InheritanceGiftVariantManager inheritanceGiftVariantManager =
                    new InheritanceGiftVariantManager(UnitOfWork);
                dossier.InheritanceGiftVariants =
                    new Collection<InheritanceGiftVariant>(
                        inheritanceGiftVariantManager.GetInheritanceGiftVariantsByDossier(dossierId));

                LegalBodyVariantManager legaleBodyVariantManager = new LegalBodyVariantManager(UnitOfWork);
                // Profit capital variants are read through LegalBodyVariantManager, not through a
                // manager of their own name.
                dossier.ProfitCapitalVariants =
                    new Collection<ProfitCapitalVariant>(
                        legaleBodyVariantManager.GetProfitCapitalVariantsByDossier(dossierId));

                ExcelScenarioManager excelScenarioManager = new ExcelScenarioManager(UnitOfWork);
                dossier.ExcelScenarios =
                    new Collection<ExcelScenario>(
                        excelScenarioManager.GetExcelScenariosByDossier(dossierId));

                Providence3ARoiVariantManager providence3ARoiVariantManager =
                    new Providence3ARoiVariantManager(UnitOfWork);
                dossier.Providence3aRoiVariants =
                    new Collection<Providence3ARoiVariant>(
                        providence3ARoiVariantManager.GetProvidence3ARoiVariantsByDossier(dossierId));

                LifeAnnuityWithdrawalPlanCalculatorManager lifeAnnuityWithdrawalPlanCalculatorManager = new LifeAnnuityWithdrawalPlanCalculatorManager(UnitOfWork);
                // The dossier holds one calculator here, not a collection. Only the first record
                // returned is kept, and the property is null when the dossier has none. For
                // example, two stored records leave only the first attached.
                dossier.LifeAnnuityWithdrawalPlanCalculator = lifeAnnuityWithdrawalPlanCalculatorManager.GeLifeAnnuityWithdrawalPlanCalculatorByDossier(dossierId).FirstOrDefault();

                ProvisionVariantManager provisionVariantManager = new ProvisionVariantManager(UnitOfWork);
                // The element type is fully qualified because this ProvisionVariant lives in the
                // BusinessObjects.Provision namespace.
                dossier.ProvisionVariants =
                    new Collection<LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant>(
                        provisionVariantManager.GetProvisionVariantsByDossier(dossierId));

                OasiNonGainfulCalculatorManager oasiNonGainfulCalculatorManager = new OasiNonGainfulCalculatorManager(UnitOfWork);
                dossier.OasiNonGainfulCalculators = new Collection<OasiNonGainful>(oasiNonGainfulCalculatorManager.GetOasiNonGainfulCalculatorByDossier(dossierId));

                OasiBenefitCalculatorManager oasiBenefitCalculatorManager = new OasiBenefitCalculatorManager(UnitOfWork);
                // As with the withdrawal plan calculator, only the first OASI benefit calculator
                // is attached, or null if none exists.
                dossier.OasiBenefitCalculator = oasiBenefitCalculatorManager.GetCalculatorByDossier(dossierId).FirstOrDefault();

                LobCalculatorManager lobCalculatorManager = new LobCalculatorManager(UnitOfWork);
                dossier.LobCalculators = new Collection<LobCalculator>(lobCalculatorManager.GetCalculatorByDossier(dossierId));

                OasiSelfEmployedManager oasiSelfEmployedManager = new OasiSelfEmployedManager(UnitOfWork);
                dossier.OasiSelfEmployedCalculators = new Collection<OasiSelfEmployed>(oasiSelfEmployedManager.GetOasiSelfEmployedByDossier(dossierId));
            }

            // Returns either null or a dossier with every child property assigned above.
            return dossier;
        }

        /// <summary>
        /// Gets the dossiers.
        /// </summary>
        /// <returns>A list of <see cref="Dossier"/> objects or an empty list</returns>
        public IList<Dossier> GetDossiers()
        {
            // No child manager runs here, so the dossiers in this list do not get their variant
            // collections filled by this method. ToList turns the DAO result into a list before
            // the caller commits.
            return UnitOfWork.GetDossierDao().GetItems().ToList();
        }

        /// <summary>
        /// Saves the dossier.
        /// </summary>
        /// <param name="dossier">The dossier.</param>
        /// <returns><see cref="Dossier"/></returns>
        public Dossier SaveDossier(Dossier dossier)
        {
            // The dossier row is written before any child, and each child manager then receives
            // the whole dossier. If any save throws, the later savers do not run, and the
            // exception reaches the caller before it can commit.
            UnitOfWork.GetDossierDao().SaveItem(dossier);

            new IncomeVariantManager(UnitOfWork).SaveIncomeVariants(dossier);
            new ProvidencecapitalVariantManager(UnitOfWork).SaveProvidencecapitalVariants(dossier);
            new RealestateSaleVariantManager(UnitOfWork).SaveRealestateSaleVariants(dossier);
            new InheritanceGiftVariantManager(UnitOfWork).SaveInheritanceGiftVariants(dossier);
            new LegalBodyVariantManager(UnitOfWork).SaveProfitCapitalVariants(dossier);
            // The 3a ROI variants are saved through SaveIxsaNiaVariants, whose name differs from
            // the GetProvidence3ARoiVariantsByDossier call used when loading.
            new Providence3ARoiVariantManager(UnitOfWork).SaveIxsaNiaVariants(dossier);
            new ProvisionVariantManager(UnitOfWork).SaveProvisionVariants(dossier);

            ExcelScenarioManager excelScenarioManager = new ExcelScenarioManager(UnitOfWork);
            // These are the same excel scenarios that ExcelScenarioFacade.SaveExcelScenarios can
            // also save on its own.
            excelScenarioManager.SaveExcelScenarios(dossier);

            LifeAnnuityWithdrawalPlanCalculatorManager lifeAnnuityWithdrawalPlanCalculatorManager = new LifeAnnuityWithdrawalPlanCalculatorManager(UnitOfWork);
            lifeAnnuityWithdrawalPlanCalculatorManager.SaveCalculatorByDossier(dossier);

            OasiNonGainfulCalculatorManager oasiNonGainfulCalculatorManager = new OasiNonGainfulCalculatorManager(UnitOfWork);
            oasiNonGainfulCalculatorManager.SaveCalculatorByDossier(dossier);

            OasiBenefitCalculatorManager oasiBenefitCalculatorManager = new OasiBenefitCalculatorManager(UnitOfWork);
            oasiBenefitCalculatorManager.SaveCalculatorByDossier(dossier);

            LobCalculatorManager lobCalculatorManager = new LobCalculatorManager(UnitOfWork);
            lobCalculatorManager.SaveCalculatorByDossier(dossier);

            OasiSelfEmployedManager oasiSelfEmployedManager = new OasiSelfEmployedManager(UnitOfWork);
            oasiSelfEmployedManager.SaveOasiSelfEmployedByDossier(dossier);

            // Returns the instance that was passed in, not a reloaded copy.
            return dossier;
        }

        #endregion methods (3)
    }
}
