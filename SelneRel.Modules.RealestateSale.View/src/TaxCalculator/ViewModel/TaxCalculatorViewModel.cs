/*
 * Top-level view model of the real estate sale tax calculator. It loads the stored variants
 * ordered by Sequence, creating and saving a defaulted variant when none exist, wraps each in a
 * VariantViewModel, and reloads them whenever the repository raises RepositoryLoaded. Every change
 * to the Variants collection, and every PartnershipChanged or ResultChanged from a variant,
 * recomputes the row visibility flags and the differences against the first variant. Family
 * editing is a sequence: StartEditMode backs up the variant's family-related values and exposes a
 * FamilyManagerViewModel as EditViewModel. OK, Cancel and Reset then end the edit and clear
 * EditViewModel. Changing the selected transfer taxpayer type pushes the new type to every variant
 * and refreshes the header texts.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.RealestateSale.View.Properties;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel
{
	public class TaxCalculatorViewModel : ViewModelBase
	{
		/// <summary>
		/// Snapshot taken by StartEditMode: a clone of the variant's family, or null if it had
		/// none, plus the denominations and partnership that CreateFamilyAndCleanupRelated clears,
		/// so that Cancel can put them back.
		/// </summary>
		private class BackupFamily
		{
			public BackupFamily(Family family, VariantViewModel variantViewModel)
			{
				Family = family;
				VariantViewModel = variantViewModel;

				var variant = variantViewModel.Variant;
				LeadingTaxPayerDenominationLeading = variant.TaxPayerLeading.DenominationLeading;
				if (variant.TaxPayerSecond != null)
					SecondTaxPayerDenominationLeading = variant.TaxPayerSecond.DenominationLeading;
				Partnership = variant.RealEstatePartnership;
			}
			public Family Family { get; private set; }
			public VariantViewModel VariantViewModel { get; private set; }
			public DenominationType? LeadingTaxPayerDenominationLeading { get; private set; }
			public DenominationType? SecondTaxPayerDenominationLeading { get; private set; }
			public RealEstatePartnershipType? Partnership { get; private set; }
		}

		private readonly RealestateTransferTaxPayerTypeLocalizer realestateTransferTaxPayerTypeLocalizer = new RealestateTransferTaxPayerTypeLocalizer();
		private BackupFamily backupFamily;
		/// <summary>
		/// Binds two-way by default and starts at Default; its change callback pushes the new type
		/// to every variant.
		/// </summary>
		public static readonly DependencyProperty SelectedRealestateTransferTaxPayerTypeProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.SelectedRealestateTransferTaxPayerType), typeof(RealestateTransferTaxPayerType), typeof(TaxCalculatorViewModel), new FrameworkPropertyMetadata(RealestateTransferTaxPayerType.Default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedRealestateTransferTaxPayerTypeChanged));
		/// <summary>
		/// The constructor assigns a collection of its own, so each instance uses that collection
		/// rather than the default object from the metadata.
		/// </summary>
		public static readonly DependencyProperty VariantsProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.Variants), typeof(ObservableCollection<VariantViewModel>), typeof(TaxCalculatorViewModel), new PropertyMetadata(new ObservableCollection<VariantViewModel>()));
		public static readonly DependencyProperty EditViewModelProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel), typeof(object), typeof(TaxCalculatorViewModel), new PropertyMetadata(null));
		public static readonly DependencyProperty EditViewTitleProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle), typeof(string), typeof(TaxCalculatorViewModel), new PropertyMetadata(null));

		public TaxCalculatorViewModel()
		{
			using (ProgressIndicator.ShowProgressIndicator())
			{
				// listen to changes of the variants collection and determine if there are more than one variant
				Variants = new ObservableCollection<VariantViewModel>();
				// The handler is attached before LoadVariants, so every variant added during
				// loading gets its event subscriptions and triggers a visibility update.
				Variants.CollectionChanged += VariantsOnCollectionChanged;
				LoadVariants();
				// A later repository load rebuilds the whole variant list through LoadVariants.
				Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
			}
		}

		public string TaxPayerTotalHeaderText
		{
			get
			{
				// Depends on SelectedRealestateTransferTaxPayerType, so
				// RecalculateVariantTotalAndVariantDifference raises the change for this text and
				// for VariantTotalHeaderText.
				return String.Format(CultureInfo.CurrentCulture, SelneRel.Modules.RealestateSale.View.Properties.Resources.TaxPayerTotalTaxlOfPerspectiveTaxPayerType, realestateTransferTaxPayerTypeLocalizer.GetLocalizedString(SelectedRealestateTransferTaxPayerType));
			}
		}

		public string VariantTotalHeaderText
		{
			get
			{
				return String.Format(CultureInfo.CurrentCulture, SelneRel.Modules.RealestateSale.View.Properties.Resources.VariantTotalTaxOfPerspectiveTaxPayerType, realestateTransferTaxPayerTypeLocalizer.GetLocalizedString(SelectedRealestateTransferTaxPayerType));
			}
		}

		public RealestateTransferTaxPayerType SelectedRealestateTransferTaxPayerType
		{
			get { return (RealestateTransferTaxPayerType)GetValue(SelectedRealestateTransferTaxPayerTypeProperty); }
			set { SetValue(SelectedRealestateTransferTaxPayerTypeProperty, value); }
		}

		public ObservableCollection<VariantViewModel> Variants
		{
			get { return (ObservableCollection<VariantViewModel>)GetValue(VariantsProperty); }
			set { SetValue(VariantsProperty, value); }
		}

		public object EditViewModel
		{
			get { return GetValue(EditViewModelProperty); }
			set { SetValue(EditViewModelProperty, value); }
		}

		public string EditViewTitle
		{
			get { return (string)GetValue(EditViewTitleProperty); }
			set { SetValue(EditViewTitleProperty, value); }
		}

		private bool isSurchargeActive;
		/// <summary>
		/// This flag and the three below are computed by SetRowVisibility, and each setter raises
		/// the change even when the value is unchanged.
		/// </summary>
		public bool IsSurchargeActive
		{
			get
			{
				return isSurchargeActive;
			}
			set
			{
				isSurchargeActive = value;
				RaisePropertyChanged(() => IsSurchargeActive);
			}
		}

		private bool isYearOfSelfHabitationActive;
		public bool IsYearOfSelfHabitationActive
		{
			get
			{
				return isYearOfSelfHabitationActive;
			}
			set
			{
				isYearOfSelfHabitationActive = value;
				RaisePropertyChanged(() => IsYearOfSelfHabitationActive);
			}
		}

		private bool isVariantDifferenceRowHidden;
		public bool IsVariantDifferenceRowHidden
		{
			get 
			{
				return isVariantDifferenceRowHidden;
			}
			set 
			{
				isVariantDifferenceRowHidden = value;
				RaisePropertyChanged(() => IsVariantDifferenceRowHidden);
			}
		}

		private bool isTaxPayerTotalRowHidden;
		public bool IsTaxPayerTotalRowHidden
		{
			get 
			{
				return isTaxPayerTotalRowHidden;
			}
			set 
			{
				isTaxPayerTotalRowHidden = value;
				RaisePropertyChanged(() => IsTaxPayerTotalRowHidden);
			}
		}

		private ICommand cancel;
		public ICommand CancelCommand
		{
			get
			{
				// The commands are created on first access and cached.
				return cancel ?? (cancel = new RelayCommand(param => CancelEdit()));
			}
		}

		private ICommand ok;
		public ICommand OkCommand
		{
			get
			{
				return ok ?? (ok = new RelayCommand(param => OkEdit()));
			}
		}

		private ICommand reset;
		public ICommand ResetCommand
		{
			get
			{
				return reset ?? (reset = new RelayCommand(param => ResetEdit()));
			}
		}

		public void StartEditMode(VariantViewModel variantViewModelParam)
		{
			if (variantViewModelParam == null)
				throw new ArgumentNullException("variantViewModelParam");

			using (ProgressIndicator.ShowProgressIndicator())
			{
				// The clone is taken before anything is changed, and a null Family in the backup
				// later tells RestoreFamilyRelated to put back the denominations and partnership
				// instead.
				var family = variantViewModelParam.Variant.Family;
				Family clonedFamily = null;
				if (family != null)
					clonedFamily = family.Clone();
				// The backup must be built before CreateFamilyAndCleanupRelated runs, because that
				// method clears the very values the backup records.
				backupFamily = new BackupFamily(clonedFamily, variantViewModelParam);
				if (family == null)
				{
					family = CreateFamilyAndCleanupRelated(variantViewModelParam);
				}
				EditViewModel = new FamilyManagerViewModel(family);
				// The title is the EditModeFamilyTitle resource formatted with the variant's
				// description.
				EditViewTitle = String.Format(CultureInfo.CurrentCulture, Properties.Resources.EditModeFamilyTitle, variantViewModelParam.Description);
			}
		}

		/// <summary>
		/// Detaches any family from the variant, then finishes as a non-cancel edit, so the backup
		/// is not restored and only the related values are updated.
		/// </summary>
		public void ResetEdit()
		{
			ResetFamily();
			FinalizingEditMode(false);
		}

		public void OkEdit()
		{
			FinalizingEditMode(false);
		}

		/// <summary>
		/// The only path that restores the backed-up family and values.
		/// </summary>
		public void CancelEdit()
		{
			FinalizingEditMode(true);
		}

		/// <summary>
		/// Static callback from the dependency property system; it forwards the new value to the
		/// owning instance.
		/// </summary>
		private static void SelectedRealestateTransferTaxPayerTypeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var viewModel = (TaxCalculatorViewModel)dependencyObject;
			viewModel.RecalculateVariantTotalAndVariantDifference(viewModel.SelectedRealestateTransferTaxPayerType);
		}

		private void RecalculateVariantTotalAndVariantDifference(RealestateTransferTaxPayerType transferTaxPayerType)
		{
			// This is a performance hack!
			// Calculating for each domicile and each taxpayer also the variant total takes to long e.g. for computers with two cores
			// instead we set first the new transfer taxpayer type on every taxpayer ...
			foreach (VariantViewModel variant in Variants)
			{
				variant.TransferTaxPayerType = transferTaxPayerType;
			}
			// ... and then we call the recalculation for the variant totals and the variant difference
			RaisePropertyChanged(() => TaxPayerTotalHeaderText);
			// Raising these after the loop makes the headers show the localized name of the new
			// type.
			RaisePropertyChanged(() => VariantTotalHeaderText);
		}

		/// <summary>
		/// The first variant is the baseline. With summaries of 10000 for the first and 12500 for
		/// another, that other variant shows a difference of 2500, while the first's own difference
		/// is hidden. Variants are matched by Variant.Id, so only the baseline is skipped.
		/// </summary>
		private void SetVariantDifference()
		{
			// This is for the variant difference which depends on the first variant
			VariantViewModel firsVariantViewModel = Variants.First();
			firsVariantViewModel.IsVariantDifferenceVisible = false;
			foreach (VariantViewModel variant in Variants.Where(variant => variant.Variant.Id != firsVariantViewModel.Variant.Id))
			{
				variant.VariantDifference = variant.TaxVariantSummary - firsVariantViewModel.TaxVariantSummary;
				variant.IsVariantDifferenceVisible = true;
			}
		}

		private void SetRowVisibility()
		{
			// Starts hidden and is shown as soon as any taxpayer has more than one domicile or any
			// variant has more than one taxpayer; one variant with one taxpayer in two domiciles
			// shows the row.
			IsTaxPayerTotalRowHidden = true;
			foreach (VariantViewModel variant in Variants)
			{
				foreach (TaxPayerViewModel taxPayer in variant.TaxPayers)
				{
					if (taxPayer.Domiciles.Count > 1)
						IsTaxPayerTotalRowHidden = false;
				}

				if (variant.TaxPayers.Count > 1)
					IsTaxPayerTotalRowHidden = false;
			}
			IsSurchargeActive = Variants.Any(v => v.TaxPayers.Any(t => t.Domiciles.Any(d => d.IsSurchargeActive)));
			IsYearOfSelfHabitationActive = Variants.Any(v => v.TaxPayers.Any(t => t.Domiciles.Any(d => d.IsYearOfSelfHabitationActive)));
			// With zero or one variant the row stays hidden and SetVariantDifference is skipped,
			// which also keeps Variants.First from being called on an empty list.
			IsVariantDifferenceRowHidden = (Variants.Count <= 1);
			if (!IsVariantDifferenceRowHidden)
				SetVariantDifference();
		}

		/// <summary>
		/// Creates a family for a variant that has none and moves values onto it. The leading
		/// taxpayer's denomination goes to the leading person. The second taxpayer's goes to the
		/// second person if that person has none yet. When PartnershipOverridden is set, the family
		/// partnership is converted from the view model's Partnership. Each moved value is cleared
		/// on the variant.
		/// </summary>
		private static Family CreateFamilyAndCleanupRelated(VariantViewModel variantViewModel)
		{
			Family family = Repository.Instance.FamilyHelper.CreateFamily();
			var variant = variantViewModel.Variant;
			var denominationLeading = variant.TaxPayerLeading.DenominationLeading;
			if (denominationLeading != null)
			{
				family.PersonLeading.Denomination = variant.TaxPayerLeading.DenominationLeading;
				variant.TaxPayerLeading.DenominationLeading = null;
			}
			if (family.PersonSecond.Denomination == null && variant.TaxPayerSecond != null)
			{
				denominationLeading = variant.TaxPayerSecond.DenominationLeading;
				if (denominationLeading != null)
				{
					family.PersonSecond.Denomination = variant.TaxPayerSecond.DenominationLeading;
					variant.TaxPayerSecond.DenominationLeading = null;
				}
			}
			// The variant and its view model must both point at the new family.
			variantViewModel.Variant.Family = family;
			variantViewModel.Family = family;
			var realEstatePartnership = variantViewModel.PartnershipOverridden;
			if (realEstatePartnership != null)
			{
				family.Partnership = RGLogic.ConvertRealEstatePartnership(variantViewModel.Partnership);
				variant.RealEstatePartnership = null;
			}

			return family;
		}

		private static void RestoreFamilyRelated(BackupFamily backupFam)
		{
			// Puts the clone, or null, back on both the variant and its view model.
			backupFam.VariantViewModel.Variant.Family = backupFam.Family;
			backupFam.VariantViewModel.Family = backupFam.Family;
			// Falls keine Familie vorher am Variant hing, dann die Daten restaurieren die alternativ in Frage kommen
			if (backupFam.Family == null)
			{
				// First auf Leading setzen
				backupFam.VariantViewModel.Variant.TaxPayerLeading.DenominationLeading = backupFam.LeadingTaxPayerDenominationLeading;
				// First auf Second setzen
				if (backupFam.VariantViewModel.Variant.TaxPayerSecond != null)
					backupFam.VariantViewModel.Variant.TaxPayerSecond.DenominationLeading = backupFam.SecondTaxPayerDenominationLeading;
				// Partnership
				backupFam.VariantViewModel.Variant.RealEstatePartnership = backupFam.Partnership;
			}
		}

		private void FinalizingEditMode(bool cancel)
		{
			// This must run before EditViewModel is cleared, because FinalizeEditFamily reads
			// EditViewModel to find the family editor.
			FinalizeEditFamily(cancel);

			EditViewModel = null;
		}

		private void FinalizeEditFamily(bool cancel)
		{
			var editViewModel = EditViewModel as FamilyManagerViewModel;
			// If no family editor is open, nothing happens and the backup is left untouched.
			if (editViewModel == null)
				return;

			if (backupFamily != null)
			{
				// delay all events until every recalc is done e.g. for the partnership check or for variant view model result
				using (backupFamily.VariantViewModel.RecalcDelayed())
				{
					if (cancel)
						RestoreFamilyRelated(backupFamily);

					// Runs for OK, Cancel and Reset alike, after any restore.
					backupFamily.VariantViewModel.UpdateFamilyRelatedStuff();
				}
			}
			
			editViewModel.Dispose();
			// Clearing the backup makes later Reset or finalize calls do nothing.
			backupFamily = null;
		}

		private void LoadVariants()
		{
			EditViewModel = null;
			Variants.Clear();
			// Variants are shown in Sequence order.
			foreach (var variant in Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants().OrderBy(v => v.Sequence))
			{
				Variants.Add(new VariantViewModel(this, variant));
			}
			// If we do not have any variant => create a variant and add default values
			if (Variants.Count == 0)
			{
				var newVariant = Repository.Instance.RealestateSaleVariants.CreateRealestatSaleVariant(null);
				// get the new Database Id immediately to avoid a double save if something happens before flushing
				Repository.Instance.RealestateSaleVariants.AddRealestateSaleVariant(newVariant);
				// After the defaults are loaded, every domicile of each existing taxpayer gets a
				// default investment.
				ExchangeAndDefaultValues.Instance.LoadDefaultValues(newVariant);
				if (newVariant.TaxPayerLeading != null)
				{
					foreach (RealestateSaleDomicile domicile in newVariant.TaxPayerLeading.Domiciles)
					{
						DomicileHelper.AddDefaultInvestment(domicile);
					}
				}
				if (newVariant.TaxPayerSecond != null)
				{
					foreach (RealestateSaleDomicile domicile in newVariant.TaxPayerSecond.Domiciles)
					{
						DomicileHelper.AddDefaultInvestment(domicile);
					}
				}
				var viewModel = new VariantViewModel(this, newVariant);
				Variants.Add(viewModel);
			}
			// after all variants loaded set the taxpayer type from the first variant
			var firstVariant = Variants.First();
			SelectedRealestateTransferTaxPayerType = firstVariant.TransferTaxPayerType;
		}

		private void VariantsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			// Removed variants lose the handlers and added ones gain them, so each variant in the
			// list feeds visibility updates.
			if (notifyCollectionChangedEventArgs.OldItems != null)
			{
				foreach (VariantViewModel oldItem in notifyCollectionChangedEventArgs.OldItems)
				{
					oldItem.PartnershipChanged -= OnPartnershipChanged;
					oldItem.ResultChanged -= OnResultChanged;
				}
			}

			if (notifyCollectionChangedEventArgs.NewItems != null)
			{
				foreach (VariantViewModel newItem in notifyCollectionChangedEventArgs.NewItems)
				{
					newItem.PartnershipChanged += OnPartnershipChanged;
					newItem.ResultChanged += OnResultChanged;
				}
			}

			SetRowVisibility();
		}

		private void OnPartnershipChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void OnResultChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void RepositoryRepositoryLoaded(object sender, EventArgs args)
		{
			LoadVariants();
		}

		private void ResetFamily()
		{
			// Does nothing when no edit was started.
			if (backupFamily == null)
				return;
			backupFamily.VariantViewModel.Variant.Family = null;
			backupFamily.VariantViewModel.Family = null;
		}

		internal static void AddSecondTaxPayer(RealEstatePartnershipType? newPartnership, RealestateSaleVariant variant)
		{
			// A second taxpayer is needed when the new partnership requires one; otherwise the
			// family's partnership is checked as well.
			bool isSecondPerson = newPartnership != null && RGCalculator.IsSecondTaxPayerActive((RealEstatePartnershipType)newPartnership);
			if (!isSecondPerson && variant.Family != null)
				isSecondPerson = RGCalculator.IsSecondTaxPayerActive(RGLogic.ConvertPartnership(variant.Family.Partnership));
			// Fehlt die zweite Person dann anlegen und dabei Werte von der ersten Person duplizieren
			if (isSecondPerson && variant.TaxPayerSecond == null)
			{
				// A missing second taxpayer is cloned from the leading one. Its description is
				// cleared and it is marked as assigned to the leading person. An existing second
				// taxpayer is never replaced.
				RealestateSaleTaxPayer taxPayerSecond = Repository.Instance.RealestateSaleVariants.CloneRealestateSaleTaxPayer(variant.TaxPayerLeading);
				variant.TaxPayerSecond = taxPayerSecond;
				taxPayerSecond.Description = null;
				taxPayerSecond.AssignedPersons = AssignedPersonsType.Leading;
			}
		}
	}
}
