/*
 * Exposes the calculated figures of one real-estate entry, read from the inherited Result,
 * together with lazily built info tooltips. Each figure guards against a missing Result: federal
 * values become null, while canton and asset values become 0. A PropertyChanged handler watches
 * for a change of Result and then raises every calculated property. None of these properties has a
 * setter, so that raise is how the view picks up new figures.
 */
using System.ComponentModel;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    ///     View Model for a real estate entry
    /// </summary>
    public class RealEstateViewModel : EditObjectBaseViewModel<DetailRealEstateResult, IncomeDetailRealEstate>
    {
        /// <summary>
        /// Each tooltip field stays null until its getter first builds the object, and the same
        /// object is returned on later reads.
        /// </summary>
        private object toolTipMortgageInterest;
        private object toolTipShareOfPropertyOccupiedByOwner;
        private object toolTipShareOfPropertyPerson;

        public RealEstateViewModel(IncomeDetailRealEstate realEstate)
            : base(realEstate)
        {
            // Subscribes to its own event, so a PropertyChanged raised for Result triggers
            // RefreshProperties.
            PropertyChanged += OnResultValueChanged;
        }

        /// <summary>
        ///     TotalIncomeFederal
        /// </summary>
        public decimal? TotalIncomeFederal
        {
            get
            {
                // Totals are read from Result viewed as ResultBase. The value is null when there
                // is no Result, and also when the federal total itself is null.
                var total = Result != null
                                ? ((ResultBase)Result).TotalIncomeFederal
                                : null;

                return total == null ? (decimal?)null : total.Value;
            }
        }

        /// <summary>
        ///     TotalIncomeCanton
        /// </summary>
        public decimal TotalIncomeCanton
        {
            // Unlike the federal total, the canton total reads 0 without a Result, so the view
            // cannot tell a missing calculation from a zero total.
            get { return Result != null ? ((ResultBase)Result).TotalIncomeCanton : 0; }
        }

        /// <summary>
        ///     TotalAsset
        /// </summary>
        public decimal TotalAsset
        {
            get { return Result != null ? ((ResultBase)Result).TotalAsset : 0; }
        }

        /// <summary>
        ///     TaxablePropertyValue
        /// </summary>
        public decimal TaxablePropertyValue
        {
            get
            {
                // Calculated value. The edit subclass takes the entered value through
                // EditTaxablePropertyValue instead.
                return Result != null ? Result.TaxablePropertyValue : 0;
            }
        }
        /// <summary>
        ///     NotionalRentalValueFederal
        /// </summary>
        public decimal? NotionalRentalValueFederal
        {
            get
            {
                // Follows the same rule as TotalIncomeFederal: null when Result is null or carries
                // no federal value.
                var notiolnalrentalvaluefederal = Result != null
                                ? Result.NotionalRentalValueFederal
                                : null;

                return notiolnalrentalvaluefederal == null ? (decimal?)null : notiolnalrentalvaluefederal.Value;
            }
        }
        /// <summary>
        ///     NotionalRentalValueCanton
        /// </summary>
        public decimal NotionalRentalValueCanton
        {
            get { return Result != null ? Result.NotionalRentalValueCanton : 0; }
        }


        /// <summary>
        ///     RentalIncomeFederal
        /// </summary>
        public decimal? RentalIncomeFederal
        {
            get
            {
                // The federal figures from here on follow that same null rule, and each canton
                // figure falls back to 0.
                var rentalincomerfederal = Result != null
                                ? Result.RentalIncomeFederal
                                : null;

                return rentalincomerfederal == null ? (decimal?)null : rentalincomerfederal.Value;
            }
        }
        /// <summary>
        ///     Canton
        /// </summary>
        public decimal RentalIncomeCanton
        {
            get { return Result != null ? Result.RentalIncomeCanton : 0; }
        }
        /// <summary>
        ///     ExpensesFederal
        /// </summary>
        public decimal? ExpensesFederal
        {
            get
            {
                var expensesfederal = Result != null
                                ? Result.ExpensesFederal
                                : null;

                return expensesfederal == null ? (decimal?)null : expensesfederal.Value;
            }
        }
        /// <summary>
        ///     ExpensesCanton
        /// </summary>
        public decimal ExpensesCanton
        {
            get { return Result != null ? Result.ExpensesCanton : 0; }
        }
        /// <summary>
        ///     MortgageAsset
        /// </summary>
        public decimal MortgageAsset
        {
            // Reads the calculated Result.Mortgage. The edit subclass has its own Mortgage
            // property for the entered amount.
            get { return Result != null ? Result.Mortgage : 0; }
        }
        /// <summary>
        ///     Mortgage
        /// </summary>
        public decimal? MortgageInterestsFederal
        {
            get
            {
                var mortgageinterestfederal = Result != null
                                ? Result.MortgageInterestsFederal
                                : null;

                return mortgageinterestfederal == null ? (decimal?)null : mortgageinterestfederal.Value;
            }
        }
        /// <summary>
        ///     MortgageInterests Canton
        /// </summary>
        public decimal MortgageInterestsCanton
        {
            get { return Result != null ? Result.MortgageInterestsCanton :0; }
        }

        /// <summary>
        ///     GroundRentFederal
        /// </summary>
        public decimal? GroundRentFederal
        {
            get
            {
                var groundrentfederal = Result != null
                                ? Result.GroundRentFederal
                                : null;

                return groundrentfederal == null ? (decimal?)null : groundrentfederal.Value;
            }
        }
        /// <summary>
        ///     GroundRentCanton
        /// </summary>
        public decimal GroundRentCanton
        {
            get { return Result != null ? Result.GroundRentCanton : 0; }
        }
        /// <summary>
        /// Share of property occupied by owner
        /// </summary>
        public decimal ShareOfPropertyOccupiedByOwner
        {
            get
            {
                // Reads 0 without a Result. The edit subclass holds any manual override separately
                // in ShareOfPropertyOccupiedByOwnerOverridden.
                return Result != null ? Result.ShareOfPropertyOccupiedByOwner : 0;
            }
        }

        /// <summary>
        ///   Gets the tooltip for the mortgage interests.
        /// </summary>
        /// <value>
        ///   The mortgage interests tooltip.
        /// </value>
        public object MortgageInterestsTooltip
        {
            get
            {
                // Builds the tooltip from the resource title and text on the first read, then
                // stores it so that later reads return the same object.
                return toolTipMortgageInterest
                    ?? (toolTipMortgageInterest = InfoTooltipObject.CreateTooltip(
                        InfoTooltipStateType.Info, Resources.MortgageInterestsTooltipTitle,
                        Resources.MortgageInterestsTooltipText));
            }
        }

        public object ShareOfPropertyOccupiedByOwnerTooltip
        {
            get
            {
                // Same lazy build-and-store pattern as MortgageInterestsTooltip.
                return toolTipShareOfPropertyOccupiedByOwner
                    ?? (toolTipShareOfPropertyOccupiedByOwner = InfoTooltipObject.CreateTooltip(
                        InfoTooltipStateType.Info, Resources.ShareOfPropertyOccupiedByOwnerTooltipTitle,
                        Resources.ShareOfPropertyOccupiedByOwnerTooltipText));
            }
        }

        public object ShareOfPropertyPersonTooltip
        {
            get
            {
                // Same lazy build-and-store pattern, using its own field.
                return toolTipShareOfPropertyPerson
                    ?? (toolTipShareOfPropertyPerson = InfoTooltipObject.CreateTooltip(
                        InfoTooltipStateType.Info, Resources.ShareOfPropertyPersonTooltipTitle,
                        Resources.ShareOfPropertyPersonTooltipText));
            }
        }

        /// <summary>
        ///   Gets the data template used for the tooltips.
        /// </summary>
        /// <value>
        ///   The tooltip data template.
        /// </value>
        public DataTemplate TooltipTemplate
        {
            // Not cached: each read calls GetDataTemplate again.
            get { return InfoTooltipObject.GetDataTemplate(); }
        }

        /// <summary>
        ///   Refreshes the calculated properties when the result changes.
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> e </param>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Filters by the property name of Result. Any other name, including the ones
            // RefreshProperties raises, returns here, so refreshing cannot loop.
            if (e.PropertyName != PropertyHelper<RealEstateViewModel>.GetPropertyName(() => Result))
            {
                return;
            }

            RefreshProperties();
        }

        /// <summary>
        /// Refresh calculated Properties.
        /// </summary>
        private void RefreshProperties()
        {
            // Raises all sixteen calculated properties declared in this class, in no required
            // order. A new Result-backed property must be added here, or the view keeps its old
            // value after a recalculation.
            RaisePropertyChanged(() => TotalIncomeFederal);
            RaisePropertyChanged(() => TotalIncomeCanton);
            RaisePropertyChanged(() => TotalAsset);
            RaisePropertyChanged(() => TaxablePropertyValue);
            RaisePropertyChanged(() => RentalIncomeFederal);
            RaisePropertyChanged(() => RentalIncomeCanton);
            RaisePropertyChanged(() => ExpensesFederal);
            RaisePropertyChanged(() => ExpensesCanton);
            RaisePropertyChanged(() => MortgageAsset);
            RaisePropertyChanged(() => MortgageInterestsFederal);
            RaisePropertyChanged(() => MortgageInterestsCanton);
            RaisePropertyChanged(() => NotionalRentalValueCanton);
            RaisePropertyChanged(() => NotionalRentalValueFederal);
            RaisePropertyChanged(() => GroundRentCanton);
            RaisePropertyChanged(() => GroundRentFederal);
            RaisePropertyChanged(() => ShareOfPropertyOccupiedByOwner);
        }
    }
}
