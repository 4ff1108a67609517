/*
 * Wraps one Providence3ARoiVariant for editing in the tax calculator, with its own
 * Providence3ARoiCalculationLogic. The constructor and every taxpayer change run Initialize, which
 * loads the repository's income variants, fills the selectable taxpayer list, and repairs or
 * defaults the chosen taxpayer and income variant. Initialize then names the variant and rebuilds
 * the person view models. Edits are made inside RecalcDelayed scopes, and results come back
 * through the logic's ResultChanged event, which stores them in Result, re-raises the grouped
 * notifications and updates the owning TaxCalculatorViewModel. The clear, clone and delete
 * commands change both the repository and the main view model's Variants list, which is also read
 * for naming and sequencing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Items;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.IxsaNia.View.Properties.Resources;

    public class VariantViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        /// <summary>
        /// Replaced on every Initialize call; RecalcDelayed and Dispose act on whichever instance
        /// is current at the time.
        /// </summary>
        private Providence3ARoiCalculationLogic calculationLogic;

        /// <summary>
        /// Reloaded by Initialize; GetIncomeVariant and the selectable taxpayer list are both built
        /// from this list.
        /// </summary>
        private IList<IncomeVariant> availableIncomeVariants;

        /// <summary>
        /// Group names used by the PropertyChangedGroup attributes, so
        /// RefreshDomicileDetailsProperties can raise notifications for a whole group at once.
        /// </summary>
        private const string VARIANT_GROUP = "Variant";

        private const string VARIANT_RESULT_GROUP = "VariantResult";

        private ICommand clearVariantCommand;

        private ICommand cloneVariantCommand;

        private ICommand deleteVariantCommand;

        public VariantViewModel(TaxCalculatorViewModel mainViewModel, Providence3ARoiVariant roiVariant)
        {
            if (mainViewModel == null)
            {
                throw new ArgumentNullException("mainViewModel");
            }

            if (roiVariant == null)
            {
                throw new ArgumentNullException("roiVariant");
            }

            // Both collections must exist before Initialize fills them, and RoiVariant and
            // MainViewModel are also read there.
            this.TaxPayers = new ObservableCollection<PersonViewModel>();
            this.SelectableIncomeTaxpayers = new ObservableCollection<TaxpayerItemViewModel>();
            this.RoiVariant = roiVariant;
            this.MainViewModel = mainViewModel;
            this.Initialize();
        }

        /// <summary>
        /// Raised by CalculationLogicResultChanged after Result has been replaced and before the
        /// grouped notifications are raised.
        /// </summary>
        public event EventHandler<EventArgs> ResultChanged;

        public Providence3ARoiVariantResult Result { get; set; }

        public ObservableCollection<PersonViewModel> TaxPayers { get; set; }

        public TaxCalculatorViewModel MainViewModel { get; set; }

        public Providence3ARoiVariant RoiVariant { get; set; }

        public IncomeVariant IncomeVariant
        {
            get
            {
                return this.RoiVariant.IncomeVariant;
            }

            set
            {
                this.RoiVariant.IncomeVariant = value;
                this.RaisePropertyChanged(() => this.IncomeVariant);
            }
        }

        public ObservableCollection<TaxpayerItemViewModel> SelectableIncomeTaxpayers { get; set; }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public IncomeTaxPayer SelectedIncomeTaxpayer
        {
            get
            {
                return this.RoiVariant.IncomeTaxPayer;
            }

            // Changing the taxpayer re-derives the income variant from it and reruns Initialize
            // with false, so SelectableIncomeTaxpayers, which the selector is bound to, is kept as
            // it is.
            set
            {
                using (this.RecalcDelayed())
                {
                    this.RoiVariant.IncomeTaxPayer = value;
                    this.RoiVariant.IncomeVariant = this.GetIncomeVariant();
                    this.Initialize(false);
                }

                this.RaisePropertyChanged(() => this.SelectedIncomeTaxpayer);
            }
        }

        /// <summary>
        /// The result properties read Result, which is filled by CalculationLogicResultChanged.
        /// </summary>
        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public decimal? TaxableIncomeCanton
        {
            get
            {
                return this.Result.TaxableIncomeCanton;
            }
        }

        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public decimal? TaxableIncomeFederal
        {
            get
            {
                return this.Result.TaxableIncomeFederation;
            }
        }

        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public string SelectedIncomeDomicileDescription
        {
            get
            {
                return this.Result.IncomeDomicileDescription;
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public CantonType? SelectedIncomeCanton
        {
            get
            {
                if (this.RoiVariant.IncomeTaxPayer == null)
                {
                    return null;
                }

                // Single needs exactly one domicile marked as the main tax domicile; none or
                // several throw InvalidOperationException.
                return this.RoiVariant.IncomeTaxPayer.Domiciles.Single(dom => dom.IsMainTaxDomicile).DomicileData.Canton;
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public Visibility CantonFlagVisibility
        {
            get
            {
                if (this.RoiVariant.IncomeTaxPayer == null)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public int? IncomeVariantYear
        {
            get
            {
                if (this.RoiVariant.IncomeVariant != null)
                {
                    return this.RoiVariant.IncomeVariant.Year;
                }

                return null;
            }
        }

        [PropertyChangedGroup(VARIANT_GROUP)]
        public string Description
        {
            get
            {
                return this.RoiVariant.Description;
            }

            set
            {
                this.RoiVariant.Description = value;
                this.RaisePropertyChanged(() => this.Description);
            }
        }

        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public decimal TaxVariantSummary
        {
            get
            {
                return this.Result.VariantTotal;
            }
        }

        /// <summary>
        /// Plain settable values with no logic here; being in the result group, they are announced
        /// again each time a result arrives.
        /// </summary>
        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public bool IsVariantDifferenceVisible { get; set; }

        [PropertyChangedGroup(VARIANT_RESULT_GROUP)]
        public decimal TaxVariantDifference { get; set; }

        public ICommand ClearVariantCommand
        {
            get
            {
                // Each command is created on first read and then cached.
                return this.clearVariantCommand ??
                       (this.clearVariantCommand = new RelayCommand(param => this.ClearVariant()));
            }
        }

        public ICommand CloneVariantCommand
        {
            get
            {
                return this.cloneVariantCommand ??
                       (this.cloneVariantCommand = new RelayCommand(param => this.CloneVariant()));
            }
        }

        public ICommand DeleteVariantCommand
        {
            get
            {
                // Deletion is enabled only while more than one variant remains, as checked by
                // CanDeleteVariant.
                return this.deleteVariantCommand ??
                       (this.deleteVariantCommand = new RelayCommand(param => this.DeleteVariant(), this.CanDeleteVariant));
            }
        }

        public DelayedCalculation<Providence3ARoiVariantResult> RecalcDelayed()
        {
            // Returns a scope object from the current calculation logic; every caller in this
            // class disposes it through a using block around a batch of changes.
            return this.calculationLogic.RecalculateDelayed();
        }

        public void RefreshDomicileDetailsProperties()
        {
            // Raises change notifications for every property tagged with either group, so the
            // bindings re-read both inputs and results.
            this.RaisePropertyChangedForGroup(VARIANT_GROUP);
            this.RaisePropertyChangedForGroup(VARIANT_RESULT_GROUP);
        }

        public void Dispose()
        {
            // Unsubscribes from the current logic and disposes each person view model; the
            // TaxPayers collection itself stays filled.
            this.calculationLogic.ResultChanged -= this.CalculationLogicResultChanged;
            foreach (var tp in this.TaxPayers)
            {
                tp.Dispose();
            }
        }

        /// <summary>
        /// Validation by column name: a missing income taxpayer yields the required-field text, and
        /// every other column defers to the base class.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == PropertyHelper<VariantViewModel>.GetPropertyName(x => x.SelectedIncomeTaxpayer) &&
                    this.SelectedIncomeTaxpayer == null)
                {
                    return Resources.RequiredVariantErrorText;
                }

                return base[columnName];
            }
        }

        /// <summary>
        /// The flag is true when called from the constructor, and false from the
        /// SelectedIncomeTaxpayer setter, which keeps the existing list.
        /// </summary>
        private void Initialize(bool clearSelectableIncomeTaxpayers = true)
        {
            // A new logic is created on each call and bound to RoiVariant; it must exist before
            // RecalcDelayed is called below.
            this.calculationLogic = new Providence3ARoiCalculationLogic(this.RoiVariant);
            using (this.RecalcDelayed())
            {
                // Reloaded on each call so GetIncomeVariant and the Id checks below use the
                // repository's current list.
                this.availableIncomeVariants = Repository.Instance.IncomeVariants.GetIncomeVariants();
                if (clearSelectableIncomeTaxpayers)
                {
                    this.SelectableIncomeTaxpayers.Clear();
                    this.InitializeSelectableIncomeTaxPayers();
                }

                // A missing taxpayer defaults to the first selectable one. A stored taxpayer whose
                // Id is no longer in the list is cleared, which makes the indexer report the
                // required error; SingleOrDefault throws if the Id appears twice.
                if (this.RoiVariant.IncomeTaxPayer == null)
                {
                    this.RoiVariant.IncomeTaxPayer = this.GetSelectedIncomeTaxpayer();
                }
                else if (
                    this.SelectableIncomeTaxpayers.SingleOrDefault(
                        tp => tp.TaxPayer.Id == this.RoiVariant.IncomeTaxPayer.Id) == null)
                {
                    this.RoiVariant.IncomeTaxPayer = null;
                }

                // The income variant follows the same pattern: a missing one is looked up from the
                // taxpayer through the property setter, which raises a notification, and one no
                // longer in availableIncomeVariants is cleared.
                if (this.IncomeVariant == null)
                {
                    this.IncomeVariant = this.GetIncomeVariant();
                }
                else if (this.availableIncomeVariants.SingleOrDefault(tp => tp.Id == this.RoiVariant.IncomeVariant.Id) == null)
                {
                    this.RoiVariant.IncomeVariant = null;
                }

                this.InitializeDescription();
                // Subscribes to the newly created logic; Dispose removes this handler again.
                this.calculationLogic.ResultChanged += this.CalculationLogicResultChanged;

                this.SetPerson(this.RoiVariant);
            }

            // A second scope runs the checks after SetPerson has rebuilt TaxPayers, because they
            // act on the new person view models and their contracts.
            using (this.RecalcDelayed())
            {
                this.TaxPayers.ForEach(tp => tp.ValidateMaxThirdPillarContribution());
                this.TaxPayers.ForEach(tp => tp.Contracts.ForEach(c => c.ValidateExpirationAge()));
            }
        }

        private void SetPerson(Providence3ARoiVariant roiVariant)
        {
            // If the income variant or taxpayer is missing, these stay null: the person view
            // models get no family person, and PersonSecond is neither added nor removed.
            Person leadingPerson = null;
            Person secondPerson = null;
            bool? isSecondPersonActive = null;
            if (roiVariant.IncomeVariant != null && roiVariant.IncomeTaxPayer != null)
            {
                // The partnership derived from the income variant's family decides whether a
                // second person exists and whether a second taxpayer is active.
                PartnershipType partnership = CommonHelper.GetPartnership(this.IncomeVariant.Family, this.IncomeVariant.Partnership);
                isSecondPersonActive = CommonHelper.IsSecondPersonActive(partnership);
                bool isSecondTaxpayerActive = CommonHelper.IsSecondTaxPayerActive(partnership);
                leadingPerson = this.GetPersonFromFamily(true);
                secondPerson = this.GetPersonFromFamily(false);

                // When two taxpayers are taxed separately and the selected one is the income
                // variant's second taxpayer, the family's second person is mapped to the leading entry
                // and no second person is shown.
                if (isSecondTaxpayerActive && this.IncomeVariant.TaxPayerSecond != null && this.IncomeVariant.TaxPayerSecond.Id == this.SelectedIncomeTaxpayer.Id)
                {
                    leadingPerson = secondPerson;
                    secondPerson = null;
                }
            }

            // Old person view models are disposed before the list is cleared; the leading entry is
            // always created and wraps roiVariant.PersonLeading.
            this.TaxPayers.ForEach(tp => tp.Dispose());
            this.TaxPayers.Clear();
            var personLeading = new PersonViewModel(roiVariant.PersonLeading, this, leadingPerson);
            this.TaxPayers.Add(personLeading);

            // When a second person is active but none is stored, the repository attaches one and
            // its description is cleared. When the second person is inactive, PersonSecond is
            // removed; without partnership information the stored value is kept.
            if (isSecondPersonActive.HasValue && isSecondPersonActive.Value && this.RoiVariant.PersonSecond == null)
            {
                Repository.Instance.Providence3aRoiVariants.SetSecondPersonToVariant(this.RoiVariant);
                var addedPersonSecond = this.RoiVariant.PersonSecond;
                if (addedPersonSecond != null)
                {
                    addedPersonSecond.PersonDescription = null;
                }
            }
            else if (isSecondPersonActive.HasValue && !isSecondPersonActive.Value)
            {
                this.RoiVariant.PersonSecond = null;
            }

            // The second entry is added only if a second person still exists after the steps
            // above; it receives the family person chosen earlier, which may be null.
            if (this.RoiVariant.PersonSecond != null)
            {
                var personSecond = new PersonViewModel(roiVariant.PersonSecond, this, secondPerson);
                this.TaxPayers.Add(personSecond);
            }
        }

        /// <summary>
        /// Returns the stored taxpayer if there is one, otherwise the first selectable item's
        /// taxpayer, or null when the list is empty.
        /// </summary>
        private IncomeTaxPayer GetSelectedIncomeTaxpayer()
        {
            IncomeTaxPayer savedTaxpayer = this.RoiVariant.IncomeTaxPayer;
            if (this.RoiVariant.IncomeTaxPayer != null)
            {
                return savedTaxpayer;
            }

            return this.SelectableIncomeTaxpayers.FirstOrDefault()?.TaxPayer;
        }

        /// <summary>
        /// Reads the family of the current IncomeVariant, so callers must make sure IncomeVariant
        /// is set, as SetPerson does.
        /// </summary>
        private Person GetPersonFromFamily(bool isLeading)
        {
            if (this.IncomeVariant.Family == null)
            {
                return null;
            }

            if (!isLeading)
            {
                return this.IncomeVariant.Family.PersonSecond;
            }

            return this.IncomeVariant.Family.PersonLeading;
        }

        /// <summary>
        /// Returns the first income variant whose leading or second taxpayer has the selected
        /// taxpayer's Id, in the order of availableIncomeVariants. Returns null when there is no
        /// taxpayer or no match.
        /// </summary>
        private IncomeVariant GetIncomeVariant()
        {
            if (this.RoiVariant.IncomeTaxPayer == null)
            {
                return null;
            }

            int taxPayerId = this.RoiVariant.IncomeTaxPayer.Id;
            foreach (var variant in this.availableIncomeVariants)
            {
                if (variant.TaxPayerLeading.Id == taxPayerId)
                {
                    return variant;
                }

                if (variant.TaxPayerSecond != null && variant.TaxPayerSecond.Id == taxPayerId)
                {
                    return variant;
                }
            }

            return null;
        }

        /// <summary>
        /// The variant is removed from the repository first and then from the main list, while the
        /// progress indicator is shown.
        /// </summary>
        private void DeleteVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                Repository.Instance.Providence3aRoiVariants.RemoveProvidence3ARoiVariant(this.RoiVariant);
                this.MainViewModel.Variants.Remove(this);
            }
        }

        /// <summary>
        /// Keeps at least one variant: with a Variants.Count of 1 the command is disabled.
        /// </summary>
        private bool CanDeleteVariant(object o)
        {
            return this.MainViewModel.Variants.Count > 1;
        }

        private void ClearVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                using (this.RecalcDelayed())
                {
                    // The index is taken before removal so the fresh variant replaces this one at
                    // the same position. The new view model's constructor runs Initialize, which
                    // defaults its taxpayer, income variant and description.
                    int index = this.MainViewModel.Variants.IndexOf(this);
                    var newRoiVariantGuid = Repository.Instance.Providence3aRoiVariants.CreateProvidence3ARoiVariant();
                    Repository.Instance.Providence3aRoiVariants.RemoveProvidence3ARoiVariant(this.RoiVariant);
                    Repository.Instance.Providence3aRoiVariants.AddProvidence3ARoiVariant(newRoiVariantGuid);
                    this.MainViewModel.Variants.Remove(this);
                    this.MainViewModel.Variants.Insert(index, new VariantViewModel(this.MainViewModel, newRoiVariantGuid));
                }
            }

            // The message is shown only after the progress indicator has closed.
            var message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.VariantClearedMessage);
            NotificationService.Instance.ShowMessage(message, TaxModuleManager.Instance.ActiveModule.Id);
        }

        private void CloneVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                using (this.RecalcDelayed())
                {
                    // The taxpayer and income variant links are removed from the source for the
                    // repository clone and restored afterwards. They are then set directly on the
                    // copy, so both variants refer to the same objects.
                    IncomeTaxPayer savedIncomeTaxpayer = this.RoiVariant.IncomeTaxPayer;
                    IncomeVariant savedIncomeVariant = this.RoiVariant.IncomeVariant;
                    this.RoiVariant.IncomeTaxPayer = null;
                    this.RoiVariant.IncomeVariant = null;
                    var newProvidence3ARoiVariant = Repository.Instance.Providence3aRoiVariants.CloneProvidence3ARoiVariant(this.RoiVariant);
                    this.RoiVariant.IncomeTaxPayer = savedIncomeTaxpayer;
                    this.RoiVariant.IncomeVariant = savedIncomeVariant;
                    newProvidence3ARoiVariant.IncomeTaxPayer = savedIncomeTaxpayer;
                    newProvidence3ARoiVariant.IncomeVariant = savedIncomeVariant;
                    // A null description makes the new view model's InitializeDescription generate
                    // a unique one.
                    newProvidence3ARoiVariant.Description = null;
                    // The copy takes the next sequence number, and ResetVariantsSequence shifts
                    // the others up to make room; the copy is then inserted right after this one
                    // in Variants.
                    newProvidence3ARoiVariant.Sequence = this.RoiVariant.Sequence + 1;
                    this.ResetVariantsSequence(newProvidence3ARoiVariant.Sequence);
                    Repository.Instance.Providence3aRoiVariants.AddProvidence3ARoiVariant(newProvidence3ARoiVariant);
                    int index = this.MainViewModel.Variants.IndexOf(this) + 1;
                    this.MainViewModel.Variants.Insert(index, new VariantViewModel(this.MainViewModel, newProvidence3ARoiVariant));
                }
            }

            var message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.VariantClonedMessage);
            NotificationService.Instance.ShowMessage(message, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Renumbers upward from the given value, in sequence order. Example: with sequences 1, 2,
        /// 3 and an argument of 2, the first is skipped and the others become 3 and 4, leaving 2
        /// free for the new copy, which is not yet in Variants.
        /// </summary>
        private void ResetVariantsSequence(int sequence)
        {
            foreach (var v in this.MainViewModel.Variants.OrderBy(v => v.RoiVariant.Sequence))
            {
                if (v.RoiVariant.Sequence >= sequence)
                {
                    v.RoiVariant.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Adds one entry per income variant for its leading taxpayer, plus one for the second
        /// taxpayer when the partnership makes the second taxpayer active and such a taxpayer
        /// exists.
        /// </summary>
        private void InitializeSelectableIncomeTaxPayers()
        {
            foreach (var incomeVariant in this.availableIncomeVariants)
            {
                PartnershipType partnership = CommonHelper.GetPartnership(incomeVariant.Family, incomeVariant.Partnership);
                var taxpayerItemViewModel = this.GetTaxpayerItemViewModel(
                    incomeVariant,
                    incomeVariant.TaxPayerLeading,
                    partnership);

                if (taxpayerItemViewModel != null)
                {
                    this.SelectableIncomeTaxpayers.Add(taxpayerItemViewModel);
                }

                if (CommonHelper.IsSecondTaxPayerActive(partnership) && incomeVariant.TaxPayerSecond != null)
                {
                    var incomeTaxPayerSecondViewModel = this.GetTaxpayerItemViewModel(
                        incomeVariant,
                        incomeVariant.TaxPayerSecond,
                        partnership);

                    if (incomeTaxPayerSecondViewModel != null)
                    {
                        this.SelectableIncomeTaxpayers.Add(incomeTaxPayerSecondViewModel);
                    }
                }
            }
        }

        private TaxpayerItemViewModel GetTaxpayerItemViewModel(
            IncomeVariant incomeVariant,
            IncomeTaxPayer incomeTaxPayer,
            PartnershipType partnership)
        {
            // Nothing is returned for a null variant or taxpayer. Otherwise the text fills
            // Resources.PersonDescription with the variant's description and a taxpayer
            // description built from the family.
            if (incomeVariant == null || incomeTaxPayer == null)
            {
                return null;
            }

            string description = string.Format(
                CultureInfo.CurrentCulture,
                Resources.PersonDescription,
                incomeVariant.Description,
                IALogic.GetTaxpayerDescriptionFromFamily(incomeVariant.Family, partnership, incomeTaxPayer.Description, incomeTaxPayer.AssignedPersons));
            return new TaxpayerItemViewModel(incomeTaxPayer, description);
        }

        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<Providence3ARoiVariantResult> e)
        {
            // Result must be stored first because the grouped result properties read it when their
            // notifications are raised; the main view model is updated last.
            this.Result = e.Results;
            this.ResultChanged?.Invoke(this, new EventArgs());
            this.RefreshDomicileDetailsProperties();
            this.MainViewModel.SetRowVisibilityAndVariantDifference();
        }

        private void InitializeDescription()
        {
            // A stored description is kept as it is.
            if (!string.IsNullOrEmpty(this.RoiVariant.Description))
            {
                return;
            }

            // Fills the resource format with 1, 2, 3 and so on until the text matches no other
            // variant's description, ignoring case under the current culture. Example: if texts
            // made with 1 and 2 already exist, the loop ends at 3.
            int i = 1;
            string s = Resources.VariantDescription;
            string description;
            do
            {
                description = string.Format(CultureInfo.CurrentCulture, s, i++);
            }
            while (this.MainViewModel.Variants.Any(a => string.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));

            this.RoiVariant.Description = description;
        }
    }
}
