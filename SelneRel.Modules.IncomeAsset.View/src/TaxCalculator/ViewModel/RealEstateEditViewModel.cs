/*
 * Edits one real-estate entry of a domicile's income details and passes each change on to the tax
 * calculation. Every setter except Description's writes straight into the IncomeDetailRealEstate
 * held in DetailObject, inside a parent.VariantViewModel.RecalcDelayed() scope. Calculated values
 * come back through the inherited Result. When Result changes, the base class raises its own
 * calculated properties first, and this class then raises the edit-side properties that also read
 * Result. Removing the entry updates the domain list, the parent's row list and the parent
 * calculator's count in one scope. Expand and collapse requests for the row go out as events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// Inputs are read from and written to DetailObject, while calculated values come from the
    /// inherited Result. A property with the Edit prefix is an input whose calculated counterpart
    /// keeps the plain name in the base class. For example, EditNotionalRentalValueFederal writes
    /// the entered value, while NotionalRentalValueFederal shows the result.
    /// </summary>
    internal class RealEstateEditViewModel : RealEstateViewModel, IExpandableDynamicRow
    {
        /// <summary>
        /// Owning domicile view model. Every setter reaches its VariantViewModel for the
        /// recalculation scope, and RemoveRealEstate uses its Domicile, RealEstateObjects and
        /// EditTaxCalculatorViewModel, so a null parent makes those calls throw.
        /// </summary>
        private readonly DomicileEditViewModel parent;
        /// <summary>
        /// One instance serves both the RealEstateTypes list and the HeaderDescription lookup.
        /// </summary>
        private RealestateTypeLocalizer realestateTypeLocalizer;

        /// <summary>
        /// The base constructor subscribes its own Result handler before this body runs. That
        /// subscription order is also the order in which the two handlers run on each
        /// PropertyChanged.
        /// </summary>
        public RealEstateEditViewModel(IncomeDetailRealEstate incomeDetailRealEstate, DomicileEditViewModel domicileEditViewModel)
            : base(incomeDetailRealEstate)
        {
            parent = domicileEditViewModel;
            DetailObject = incomeDetailRealEstate;

            // Must run before HeaderDescription is read, because that getter uses the localizer
            // created here.
            InitializeCollections();
            // Subscribed after the base handler, so RefreshEditProperties always runs after the
            // base class has raised its calculated properties.
            PropertyChanged += OnResultValueChanged;
        }

        /// <summary>
        /// RealestateComboboxItems, contains the entries to display in the combobox for is business or private waelth realestate.
        /// </summary>
        public ObservableCollection<ComboboxItem<bool>> RealestateComboboxItems { get; set; }

        /// <summary>
        /// List of posible Realestatetypes
        /// </summary>
        public IList<EnumLocalized<RealEstateType>> RealEstateTypes { get; private set; }

        /// <summary>
        /// Gets or sets if Realestate is business realestate.
        /// </summary>
        public bool IsBusiness
        {
            get
            {
                return DetailObject.IsBusiness;
            }
            set
            {
                // The assignment happens inside the scope returned by RecalcDelayed, and the using
                // block disposes that scope right after it. The same pattern recurs in the other
                // setters.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IsBusiness = value;
                }
            }
        }

        /// <summary>
        /// Domain Object
        /// </summary>        
        public IncomeDetailRealEstate DetailObject { get; private set; }
        /// <summary>
        /// Description
        /// </summary>        
        public string Description
        {
            get
            {
                return DetailObject.Description;
            }
            set
            {
                DetailObject.Description = value;
                // The header falls back on Description, so both names are raised; without the
                // second raise the row header keeps the old text.
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => HeaderDescription);
            }
        }
        /// <summary>
        /// ConstructionYear
        /// </summary>        
        public int ConstructionYear
        {
            get
            {
                return DetailObject.ConstructionYear;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ConstructionYear = value;
                }
            }
        }
        /// <summary>
        /// Period
        /// </summary>        
        public int? Period
        {
            get
            {
                // Has no setter: it is the calculated PeriodLength and stays null until a Result
                // exists. RefreshEditProperties raises it when Result changes.
                return Result == null ? (int?)null : Result.PeriodLength;
            }
        }
        /// <summary>
        /// BuyDate
        /// </summary>        
        public DateTime? BuyDate
        {
            get
            {
                return DetailObject.BuyDate;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // Keeps the buy date no later than an existing sell date. With a sell date on
                    // day 10 and a new value of day 15, day 10 is stored. A null value clears the
                    // buy date whatever the sell date is, and with no sell date the value is
                    // stored as given.
                    DetailObject.BuyDate = value == null
                                               ? null
                                               : DetailObject.SellDate != null
                                                     ?
                                                         DetailObject.SellDate >= value ? value : DetailObject.SellDate
                                                     : value;
                }

                // Raised after the scope closes and in every case, so a clamped value replaces
                // what was typed in the view.
                RaisePropertyChanged(() => BuyDate);
            }
        }
        /// <summary>
        /// SellDate
        /// </summary>        
        public DateTime? SellDate
        {
            get
            {
                return DetailObject.SellDate;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // Mirror of the BuyDate rule: the sell date stays no earlier than an existing
                    // buy date. With a buy date on day 10, a new value of day 5 stores day 10.
                    DetailObject.SellDate = value == null
                                                ? null
                                                : DetailObject.BuyDate != null
                                                      ? DetailObject.BuyDate <= value ? value : DetailObject.BuyDate
                                                      : value;

                    // Clearing the sell date also clears the gain through its own setter. That
                    // setter opens a nested RecalcDelayed scope and raises
                    // IncreaseInPropertyValueGain itself.
                    if (value == null)
                    {
                        IncreaseInPropertyValueGain = null;
                    }
                }

                RaisePropertyChanged(() => SellDate);
                // The enabled flag depends only on DetailObject.SellDate, so it has to be raised
                // whenever the sell date changes, or the gain field keeps its old enabled state.
                RaisePropertyChanged(() => IsIncreaseInPropertyValueGainEnabled);
            }
        }

        /// <summary>
        /// CommercialPropertyValue
        /// </summary>        
        public decimal CommercialPropertyValue
        {
            get
            {
                return DetailObject.CommercialPropertyValue;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.CommercialPropertyValue = value;
                }
            }
        }
        /// <summary>
        /// IncreaseInPropertyValueGain
        /// </summary>        
        public decimal? IncreaseInPropertyValueGain
        {
            get
            {
                return DetailObject.IncreaseInPropertyValueGain;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IncreaseInPropertyValueGain = value;
                }
                RaisePropertyChanged("IncreaseInPropertyValueGain");
            }
        }

        /// <summary>
        /// Increase of property value enabled 
        /// </summary>
        public bool IsIncreaseInPropertyValueGainEnabled
        {
            get
            {
                // Reads the stored sell date rather than the value that was typed, so after a
                // clamp in SellDate it reflects what was actually kept.
                return DetailObject.SellDate != null;
            }
        }

        /// <summary>
        /// TaxablePropertyValue
        /// </summary>        
        public decimal EditTaxablePropertyValue
        {
            get
            {
                return DetailObject.TaxablePropertyValue;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.TaxablePropertyValue = value;
                }
            }
        }
        /// <summary>
        /// RentalIncome
        /// </summary>        
        public decimal RentalIncome
        {
            get
            {
                return DetailObject.RentalIncome;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.RentalIncome = value;
                }
            }
        }
        /// <summary>
        /// NotionalRentalValueFederal
        /// </summary>        
        public decimal EditNotionalRentalValueFederal
        {
            get
            {
                return DetailObject.NotionalRentalValueFederal;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.NotionalRentalValueFederal = value;
                }
            }
        }
        /// <summary>
        /// NotionalRentalValueCanton
        /// </summary>        
        public decimal EditNotionalRentalValueCanton
        {
            get
            {
                return DetailObject.NotionalRentalValueCanton;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.NotionalRentalValueCanton = value;
                }
            }
        }
        /// <summary>
        /// ExpensesFederalLumpsum
        /// </summary>        
        public bool ExpensesFederalLumpsum
        {
            get
            {
                return DetailObject.ExpensesFederalLumpsum;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ExpensesFederalLumpsum = value;
                }
            }
        }
        /// <summary>
        /// ExpensesFederal
        /// </summary>        
        public decimal EditExpensesFederal
        {
            get
            {
                return DetailObject.ExpensesFederal;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ExpensesFederal = value;
                }
            }
        }
        /// <summary>
        /// ExpensesCantonLumpsum
        /// </summary>        
        public bool ExpensesCantonLumpsum
        {
            get
            {
                return DetailObject.ExpensesCantonLumpsum;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ExpensesCantonLumpsum = value;
                }
            }
        }
        /// <summary>
        /// ExpensesCanton
        /// </summary>        
        public decimal EditExpensesCanton
        {
            get
            {
                return DetailObject.ExpensesCanton;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ExpensesCanton = value;
                }
            }
        }
        /// <summary>
        /// GroundRent
        /// </summary>        
        public decimal GroundRent
        {
            get
            {
                return DetailObject.GroundRent;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.GroundRent = value;
                }
            }
        }
        /// <summary>
        /// Mortgage
        /// </summary>        
        public decimal Mortgage
        {
            get
            {
                return DetailObject.Mortgage;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Mortgage = value;
                }
            }
        }
        /// <summary>
        /// MortgageInterests
        /// </summary>        
        public decimal MortgageInterests
        {
            get
            {
                return DetailObject.MortgageInterests;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.MortgageInterests = value;
                }
            }
        }

        /// <summary>
        /// Liegenschaftentyp, prima, secunda, tertia.
        /// </summary>
        public RealEstateType SelectedRealEstateType
        {
            get { return DetailObject.RealEstateType; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.RealEstateType = value;
                    // Raised inside the scope, unlike Description's setter. A type change alters
                    // the header whenever Description is empty.
                    RaisePropertyChanged(() => HeaderDescription);
                }
            }
        }

        /// <summary>
        /// Gibt Description wenn vorhanden, ansonsten den lokalisierten Liegenschaftentyp zurück.
        /// </summary>
        public string HeaderDescription
        {
            get
            {
                // The localized type name is looked up on every read, even when a Description
                // exists and is returned instead.
                var description = ((EnumLocalizer<RealEstateType>)realestateTypeLocalizer).GetLocalizedString(SelectedRealEstateType);

                // With Description "Chalet" the header is "Chalet"; with a null or empty
                // Description it is the localized name of SelectedRealEstateType.
                return string.IsNullOrEmpty(DetailObject.Description) ? description : DetailObject.Description;
            }
        }
        /// <summary>
        /// PropertyValueGainIncreaseCorrectionCanton
        /// </summary>        
        public decimal PropertyValueGainIncreaseCorrectionCanton
        {
            get
            {
                // Calculated value only; it reads 0 while there is no Result.
                return Result != null ? Result.PropertyValueGainIncreaseCorrectionCanton : 0;
            }
        }

        /// <summary>
        /// ShareOfPropertyOccupiedByOwnerOverridden is null if the value shareofpropertyoccupied by owner is not overriden, otherwise the overriden value.
        /// </summary>        
        public decimal? ShareOfPropertyOccupiedByOwnerOverridden
        {
            get
            {
                return DetailObject.ShareOfPropertyOccupiedByOwner;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // Null means "not overridden", so setting null removes the override. The flag
                    // below is raised together with the value because it is derived from the same
                    // field.
                    DetailObject.ShareOfPropertyOccupiedByOwner = value;
                    RaisePropertyChanged(() => ShareOfPropertyOccupiedByOwnerOverridden);
                    RaisePropertyChanged(() => IsShareOfPropertyOccupiedByOwnerOverridden);
                }
            }
        }

        public bool IsShareOfPropertyOccupiedByOwnerOverridden
        {
            get
            {
                // True exactly when an override value is stored, including an override of 0.
                return DetailObject.ShareOfPropertyOccupiedByOwner != null;
            }
        }

        /// <summary>
        ///   Gets or sets marriagepenalty for person one in TbPayment for real estate
        /// </summary>
        /// <value>
        ///   The edit share of property person1.
        /// </value>
        public decimal? EditShareOfPropertyPerson1
        {
            get
            {
                // The getter shows the calculated share from Result, while the setter writes the
                // input to DetailObject. The bound value therefore changes only after a new Result
                // arrives and RefreshEditProperties raises this property. It is null while there
                // is no Result.
                return Result != null ? Result.ShareOfPropertyPerson1 : null;
            }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ShareOfPropertyPerson1 = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets marriagepenalty for person two in TbPayment for real estate
        /// </summary>
        /// <value>
        /// The edit share of property person2.
        /// </value>
        public decimal? EditShareOfPropertyPerson2
        {
            get
            {
                // Read-only. It is taken from Result alone and is null without one.
                return Result != null ? Result.ShareOfPropertyPerson2 : null;
            }
        }

        /// <summary>
        /// Refresh all editable properties from the DetailObject.
        /// </summary>
        private void RefreshEditProperties()
        {
            // Raises the properties of this class whose getters read Result, plus
            // MortgageInterests. The base RefreshProperties covers the calculated values declared
            // there, so a new Result-backed property added here must be listed here to update.
            RaisePropertyChanged(() => MortgageInterests);
            RaisePropertyChanged(() => Period);
            RaisePropertyChanged(() => PropertyValueGainIncreaseCorrectionCanton);
            RaisePropertyChanged(() => EditShareOfPropertyPerson1);
            RaisePropertyChanged(() => EditShareOfPropertyPerson2);
        }

        private void InitializeCollections()
        {
            // Two fixed entries pair a bool with a resource label: true carries the business
            // label, and false carries the private one.
            RealestateComboboxItems = new ObservableCollection<ComboboxItem<bool>>
            {
                new ComboboxItem<bool>(true, Resources.RealEstateComboboxItemIsBusinessRealEstate), 
                new ComboboxItem<bool>(false, Resources.RealEstateComboboxItemIsPrivateRealEstate)
            };

            realestateTypeLocalizer = new RealestateTypeLocalizer();
            RealEstateTypes = ((EnumLocalizer<RealEstateType>)realestateTypeLocalizer).GetLocalizedEnumList();
        }

        /// <summary>
        /// OnResultValueChanged
        /// </summary>
        /// <param name="sender">
        /// sender
        /// </param>
        /// <param name="e">
        /// e
        /// </param>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Lets only a change of Result through. RefreshEditProperties raises PropertyChanged
            // itself, so this guard also stops those raises from starting another refresh.
            if (e.PropertyName != PropertyHelper<RealEstateViewModel>.GetPropertyName(() => Result))
            {
                return;
            }

            RefreshEditProperties();
        }


        private ICommand removeRealEstateCommand;

        /// <summary>
        /// Command to remove this RealEstate.
        /// </summary>
        public ICommand RemoveRealEstateCommand
        {
            // Created on first read and cached. The command parameter is ignored, because the row
            // always removes itself.
            get { return removeRealEstateCommand ?? (removeRealEstateCommand = new RelayCommand(param => RemoveRealEstate())); }
        }

        private void RemoveRealEstate()
        {
            // All three steps run in one RecalcDelayed scope.
            using (parent.VariantViewModel.RecalcDelayed())
            {
                // The domain object goes first, then this row leaves the parent's list, so the
                // model and the shown rows stay in step. The count notification comes last, after
                // both lists have changed.
                parent.Domicile.IncomeDetails.RealEstates.Remove(DetailObject);
                parent.RealEstateObjects.Remove(this);
                parent.EditTaxCalculatorViewModel.NotifyRealEstateCountChanges();
            }
        }

        public event EventHandler<EventArgs> ExpandRequested;

        public event EventHandler<EventArgs> CollapseRequested;

        internal void OnExpandRequested()
        {
            // Copying the delegate to a local before the null check means a subscriber removed
            // between the check and the call cannot cause a null invocation.
            var handler = ExpandRequested;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        internal void OnCollapseRequested()
        {
            // Same local-copy pattern as OnExpandRequested.
            var handler = CollapseRequested;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

    }
}
