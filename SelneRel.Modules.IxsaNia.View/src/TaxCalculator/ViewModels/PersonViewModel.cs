/*
 * Presents one person of a variant's Providence3ARoi data for editing and shows that person's
 * calculated result. The constructor wraps the `Providence3ARoiPerson`, builds a
 * `ContractViewModel` for each of its contracts and subscribes to the variant's `ResultChanged`
 * event. When that event fires, the handler picks this person's entry out of the variant result
 * and raises change notifications for both property groups. Gender and date-of-birth edits write
 * to the model inside delayed-recalculation scopes and then revalidate the contracts. The class
 * also validates date of birth against pension age and zeroes yearly payments that exceed a
 * computed maximum; `Dispose` undoes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
using LorroTia.SelneRel.BusinessObjects;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using System.ComponentModel;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.IxsaNia.View.Properties.Resources;

    /// <summary>
    /// Getters in the "PersonResult" group read from `Result`, which is only assigned by the
    /// `ResultChanged` handler, while the setters write to `RoiPerson`.
    /// </summary>
    public class PersonViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        #region private Membervariables

        /// <summary>
        /// When set and holding a date of birth or gender, the matching editor is disabled because
        /// the value comes from this family person.
        /// </summary>
        private readonly Person familyPerson;
        /// <summary>
        /// Group names used by the `PropertyChangedGroup` attributes;
        /// `RefreshDomicileDetailsProperties` raises both groups by name.
        /// </summary>
        private const string PERSON_GROUP = "Person";
        private const string PERSON_RESULT_GROUP = "PersonResult";

        #endregion

        #region Constructors

        public PersonViewModel(Providence3ARoiPerson roiPerson, VariantViewModel variantVm, Person familyPerson)
        {
            VariantViewModel = variantVm;
            RoiPerson = roiPerson;
            Contracts = new ObservableCollection<ContractViewModel>();
            this.familyPerson = familyPerson;

            // Localized Genders
            var genderTypeLocalizer = new GenderTypeLocalizer();
            AvailableGenders = new List<EnumLocalized<GenderType>>();
            AvailableGenders.AddRange(genderTypeLocalizer.GetLocalizedEnumList());

            // Contract view models are added in `Sequence` order, and each receives this instance
            // as its owner.
            foreach (var c in RoiPerson.Providence3AContracts.OrderBy(d => d.Sequence)) 
            {
                Contracts.Add(new ContractViewModel(c, variantVm, this));
            }

            // This subscription keeps the instance reachable from the variant until `Dispose`
            // removes it.
            VariantViewModel.ResultChanged += VariantViewModelResultChanged;
        }

        #endregion

        #region Properties
        public ICommand EditProvidenceCapitalPaymentsCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return this.editProvidenceCapitalPaymentsCommand
                       ?? (this.editProvidenceCapitalPaymentsCommand = new RelayCommand(p => this.EditProvidenceCapitalPayments(), null));
            }
        }

        private ICommand editProvidenceCapitalPaymentsCommand;

        [PropertyChangedGroup(PERSON_GROUP)]
        public bool IsDateOfBirthEnabled { get { return this.familyPerson == null || !this.familyPerson.DateOfBirth.HasValue; } }

        [PropertyChangedGroup(PERSON_GROUP)]
        public bool IsGenderEnabled { get { return this.familyPerson == null || !this.familyPerson.Gender.HasValue; } }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public GenderType? SelectedGender
        {
            // Reads the calculated gender from `Result`; the setter writes to `RoiPerson`, so the
            // displayed value updates after recalculation.
            get => Result.Gender;
            set
            {
                //We only wanto to recalc once, hence using delayed recalculation
                //recalculate the apropriate pensionAges in the contracts
                using (VariantViewModel.RecalcDelayed())
                {
                    RoiPerson.Gender = value;
                }

                //after the recalculation we need to change the Expiration age
                //because the visibility of the comboboxitems is changed but
                //the value is not changed  
                using (VariantViewModel.RecalcDelayed())
                {
                    Contracts.ForEach(c => c.ValidateExpirationAge());
                }

                RaisePropertyChanged(() => SelectedGender);
            }
        }

        #endregion

        #region Public Properties

        public ObservableCollection<ContractViewModel> Contracts { get; private set; }

        public IList<EnumLocalized<GenderType>> AvailableGenders { get; private set; }

        public Providence3ARoiPerson RoiPerson { get; set; }

        public VariantViewModel VariantViewModel { get; set; }

        public Providence3ARoiPersonResult Result { get; set; }


        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public DateTime? DateOfBirth
        {
            get => Result.DateOfBirth;
            set
            {
                //We only wanto to recalc once, hence using delayed recalculation
                //recalculate the apropriate pensionAges in the contracts
                using (VariantViewModel.RecalcDelayed())
                {
                    RoiPerson.DateOfBirth = value;
                }

                //after the recalculation we need to change the Expiration age
                //because the visibility of the comboboxitems is changed but
                //the value is not changed  
                using (VariantViewModel.RecalcDelayed())
                {
                    Contracts.ForEach(a => a.ValidateExpirationAge());
                }
                RaisePropertyChanged(() => DateOfBirth);
            }
        }

        /// <summary>
        /// Gets the payments 3a in Canton P1.4.4
        /// </summary>
        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal? Payment3ACanton
        {
            // Shows `Payment3AExisting` from the current result.
            get { return Result.Payment3AExisting; }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal? PremiumPerYearNew
        {
            get { return Result.Payment3ANew; }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal? TaxSavings
        {
            get { return Result.TaxGain; }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public bool IsEditModeProvidenceCapitalPaymentModified
        {
            // True as soon as at least one capital payment is stored on the person.
            get { return RoiPerson.ProvidenceCapitalPayments.Any(); }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal? Prime3ANewNet
        {
            get { return Result.Prime3ANewNet; }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal? TotalOtherCapitalPaymentsInYear
        {
            get
            {
                // Returns null instead of the calculated total when there are no capital payments,
                // so the field shows as empty.
                if (!RoiPerson.ProvidenceCapitalPayments.Any())
                {
                    return null;
                }
                return Result.TotalOtherCapitalPaymentsInYear;
            }
        }

        [PropertyChangedGroup(PERSON_RESULT_GROUP)]
        public decimal TaxPayerTotal
        {
            get { return Result.TaxPayerTotal; }
        }

        public string Description
        {
            // Built by `Providence3ARoiLogic` from the variant and the person rather than returned
            // directly from `PersonDescription`.
            get { return GetTaxPayerDescription(); }
            set
            {
                RoiPerson.PersonDescription = value;
                RaisePropertyChanged(() => Description);
            }
        }

        [PropertyChangedGroup(PERSON_GROUP)]
        public bool IsYearlyPaymentReseted { get; set; }

        #endregion

        #region Private Methods

        private string GetTaxPayerDescription()
        {
            return Providence3ARoiLogic.GetRoiPersonDescription(VariantViewModel.RoiVariant, RoiPerson);
        }

        private void EditProvidenceCapitalPayments()
        {
            // The duration of starting the edit mode is logged as a statistics entry wrapped
            // around the call.
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(13000, "Starting providence capital payments edit"))
            {
                VariantViewModel.MainViewModel.StartProvidenceCapitalPaymentsEditMode(VariantViewModel);
            }
        }

        private void VariantViewModelResultChanged(object sender, EventArgs e)
        {
            Providence3ARoiPersonResult ergebnis = null;
            if (VariantViewModel.Result != null)
            {
                // `SingleOrDefault` yields null when no entry has this person's Id and throws when
                // more than one does. `Result` also becomes null when the variant has no result.
                ergebnis = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.PersonId == RoiPerson.Id);
            }

            Result = ergebnis;
            // Raises both groups, so every bound property, including the enable flags, is re-read
            // after a new result.
            RefreshDomicileDetailsProperties();
        }

        private void RefreshDomicileDetailsProperties()
        {
            RaisePropertyChangedForGroup(PERSON_GROUP);
            RaisePropertyChangedForGroup(PERSON_RESULT_GROUP);
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            // Unsubscribes first, then disposes each contract view model.
            VariantViewModel.ResultChanged -= VariantViewModelResultChanged;
            foreach (var c in Contracts)
            {
                c.Dispose();
            }
        }

        public string ValidateDateOfBirth()
        {
            //dont show this message if the lead is not selected yet
            if (VariantViewModel.SelectedIncomeTaxpayer == null)
            {
                // An empty string means no validation error for the bound field.
                return string.Empty;
            }
            //return if there is no personen initialized
            if (DateOfBirth == null || SelectedGender == null)
            {
                return Resources.RequiredDateOfBirthErrorText;
            }
            //Get the pension age to compare retiring age
            var pension = Providence3ARoiLogic.GetPensionAge(SelectedGender.Value, DateOfBirth.Value, DateTime.Today.Year);

            //Check if person at end of year is older than retiring age
            if (VariantViewModel.IncomeVariant.Year - DateOfBirth.Value.Year >= pension.Year)
            {
                return Resources.PersonIsToOldErrorMessagText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Sums the contracts' yearly payments and resets all of them to 0 in one delayed
        /// recalculation if the sum exceeds the maximum. Example: a maximum of 7000 with payments
        /// of 4000 and 3500 gives 7500, so both are set to 0.
        /// </summary>
        public void ValidateMaxThirdPillarContribution()
        {
            var incomeVariant = VariantViewModel.IncomeVariant;
            if (incomeVariant != null)
            {
                var partnership = CommonHelper.GetPartnership(incomeVariant.Family, incomeVariant.Partnership);
                var maxThirdPillarContribution = GetMaxThirdPillarContribution(partnership);
                var sumPayment3A = Contracts.Sum(c => c.YearlyPayment);

                if (maxThirdPillarContribution < sumPayment3A)
                {
                    IsYearlyPaymentReseted = true;

                    using (VariantViewModel.RecalcDelayed())
                    {
                        Contracts.ForEach(c => c.YearlyPayment = 0);
                    }
                }
            }
            else
            {
                IsYearlyPaymentReseted = true;

                using (VariantViewModel.RecalcDelayed())
                {
                    Contracts.ForEach(c => c.YearlyPayment = 0);
                }
            }
        }


        #endregion

        /// <summary>
        /// Returns 0 when the income year or selected taxpayer is missing. With a second pillar, it
        /// returns the fixed value for that case. Otherwise it returns 0.01 times the person's
        /// income, capped by the fixed value without a second pillar. It also stays 0 when no
        /// domicile has income details.
        /// </summary>
        internal decimal GetMaxThirdPillarContribution(PartnershipType partnership)
        {
            var maxYearlyPremiumToDeduct = 0.0m;

            if (VariantViewModel.IncomeVariantYear != null && VariantViewModel.SelectedIncomeTaxpayer != null)
            {
                // `IsLeading` on the current result decides whether the leading or the second
                // person's income fields and businesses are used.
                var isroiPersonLeading = Result.IsLeading;

                var allIncomeDomiciles = VariantViewModel.SelectedIncomeTaxpayer.Domiciles;
                var hasSecondPillar = HasSecondPillar(isroiPersonLeading, allIncomeDomiciles);

                if (hasSecondPillar)
                {
                    maxYearlyPremiumToDeduct = DomicileLogic.Instance.GetFixValue(
                        FixValueType.MaxThirdPillarWithSecondPillar,
                        VariantViewModel.IncomeVariantYear.Value);
                }
                else
                {
                    var calculationBasis = DomicileLogic.Instance.GetFixValue(FixValueType.MaxThirdPillarWithoutSecondPillar, VariantViewModel.IncomeVariantYear.Value);

                    var maxPercentageValue = calculationBasis;

                    if (allIncomeDomiciles.Any(dom => dom.IncomeDetails != null))
                    {
                        // The full calculation is run here, but its result is used only as a
                        // fallback when the entered income sums to zero.
                        var calcResult = IACalculator.Calculate(VariantViewModel.IncomeVariant);
                        var taxPayer = calcResult.TaxPayerResults.SingleOrDefault(tp => tp.TaxPayerId == VariantViewModel.SelectedIncomeTaxpayer.Id);

                        decimal? value;
                        if (isroiPersonLeading)
                        {

                            value = allIncomeDomiciles.Where(dom => dom.IncomeDetails != null).Sum(dom => dom.IncomeDetails.Purchase.EmploymentNetLeading + dom.IncomeDetails.Purchase.OtherIncomeLeading);

                            // Falls back to the calculated net income plus `OtherIncomeCanton`
                            // from each domicile result.
                            if (value == 0 && taxPayer != null)
                            {
                                // If either operand is null, the addition gives null, and `Sum`
                                // over nullable decimals skips such domiciles.
                                value = taxPayer.DomicileResults.Sum(dom => dom?.DetailResult?.PurchaseResult?.NetIncomeLeading + dom?.DetailResult?.PurchaseResult?.OtherIncomeCanton);
                            }

                            // For these partnership types, only leading businesses count for the
                            // leading person; otherwise, every business profit is added to the
                            // leading person.
                            if (partnership == PartnershipType.Concubinage || partnership == PartnershipType.Registered)
                            {
                                value += allIncomeDomiciles.Where(dom => dom.IncomeDetails != null).Sum(dom => dom.IncomeDetails.Business.Where(bu => bu.IsLeading)
                                            .Sum(bu => bu.Profit));
                            }
                            else
                            {
                                value += allIncomeDomiciles.Where(dom => dom.IncomeDetails != null).Sum(dom => dom.IncomeDetails.Business.Sum(bu => bu.Profit));
                            }
                        }
                        else
                        {
                            value = allIncomeDomiciles.Where(dom => dom.IncomeDetails != null).Sum(dom => dom.IncomeDetails.Purchase.EmploymentNetSecond + dom.IncomeDetails.Purchase.OtherIncomeSecond);

                            if (value == 0 && taxPayer != null)
                            {
                                value = taxPayer.DomicileResults.Sum(dom => dom?.DetailResult?.PurchaseResult?.NetIncomeSecond + dom?.DetailResult?.PurchaseResult?.OtherIncomeCanton);
                            }

                            // The second person gets only the profits of non-leading businesses.
                            value += allIncomeDomiciles.Where(dom => dom.IncomeDetails != null).Sum(dom => dom.IncomeDetails.Business.Where(bu => !bu.IsLeading)
                                        .Sum(bu => bu.Profit));
                        }

                        var valueBy100 = 0.01m;
                        var valuePercent = valueBy100 * value;
                        // A null income counts as 0. Example: income 100000 gives 1000, and the
                        // smaller of that and the cap is returned.
                        maxYearlyPremiumToDeduct = Math.Min(valuePercent ?? 0, maxPercentageValue);
                    }
                }
            }

            return maxYearlyPremiumToDeduct;
        }


        /// <summary>
        /// Returns true if any domicile with income details has the person's second-pillar flag set
        /// on employment, or has a matching business with `HasLob` set. Domiciles without income
        /// details are ignored.
        /// </summary>
        private static bool HasSecondPillar(bool isRoiPersonLeading, Collection<IncomeDomicile> allIncomeDomiciles)
        {
            var hasSecondPillar = false;
            if (isRoiPersonLeading)
            {
                hasSecondPillar = allIncomeDomiciles.Any(dom => dom.IncomeDetails != null && dom.IncomeDetails.Purchase.HasLobLeading == true);
                hasSecondPillar = hasSecondPillar || allIncomeDomiciles.Any(dom => dom.IncomeDetails != null && dom.IncomeDetails.Business.Any(bu => bu.HasLob && bu.IsLeading));
            }
            else
            {
                hasSecondPillar = allIncomeDomiciles.Any(dom => dom.IncomeDetails != null && dom.IncomeDetails.Purchase.HasLobSecond == true);
                hasSecondPillar = hasSecondPillar || allIncomeDomiciles.Any(dom => dom.IncomeDetails != null && dom.IncomeDetails.Business.Any(bu => bu.HasLob && !bu.IsLeading));
            }
            return hasSecondPillar;
        }

        public override string this[string columnName]
        {
            get
            {
                // Both `DateOfBirth` and `SelectedGender` run the same check, so the two fields
                // show the same message.
                if ((columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.DateOfBirth)) || (columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.SelectedGender)))
                {
                    return ValidateDateOfBirth();
                }
                // Other columns use the base class validation.
                return base[columnName];
            }
        }
    }
}
