/*
 * Loads the providence capital variants from the repository and decides which grid rows and
 * person-specific fields are shown, based on their tax payers and domiciles. It also runs an edit
 * mode that shows a family editor for one variant. StartEditMode snapshots the variant's family,
 * denominations and partnership in a BackupFamily and creates a family if there is none. The OK,
 * Cancel and Reset commands all end edit mode: Cancel puts the snapshot back, and Reset first
 * detaches the family. Row visibility is recomputed on every change to Variants and on each
 * variant's PartnershipChanged, and the variants are reloaded whenever the repository raises
 * RepositoryLoaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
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
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties.Resources;

	/// <summary>
	/// Mixes dependency properties with plain fields that call RaisePropertyChanged. Edit mode is
	/// active while EditViewModel holds the editor, and backupFamily holds that edit's snapshot.
	/// </summary>
	internal class TaxCalculatorViewModel : ViewModelBase
	{
		#region Data & Dependency Properties

		#region Dialog dependency properties

		/// <summary>
		/// Defaults to true. StartCommonEditMode sets it to its useOkCancelReset argument, so only
		/// OK/Cancel/Reset editors ask before closing.
		/// </summary>
		public static readonly DependencyProperty DoShowAskDialogProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DoShowAskDialog), typeof (bool),
			typeof (TaxCalculatorViewModel), new PropertyMetadata(true));

		/// <summary>
		/// Every button visibility starts as Visible. StartCommonEditMode then shows either Close
		/// alone or OK, Cancel and Reset together.
		/// </summary>
		public static readonly DependencyProperty CloseButtonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CloseButtonVisibility),
			typeof (Visibility), typeof (TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty OkBttonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.OkBttonVisibility),
			typeof (Visibility), typeof (TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty ResetButtonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.ResetButtonVisibility),
			typeof (Visibility), typeof (TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty CancelButtonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CancelButtonVisibility),
			typeof (Visibility), typeof (TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

		#endregion

		#region Public dependency properties

		/// <summary>
		/// The Variants property
		/// </summary>
		public static readonly DependencyProperty VariantsProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.Variants), typeof (ObservableCollection<VariantViewModel>),
			typeof (TaxCalculatorViewModel), new PropertyMetadata(new ObservableCollection<VariantViewModel>()));

		/// <summary>
		/// Gets or sets the Variants property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public ObservableCollection<VariantViewModel> Variants
		{
			// The constructor assigns a new collection. Until then this returns the default from
			// the property metadata, which is one object shared by every instance.
			get { return (ObservableCollection<VariantViewModel>) GetValue(VariantsProperty); }
			set { SetValue(VariantsProperty, value); }
		}

		/// <summary>
		/// Null outside edit mode. FinalizeEditFamily acts only when it holds a
		/// FamilyManagerViewModel, and FinalizingEditMode clears it afterwards.
		/// </summary>
		public static readonly DependencyProperty EditViewModelProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel), typeof (object),
			typeof (TaxCalculatorViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the EditViewModel property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public object EditViewModel
		{
			get { return GetValue(EditViewModelProperty); }
			set { SetValue(EditViewModelProperty, value); }
		}

		public static readonly DependencyProperty EditViewTitleProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle), typeof (string),
			typeof (TaxCalculatorViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the EditViewTitle property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public string EditViewTitle
		{
			get { return (string) GetValue(EditViewTitleProperty); }
			set { SetValue(EditViewTitleProperty, value); }
		}

		/// <summary>
		/// Starts as Narrow; each StartCommonEditMode call overwrites it.
		/// </summary>
		public static readonly DependencyProperty EditModeLayoutProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditModeLayout), typeof (LayoutMode),
			typeof (TaxCalculatorViewModel), new PropertyMetadata(LayoutMode.Narrow));

		/// <summary>
		/// Gets or sets the EditModeLayout property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public LayoutMode EditModeLayout
		{
			get { return (LayoutMode) GetValue(EditModeLayoutProperty); }
			set { SetValue(EditModeLayoutProperty, value); }
		}

		private bool isSecondPersonActive;

		/// <summary>
		/// The setter also copies the value into the SecondPersonPropertiesVisible dependency
		/// property, so both always change together.
		/// </summary>
		public bool IsSecondPersonActive
		{
			get { return isSecondPersonActive; }
			set
			{
				isSecondPersonActive = value;
				SecondPersonPropertiesVisible = value;
				RaisePropertyChanged(() => IsSecondPersonActive);
			}
		}

		/// <summary>
		/// Defaults to true until SetRowVisibility first assigns IsSecondPersonActive.
		/// </summary>
		public static readonly DependencyProperty SecondPersonPropertiesVisibleProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.SecondPersonPropertiesVisible),
			typeof (bool), typeof (TaxCalculatorViewModel), new PropertyMetadata(true));


		private bool isBirthGenderVisible;

		public bool IsBirthGenderVisible
		{
			get { return isBirthGenderVisible; }
			set
			{
				isBirthGenderVisible = value;
				RaisePropertyChanged(() => IsBirthGenderVisible);
			}
		}

		private bool isBirthGenderSecondVisible;

		public bool IsBirthGenderSecondVisible
		{
			get { return isBirthGenderSecondVisible; }
			set
			{
				isBirthGenderSecondVisible = value;
				RaisePropertyChanged(() => IsBirthGenderSecondVisible);
			}
		}

		/// <summary>
		/// Gets or sets the SecondPersonPropertiesVisible property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public bool SecondPersonPropertiesVisible
		{
			get { return (bool) GetValue(SecondPersonPropertiesVisibleProperty); }
			set { SetValue(SecondPersonPropertiesVisibleProperty, value); }
		}

		private bool isVariantDifferenceRowHidden;

		public bool IsVariantDifferenceRowHidden
		{
			get { return isVariantDifferenceRowHidden; }
			set
			{
				isVariantDifferenceRowHidden = value;
				RaisePropertyChanged(() => IsVariantDifferenceRowHidden);
			}
		}

		private bool isTaxPayerTotalRowHidden;

		public bool IsTaxPayerTotalRowHidden
		{
			get { return isTaxPayerTotalRowHidden; }
			set
			{
				isTaxPayerTotalRowHidden = value;
				RaisePropertyChanged(() => IsTaxPayerTotalRowHidden);
			}
		}

		private bool isAgeHidden;

		public bool IsAgeHidden
		{
			get { return isAgeHidden; }
			set
			{
				isAgeHidden = value;
				RaisePropertyChanged(() => IsAgeHidden);
			}
		}

		private bool isAgeSecondHidden;

		public bool IsAgeSecondHidden
		{
			get { return isAgeSecondHidden; }
			set
			{
				isAgeSecondHidden = value;
				RaisePropertyChanged(() => IsAgeSecondHidden);
			}
		}

		/// <summary>
		/// Starts as true, so the getter reports true before SetRowVisibility runs.
		/// </summary>
		private bool isSecondAgeRowHidden = true;

		/// <summary>
		/// The setter stores the negation of the value it receives. SetRowVisibility passes
		/// isSecondPerson: with a second person present, true is passed, false is stored and the
		/// getter returns false.
		/// </summary>
		public bool IsSecondAgeRowHidden
		{
			get { return isSecondAgeRowHidden; }
			set
			{
				isSecondAgeRowHidden = !value;
				RaisePropertyChanged(() => IsSecondAgeRowHidden);
			}
		}

		/// <summary>
		/// Gets or sets the DoShowAskDialog property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public bool DoShowAskDialog
		{
			get { return (bool) GetValue(DoShowAskDialogProperty); }
			set { SetValue(DoShowAskDialogProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ResetButtonVisibility property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public Visibility ResetButtonVisibility
		{
			get { return (Visibility) GetValue(ResetButtonVisibilityProperty); }
			set { SetValue(ResetButtonVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the OkBttonVisibility property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public Visibility OkBttonVisibility
		{
			get { return (Visibility) GetValue(OkBttonVisibilityProperty); }
			set { SetValue(OkBttonVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the CloseButtonVisibility property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public Visibility CloseButtonVisibility
		{
			get { return (Visibility) GetValue(CloseButtonVisibilityProperty); }
			set { SetValue(CloseButtonVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the CancelButtonVisibility property.
		/// </summary>
		[field: SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Reviewed.")]
		public Visibility CancelButtonVisibility
		{
			get { return (Visibility) GetValue(CancelButtonVisibilityProperty); }
			set { SetValue(CancelButtonVisibilityProperty, value); }
		}

		#endregion

		/// <summary>
		/// Set by StartEditMode and read by FinalizeEditFamily and ResetFamily. FinalizeEditFamily
		/// sets it back to null, so each edit takes its own snapshot.
		/// </summary>
		private BackupFamily backupFamily;

		private ICommand cancelCommand;
		private ICommand okCommand;
		private ICommand resetCommand;

		/// <summary>
		/// Captures what CreateFamilyAndCleanupRelated changes on a variant: the family (a clone,
		/// or null if the variant had none), the three denominations and the partnership.
		/// RestoreFamilyRelated uses this to undo the edit.
		/// </summary>
		private class BackupFamily
		{
			public BackupFamily(Family family, VariantViewModel variantViewModel)
			{
				Family = family;
				VariantViewModel = variantViewModel;
				var providenceCapitalVariant = variantViewModel.Variant;
				LeadingTaxPayerDenominationLeading = providenceCapitalVariant.TaxPayerLeading.DenominationLeading;
				LeadingTaxPayerDenominationSecond = providenceCapitalVariant.TaxPayerLeading.DenominationSecond;
			    // The variant may have no second tax payer; the value is then null, and
			    // RestoreFamilyRelated skips it.
			    SecondTaxPayerDenominationLeading = providenceCapitalVariant.TaxPayerSecond?.DenominationLeading;
				Partnership = providenceCapitalVariant.Partnership;
			}

			public Family Family { get; private set; }
			public VariantViewModel VariantViewModel { get; private set; }
			public DenominationType? LeadingTaxPayerDenominationLeading { get; private set; }
			public DenominationType? LeadingTaxPayerDenominationSecond { get; private set; }
			public DenominationType? SecondTaxPayerDenominationLeading { get; private set; }
			public PartnershipType? Partnership { get; private set; }
		}

		#endregion

		#region Commands

		public ICommand CancelCommand
		{
			get
			{
				// Created on first access and reused afterwards, so bindings always get the same
				// command instance.
				return cancelCommand ?? (cancelCommand = new RelayCommand(delegate { CancelEdit(); }));
			}
		}

		public ICommand OkCommand
		{
			get
			{
				return okCommand ?? (okCommand = new RelayCommand(delegate { OkEdit(); }));
			}
		}

		public ICommand ResetCommand
		{
			get
			{
				return resetCommand ?? (resetCommand = new RelayCommand(delegate { ResetEdit(); }));
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// The handler is attached before LoadVariants, so each variant it adds gets the
		/// PartnershipChanged subscription and triggers SetRowVisibility.
		/// </summary>
		public TaxCalculatorViewModel()
		{
			Variants = new ObservableCollection<VariantViewModel>();
			Variants.CollectionChanged += VariantsOnCollectionChanged;

			LoadVariants();

			Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
		}
		#endregion

		#region Methods
		/// <summary>
		/// If useOkCancelReset is true, OK, Cancel and Reset are shown, Close is hidden and the ask
		/// dialog is enabled. If it is false, only Close is shown. Setting EditViewModel to a
		/// non-null view is what starts edit mode.
		/// </summary>
		public void StartCommonEditMode(object view, string editViewTitle, LayoutMode layoutMode, bool useOkCancelReset)
		{
			EditViewModel = view;
			EditViewTitle = editViewTitle;
			EditModeLayout = layoutMode;
			CancelButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
			OkBttonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
			ResetButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
			CloseButtonVisibility = useOkCancelReset ? Visibility.Collapsed : Visibility.Visible;
			DoShowAskDialog = useOkCancelReset;
		}

		public void StartEditMode(VariantViewModel variantViewModelParam)
		{
			// The progress indicator stays up for the whole setup and is disposed when the using
			// block ends.
			using (ProgressIndicator.ShowProgressIndicator(null))
			{
				var family = variantViewModelParam.Variant.Family;

				// The clone is taken before any edit, so Cancel can put the unedited family back.
				// It stays null when the variant had no family.
				Family origFamClone = null;
				if (family != null)
				{
					origFamClone = family.Clone();
				}

				// Must be built before CreateFamilyAndCleanupRelated, because that method sets the
				// variant's denominations and partnership to null. A later snapshot would record
				// those nulls instead of the original values.
				backupFamily = new BackupFamily(origFamClone, variantViewModelParam);

				if (family == null)
				{
					family = CreateFamilyAndCleanupRelated(variantViewModelParam);
				}

				// The edit view title is the resource format string filled with the variant's
				// Description.
				var title = string.Format(CultureInfo.CurrentCulture, Resources.EditModeFamilyTitle, variantViewModelParam.Description);
				var familyViewModel = new FamilyManagerViewModel(family, null);
				StartCommonEditMode(familyViewModel, title, LayoutMode.Narrow, true);
			}
		}

		/// <summary>
		/// Detaches the family from the variant and then finishes without cancelling, so no restore
		/// happens but UpdateFamilyRelatedStuff still runs.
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
		/// The only path that passes cancel = true, which makes FinalizeEditFamily call
		/// RestoreFamilyRelated.
		/// </summary>
		public void CancelEdit()
		{
			FinalizingEditMode(true);
		}


		/// <summary>
		/// Uses the first variant as the baseline. Each variant with a different Id gets
		/// TaxVariantSummary minus the baseline's summary: a baseline of 1000 and a variant of 1250
		/// give 250. First() needs at least one variant, and SetRowVisibility calls this only when
		/// there are two or more.
		/// </summary>
		private void SetVariantDifference()
		{
			var firsVariantViewModel = Variants.First();
			firsVariantViewModel.IsVariantDifferenceVisible = false;
			foreach (var variant in Variants.Where(variant => variant.Variant.Id != firsVariantViewModel.Variant.Id))
			{
				variant.VariantDifference = variant.TaxVariantSummary - firsVariantViewModel.TaxVariantSummary;
				variant.IsVariantDifferenceVisible = true;
			}
		}

		/// <summary>
		/// Walks every domicile of every tax payer of every variant. It counts domiciles whose year
		/// and canton have a providence rate with pension, and notes whether any domicile has a
		/// second person. From these totals it sets the row and field flags.
		/// </summary>
		private void SetRowVisibility()
		{
			var isSecondPerson = false;
			// The total row starts hidden and is shown once any tax payer has more than one
			// domicile or any variant has more than one tax payer.
			IsTaxPayerTotalRowHidden = true;

			var variantPpcCount = 0;

			foreach (var variantViewModel in Variants)
			{
				foreach (var taxPayerViewModel in variantViewModel.TaxPayers)
				{
					// Counted per tax payer so that each tax payer's gender fields depend only on
					// that tax payer's own domiciles.
					var taxPayerPpcCount = 0;

					foreach (var domicileViewModel in taxPayerViewModel.Domiciles)
					{
						var hasProvidenceWithPensionRate = ProvidenceCapitalCalculator.HasProvidenceWithPensionRate(domicileViewModel.Year, domicileViewModel.SelectedCanton);
						if (hasProvidenceWithPensionRate)
						{
							variantPpcCount++;
							taxPayerPpcCount++;
                        }

						if (domicileViewModel.IsSecondPersonActive)
						{
							isSecondPerson = true;
						}

						// Enables each domicile's age fields according to its own pension-rate
						// result, not the overall count.
						domicileViewModel.SetIsAgeLeadingSeccondEnabled(hasProvidenceWithPensionRate);
						domicileViewModel.SetIsSecondPersonEnabled();
					}
					taxPayerViewModel.SetIsGenderLeadingSeccondEnabled(taxPayerPpcCount > 0);

					if (taxPayerViewModel.Domiciles.Count > 1)
					{
						IsTaxPayerTotalRowHidden = false;
					}
				}
				if (variantViewModel.TaxPayers.Count > 1)
				{
					IsTaxPayerTotalRowHidden = false;
				}
			}
			// Uses the count across all variants. Example: one counted domicile and no second
			// person gives IsBirthGenderVisible false, IsBirthGenderSecondVisible true and
			// IsAgeSecondHidden true.
			IsBirthGenderSecondVisible = variantPpcCount == 0 || !isSecondPerson;
			IsBirthGenderVisible = variantPpcCount == 0;

			IsAgeSecondHidden = variantPpcCount == 0 || !isSecondPerson;
			IsAgeHidden = variantPpcCount == 0;

			// Also sets SecondPersonPropertiesVisible through that property's setter.
			IsSecondPersonActive = isSecondPerson;
			IsSecondAgeRowHidden = isSecondPerson;
			IsVariantDifferenceRowHidden = Variants.Count <= 1;

			// Reads the field that the previous line has just assigned. The difference row is
			// computed only when there are at least two variants.
			if (!isVariantDifferenceRowHidden)
			{
				SetVariantDifference();
			}

		}

		/// <summary>
		/// Creates a new family through FamilyHelper and moves each denomination that is set from
		/// the variant's tax payers into the family's persons, clearing it on the variant. The
		/// second person takes the leading tax payer's DenominationSecond if set, otherwise the
		/// second tax payer's DenominationLeading. The partnership moves only when
		/// PartnershipOverridden is set.
		/// </summary>
		private static Family CreateFamilyAndCleanupRelated(VariantViewModel variantViewModel)
		{
			var family = Repository.Instance.FamilyHelper.CreateFamily();

			var providenceCapitalVariant = variantViewModel.Variant;
			if (providenceCapitalVariant.TaxPayerLeading.DenominationLeading != null)
			{
				family.PersonLeading.Denomination = providenceCapitalVariant.TaxPayerLeading.DenominationLeading;
				providenceCapitalVariant.TaxPayerLeading.DenominationLeading = null;
			}

			if (providenceCapitalVariant.TaxPayerLeading.DenominationSecond != null)
			{
				family.PersonSecond.Denomination = providenceCapitalVariant.TaxPayerLeading.DenominationSecond;
				providenceCapitalVariant.TaxPayerLeading.DenominationSecond = null;
			}

			if (family.PersonSecond.Denomination == null && providenceCapitalVariant.TaxPayerSecond != null && providenceCapitalVariant.TaxPayerSecond.DenominationLeading != null)
			{
				family.PersonSecond.Denomination = providenceCapitalVariant.TaxPayerSecond.DenominationLeading;
				providenceCapitalVariant.TaxPayerSecond.DenominationLeading = null;
			}

			// Both the variant and its view model receive the same family object, so both point to
			// the new family.
			variantViewModel.Variant.Family = family;
			variantViewModel.Family = family;

			if (variantViewModel.PartnershipOverridden != null)
			{
				family.Partnership = variantViewModel.Partnership;
				providenceCapitalVariant.Partnership = null;
			}

			return family;
		}

		/// <summary>
		/// Reattaches the backed-up family to the variant and its view model. If there was no
		/// family before the edit (null), it also puts back the denominations and partnership that
		/// CreateFamilyAndCleanupRelated had cleared.
		/// </summary>
		private static void RestoreFamilyRelated(BackupFamily backupFam)
		{
			backupFam.VariantViewModel.Variant.Family = backupFam.Family;
			backupFam.VariantViewModel.Family = backupFam.Family;
			if (backupFam.Family == null)
			{
				backupFam.VariantViewModel.Variant.TaxPayerLeading.DenominationLeading = backupFam.LeadingTaxPayerDenominationLeading;
				backupFam.VariantViewModel.Variant.TaxPayerLeading.DenominationSecond = backupFam.LeadingTaxPayerDenominationSecond;
				var providenceCapitalTaxPayer = backupFam.VariantViewModel.Variant.TaxPayerSecond;
				if (providenceCapitalTaxPayer != null)
				{
					providenceCapitalTaxPayer.DenominationLeading = backupFam.SecondTaxPayerDenominationLeading;
				}
				backupFam.VariantViewModel.Variant.Partnership = backupFam.Partnership;
			}
		}

		/// <summary>
		/// EditViewModel is cleared only after FinalizeEditFamily, because that method reads it to
		/// find the family editor.
		/// </summary>
		private void FinalizingEditMode(bool cancel)
		{
			FinalizeEditFamily(cancel);
			EditViewModel = null;
		}

		private void FinalizeEditFamily(bool cancel)
		{
			var familyViewModel = EditViewModel as FamilyManagerViewModel;
			// When the editor is not a family editor, nothing is restored or disposed, and
			// backupFamily keeps its value.
			if (familyViewModel == null) return;

			if (backupFamily != null)
			{
				// Restore and update run inside the scope returned by RecalcDelayed, which ends
				// when the using block disposes it.
				using (backupFamily.VariantViewModel.RecalcDelayed())
				{
					if (cancel)
					{
						RestoreFamilyRelated(backupFamily);
					}

					// Runs for OK, Cancel and Reset alike, after any restore, so the variant
					// reflects whichever family it finally holds.
					backupFamily.VariantViewModel.UpdateFamilyRelatedStuff();
				}
			}

			// The editor is disposed and the snapshot dropped, so the next StartEditMode begins
			// with a fresh snapshot.
			familyViewModel.Dispose();
			backupFamily = null;
		}

		/// <summary>
		/// Rebuilds Variants from the repository in ascending Sequence order. Each Add raises
		/// CollectionChanged, which subscribes the variant and recomputes row visibility. It also
		/// clears EditViewModel, which ends any open edit mode.
		/// </summary>
		private void LoadVariants()
		{
			EditViewModel = null;
			Variants.Clear();
			foreach (var variant in Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants().OrderBy(v => v.Sequence))
			{
				Variants.Add(new VariantViewModel(this, variant));
			}

			// If the repository has no variants, one is created, added to the repository and given
			// default values. Each domicile of each existing tax payer also gets default payments,
			// so the calculator always shows at least one variant.
			if (Variants.Count == 0)
			{
				var providenceCapitalVariant = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalVariant(null);
				Repository.Instance.ProvidenceCapitalVariants.AddProvidencecapitalVariant(providenceCapitalVariant);
				ExchangeAndDefaultValues.Instance.LoadDefaultValues(providenceCapitalVariant);

				if (providenceCapitalVariant.TaxPayerLeading != null)
				{
					foreach (var domicile in providenceCapitalVariant.TaxPayerLeading.Domiciles)
					{
						DomicileHelper.AddDefaultPayments(domicile);
					}
				}
				if (providenceCapitalVariant.TaxPayerSecond != null)
				{
					foreach (var domicile in providenceCapitalVariant.TaxPayerSecond.Domiciles)
					{
						DomicileHelper.AddDefaultPayments(domicile);
					}
				}

				var variant = new VariantViewModel(this, providenceCapitalVariant);

				Variants.Add(variant);
			}
		}

		/// <summary>
		/// Keeps the PartnershipChanged subscriptions in step with the items that were removed and
		/// added, then recomputes the visibility flags for the whole collection.
		/// </summary>
		private void VariantsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (notifyCollectionChangedEventArgs.OldItems != null)
			{
				foreach (VariantViewModel item in notifyCollectionChangedEventArgs.OldItems)
				{
					item.PartnershipChanged -= OnPartnershipChanged;
				}
			}

			if (notifyCollectionChangedEventArgs.NewItems != null)
			{
				foreach (VariantViewModel item in notifyCollectionChangedEventArgs.NewItems)
				{
					item.PartnershipChanged += OnPartnershipChanged;
				}
			}

			SetRowVisibility();
		}

		/// <summary>
		/// A partnership change can alter domiciles and tax payers, so the flags are recomputed for
		/// all variants.
		/// </summary>
		private void OnPartnershipChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		/// <summary>
		/// Runs on every RepositoryLoaded event and reloads the list the same way as at
		/// construction.
		/// </summary>
		private void RepositoryRepositoryLoaded(object sender, EventArgs args)
		{
			LoadVariants();
		}

		/// <summary>
		/// Does nothing outside edit mode. Otherwise it clears the family on the variant and its
		/// view model; the caller then finishes without restoring the snapshot.
		/// </summary>
		private void ResetFamily()
		{
			if (backupFamily == null) return;
			backupFamily.VariantViewModel.Variant.Family = null;
			backupFamily.VariantViewModel.Family = null;
		}
		#endregion
	}
	#region LeftColumnViewModels

	/// <summary>
	/// Adds nothing to TaxesViewModel except an explicit public parameterless constructor.
	/// </summary>
	public class TaxesTotalViewModel : TaxesViewModel
	{
		public TaxesTotalViewModel()
		{
		}
	}
	#endregion
}
