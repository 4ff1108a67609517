using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// View model for one calculation variant. Result and Enterprise are dependency properties so
    /// that taxpayer view models can watch them through property descriptors.
    /// </summary>
    internal class VariantViewModel : ViewModelBase
    {
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<VariantViewModel>.GetPropertyName(variantViewModel => variantViewModel.Result),
            typeof(ProfitCapitalVariantResult), typeof(VariantViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Defines the DependencyProperty for the tax variants enterprise.
        /// </summary>
        public static readonly DependencyProperty EnterpriseProperty = DependencyProperty.Register(
            PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Enterprise), typeof (Enterprise), typeof (VariantViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Is fired when the tax liability changed.
        /// </summary>
        public event EventHandler<EventArgs> ResultChanged;

        /// <summary>
        /// Is used to to calculate the the tax values.
        /// </summary>
        private ProfitCapitalCalculationLogic calculationLogic;

        /// <summary>
        /// Collection containing all tax payers.
        /// </summary>
        public ObservableCollection<TaxPayerViewModel> TaxPayerCollection { get; } = new ObservableCollection<TaxPayerViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="VariantViewModel"/> class.
        /// </summary>
        /// <param name="taxCalculatorViewModel">Instance of the profit/capital tax calculator.</param>
        /// <param name="variant">The tax variant of the calculation.</param>
        public VariantViewModel(TaxCalculatorViewModel taxCalculatorViewModel, ProfitCapitalVariant variant)
        {
            MainViewModel = taxCalculatorViewModel;
            Variant = variant;
            // The enterprise is copied into the dependency property here; later changes to the
            // variant's own enterprise do not reach it.
            Enterprise = variant.Enterprise;

            Initialize();
        }

        /// <summary>
        /// Gets or sets the original tax year.
        /// </summary>
        public int? OldTaxYear { get; set; }

        private bool isVariantDifferenceVisible;
        /// <summary>
        /// Gets or sets whether to show the variant difference
        /// </summary>
        /// <value><c>True</c> to show the variant difference; otherwise, <c>false</c>.</value>
        public bool IsVariantDifferenceVisible
        {
            get { return isVariantDifferenceVisible; }
            set
            {
                isVariantDifferenceVisible = value;
                RaisePropertyChanged(() => IsVariantDifferenceVisible);
            }
        }

        /// <summary>
        /// Gets the list of the variants which are needed for the historical tax year feature.
        /// </summary>
        public List<ComboboxItem<int>> AvailableYearList { get; private set; }

        /// <summary>
        /// Gets or sets the description of this variant.
        /// </summary>
        /// <value>The description of this variant.</value>
        public string Description
        {
            get { return Variant.Description; }
            set
            {
                Variant.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Gets or sets the tax year of this variant.
        /// <para>Recalculates the variant when the tax year was changed.</para>
        /// </summary>
        /// <value>The tax year of this variant.</value>
        public int Year
        {
            get { return Variant.Year; }
            set
            {
                if (Variant.Year == value)
                    return;

                // The previous year is kept so that later code can tell what year the variant was
                // switched from.
                OldTaxYear = Variant.Year;

                // Setting the year inside the delayed block makes the variant recalculate once,
                // after the new year has been stored.
                using (RecalcDelayed())
                {
                    Variant.Year = value;

                    RaisePropertyChanged(() => Year);
                }
            }
        }

        private decimal variantDifference;
        /// <summary>
        /// Gets or sets the difference between the two variants of profit and capital tax
        /// </summary>
        public decimal VariantDifference
        {
            get { return variantDifference; }
            set
            {
                variantDifference = value;
                RaisePropertyChanged(() => VariantDifference);
            }
        }

        /// <summary>
        /// Gets the instance of the profit/capital tax calculator.
        /// </summary>
        public TaxCalculatorViewModel MainViewModel { get; private set; }


        /// <summary>
        /// Gets the tax variant of the calculation.
        /// <para>This is the root of all tax data during the calculation process. </para>
        /// </summary>
        public ProfitCapitalVariant Variant { get; }

        /// <summary>
        /// Gets the summary of tax liability of this variant.
        /// </summary>
        public decimal TaxVariantSummary => Result.VariantTotal;

        /// <summary>
        /// Gets or sets the enterprise.
        /// </summary>
        public Enterprise Enterprise
        {
            get { return (Enterprise)GetValue(EnterpriseProperty); }
            set { SetValue(EnterpriseProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tax calculation result.
        /// </summary>
        public ProfitCapitalVariantResult Result
        {
            get { return (ProfitCapitalVariantResult)GetValue(ResultProperty); }
            set
            {
                SetValue(ResultProperty, value);
            }
        }

        private ICommand clearVariantCommand;
        /// <summary>
        /// Gets the command to clear this variant.
        /// </summary>
        public ICommand ClearVariantCommand => clearVariantCommand ??
                                               (clearVariantCommand = new RelayCommand(param => ClearVariant(), null));

        private ICommand cloneVariantCommand;
        /// <summary>
        /// Gets the command to clone this variant.
        /// </summary>
        public ICommand CloneVariantCommand => cloneVariantCommand ??
                                                  (cloneVariantCommand = new RelayCommand(param => CloneVariant(), null));

        private ICommand deleteVariantCommand;
        /// <summary>
        /// Gets the command to delete this variant.
        /// </summary>
        public ICommand DeleteVariantCommand => deleteVariantCommand ??
                                                (deleteVariantCommand = new RelayCommand(param => DeleteVariant(), CanDeleteVariant));

        /// <summary>
        /// Performs the various initializations needed.
        /// </summary>
        private void Initialize()
        {
            calculationLogic = new ProfitCapitalCalculationLogic(Variant);
            InitializeDescription();

            // Taxpayer view models are built inside the delayed block, so their setup triggers a
            // single recalculation when the block ends.
            using (RecalcDelayed())
            {
                var availableYears = DomicileLogic.Instance.GetFiscalYearsLegalBodies().ToList();
                AvailableYearList = new List<ComboboxItem<int>>();
                foreach (var year in availableYears)
                {
                    ComboboxItem<int> yearEntry = new ComboboxItem<int>(year, year.ToString());
                    AvailableYearList.Add(yearEntry);
                }

                // The handler is attached before the delayed block is disposed, so the
                // recalculation that runs at the end of it is received.
                calculationLogic.ResultChanged +=
                    CalculationLogicResultChanged;

                foreach (var taxPayer in Variant.TaxPayers)
                {
                    TaxPayerCollection.Add(new TaxPayerViewModel(taxPayer, this));
                }
            }
        }

        /// <summary>
        /// Generate a description for this variant ("Variante...").
        /// </summary>
        private void InitializeDescription()
        {
            if (!string.IsNullOrEmpty(Variant.Description))
                return;

            // The counter starts at 1 and counts up until the formatted text matches no
            // description already in use, ignoring case. For example, if 1 and 2 are taken, 3 is
            // used.
            int i = 1;
            var descriptionBase = Properties.Resources.ViewVariantDescriptionText;

            string description;
            do
            {
                // Reading MainViewModel.Variants here needs MainViewModel set, which the
                // constructor does before Initialize.
                description = string.Format(CultureInfo.CurrentCulture, descriptionBase, i++);
            } while (MainViewModel.Variants.Any(a => string.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));

            Variant.Description = description;
        }

        /// <summary>
        /// Clone the values of this variant to a new one.
        /// </summary>
        private void CloneVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                var clone = Repository.Instance.LegalBodyVariants.CloneProfitCapitalVariant(Variant);

                // Clearing the description makes the new view model generate a unique one instead
                // of duplicating the original's.
                clone.Description = null;
                clone.Sequence = Variant.Sequence+1;

                // Existing variants at or after the clone's sequence are moved up before the clone
                // is added, so the clone alone holds that slot.
                ResetVariantsSequence(clone.Sequence);

                Repository.Instance.LegalBodyVariants.AddProfitCapitalVariant(clone);

                // Add the clone of the variant after the original one.
                int insertIndex = MainViewModel.Variants.IndexOf(this) + 1;
                MainViewModel.Variants.Insert(insertIndex, new VariantViewModel(MainViewModel, clone));
            }
            LocalizableString varianteAdded =
                MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.NotificationTextVariantAdded);
            NotificationService.Instance.ShowMessage(varianteAdded, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Walks the variants in sequence order and renumbers every one from the given value
        /// onward. For example, with sequences 1, 2, 3 and input 2, variants 2 and 3 become 3 and
        /// 4.
        /// </summary>
        private void ResetVariantsSequence(int sequence)
        {
            var allVariants = MainViewModel.Variants.OrderBy(pcv => pcv.Variant.Sequence);
            foreach (var va in allVariants)
            {
                if (va.Variant.Sequence >= sequence)
                {
                    va.Variant.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Reset this variant to the default values.
        /// </summary>
        private void ClearVariant()
        {   
            using (ProgressIndicator.ShowProgressIndicator())
            {
                using (RecalcDelayed())
                {

                    // The position is taken before removal so that the replacement appears at the
                    // same place in the list.
                    int index = MainViewModel.Variants.IndexOf(this);

                    ExchangeAndDefaultValues.Instance.ResetExchangeObject(null, false);

                    var newVariant = Repository.Instance.LegalBodyVariants.CreateProfitCapitalVariant();

                    ExchangeAndDefaultValues.Instance.LoadDefaultValues(newVariant);

                    // The old variant is replaced by a freshly created one loaded with default
                    // values, rather than being reset in place.
                    Repository.Instance.LegalBodyVariants.RemoveProfitCapitalVariant(Variant);
                    Repository.Instance.LegalBodyVariants.AddProfitCapitalVariant(newVariant);
                    MainViewModel.Variants.Remove(this);
                    MainViewModel.Variants.Insert(index, new VariantViewModel(MainViewModel, newVariant));
                }
            }

            LocalizableString varianteCleared =
                MultiLanguageHelper.GetMultiLanguageMessage(() => Properties.Resources.NotificationTextVariantCleared);
            NotificationService.Instance.ShowMessage(varianteCleared, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>
        /// Deletes this variant.
        /// </summary>
        private void DeleteVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                Repository.Instance.LegalBodyVariants.RemoveProfitCapitalVariant(Variant);
                MainViewModel.Variants.Remove(this);
            }
        }

        /// <summary>
        /// Determines whether the current variant can be deleted.
        /// </summary>
        /// <param name="o">The object.</param>
        /// <returns>
        ///   <c>true</c> if more than one variant exists; otherwise, <c>false</c>.
        /// </returns>
        private bool CanDeleteVariant(object o)
        {
            // Deleting is disabled when only one variant is left, so the list never becomes empty
            // through this command.
            return MainViewModel.Variants.Count > 1;
        }

        /// <summary>
        /// Is called when the tax payers were recalculated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ResultChangedEventArgs{ProfitCapitalVariantResult}"/> instance containing the event data.</param>
        private void CalculationLogicResultChanged(
            object sender, ResultChangedEventArgs<ProfitCapitalVariantResult> e)
        {

            // Setting the dependency property notifies the taxpayer view models, which then pick
            // their own results.
            Result = e.Results;

            ResultChanged?.Invoke(this, new EventArgs());

            RaisePropertyChanged(() => TaxVariantSummary);
        }

        /// <summary>
        /// Returns a <see cref="DelayedCalculation{T}"/> to delay recalculation until the returned object is disposed.
        /// </summary>
        /// <returns>The <see cref="DelayedCalculation{T}"/> object. Dispose it to recalculate.</returns>
        public DelayedCalculation<ProfitCapitalVariantResult> RecalcDelayed()
        {
            // Dispose the returned object to run the postponed recalculation; nested changes
            // inside the block share one run.
            return calculationLogic.RecalculateDelayed();
        }

        /// <summary>
        /// Recalculate this variant immediately.
        /// </summary>
        public void Recalc()
        {
            calculationLogic.Recalculate();
        }
    }
}
