/*
 * Exposes one OasiNonGainful business object to a WPF view as editable inputs and calculated
 * results for two people, a leading and a second person. Each input setter writes straight into
 * that business object inside a RecalcDelayed scope from the owning VariantViewModel and then
 * raises change notification; date setters also rerun the pension and asset rules. Result values
 * come from this view model's own Result dependency property, which mirrors the variant's Result
 * through a value-changed listener and then re-raises every property tagged with the result group.
 * Properties carry named groups so a whole set can be notified with one call. Dispose removes the
 * listener; until then the variant's property descriptor keeps a handler pointing back at this
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Common;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties;
using LorroTia.SelneRel.Modules.ToolTips;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties.Resources;

    /// <summary>
    /// A property may carry several PropertyChangedGroup attributes and is then raised by each of
    /// those groups.
    /// </summary>
    public class CalculationParametersViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        /// <summary>
        /// Owning variant: supplies the RecalcDelayed scopes, the selected partnership, the
        /// calculation year and the result.
        /// </summary>
        private readonly VariantViewModel variantViewModel;
        /// <summary>
        /// Every input getter and setter reads and writes this object directly, so the view model
        /// holds no copy of the inputs.
        /// </summary>
        private readonly BusinessObjects.OasiNonGainful oasiNonGainful;
        /// <summary>
        /// Taken from the DomicileLogic singleton and used only in Initialize to fill Cantons.
        /// </summary>
        private readonly DomicileLogic logic;

        /// <summary>
        /// RESULT_GROUP is raised when the variant's result changes, VIEW_PROPERTIES by
        /// RefreshViewProperties, and CANTON_PROPERTIES when the leading canton is set.
        /// </summary>
        private const string RESULT_GROUP = "ResultGroup";
        private const string VIEW_PROPERTIES = "ViewProperties";
        private const string CANTON_PROPERTIES = "CantonProperties";

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsFullyEmployedLeading
        {
            get { return oasiNonGainful.IsFullyEmployedLeading; }
            set
            {
                // Both the assignment and the notification sit inside the using block, so they
                // happen before the RecalcDelayed scope is disposed; every input setter below
                // follows this pattern.
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.IsFullyEmployedLeading = value;
                    RaisePropertyChanged(nameof(IsFullyEmployedLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsFullyEmployedSecond
        {
            get { return oasiNonGainful.IsFullyEmployedSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.IsFullyEmployedSecond = value;
                    RaisePropertyChanged(nameof(IsFullyEmployedSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool HasDomicileOutsideChLeading
        {
            get { return oasiNonGainful.HasDomicileOutsideChLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.HasDomicileOutsideChLeading = value;
                    RaisePropertyChanged(nameof(HasDomicileOutsideChLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool HasDomicileOutsideChSecond
        {
            get { return oasiNonGainful.HasDomicileOutsideChSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.HasDomicileOutsideChSecond = value;
                    RaisePropertyChanged(nameof(HasDomicileOutsideChSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(CANTON_PROPERTIES)]
        public CantonType? SelectedCantonLeading
        {
            get { return oasiNonGainful.CantonLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    // Unlike the second canton, the leading canton goes through SetSelectedCanton,
                    // because for couples it also overwrites the second canton.
                    SetSelectedCanton(value);
                    RaisePropertyChanged<CantonType?>(() => SelectedCantonLeading);
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(CANTON_PROPERTIES)]
        public CantonType? SelectedCantonSecond
        {
            get { return oasiNonGainful.CantonSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.CantonSecond = value;
                    RaisePropertyChanged<CantonType?>(() => SelectedCantonSecond);
                }
            }
        }

        /// <summary>
        /// Sets the leading canton and, when the partnership is Marriage, Registered or
        /// Concubinage, copies it to the second canton as well. Any other partnership value leaves
        /// the second canton as it was. For example, with Marriage selected, choosing a canton for
        /// the leading person makes both SelectedCantonLeading and SelectedCantonSecond return that
        /// canton.
        /// </summary>
        private void SetSelectedCanton(CantonType? value)
        {
            oasiNonGainful.CantonLeading = value;
            // The switch has no default branch, so partnerships not listed fall through without
            // touching CantonSecond.
            switch (variantViewModel.SelectedPartnership)
            {
                case PartnershipType.Marriage:
                case PartnershipType.Registered:
                case PartnershipType.Concubinage:
                    oasiNonGainful.CantonSecond = value;
                    break;
            }

            // This scope nests inside the one opened by the SelectedCantonLeading setter, which is
            // the only caller.
            using (variantViewModel.RecalcDelayed())
            {
                // Raising the canton group notifies both canton properties, so a second-person
                // selector shows a value copied above; the calling setter then raises
                // SelectedCantonLeading once more.
                RaisePropertyChangedForGroup(CANTON_PROPERTIES);
            }
        }


        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal GrossIncomeLeading
        {
            get { return oasiNonGainful.GrossIncomeLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.GrossIncomeLeading = value;
                    RaisePropertyChanged(nameof(GrossIncomeLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal GrossIncomeSecond
        {
            get { return oasiNonGainful.GrossIncomeSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.GrossIncomeSecond = value;
                    RaisePropertyChanged(nameof(GrossIncomeSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsAllowanceRetirementDesiredLeading
        {
            get
            {
                // The result value takes precedence, then the stored input, then false. With no
                // result and a null stored flag the getter returns false. While a result exists
                // and carries a value, a value just written by the setter is not shown until a new
                // result arrives.
                return Result?.CalculationParameterResult.IsAllowanceRetirementDesiredLeading ?? oasiNonGainful.IsAllowanceRetirementDesiredLeading ?? default(bool);  
            }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.IsAllowanceRetirementDesiredLeading = value;
                    RaisePropertyChanged(nameof(IsAllowanceRetirementDesiredLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsAllowanceRetirementDesiredSecond
        {
            get
            {
                // Same precedence as the leading flag: result value, then stored input, then
                // false.
                return Result?.CalculationParameterResult.IsAllowanceRetirementDesiredSecond ?? oasiNonGainful.IsAllowanceRetirementDesiredSecond ?? default(bool);
            }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.IsAllowanceRetirementDesiredSecond = value;
                    RaisePropertyChanged(nameof(IsAllowanceRetirementDesiredSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? ArrivalChLeading
        {
            get { return oasiNonGainful.ArrivalChLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.ArrivalChLeading = value;
                    // The business rules run after the new date is stored but before notification,
                    // so dependent fields of the business object are already adjusted when
                    // listeners react.
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RaisePropertyChanged(nameof(ArrivalChLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? ArrivalChSecond
        {
            get { return oasiNonGainful.ArrivalChSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.ArrivalChSecond = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RaisePropertyChanged(nameof(ArrivalChSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DepartureChLeading
        {
            get { return oasiNonGainful.DepartureChLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DepartureChLeading = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RaisePropertyChanged(nameof(DepartureChLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DepartureChSecond
        {
            get { return oasiNonGainful.DepartureChSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DepartureChSecond = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RaisePropertyChanged(nameof(DepartureChSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DeceaseDateLeading
        {
            get { return oasiNonGainful.DeceaseDateLeading; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DeceaseDateLeading = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    // Unlike arrival and departure dates, a decease date also makes the
                    // module-level view model re-raise its view properties.
                    variantViewModel.OasiNonGainfulViewModelViewModel.RefreshViewProperties();
                    RaisePropertyChanged(nameof(DeceaseDateLeading));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DeceaseDateSecond
        {
            get { return oasiNonGainful.DeceaseDateSecond; }
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DeceaseDateSecond = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    variantViewModel.OasiNonGainfulViewModelViewModel.RefreshViewProperties();
                    RaisePropertyChanged(nameof(DeceaseDateSecond));
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool HasSecondPerson
        {
            // Evaluated from the business object on each read; it has no setter, so it is notified
            // only through the VIEW_PROPERTIES group.
            get { return BusinessRules.HasSecondPerson(oasiNonGainful); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime MinValidInputDateTime
        {
            // Bounds date inputs to the variant's calculation year: for year Y the range is 1
            // January Y to 31 December Y. DateTime throws if Year falls outside 1 to 9999.
            get { return new DateTime(variantViewModel.Year, 1, 1); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime MaxValidInputDateTime
        {
            get { return new DateTime(variantViewModel.Year, 12, 31); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool? IsAllowanceRetirementAvailableLeading
        {
            // Null while no result exists, so a binding can tell "not calculated" apart from
            // false.
            get { return Result?.CalculationParameterResult.IsAllowanceRetirementAvailableLeading; }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool? IsAllowanceRetirementAvailableSecond
        {
            get { return Result?.CalculationParameterResult.IsAllowanceRetirementAvailableSecond; }
        }

        /// <summary>
        /// Registered under the name of the Result property, found through an expression, with a
        /// default of null.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
           PropertyHelper<CalculationParametersViewModel>.GetPropertyName(p => p.Result), typeof(OasiNonGainfulResult), typeof(CalculationParametersViewModel), new PropertyMetadata(null));

        public OasiNonGainfulResult Result
        {
            // Assigned by VariantResultsChanged each time the variant's own Result changes.
            get { return (OasiNonGainfulResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameLeading
        {
            // The boolean argument selects the person: true for the leading person, false for the
            // second.
            get { return PersonDescriptionGenerator.GenerateShortPersonDescription(oasiNonGainful, true); }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameSecond
        {
            get { return PersonDescriptionGenerator.GenerateShortPersonDescription(oasiNonGainful, false); }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? AgeLeading
        {
            // The result-only properties from here on all return null until the first result has
            // been received.
            get { return Result?.CalculationParameterResult.AgeLeading; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? AgeSecond
        {
            get { return Result?.CalculationParameterResult.AgeSecond; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AllowanceRetiredLeading
        {
            get { return Result?.CalculationParameterResult.AllowanceRetiredLeading; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AllowanceRetiredSecond
        {
            get { return Result?.CalculationParameterResult.AllowanceRetiredSecond; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime? RetiredDateLeading
        {
            get { return Result?.CalculationParameterResult.RetiredDateLeading; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime? RetiredDateSecond
        {
            get { return Result?.CalculationParameterResult.RetiredDateSecond; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OasiContributionEmploymentLeading
        {
            get { return Result?.CalculationParameterResult.OasiContributionEmploymentLeading; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? OasiContributionEmploymentSecond
        {
            get { return Result?.CalculationParameterResult.OasiContributionEmploymentSecond; }
        }

        /// <summary>
        /// Holds the cantons allowed by the domicile logic, whereas AvailableCantons holds the
        /// localized entries produced by CantonTypeLocalizer.
        /// </summary>
        public ObservableCollection<CantonType> Cantons { get; private set; }

        public object FakContributionTooltip
        {
            get
            {
                // A new tooltip object is built on every read of this property.
                string tooltipText = Resources.FakContributionTooltipText;
                return InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Important, Resources.FakContributionTooltipTitle, tooltipText);
            }
        }

        public DataTemplate TooltipTemplate
        {
            get { return InfoTooltipObject.GetDataTemplate(); }
        }

        public IList<EnumLocalized<CantonType>> AvailableCantons { get; } = new List<EnumLocalized<CantonType>>();

        /// <summary>
        /// Fields are assigned before Initialize, because Initialize uses logic. Result is not
        /// copied from the variant here, so it stays null until the variant's Result changes after
        /// subscription.
        /// </summary>
        public CalculationParametersViewModel(VariantViewModel variantViewModel, BusinessObjects.OasiNonGainful oasiNonGainful)
        {
            this.variantViewModel = variantViewModel;
            this.oasiNonGainful = oasiNonGainful;
            logic = DomicileLogic.Instance;
            Cantons = new ObservableCollection<CantonType>();
            Initialize();
            SubscribeEvents();
        }

        public void Dispose()
        {
            UnsubscribeEvents();
        }

        private void Initialize()
        {
            // Both lists are cleared before filling, so running Initialize again would not
            // duplicate entries.
            Cantons.Clear();
            Cantons.AddRange(logic.GetAvailableCantons());
            AvailableCantons.Clear();
            AvailableCantons.AddRange(new CantonTypeLocalizer().GetLocalizedEnumList());
        }

        private void SubscribeEvents()
        {
            // The descriptor keeps this handler registered on the variant until RemoveValueChanged
            // runs in Dispose.
            DependencyPropertyDescriptor
                .FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(variantViewModel, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .RemoveValueChanged(variantViewModel, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // The result is copied first so that every RESULT_GROUP getter, raised next, reads the
            // new value through Result.
            Result = variantViewModel.Result;
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Re-raises every VIEW_PROPERTIES member, including derived values such as
        /// HasSecondPerson, NameLeading and the date limits.
        /// </summary>
        internal void RefreshViewProperties()
        {
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }
    }
}
