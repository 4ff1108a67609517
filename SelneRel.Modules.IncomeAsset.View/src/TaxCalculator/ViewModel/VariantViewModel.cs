/*
 * Wraps one IncomeVariant for WPF binding in the tax calculator: its year, description,
 * partnership and tax payers, plus the latest calculation result. An IncomeAssetCalculationLogic
 * built for the variant does the calculation. Its ResultChanged handler stores the Result and adds
 * or removes the second tax payer's view model to match the calculated partnership. Setters and
 * structural edits wrap their changes in RecalcDelayed scopes so a batch of edits leads to one
 * recalculation. Partnership or family changes go through SetSecondTaxPayer, which creates,
 * clears, splits or merges tax payer data. Clone, clear and delete change both the repository and
 * MainViewModel.Variants, where this view model is listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

	/// <summary>
	/// Is a DependencyObject-backed view model, so Result and Family are dependency properties,
	/// while the other properties notify through RaisePropertyChanged from ViewModelBase.
	/// </summary>
	public class VariantViewModel : ViewModelBase
	{
		#region dependency properties
		/// <summary>
		/// Dependency proterty for the <see cref="Result"/> property.
		/// </summary>
		public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(IncomeVariantResult), typeof(VariantViewModel), new PropertyMetadata(null));

		/// <summary>
		/// Dependency property for Family.
		/// </summary>
		public static readonly DependencyProperty FamilyProperty =
			DependencyProperty.Register("Family", typeof(Family), typeof(VariantViewModel), new PropertyMetadata(null, OnFamilyChanged));
		#endregion



		/// <summary>
		/// TaxCalculator <see cref="MainViewModel"/>
		/// </summary>
		public TaxCalculatorViewModel MainViewModel { get; private set; }

		/// <summary>
		/// Is created once per view model for this Variant and is also handed to the repartition
		/// view, so edits made there recalculate this variant.
		/// </summary>
		private readonly IncomeAssetCalculationLogic calculationLogic;
		/// <summary>
		/// Holds the variant's own partnership setting as it was at construction or at the last
		/// StartFamilyEditMode. SetFamily pairs it with the old family to work out the effective
		/// partnership before the change.
		/// </summary>
		private PartnershipType? oldPartnership;

		/// <summary>
		/// Is raised from OnPropertyChanged whenever a Year change notification is seen.
		/// </summary>
		public event EventHandler<EventArgs> YearChanged;
		/// <summary>
		/// Is raised only through RaiseVariantCantonChangedEvent; this class never raises it on its
		/// own.
		/// </summary>
		public event EventHandler<EventArgs> VariantCantonChanged;
		/// <summary>
		/// Is raised from OnPropertyChanged for every Partnership notification, so each
		/// RefreshPartnership call raises it, even when the value is unchanged.
		/// </summary>
		public event EventHandler<EventArgs> PartnershipChanged;

		/// <summary>
		/// The early return skips a no-op assignment, so OldTaxYear keeps the real previous year.
		/// The notification is raised inside the delay scope, so YearChanged handlers run before
		/// the batched recalculation happens.
		/// </summary>
		public int Year { get { return Variant.Year; } set { if (Variant.Year == value) { return; } using (RecalcDelayed()) { OldTaxYear = Variant.Year; Variant.Year = value; RaisePropertyChanged(() => Year); } } }
		/// <summary>
		/// Reads the last calculation result and is re-announced by RefreshPartnership after each
		/// new result.
		/// </summary>
		public decimal TaxVariantSummary { get { return Result.VariantTotal; } }

		/// <summary>
		/// Is the effective partnership reported by the calculation, which can differ from
		/// PartnershipOverridden, the variant's raw setting.
		/// </summary>
		public PartnershipType Partnership { get { return Result.Partnership; } }
		/// <summary>
		/// The raw partnership setting stored on the variant; the effective value comes from
		/// CommonHelper.GetPartnership combining it with the family.
		/// </summary>
		public PartnershipType? PartnershipOverridden
		{
			get { return Variant.Partnership; }
			set
			{
				// The effective partnership is computed before and after the assignment so
				// SetSecondTaxPayer can react to the transition. The leading payer's
				// AssignedPersons is then recomputed for the new setting, all within one
				// recalculation.
				using (RecalcDelayed())
				{
					var oldValue = CommonHelper.GetPartnership(Variant.Family, Variant.Partnership);
					Variant.Partnership = value;
					var newValue = CommonHelper.GetPartnership(Variant.Family, value);
					SetSecondTaxPayer(oldValue, newValue);
					Variant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(Family, Variant.Partnership);
				}
                // Runs after the delay scope is disposed, so bindings are notified once the
                // batched changes are done.
                RefreshPartnership();
            }
		}
		public bool IsPartnershipOverridden { get { return Variant.Family != null; } }


		/// <summary>
		/// Is set by CalculationLogicResultChanged each time the calculation logic reports new
		/// results.
		/// </summary>
		public IncomeVariantResult Result { get { return (IncomeVariantResult) GetValue(ResultProperty); } set { SetValue(ResultProperty, value); } }
		private bool isVariantDifferenceVisible;
		/// <summary>
		/// Has no equality check, so each assignment raises a notification.
		/// </summary>
		public bool IsVariantDifferenceVisible { get { return isVariantDifferenceVisible; } set { isVariantDifferenceVisible = value; RaisePropertyChanged(() => IsVariantDifferenceVisible); } }

		private decimal taxVariantDifference;
		public decimal TaxVariantDifference { get { return taxVariantDifference; } set { taxVariantDifference = value; RaisePropertyChanged(() => TaxVariantDifference); } }

		private ICommand clearVariantCommand;
		/// <summary>
		/// Each command is created on first access and then reused.
		/// </summary>
		public ICommand ClearVariantCommand { get { return clearVariantCommand ?? (clearVariantCommand = new RelayCommand(delegate { ClearVariant(); })); } }
		private ICommand cloneVariantCommand;
		public ICommand CloneVariantCommand { get { return cloneVariantCommand ?? (cloneVariantCommand = new RelayCommand(delegate { CloneVariant(); })); } }
		private ICommand deleteVariantCommand;
		/// <summary>
		/// CanDeleteVariant decides whether the command can execute, which blocks deleting the last
		/// remaining variant.
		/// </summary>
		public ICommand DeleteVariantCommand { get { return deleteVariantCommand ?? (deleteVariantCommand = new RelayCommand(delegate { DeleteVariant(); }, CanDeleteVariant)); } }

		private RelayCommand startFamilyEditModeCommand;
		public ICommand StartFamilyEditModeCommand { get { return startFamilyEditModeCommand ?? (startFamilyEditModeCommand = new RelayCommand(delegate { StartFamilyEditMode(); })); } }

		// The domicile's edit modes, each given the clicked DomicileViewModel as command parameter.
		private ICommand startDomicileEditModeCommand;
		public ICommand StartDomicileEditModeCommand { get { return startDomicileEditModeCommand ?? (startDomicileEditModeCommand = new RelayCommand(param => MainViewModel.StartDomicileEditMode((DomicileViewModel)param, null))); } }
		private ICommand startCreditsEditModeCommand;
		public ICommand StartCreditsEditModeCommand { get { return startCreditsEditModeCommand ?? (startCreditsEditModeCommand = new RelayCommand(param => MainViewModel.StartCreditsEditMode((DomicileViewModel)param))); } }
		private ICommand startRepartitionViewCommand;
		/// <summary>
		/// Passes this variant's calculationLogic along with the clicked domicile's tax payer and
		/// id; the parameter must be a DomicileViewModel or the cast throws.
		/// </summary>
		public ICommand StartRepartitionViewCommand { get { return startRepartitionViewCommand ?? (startRepartitionViewCommand = new RelayCommand(param => MainViewModel.StartRepartitionView(((DomicileViewModel)param).TaxPayerViewModel, ((DomicileViewModel)param).Domicile.Id, calculationLogic))); } }

		/// <summary>
		/// Is re-announced by OnFamilyChanged whenever Family changes.
		/// </summary>
		public bool IsEditModeFamilyDataModified { get { return Family != null; } }

		/// <summary>
		/// Setting it runs OnFamilyChanged, including during construction.
		/// </summary>
		public Family Family
		{
			get { return (Family) GetValue(FamilyProperty); }
			set { SetValue(FamilyProperty, value); }
		}

		public string Description { get { return Variant.Description; } set { Variant.Description = value; RaisePropertyChanged(() => Description); } }

		public IncomeVariant Variant { get; }

		/// <summary>
		/// Is set at construction and by the Year setter to the year in force before the latest
		/// change.
		/// </summary>
		public int? OldTaxYear { get; set; }

		/// <summary>
		/// Filled once in the constructor with one entry per fiscal year from DomicileLogic, using
		/// invariant-culture text.
		/// </summary>
		public List<ComboboxItem<int>> AvailableYears { get; }

		public List<EnumLocalized<PartnershipType>> AvailablePartnerships { get; } = new List<EnumLocalized<PartnershipType>>();

		public ObservableCollection<TaxPayerViewModel> TaxPayers { get; } = new ObservableCollection<TaxPayerViewModel>();

		public Language Language { get; private set; }

		/// <summary>
		/// Variant and calculationLogic are assigned before the delay scope, because RecalcDelayed
		/// needs calculationLogic.
		/// </summary>
		public VariantViewModel(TaxCalculatorViewModel mainViewModel, IncomeVariant variant)
		{
			Variant = variant;
			calculationLogic = new IncomeAssetCalculationLogic(Variant);
			using (RecalcDelayed())
			{
				// MainViewModel must be set before InitializeDescription, which reads
				// MainViewModel.Variants.
				MainViewModel = mainViewModel;
				Family = variant.Family;
				OldTaxYear = variant.Year;
				oldPartnership = variant.Partnership;
				Language = LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);

				InitializeDescription();

				var years = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
				AvailableYears = new List<ComboboxItem<int>>();

				foreach (var year in years)
				{
					var index = new ComboboxItem<int>(year, year.ToString(CultureInfo.InvariantCulture));
					AvailableYears.Add(index);
				}

				// Subscribing inside the delay scope means the recalculation released when the
				// scope ends already reaches this handler.
				calculationLogic.ResultChanged += CalculationLogicResultChanged;

				var localizer = new PartnershipTypeLocalizer();
				AvailablePartnerships.AddRange(localizer.GetLocalizedEnumList());

				// Only the leading tax payer is added here; the second one is added by
				// CalculationLogicResultChanged when the result's partnership makes it active.
				TaxPayers.Add(new TaxPayerViewModel(variant.TaxPayerLeading, this));
			}
			// Subscribing after construction keeps property notifications raised during setup from
			// firing YearChanged or PartnershipChanged.
			SubscribeEvents();
		}

		private void SubscribeEvents()
		{
			PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// Initialize the variant description
		/// </summary>
		private void InitializeDescription()
		{
			// An existing description is kept; only empty or null ones get a generated proposal.
			if (!string.IsNullOrEmpty(Variant.Description))
			{
				return;
			}

			// Create proposal for new description depending on index of variant
			int i = 1;
			string description;
			string descriptionText = Resources.ViewVariantDescriptionText;
			do
			{
				description = string.Format(CultureInfo.CurrentCulture, descriptionText, i++);
			} while (MainViewModel.Variants.Any(a => String.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));
			Variant.Description = description;
		}

		/// <summary>
		/// Duplicate this tax variant and insert the copy directly after it in the variant list.
		/// </summary>
		private void CloneVariant()
		{
			using (ProgressIndicator.ShowProgressIndicator(null))
			{
				using (RecalcDelayed())
				{
					// The view model is built after the repository add, inside the delay scope, so
					// the new variant's first calculation runs once the scope ends.
					IncomeVariant newVariant = Repository.Instance.IncomeVariants.CloneIncomeVariant(Variant);

					// Clearing the description makes the new view model's InitializeDescription
					// generate a fresh, unique one.
					newVariant.Description = null;
					newVariant.Sequence = Variant.Sequence + 1;
					// Makes room for the copy. For example, with sequences 1, 2, 3 and cloning 2,
					// the copy gets 3 and the old 3 becomes 4.
					ResetVariantsSequence(newVariant.Sequence);

					Repository.Instance.IncomeVariants.AddIncomeVariant(newVariant);

					var index = MainViewModel.Variants.IndexOf(this);

					// Inserted right after this view model so the list order matches the new
					// sequence numbers.
					MainViewModel.Variants.Insert(index + 1, new VariantViewModel(MainViewModel, newVariant));
				}
			}

			// The notification is shown after the progress indicator and delay scope have been
			// disposed.
			LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextVariantAdded);
			NotificationService.Instance.ShowMessage(message, TaxModuleManager.Instance.ActiveModule.Id);
		}

		/// <summary>
		/// Walks variants in sequence order and renumbers each one at or above sequence
		/// consecutively from sequence + 1. Gaps close: with sequences 1 and 5, calling it with 2
		/// turns 5 into 3.
		/// </summary>
		private void ResetVariantsSequence(int sequence)
		{
			var variants = MainViewModel.Variants.OrderBy(v => v.Variant.Sequence);
			foreach (var variant in variants)
			{
				if (variant.Variant.Sequence >= sequence)
				{
					variant.Variant.Sequence = ++sequence;
				}
			}
		}

		private void ClearVariant()
		{
			using (ProgressIndicator.ShowProgressIndicator(null))
			{
				using (RecalcDelayed())
				{
					// The index is captured before removal so the replacement goes into the same
					// position.
					var oldIndex = MainViewModel.Variants.IndexOf(this);
					ExchangeAndDefaultValues.Instance.ResetExchangeObject(Family, false);
					// The variant is replaced by a freshly created one with MainViewModel's
					// defaults. A new view model takes over, and this one is removed from the
					// list.
					IncomeVariant variant = Repository.Instance.IncomeVariants.CreateIncomeVariant();
					MainViewModel.LoadDefaultValues(variant);
					Repository.Instance.IncomeVariants.RemoveVariant(Variant);
					Repository.Instance.IncomeVariants.AddIncomeVariant(variant);
					MainViewModel.Variants.Remove(this);
					MainViewModel.Variants.Insert(oldIndex, new VariantViewModel(MainViewModel, variant));
				}
			}

			LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextVariantCleared);
			NotificationService.Instance.ShowMessage(message, TaxModuleManager.Instance.ActiveModule.Id);
		}

		/// <summary>
		/// Removes this variant from the repository and the list without showing a notification.
		/// </summary>
		private void DeleteVariant()
		{
			using (ProgressIndicator.ShowProgressIndicator(null))
			{
				Repository.Instance.IncomeVariants.RemoveVariant(Variant);
				MainViewModel.Variants.Remove(this);
			}
		}

		// Deny when only one variant available
		private bool CanDeleteVariant(object o)
		{
			return MainViewModel.Variants.Count > 1;
		}

		/// <summary>
		/// The order matters: the second payer must exist before SplitIncomeDetails uses its main
		/// domicile. Merge and clear each act only on their own specific partnership transitions.
		/// </summary>
		private void SetSecondTaxPayer(PartnershipType oldValue, PartnershipType newValue)
		{
			using (ProgressIndicator.ShowProgressIndicator(null))
			{
				var isSecondTaxPayerActive = CommonHelper.IsSecondTaxPayerActive(newValue);
				var oldIsSecondTaxPayerActive = CommonHelper.IsSecondTaxPayerActive(oldValue);
				var isSecondPersonActive = CommonHelper.IsSecondPersonActive(newValue);
				var oldIsSecondPersonActive = CommonHelper.IsSecondPersonActive(oldValue);

				CreateSecondtaxPayer(isSecondTaxPayerActive);
				ClearSecondPersonValuesFromTaxPayerLeading(isSecondTaxPayerActive, isSecondPersonActive, oldIsSecondPersonActive);
				SplitIncomeDetails(isSecondTaxPayerActive, oldIsSecondTaxPayerActive);
				MergeLeadingValuesToSecond(oldIsSecondTaxPayerActive, isSecondPersonActive, isSecondTaxPayerActive);

				// Domicile details, descriptions and repartition cantons are refreshed because
				// they depend on which tax payers are active.
				foreach (var taxpayer in TaxPayers)
				{
					foreach(var domicile in taxpayer.Domiciles)
					{
						domicile.RefreshDomicileDetailsProperties();
					}
					taxpayer.RaisePropertyChanged(() => taxpayer.Description);
					taxpayer.SetValidRepartitionCanton();
				}
			}
		}

		/// <summary>
		/// Reuses an existing second payer. Otherwise it clones the leading one, marks it as Second
		/// and gives it the leading payer's second denomination. It then empties its main
		/// domicile's asset, business, correction, debt and real estate lists so the clone starts
		/// without the leading payer's entries.
		/// </summary>
		private void CreateSecondtaxPayer(bool secondTaxPayerActive)
		{
			if (secondTaxPayerActive && Variant.TaxPayerSecond == null)
			{
				Variant.TaxPayerSecond = Repository.Instance.IncomeVariants.CloneIncomeTaxPayer(Variant.TaxPayerLeading);
				Variant.TaxPayerSecond.Description = null;
				Variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
				Variant.TaxPayerSecond.DenominationLeading = Variant.TaxPayerLeading.DenominationSecond;
				Variant.TaxPayerSecond.DenominationSecond = null;
				var domicile = Variant.TaxPayerSecond.Domiciles.FirstOrDefault(d => d.DomicileType == IncomeDomicileType.Main);
				if (domicile != null && domicile.IncomeDetails != null)
				{
					domicile.IncomeDetails.Assets.Clear();
					domicile.IncomeDetails.Business.Clear();
					domicile.IncomeDetails.Corrections.Clear();
					domicile.IncomeDetails.Debts.Clear();
					domicile.IncomeDetails.RealEstates.Clear();
				}
			}
		}

		/// <summary>
		/// Acts only when moving from a partnership that had a second person to one with neither a
		/// second tax payer nor a second person, clearing the leading main domicile's income
		/// details.
		/// </summary>
		private void ClearSecondPersonValuesFromTaxPayerLeading(bool secondTaxPayerActive, bool secondPersonActive, bool secondPersonActiveOld)
		{
			if ((!secondTaxPayerActive && !secondPersonActive) && (secondPersonActiveOld))
			{
				IAHelper.ClearIncomeDetails(Variant.TaxPayerLeading.Domiciles.FirstOrDefault(d => d.DomicileType == IncomeDomicileType.Main));
			}
		}

		/// <summary>
		/// Splits only on the transition from no second tax payer to an active one, dividing
		/// main-domicile income details between the two payers.
		/// </summary>
		private void SplitIncomeDetails(bool secondTaxPayerActive, bool secondTaxPayerActiveOld)
		{
			if (secondTaxPayerActive && !secondTaxPayerActiveOld)
			{
				var domicileLeading = Variant.TaxPayerLeading.Domiciles.FirstOrDefault(d => d.IsMainTaxDomicile);
				var domicileSecond = Variant.TaxPayerSecond.Domiciles.FirstOrDefault(d => d.IsMainTaxDomicile);
				IAHelper.SplitIncomeDetails(domicileLeading, domicileSecond);
			}
		}

		/// <summary>
		/// Acts when the second tax payer stops being separate but the second person remains. The
		/// second payer's data and main domicile are merged into the leading payer, and its other
		/// domiciles move over with their view models.
		/// </summary>
		private void MergeLeadingValuesToSecond(bool secondTaxPayerActiveOld, bool secondPersonActive, bool secondTaxPayerActive)
		{
			if ((secondTaxPayerActiveOld && secondPersonActive) && (!secondTaxPayerActive && Variant.TaxPayerSecond != null))
			{
				var taxPayerLeading = Variant.TaxPayerLeading;
				var taxPayerSecond = Variant.TaxPayerSecond;

				var domicileLeading = Variant.TaxPayerLeading.Domiciles.First(d => d.IsMainTaxDomicile);
				var viewModelLeading = TaxPayers.First(v => v.TaxPayer.Id == Variant.TaxPayerLeading.Id);

				var domicileSecond = Variant.TaxPayerSecond.Domiciles.First(d => d.IsMainTaxDomicile);
				var viewModelSecond = TaxPayers.First(v => v.TaxPayer.Id == Variant.TaxPayerSecond.Id);

				IAHelper.MergeIncomeTaxPayer(taxPayerLeading, taxPayerSecond);
				IAHelper.MergeIncomeDomicile(domicileLeading, domicileSecond);

				foreach (var tp in TaxPayers)
				{
					foreach (var d in tp.Domiciles)
					{
						d.ReloadParishs();
						d.ReloadCoefficients();
					}
				}

				// Iterates a clone because the loop removes domiciles from
				// TaxPayerSecond.Domiciles.
				foreach (var domicile in Variant.TaxPayerSecond.Domiciles.Clone())
				{
					if (!domicile.IsMainTaxDomicile)
					{
						// Move domiciles from second to leading
						Variant.TaxPayerLeading.Domiciles.Add(domicile);
						Variant.TaxPayerSecond.Domiciles.Remove(
							 Variant.TaxPayerSecond.Domiciles.SingleOrDefault(d => d.Id == domicile.Id));
						viewModelSecond.Domiciles.Remove(
							viewModelSecond.Domiciles.FirstOrDefault(d => d.Domicile.Id == domicile.Id));
						viewModelLeading.Domiciles.Add(new DomicileViewModel(domicile, this, viewModelLeading));
					}
				}
			}
		}

		/// <summary>
		/// Runs for each new calculation result. It keeps TaxPayers in step with the calculated
		/// partnership before storing Result and refreshing the partnership bindings.
		/// </summary>
		private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<IncomeVariantResult> e)
		{
			IncomeVariantResult results = e.Results;
			if (Variant.TaxPayerSecond != null)
			{
				// The handler detaches itself while TaxPayers is being changed, so a result raised
				// meanwhile is not handled re-entrantly. It reattaches afterwards.
				calculationLogic.ResultChanged -= CalculationLogicResultChanged;
				var viewModel = TaxPayers.SingleOrDefault(tp => tp.TaxPayer.Id == Variant.TaxPayerSecond.Id);

				if (CommonHelper.IsSecondTaxPayerActive(results.Partnership))
				{
					if (viewModel == null)
					{
						// The new view model gets its own payer's result, matched by TaxPayerId.
						TaxPayers.Add(new TaxPayerViewModel(Variant.TaxPayerSecond, this) { TaxPayerResult = results.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == Variant.TaxPayerSecond.Id) });
					}
				}
				else
				{
					if (viewModel != null)
					{
						// Variant.TaxPayerSecond itself stays on the variant; only its view model
						// is disposed and removed.
						viewModel.Dispose();
						TaxPayers.Remove(viewModel);
					}
				}
				calculationLogic.ResultChanged += CalculationLogicResultChanged;
			}

			Result = e.Results;

			RefreshPartnership();
		}

		/// <summary>
		/// Turns this object's own property notifications into the YearChanged and
		/// PartnershipChanged events.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName == PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Year))
			{
				if (YearChanged != null)
				{
					YearChanged(this, new EventArgs());
				}
			}

			if (propertyChangedEventArgs.PropertyName != PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Partnership)) 
			{
				return;
			}

			if (PartnershipChanged != null)
			{
				PartnershipChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Records the variant's partnership setting before the family editor opens, so SetFamily
		/// can compare against it. The call is logged with a duration statistic.
		/// </summary>
		public void StartFamilyEditMode()
		{
			using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(1002, "Family mode started"))
			{
				oldPartnership = Variant.Partnership;
				MainViewModel.StartFamilyEditMode(this);
			}
		}

		/// <summary>
		/// Is the static change callback for FamilyProperty. It refreshes the partnership bindings
		/// and drops child-care entries for children no longer in the family.
		/// </summary>
		private static void OnFamilyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var vm = dependencyObject as VariantViewModel;
			if (vm == null) 
			{
				return;
			}

			vm.RefreshPartnership();
			vm.UpdateThirdPartyChildCare();
			vm.RaisePropertyChanged(() => vm.IsEditModeFamilyDataModified);
        }

		/// <summary>
		/// A null Family yields an empty id list, so every third-party child-care entry is removed.
		/// </summary>
		private void UpdateThirdPartyChildCare()
		{
			var childIds = (Family?.Children ?? new Collection<Child>()).Select(x => x.Id).ToList();
			UpdateThirdPartyChildCareForTaxpayer(Variant.TaxPayerLeading, childIds);
			UpdateThirdPartyChildCareForTaxpayer(Variant.TaxPayerSecond, childIds);
		}

		/// <summary>
		/// A missing tax payer, such as an absent second payer, or a domicile without income
		/// details is skipped.
		/// </summary>
		private void UpdateThirdPartyChildCareForTaxpayer(IncomeTaxPayer taxPayer, List<int> childIds)
		{
			var domiciles = taxPayer?.Domiciles;
			if (domiciles != null)
			{
				foreach (var domicile in domiciles)
				{
					var removeThirdPartyChildCares =
						domicile.IncomeDetails?.ThirdPartyChildCares.Where(t => !childIds.Contains(t.ChildId)).ToList();
					domicile.IncomeDetails?.ThirdPartyChildCares.RemoveRange(removeThirdPartyChildCares);
				}
			}
		}

		/// <summary>
		/// Gives the repartition view this variant's calculation logic, the same as the command
		/// above.
		/// </summary>
		public void StartRepartitionView(TaxPayerViewModel taxPayerVm, int domicileId)
		{
			MainViewModel.StartRepartitionView(taxPayerVm, domicileId, calculationLogic);
		}

		/// <summary>
		/// Triggers an immediate recalculation through the calculation logic, outside any delay
		/// scope.
		/// </summary>
		public void Recalc()
		{
			calculationLogic.Recalculate();
		}

		/// <summary>
		/// This function allows to change many viewModel properties and ONLY ONE recalculation will be made during it's lifetime.
		/// You can call this function multiple times, the recalculation will be done only when all RecalculationDelayed will be diposed.
		/// Usage:
		/// using(RecalcDelayed())
		/// {
		///		model.Property1 = value1;
		///		model.Property2 = value2;
		///		model.Property3 = value3;
		/// }
		/// </summary>
		public DelayedCalculation<IncomeVariantResult> RecalcDelayed()
        {
			// Each call returns a scope from the calculation logic; nested scopes in the methods
			// above rely on the outermost dispose to run the recalculation.
			return calculationLogic.RecalculateDelayed();
        }

		public void RaiseVariantCantonChangedEvent()
		{
			VariantCantonChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Announces the partnership-dependent properties and TaxVariantSummary; PartnershipChanged
		/// follows through OnPropertyChanged.
		/// </summary>
		internal void RefreshPartnership()
		{
			RaisePropertyChanged(() => Partnership);
			RaisePropertyChanged(() => PartnershipOverridden);
			RaisePropertyChanged(() => IsPartnershipOverridden);
			RaisePropertyChanged(() => TaxVariantSummary);
		}
		/// <summary>
		/// Called with the family before and after an edit. It drops stale child-care entries and
		/// applies the partnership transition derived from the old family with oldPartnership and
		/// from the new family. It then reloads parish and coefficient data for every domicile, all
		/// in one recalculation.
		/// </summary>
		internal void SetFamily(Family oldFamily, Family family)
		{
			using (RecalcDelayed())
			{
				UpdateThirdPartyChildCare();
				var oldValue = CommonHelper.GetPartnership(oldFamily, oldPartnership);
				var newValue = CommonHelper.GetPartnership(family, Variant.Partnership);
				SetSecondTaxPayer(oldValue, newValue);
				Variant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(Family, Variant.Partnership);

                foreach (var tp in TaxPayers)
				{
					foreach (var d in tp.Domiciles)
					{
						d.ReloadParishs();
						d.ReloadCoefficients();
					}
                }
            }
			RefreshPartnership();
		}

	}
}
