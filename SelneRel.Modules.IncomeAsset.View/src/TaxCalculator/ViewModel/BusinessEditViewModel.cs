using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace  LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// ViewModel for <see cref="IncomeDetailBusiness"/>
    /// </summary>
    internal class BusinessEditViewModel : BusinessViewModel, IExpandableDynamicRow
    {

        #region Fields

        /// <summary>
        /// Settings for ToolTips
        /// </summary>
        private object businessAssetTooltip;
        /// <summary>
        /// Parent <see cref="DomicileEditViewModel"/>
        /// </summary>
        private readonly DomicileEditViewModel parent;
        /// <summary>
        /// Command for removing businesses
        /// </summary>
        private ICommand removeBusinessCommand;
        /// <summary>
        /// Localization of <see cref="BusinessType"/>
        /// </summary>
        private readonly BusinessTypeLocalizer businessTypeLocalizer;

        #endregion
        #region Constructor

        /// <summary>
        /// Public ctor
        /// </summary>
        /// <param name="business">The <see cref="IncomeDetailBusiness"/></param>
        /// <param name="domicileEditViewModel">The domicile</param>
        public BusinessEditViewModel(IncomeDetailBusiness business, DomicileEditViewModel domicileEditViewModel)
            : base(business)
        {
            // The parent must be set before anything else, because every setter reaches the
            // variant through it to delay recalculation.
            parent = domicileEditViewModel;
            DetailObject = business;

            // This handler is in addition to the base class handler; both fire on every property
            // change, and each refreshes only its own calculated properties when Result changes.
            PropertyChanged += OnResultValueChanged;

            businessTypeLocalizer = new BusinessTypeLocalizer();
            // The list is filled once per row in the localizer's sequence order, so the dropdown
            // order follows that sequence rather than the enum order.
            AvailableBusinessTypes.AddRange(businessTypeLocalizer.GetLocalizedEnumListOrderBySequence());
        }

        #endregion
        #region public properties

        /// <summary>
        /// List of localized <see cref="BusinessType"/>
        /// </summary>
        public IList<EnumLocalized<BusinessType>> AvailableBusinessTypes { get; } = new List<EnumLocalized<BusinessType>>();

        /// <summary>
        /// Indicating whether <see cref="IncomeDetailBusiness"/> is a SoleProprietorship
        /// </summary>
        public bool IsSoleProprietorship
        {
            // Only sole proprietorships keep outside capital, interest on debt and start and end
            // dates; switching to any other type clears them.
            get { return SelectedBusinessType == BusinessType.SoleProprietorship; }
        }

        /// <summary>
        /// Getter and setter for <see cref="BusinessType"/>
        /// </summary>
        public BusinessType SelectedBusinessType
        {
            get { return DetailObject.BusinessType; }
            set { OnSelectedBusinessTypeChanged(value); }
        }

        /// <summary>
        /// Indicating whether "<see cref="OwnerIsLeading"/>" Dropdown should be enabled. Based of <see cref="AssignedPersonsType"/>
        /// </summary>
        public bool IsLeadingOwnerEnabled
        {
            // Read on every access, so it is re-raised together with the results because the
            // assignment of persons can change outside this row.
            get { return parent.TaxPayerViewModel.TaxPayer.AssignedPersons == AssignedPersonsType.Both; }
        }

        /// <summary>
        /// Indicating whether the domicile is in a foreign country
        /// </summary>
        public bool IsForeignCountry
        {
            get { return parent.IsForeignCountry; }
        }

        /// <summary>
        /// Updates ToolTop  with the correct language content
        /// </summary>
        public object BusinessAssetsToolTip
        {
            get
            {
                // Created on first access and cached, so the tooltip text is taken in the language
                // active at that moment.
                return businessAssetTooltip = businessAssetTooltip ?? InfoTooltipObject.CreateTooltip(InfoTooltipStateType.TemplateDefined, Resources.BusinessAssetsToolTipTitle, Resources.BusinessAssetsToolTipText);
            }
        }

        /// <summary>
        /// Specifies how the information should be displayed
        /// </summary>
        public DataTemplate TooltipTemplate
        {
            get { return InfoTooltipObject.GetDataTemplate(); }
        }

        /// <summary>
        /// Getter for <see cref="IncomeDetailBusiness"/>
        /// </summary>
        public IncomeDetailBusiness DetailObject { get; private set; }

        /// <summary>
        /// Getter and Setter for Description relative (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public string Description
        {
            get { return DetailObject.Description; }
            set
            {
                DetailObject.Description = value;
                RaisePropertyChanged(() => Description);
                // The header falls back to the localized type name while the description is empty,
                // so it must be re-raised whenever the description changes.
                RaisePropertyChanged(() => HeaderDescription);
            }
        }

        /// <summary>
        /// Property to determine whether EditTab Header with the Description or BusinessType of the Detail
        /// </summary>
        public string HeaderDescription
        {
            get
            {
                var businessTypeText = businessTypeLocalizer.GetLocalizedString(SelectedBusinessType);
                return string.IsNullOrEmpty(DetailObject.Description) ? businessTypeText : DetailObject.Description;
            }
        }

        /// <summary>
        /// Getter and Setter for StartDate (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public DateTime? StartDate
        {
            get { return DetailObject.StartDate; }
            set
            {
                // Recalculation is held back until the block ends, so clearing the opening balance
                // and setting the date lead to one recalculation instead of two.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    if (value.HasValue)
                    {
                        if (DetailObject.EndDate.HasValue)
                        {
                            // A start after the end is clamped to the end date, so a start of 10
                            // March with an end of 1 March stores 1 March.
                            DetailObject.StartDate = DetailObject.EndDate >= value ? value : DetailObject.EndDate;
                        }
                        else
                        {
                            DetailObject.StartDate = value;
                        }
                    }
                    else
                    {
                        DetailObject.StartDate = null;
                        // Without a start date the opening balance has no meaning and its field is
                        // disabled, so it is cleared together with the date.
                        OpeningBalance = null;
                    }
                }

                RaisePropertyChanged(() => StartDate);
                // The enabled state depends on the start date, so the binding must be told after
                // every change.
                RaisePropertyChanged(() => IsOpeningBalanceEnabled);
            }
        }

        /// <summary>
        /// Getter and Setter for OpeningBalance (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public decimal? OpeningBalance
        {
            get { return DetailObject.OpeningBalance; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.OpeningBalance = value;
                }
                RaisePropertyChanged(() => OpeningBalance);
            }
        }

        /// <summary>
        /// Indicating whether <see cref="IncomeDetailBusiness.OpeningBalance"/> dropdown should be enabled. Based on  <see cref="IncomeDetailBusiness.StartDate"/>
        /// </summary>
        public bool IsOpeningBalanceEnabled
        {
            get { return DetailObject.StartDate.HasValue; }
        }

        /// <summary>
        /// Getter and Setter for LiquidationBalance (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public decimal? LiquidationBalance
        {
            get { return DetailObject.LiquidationBalance; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.LiquidationBalance = value;
                }
                RaisePropertyChanged(() => LiquidationBalance);
            }
        }
        /// <summary>
        /// Getter and Setter for OutsideCapitalLiquidation (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public decimal? OutsideCapitalLiquidation
        {
            get { return DetailObject.OutsideCapitalLiquidation; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.OutsideCapitalLiquidation = value;
                }
                RaisePropertyChanged("OutsideCapitalLiquidation");
            }
        }

        /// <summary>
        /// Indicating whether <see cref="IncomeDetailBusiness.LiquidationBalance"/> dropdown should be enabled. Based on  <see cref="IncomeDetailBusiness.EndDate"/>
        /// </summary>
        public bool IsLiquidationBalanceEnabled
        {
            get { return DetailObject.EndDate.HasValue; }
        }

        /// <summary>
        /// Getter and Setter for EndDate (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public DateTime? EndDate
        {
            get { return DetailObject.EndDate; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    if (value.HasValue)
                    {
                        if (DetailObject.StartDate.HasValue)
                        {
                            // An end before the start is raised to the start date, so the stored
                            // period is never negative.
                            DetailObject.EndDate = DetailObject.StartDate <= value ? value : DetailObject.StartDate;
                        }
                        else
                        {
                            DetailObject.EndDate = value;
                        }
                    }
                    else
                    {
                        DetailObject.EndDate = null;
                        // Both liquidation values belong to the end date and their fields are
                        // disabled once it is removed, so they are cleared with it.
                        LiquidationBalance = null;
                        OutsideCapitalLiquidation = null;
                    }
                }
                RaisePropertyChanged(() => EndDate);
                RaisePropertyChanged(() => IsLiquidationBalanceEnabled);
            }
        }

        /// <summary>
        /// Getter for Period (<see cref="DetailBusinessResult"/>)
        /// </summary>
        public int? Period
        {
            get
            {
                // Null while no result has been calculated, so the period cell shows empty instead
                // of zero.
                return (Result)?.PeriodLength;
            }
        }

        /// <summary>
        /// Getter and Setter for Assets (<see cref="IncomeDetailBusiness"/>), real value
        /// </summary>
        public decimal InputAssets
        {
            get { return DetailObject.Assets; }
            set
            {
                // No change notification here; the displayed values update when the recalculation
                // sets a new Result.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Assets = value;
                }
            }
        }

        /// <summary>
        /// Getter for Assets (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal AssetsAssets
        {
            get
            {
                // Calculated values read zero until the first result is present.
                return Result == null ? decimal.Zero : Result.Assets;
            }
        }

        /// <summary>
        /// Getter and Setter for OutsideCapital (<see cref="IncomeDetailBusiness"/>), real value
        /// </summary>
        public decimal OutsideCapital
        {
            get { return DetailObject.OutsideCapital; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.OutsideCapital = value;
                    RaisePropertyChanged("OutsideCapital");
                }
            }
        }

        /// <summary>
        /// Getter for OutsideCapital (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal OutsideCapitalAsset
        {
            get
            {
                return Result == null ? decimal.Zero : Result.OutsideCapital;
            }
        }

        /// <summary>
        /// Getter and Setter for Profit (<see cref="IncomeDetailBusiness"/>), real value
        /// </summary>
        public decimal Profit
        {
            get { return DetailObject.Profit; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Profit = value;
                }
            }
        }

        /// <summary>
        /// Getter for ProfitFederal (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal? ProfitFederal
        {
            get
            {
                // Kept nullable, so a missing federal figure shows empty instead of zero.
                return Result?.ProfitFederal == null ? (decimal?)null : Result.ProfitFederal.Value;
            }
        }

        /// <summary>
        /// Getter for ProfitCanton (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal ProfitCanton
        {
            get
            {
                return Result == null ? decimal.Zero : Result.ProfitCanton;
            }
        }

        /// <summary>
        /// Getter and Setter for InterestsOnDebt (<see cref="IncomeDetailBusiness"/>), real value
        /// </summary>
        public decimal InterestsOnDebt
        {
            get { return DetailObject.InterestsOnDebts; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.InterestsOnDebts = value;
                    RaisePropertyChanged("InterestsOnDebt");
                }
            }
        }

        /// <summary>
        /// Getter for RateOfReturnOnEquity (<see cref="DetailBusinessResult"/>), calculated value
        /// </summary>
        public decimal RateOfReturnOnEquity
        {
            get
            {
                return Result == null ? decimal.Zero : Result.RateOfReturnOnEquity;
            }
        }

        /// <summary>
        /// Getter and Setter for RateOfReturnOnEquityOverridden (<see cref="IncomeDetailBusiness"/>), real value (input)
        /// </summary>
        public decimal? RateOfReturnOnEquityOverridden
        {
            get { return DetailObject.RateOfReturnOnEquity; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.RateOfReturnOnEquity = value;
                    // Notifications are raised inside the delay block here, before the
                    // recalculation runs.
                    RaisePropertyChanged(() => RateOfReturnOnEquityOverridden);
                    // Setting the rate to null removes the override and brings the calculated rate
                    // back into use.
                    RaisePropertyChanged(() => IsRateOfReturnOnEquityOverridden);
                }
            }
        }

        /// <summary>
        /// Indicating whether values should be used from <see cref="RateOfReturnOnEquityOverridden"/>
        /// </summary>
        public bool IsRateOfReturnOnEquityOverridden
        {
            get { return DetailObject.RateOfReturnOnEquity.HasValue; }
        }

        /// <summary>
        /// Getter and Setter for IsMain (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public bool IsMain
        {
            get { return DetailObject.IsMain; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IsMain = value;
                }
            }
        }

        /// <summary>
        /// Getter and Setter for OwnerIsLeading (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public bool OwnerIsLeading
        {
            get { return DetailObject.IsLeading; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IsLeading = value;
                }
            }
        }

        /// <summary>
        /// Getter and Setter for HasLob (<see cref="IncomeDetailBusiness"/>)
        /// </summary>
        public bool HasLob
        {
            get { return DetailObject.HasLob; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.HasLob = value;
                }
            }
        }

        /// <summary>
        /// Getter for RemoveBusinessCommand
        /// </summary>
        public ICommand RemoveBusinessCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always see the same
                // command instance.
                return removeBusinessCommand = removeBusinessCommand ?? new RelayCommand(param => RemoveBusiness());
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Resets certain properties to null, when SelectedBusinessType changes
        /// </summary>
        private void OnSelectedBusinessTypeChanged(BusinessType value)
        {
            using (parent.VariantViewModel.RecalcDelayed())
            {
                // The type is stored and announced before the reset below, so dependent fields are
                // already disabled in the view while they are cleared.
                DetailObject.BusinessType = value;
                RaisePropertyChanged(() => SelectedBusinessType);
                RaisePropertyChanged(() => IsSoleProprietorship);
                RaisePropertyChanged(() => HeaderDescription);

                // A sole proprietorship keeps all entered values; any other type gets its
                // type-specific fields reset.
                if (IsSoleProprietorship) return;

                // These go through the property setters so each change raises its notifications
                // and the end date clears the liquidation values as well; the delay block merges
                // all of it into one recalculation.
                OutsideCapital = decimal.Zero;
                InterestsOnDebt = decimal.Zero;
                StartDate = null;
                EndDate = null;
            }
        }

        /// <summary>
        /// Method used to react, when the result is changed
        /// </summary>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result needs a refresh; all other property changes are ignored
            // here.
            if(e.PropertyName != PropertyHelper<DomicileEditViewModel>.GetPropertyName(() => Result))
            {
                return;
            }
            RefreshProperties();
        }

        /// <summary>
        /// Re-raises every property that reads from Result or from the taxpayer, so the grid shows
        /// the new figures after a recalculation.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => AssetsAssets);
            RaisePropertyChanged(() => ProfitCanton);
            RaisePropertyChanged(() => ProfitFederal);
            RaisePropertyChanged(() => Period);
            RaisePropertyChanged(() => OutsideCapitalAsset);
            RaisePropertyChanged(() => IsLeadingOwnerEnabled);
            // Re-raised together with its enabled state, since both can change when the assignment
            // of persons changes.
            RaisePropertyChanged(() => OwnerIsLeading);
            RaisePropertyChanged(() => RateOfReturnOnEquity);
        }

        /// <summary>
        /// Removes current instance of <see cref="IncomeDetailBusiness"/> branch
        /// </summary>
        private void RemoveBusiness()
        {
            using (parent.VariantViewModel.RecalcDelayed())
            {
                // The business object is removed from the domicile data first and then its row, so
                // the delayed recalculation sees the two in step.
                parent.Domicile.IncomeDetails.Business.Remove(DetailObject);
                parent.BusinessObjects.Remove(this);
                // The editor is told the business count has changed.
                parent.EditTaxCalculatorViewModel.NotifyBusinessCountChanges();
            }
        }

        #endregion

        #region IExpandableDynamicRow Interface
        public event System.EventHandler<System.EventArgs> ExpandRequested;
        public event System.EventHandler<System.EventArgs> CollapseRequested;

        internal void OnExpandRequested()
        {
            // Lets the grid open the detail area of this row.
            ExpandRequested?.Invoke(this, new System.EventArgs());
        }

        internal void OnCollapseRequested()
        {
            // Lets the grid close the detail area of this row.
            CollapseRequested?.Invoke(this, new System.EventArgs());
        }



        #endregion

    }
}
