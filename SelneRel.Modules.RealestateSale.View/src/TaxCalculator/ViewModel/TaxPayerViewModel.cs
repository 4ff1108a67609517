/*
 * Holds the WPF view model for one taxpayer of a sale variant. It keeps the taxpayer business
 * object and wraps its domiciles in DomicileViewModel instances sorted by Sequence. It listens to
 * the variant view model's Result and Family dependency properties. When results change, it picks
 * out this taxpayer's result by Id and raises change notifications for the values derived from it.
 * Dispose detaches those listeners and disposes the domicile view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;
using LorroTia.SelneRel.Modules.RealestateSale.View;
using SelneRel.Modules.Utilities.Calculation;


namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel
{
	public class TaxPayerViewModel : ViewModelBase
	{
		/// <summary>
		/// Defaults to null. Until the first matching variant result arrives, TaxPayerSummary reads
		/// 0 and DenominationLeading reads DenominationType.Other.
		/// </summary>
		public static readonly DependencyProperty ResultProperty
								= DependencyProperty.Register(
									PropertyHelper<TaxPayerViewModel>.GetPropertyName(p => p.Result),
								    typeof (RealestateSaleTaxPayerResult),
								    typeof (TaxPayerViewModel),
								    new PropertyMetadata(
								 		null));

		public RealestateSaleTaxPayerResult Result
		{
			get { return (RealestateSaleTaxPayerResult)GetValue(ResultProperty); }
			set { SetValue(ResultProperty, value); }
		}

		/// <summary>
		/// This value is derived from Result and raises no notification of its own.
		/// RefreshProperties announces it after Result is replaced.
		/// </summary>
		public decimal TaxPayerSummary
		{
			get { return Result != null ? Result.TaxPayerTotal : 0; }
		}

		public RealestateSaleTaxPayer TaxPayer { get; private set; }

		public VariantViewModel VariantViewModel { get; private set; }

		/// <summary>
		/// The getter builds the text through RGLogic from the variant's family, its real estate
		/// partnership, the stored description and the assigned persons. The displayed value can
		/// therefore differ from what the setter stored.
		/// </summary>
		public string Description
		{
			get
			{
				return GetTaxPayerDescription();
			}
			set
			{
				TaxPayer.Description = value;
				RaisePropertyChanged(() => Description);
			}
		}

		public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; private set; }

		public ObservableCollection<DomicileViewModel> Domiciles { get; private set; }

		public bool CanChangeDependsOnLegalBody
		{
			get { return !VariantViewModel.IsLegalBody; }
		}

		public DenominationType DenominationLeading
		{
			get { return Result != null ? Result.DenominationLeading : DenominationType.Other; }
		}

		public DenominationType? DenominationLeadingOverridden
		{
			get { return TaxPayer.DenominationLeading; }
			set
			{
				// The stored value and all parish reloads run inside the variant's RecalcDelayed
				// scope, which is disposed when the block ends.
				using (VariantViewModel.RecalcDelayed())
				{
					TaxPayer.DenominationLeading = value;

					// The new denomination is assigned before this loop, so every domicile reloads
					// its parishes against the updated value.
					foreach (DomicileViewModel domicile in Domiciles)
					{
						domicile.ReloadParishs();
					}

					RaisePropertyChanged(() => DenominationLeadingOverridden);
				}

			}
		}

		public bool IsDenominationLeadingOverridden
		{
			get { return Family != null; }
		}

		public bool IsEditModeFamilyDataModified
		{
			get { return Family != null; }
		}

		public void StartFamilyEditMode()
		{
			VariantViewModel.MainViewModel.StartEditMode(VariantViewModel);
		}

		private ICommand startFamilyEditModeCommand;

		public ICommand StartFamilyEditModeCommand
		{
			// The command is created on first access and reused afterwards.
			get { return startFamilyEditModeCommand ?? (startFamilyEditModeCommand = new RelayCommand(param => StartFamilyEditMode())); }
		}

		/// <summary>
		/// Domiciles are wrapped in Sequence order; for example, sequences 3, 1, 2 are added as 1,
		/// 2, 3. Events are subscribed last, once TaxPayer, VariantViewModel and Domiciles are set.
		/// </summary>
		public TaxPayerViewModel(RealestateSaleTaxPayer taxPayer, VariantViewModel variantVm)
		{
			VariantViewModel = variantVm;
			TaxPayer = taxPayer;

			DenominationTypeLocalizer denominationLocalizer = new DenominationTypeLocalizer();
			AvailableDenominations = new List<EnumLocalized<DenominationType>>(denominationLocalizer.GetLocalizedEnumList());

			Domiciles = new ObservableCollection<DomicileViewModel>();

			foreach (RealestateSaleDomicile domicile in TaxPayer.Domiciles.OrderBy(d => d.Sequence))
			{
				Domiciles.Add(new DomicileViewModel(domicile, variantVm, this));
			}

			SubscribeEvents();
		}

		private void VariantFamilyChanged(object sender, EventArgs e)
		{
			RaisePropertyChanged(() => Family);
			RaisePropertyChanged(() => IsEditModeFamilyDataModified);
			RaisePropertyChanged(() => Description);
			RefreshProperties();
		}

		private void VariantResultsChanged(object sender, EventArgs eventArgs)
		{
			// SingleOrDefault throws if two results carry this taxpayer's Id. If none matches, the
			// previous Result stays and no notification is raised.
			RealestateSaleTaxPayerResult result = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == TaxPayer.Id);

			if (result == null)
			{
				return;
			}

			this.Result = result;

			RefreshProperties();
		}

		private string GetTaxPayerDescription()
		{
			return RGLogic.GetTaxpayerDescriptionFromFamily(Family, VariantViewModel.Variant.RealEstatePartnership, TaxPayer.Description, TaxPayer.AssignedPersons);
		}

		private Family Family
		{
			get { return VariantViewModel.Variant.Family; }
		}

		private void SubscribeEvents()
		{
			// Handlers are attached per VariantViewModel instance through
			// DependencyPropertyDescriptor. They are only removed by UnsubscribeEvents, which
			// Dispose calls.
			DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
				.AddValueChanged(VariantViewModel, VariantResultsChanged);

			DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel))
				.AddValueChanged(VariantViewModel, VariantFamilyChanged);
		}

		/// <summary>
		/// Each of these getters reads Result, Family, TaxPayer or the variant, so they are
		/// re-announced after results or the family change.
		/// </summary>
		private void RefreshProperties()
		{
			RaisePropertyChanged(() => IsDenominationLeadingOverridden);
			RaisePropertyChanged(() => DenominationLeading);
			RaisePropertyChanged(() => DenominationLeadingOverridden);
			RaisePropertyChanged(() => TaxPayerSummary);
			RaisePropertyChanged(() => CanChangeDependsOnLegalBody);
		}

		private void UnsubscribeEvents()
		{
			DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof (VariantViewModel))
				.RemoveValueChanged(VariantViewModel, VariantResultsChanged);

			DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel))
				.RemoveValueChanged(VariantViewModel, VariantFamilyChanged);
		}

		private DelayedCalculation<RealestateSaleVariantResult> RecalcDelayed()
		{
			return VariantViewModel.RecalcDelayed();
		}

		/// <summary>
		/// Detaches both variant listeners first, then disposes every domicile view model in the
		/// collection.
		/// </summary>
		public void Dispose()
		{
			UnsubscribeEvents();

			foreach (DomicileViewModel domicile in Domiciles)
			{
				domicile.Dispose();
			}
		}
	}
}
