/*
 * Holds the one active dossier and shares it with a set of typed sub-repositories, each created on
 * first access and kept for the life of the instance. Construction, Clear and the unfiltered Load
 * all replace the dossier through SetActiveDossierInRepositories. Construction, Clear and Load are
 * each framed by BeforeRepositoryCleared and RepositoryLoaded. Database work goes through
 * RepositoryDbOperations, whose one-time setup is guarded by EnsureDbInitialized. Extra dossier
 * data travels beside the database file through AdditionalDossierDataHandler. A stored clone lets
 * callers ask whether the dossier has changed since TakeSnapshot.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.DataManager
{
    using LorroTia.SelneRel.Properties;

    /// <summary>
    ///     The data exchange hub for the application drivers.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// Becomes true once EnsureDbInitialized has started database setup; it is read and written
        /// only under initializedLock.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// The clone stored by TakeSnapshot. It stays null until the first snapshot, which makes
        /// HasChangedSinceLastSnapshot report true.
        /// </summary>
        private LorroTia.SelneRel.BusinessObjects.Dossier snapShot;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Repository));
        private static Repository _instance;
        private FamilyHelperClass _familyHelper;
        private EnterpriseHelperClass _enterpriseHelper;
        private IncomeVariantRepository _incomeVariants;
        private LegalBodyVariantRepository _legalBodyVariants;
        private EnterpriseRepository _enterprises;
        private ProvidenceCapitalVariantRepository _providenceCapitalVariants;
        private Providence3aRoiVariantRepository _providence3aRoiVariants;
        private RealestateSaleVariantRepository _realestateSaleVariants;
        private InheritanceGiftVariantRepository _inheritanceGiftVariants;
        private ExcelScenarioRepository _excelScenarios;
        private LifeAnnuityWithdrawalPlanCalculatorRepository _lifeAnnuityWithdrawalPlanCalculatorRepository;
        private OasiNonGainfulCalculatorRepository _oasiNonGainfulCalculatorRepository;
        private OasiBenefitCalculatorRepository _oasiBenefitCalculatorRepository;
        private LobCalculatorRepository _lobCalculatorRepository;
        private ProvisionVariantRepository _provisionVariantRepository;
        private OasiSelfEmployedRepository _oasiSelfEmployedRepository;
        private readonly object initializedLock = new object();

        /// <summary>
        /// Private constructor for preventing repository construction by other classes
        /// </summary>
        private Repository()
        {
            // Every instance starts with a fresh, unsaved dossier, so Dossier is set before any
            // caller can read it. The two events raised inside CreateNewDossier have no
            // subscribers at this point.
            CreateNewDossier();
        }

        /// <summary>
        ///     The repository instance creates a system instance at the first access.
        /// </summary>
        public static Repository Instance
        {
            // Builds the repository on the first read and returns that same object on every later
            // read.
            get { return _instance ?? (_instance = new Repository()); }
        }

        /// <summary>
        ///     The ongoing dossier
        /// </summary>
        public BusinessObjects.Dossier Dossier { get; private set; }

        /// <summary>
        ///     Gets the available dossiers.
        /// </summary>
        /// <value>The done dossiers.</value>
        public IList<Dossier> SavedDossiers
        {
            // Each read runs a new database query and returns a new list.
            get { return GetAvailableDossiers(); }
        }

        public FamilyHelperClass FamilyHelper
        {
            // Each helper and sub-repository property follows this pattern: it is created on the
            // first read and reused afterwards. SetActiveDossierInRepositories reads the
            // sub-repositories, which creates them.
            get { return _familyHelper ?? (_familyHelper = new FamilyHelperClass()); }
        }

        public EnterpriseHelperClass EnterpriseHelper
        {
            get { return _enterpriseHelper ?? (_enterpriseHelper = new EnterpriseHelperClass()); }
        }

        public IncomeVariantRepository IncomeVariants
        {
            get { return _incomeVariants ?? (_incomeVariants = new IncomeVariantRepository()); }
        }

        public LegalBodyVariantRepository LegalBodyVariants
        {
            get { return _legalBodyVariants ?? (_legalBodyVariants = new LegalBodyVariantRepository()); }
        }

        public EnterpriseRepository Enterprises
        {
            get { return _enterprises ?? (_enterprises = new EnterpriseRepository()); }
        }

        public ProvidenceCapitalVariantRepository ProvidenceCapitalVariants
        {
            get
            {
                return _providenceCapitalVariants ??
                       (_providenceCapitalVariants = new ProvidenceCapitalVariantRepository());
            }
        }

        public Providence3aRoiVariantRepository Providence3aRoiVariants
        {
            get
            {
                return _providence3aRoiVariants ?? (_providence3aRoiVariants = new Providence3aRoiVariantRepository());
            }
        }

        public RealestateSaleVariantRepository RealestateSaleVariants
        {
            get { return _realestateSaleVariants ?? (_realestateSaleVariants = new RealestateSaleVariantRepository()); }
        }

        public InheritanceGiftVariantRepository InheritanceGiftVariants
        {
            get
            {
                return _inheritanceGiftVariants ?? (_inheritanceGiftVariants = new InheritanceGiftVariantRepository());
            }
        }

        public ExcelScenarioRepository ExcelScenarios
        {
            get { return _excelScenarios ?? (_excelScenarios = new ExcelScenarioRepository()); }
        }

        public LifeAnnuityWithdrawalPlanCalculatorRepository LifeAnnuityWithdrawalPlanCalculator
        {
            get
            {
                return _lifeAnnuityWithdrawalPlanCalculatorRepository ??
                       (_lifeAnnuityWithdrawalPlanCalculatorRepository = new LifeAnnuityWithdrawalPlanCalculatorRepository());
            }
        }

        public OasiNonGainfulCalculatorRepository OasiNonGainfulCalculator
        {
            get
            {
                return _oasiNonGainfulCalculatorRepository ??
                       (_oasiNonGainfulCalculatorRepository = new OasiNonGainfulCalculatorRepository());
            }
        }

        public OasiBenefitCalculatorRepository OasiBenefitCalculator
        {
            get
            {
                return _oasiBenefitCalculatorRepository ??
                       (_oasiBenefitCalculatorRepository = new OasiBenefitCalculatorRepository());
            }
        }

        public LobCalculatorRepository LobCalculator
        {
            get
            {
                return _lobCalculatorRepository ?? (_lobCalculatorRepository = new LobCalculatorRepository());
            }
        }

        public ProvisionVariantRepository ProvisionVariants
        {
            get
            {
                return _provisionVariantRepository ?? 
                       (_provisionVariantRepository = new ProvisionVariantRepository());
            }
        }
        public OasiSelfEmployedRepository OasiSelfEmployed
        {
            get
            {
                return _oasiSelfEmployedRepository ??
                       (_oasiSelfEmployedRepository = new OasiSelfEmployedRepository());
            }
        }
        /// <summary>
        ///     Occurs when the repository is loaded.
        /// </summary>
        public event EventHandler RepositoryLoaded;

        /// <summary>
        /// Occurs when before repository is cleared.
        /// </summary>
        public event EventHandler BeforeRepositoryCleared;

        /// <summary>
        /// Gets a new instance containing the available dossiers.
        /// </summary>
        /// <returns></returns>
        internal IList<Dossier> GetAvailableDossiers()
        {
            Logger.Debug("Gets the available dossiers");
            return RepositoryDbOperations.Instance.GetDossiers();
        }

        internal void Load(string openfileName, IImportFilter importFilter = null )
        {
            // Both paths raise BeforeRepositoryCleared first and RepositoryLoaded last. An
            // exception on the way skips RepositoryLoaded.
            Logger.DebugFormat("Open file '{0}' {1} import filter", openfileName, importFilter != null ? "with" : "without");
            OnBeforeRepositoryCleared(new EventArgs());

            if (importFilter == null)
            {
                Logger.Debug("Restore database");
                // Without a filter the file is a database backup. It replaces the database, and
                // its extra data goes back into AdditionalDossierDataHandler. It must then hold
                // exactly one dossier, which becomes active.
                EnsureDbInitialized();
                var additionalData = RepositoryDbOperations.Instance.RestoreDataBase(openfileName);
                AdditionalDossierDataHandler.Instance.Restore(additionalData);

                var availableDossiers = GetAvailableDossiers();
                // No dossier throws MissingDossierException, and two or more throw
                // TooManyDossiersException. In both cases the database and extra data have already
                // been restored.
                if (availableDossiers.Count < 1)
                {
                    Logger.Error(Resources.NoDossierLog);
                    throw new MissingDossierException();
                }
                if (availableDossiers.Count > 1)
                {
                    Logger.Error(Resources.MoreDossiersLog);
                    throw new TooManyDossiersException();
                }

                // The single dossier is read again by id through SetDossier, which shares it with
                // every sub-repository.
                SetDossier(availableDossiers[0].Id);
            }
            else
            {
                // With a filter, the extra data is reset to empty and the filter reads the file
                // itself. This method does not change the active dossier on this path.
                AdditionalDossierDataHandler.Instance.Restore(null);
                importFilter.LoadData(openfileName);
            }

            OnRepositoryLoaded(new EventArgs());
        }

        internal void SetDossier(int dossierId)
        {
            // If no dossier with this id is found in the database, the method throws
            // ArgumentNullException naming dossierId, and the active dossier stays as it was.
            var dossierToSet = RepositoryDbOperations.Instance.GetDossier(dossierId);
            if (dossierToSet == null)
            {
                throw new ArgumentNullException("dossierId");
            }

            Logger.DebugFormat("Loading dossier '{0}' into the repository", dossierToSet.Id);

            SetActiveDossierInRepositories(dossierToSet);
        }

        internal void Save(string openfileName)
        {
            Logger.Debug("Backup the current database");

            // Writes the database plus the handler's extra data into the given file; the
            // unfiltered Load path reads both back.
            var additionalData = AdditionalDossierDataHandler.Instance.GetAdditionalData();
            RepositoryDbOperations.Instance.BackupDataBase(openfileName, additionalData);
        }

        internal bool HasChangedSinceLastSnapshot()
        {
            // Before any snapshot, the dossier always counts as changed. With a snapshot but no
            // dossier, it counts as unchanged.
            if(snapShot == null)
            {
                return true;
            }

            if(Dossier == null)
            {
                return false;
            }

            // Otherwise the snapshot and the current dossier are compared with
            // SerializeComparer.Equals.
            return !(SerializeComparer.Equals(snapShot, Dossier));
        }

        internal void TakeSnapshot()
        {
            // Stores whatever Dossier.Clone() returns, replacing any earlier snapshot.
            snapShot = Dossier.Clone();
        }

        internal Task InitializeDbAsync()
        {
            // Runs setup on a pool task. Later callers of EnsureDbInitialized wait on the lock
            // until it ends rather than starting setup again.
            return Task.Factory.StartNew(EnsureDbInitialized);
        }


        public void SaveDossier()
        {
            Logger.Debug("Persist the current repository dossier");
            // SaveDossier may run before InitializeDbAsync has finished or been called at all, so
            // setup is ensured here too.
            EnsureDbInitialized();
            RepositoryDbOperations.Instance.SaveDossier(Dossier);
        }

        public void Clear()
        {
            Logger.Debug("Reset the current database and create a new dossier");
            // The database is emptied before CreateNewDossier runs, so BeforeRepositoryCleared
            // handlers see an already cleared database.
            RepositoryDbOperations.Instance.ClearDataBase();
            CreateNewDossier();
        }

        public void OnRepositoryLoaded(EventArgs args)
        {
            // Public, so any caller can raise RepositoryLoaded; the check skips the call when
            // nobody has subscribed.
            if (RepositoryLoaded != null)
            {
                RepositoryLoaded(this, args);
            }
        }

        private void CreateNewDossier()
        {
            Logger.Debug("Create a new dossier");

            // The new dossier gets an id from IdGenerator and is not written to the database here.
            var tmpDossier = new Dossier { Id = IdGenerator.Instance.GetNewId() };
            OnBeforeRepositoryCleared(new EventArgs());
            AdditionalDossierDataHandler.Instance.Restore(null);
            SetActiveDossierInRepositories(tmpDossier);

            OnRepositoryLoaded(new EventArgs());
        }

        private void SetActiveDossierInRepositories(Dossier dossierToSet)
        {
            // Dossier is set first, then each sub-repository listed receives the same instance. A
            // sub-repository left out of this list would keep its previous dossier. FamilyHelper
            // and EnterpriseHelper are not given the dossier here.
            Dossier = dossierToSet;
            Enterprises.SetDossier(dossierToSet);
            IncomeVariants.SetDossier(dossierToSet);
            ProvidenceCapitalVariants.SetDossier(dossierToSet);
            Providence3aRoiVariants.SetDossier(dossierToSet);
            RealestateSaleVariants.SetDossier(dossierToSet);
            InheritanceGiftVariants.SetDossier(dossierToSet);
            ExcelScenarios.SetDossier(dossierToSet);
            LegalBodyVariants.SetDossier(dossierToSet);
            LifeAnnuityWithdrawalPlanCalculator.SetDossier(dossierToSet);
            OasiNonGainfulCalculator.SetDossier(dossierToSet);
            OasiBenefitCalculator.SetDossier(dossierToSet);
            LobCalculator.SetDossier(dossierToSet);
            ProvisionVariants.SetDossier(dossierToSet);
            OasiSelfEmployed.SetDossier(dossierToSet);
        }

        private void EnsureDbInitialized()
        {
            // The lock makes setup run at most once when InitializeDbAsync and another caller
            // race.
            lock (initializedLock)
            {
                // The flag is set before InitializeDataBase runs, so setup is attempted only once
                // even if that call throws.
                if (!initialized)
                {
                    initialized = true;
                    RepositoryDbOperations.Instance.InitializeDataBase();
                }
            }
        }
        private void OnBeforeRepositoryCleared(EventArgs args)
        {
            if (BeforeRepositoryCleared != null)
            {
                BeforeRepositoryCleared(this, args);
            }
        }

    }

    /// <summary>
    ///     Base class for the repository touchpoints.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RepositoryBase<T>
        where T : class
    {
        /// <summary>
        ///     Gets the dossier to be used.
        /// </summary>
        /// <value>The dossier.</value>
        internal BusinessObjects.Dossier Dossier { get; private set; }

        /// <summary>
        ///     Occurs when a repository element has changed.
        /// </summary>
        public event EventHandler<RepositoryChangedEventArgs<T>> RepositoryChanged;

        /// <summary>
        ///     Sets the dossier to use in the actual instance of the repository.
        /// </summary>
        /// <param name="dossierToSet">The dossier to set.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     dossierToSet
        /// </exception>
        internal virtual void SetDossier(BusinessObjects.Dossier dossierToSet)
        {
            // A null dossier is rejected, so after the first successful call Dossier is never null
            // again for subclasses.
            if (dossierToSet == null)
            {
                throw new ArgumentNullException("dossierToSet");
            }
            Dossier = dossierToSet;
        }

        /// <summary>
        /// Lets subclasses raise RepositoryChanged; with no subscribers nothing happens.
        /// </summary>
        protected void OnRepositoryChanged(RepositoryChangedEventArgs<T> args)
        {
            if (RepositoryChanged != null)
            {
                RepositoryChanged(this, args);
            }
        }
    }
}
