/*
 * Exposes the tax engine's qualified-participation, deduction, special-field and fiscal-year
 * queries to callers that use the wrapper's own enums and parameter types. Each method turns its
 * inputs into engine types through singleton converters and mappers, calls the matching
 * TaxLogic.Instance method and returns the result. Only the children deductions map the engine's
 * result back into a wrapper type. Failures inside the guarded block are logged and rethrown as
 * GeneralWrapperException, with the engine exception kept as the inner exception, so callers
 * handle one exception type. The methods shown keep no state of their own, so they can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
using VelbeVik;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.TextLookup;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    public partial class TaxWrapper
    {
        /// <exception cref="GeneralWrapperException">Getting the qualified participation taxation income failed</exception>
        public decimal QualParticipationTaxationIncome(int year, CantonType? canton, bool isBusiness)
        {

            // The canton is mapped to the engine's text key before the try, so any exception from
            // the mapper reaches the caller unwrapped and unlogged. Only the engine call itself is
            // guarded.
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // The engine's value is passed through unchanged. No rounding, range check or zero
                // handling happens in this layer.
                var taxableIncome = TaxLogic.Instance.QualParticipationTaxationIncome(year, cantonText, isBusiness);

                return taxableIncome;
            }
            catch (Exception ex)
            {
                // isBusiness only chooses the resource word for the message: JuristicPerson when
                // true, NaturalPerson otherwise. The message shows the canton enum rather than the
                // mapped text, and a null canton formats as an empty string.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextQualParticipationTaxationIncomeNotCalculated, year, canton, isBusiness ? Properties.Resources.JuristicPerson : Properties.Resources.NaturalPerson);
                Logger.Error(exceptionText, ex);
                // Wrapping keeps the engine exception as InnerException, so its type and stack
                // trace stay available after logging.
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the qualified participation minimal part failed</exception>
        public decimal QualParticipationMinPart(int year, CantonType? canton)
        {
            // Same pattern as the income query, but without the business flag. The engine takes
            // only the year and the canton key.
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                var minPart = TaxLogic.Instance.QualParticipationMinPart(year, cantonText);

                return minPart;
            }
            catch (Exception ex)
            {
                // Only year and canton go into the message, in that order, to fill the resource's
                // first two placeholders.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextMinimalPartQualifiedParticiptionNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the qualified participation minimal value failed</exception>
        public decimal QualParticipationMinValue(int year, CantonType? canton)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // The minimal value comes from the engine unchanged. Callers compare it
                // themselves, since nothing here applies it to an amount.
                var minValue = TaxLogic.Instance.QualParticipationMinValue(year, cantonText);

                return minValue;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextMinimalValueQualifiedParticiptionNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the qualified participation taxation assets failed</exception>
        public decimal QualParticipationTaxationAssets(int year, CantonType canton, bool isBusiness)
        {

            // Unlike the income variant, the canton here is non-nullable, so callers must always
            // supply one.
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                var taxableAssets = TaxLogic.Instance.QualParticipationTaxationAssets(year, cantonText, isBusiness);

                return taxableAssets;
            }
            catch (Exception ex)
            {
                // This uses the same person-type wording choice as the income query, so both
                // messages read alike for the same flag.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextQualParticipationTaxationAssetsNotCalculated, year, canton, isBusiness ? Properties.Resources.JuristicPerson : Properties.Resources.NaturalPerson);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the qualified participation reduction income failed</exception>
        public bool QualParticipationReductionIncome(int year, CantonType? canton)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // Returns the engine's flag for whether a reduction on income applies for this
                // year and canton. No amount is computed here.
                var isReductionActive = TaxLogic.Instance.QualParticipationReductionIncome(year, cantonText);
                return isReductionActive;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextQualifiedParticipationReductionIncomeNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the qualified participation reduction assets failed</exception>
        public bool QualParticipationReductionAssets(int year, CantonType canton)
        {
            // Again the canton is non-nullable, matching the assets taxation method rather than
            // the income one.
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                var isReductionActive = TaxLogic.Instance.QualParticipationReductionAssets(year, cantonText);
                return isReductionActive;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextQualifiedParticipationReductionAssetsNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction failed</exception>
        public decimal CalculateDeduction(int year, decimal grossPay, ContributionType contributionType, ContributorType contributorType)
        {
            // Both enums are converted before the try, so any exception from a converter
            // propagates as thrown rather than as GeneralWrapperException.
            var selneRelContributionType = ContributionTypeConverter.Instance.Convert(contributionType);
            var selneRelContributorType = ContributorTypeConverter.Instance.Convert(contributorType);

            try
            {
                // The arguments are reordered for the engine: contribution type, gross pay, year,
                // contributor type. Keep this order if either signature changes.
                return TaxLogic.Instance.CalculateDeduction(selneRelContributionType, grossPay, year, selneRelContributorType);
            }
            catch (Exception ex)
            {
                // The message receives grossPay, year, contributorType and contributionType in
                // this order, so the resource placeholders {0} to {3} refer to them.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionNotCalculated, grossPay, year, contributorType, contributionType);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the need of tax text revision failed</exception>
        public bool HasSpecialField(int year, CantonType canton, SpecialFieldType specialField)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            // The special field goes through SpecialFieldTypeConverter here, whereas
            // GetSpecialFieldTooltipText uses its own switch to choose a text type.
            var selneRelSpecialFieldType = SpecialFieldTypeConverter.Instance.Convert(specialField);

            try
            {
                var result = TaxLogic.Instance.HasSpecialField(year, cantonText, selneRelSpecialFieldType);
                return result;
            }
            catch (Exception ex)
            {
                // The argument order is specialField, canton, year, which differs from most other
                // messages in this class that start with the year.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextUseSpecialFieldNotCalculated, specialField, canton, year);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <summary>
        /// There is no try block. Any exception from the mapper or the engine reaches the caller as
        /// is, neither logged nor wrapped, and the engine's condition text is returned unchanged.
        /// </summary>
        public string GetQualifiedParticipationsConditionsTooltipText(int year, CantonType canton)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            var result = TaxLogic.Instance.QualParticipationCondition(year, cantonText);
            return result;
        }

        /// <exception cref="GeneralWrapperException">Determining the text for the tax text revision failed</exception>
        public string GetSpecialFieldTooltipText(int year, CantonType canton, SpecialFieldType specialField,
            BusinessObjects.Language language)
        {
            var cantonText = CantonMapper.Instance.Map(canton);

            EnmTextType selneRelSpecialFieldType;

            // Only the ten cases below have a tooltip text type. Any other SpecialFieldType value
            // takes the default branch and returns an empty string without converting the language
            // or calling the engine.
            switch (specialField)
            {
                // The names don't line up one to one: Allowance maps to InfoAllowance, while
                // DeductionPersonal maps to InfoCantonoalTaxbillsAllowance. Check both enums when
                // adding or changing a case.
                case SpecialFieldType.Allowance: selneRelSpecialFieldType = EnmTextType.InfoAllowance; break;
                case SpecialFieldType.QualifiedParticipations: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsMinParticipation; break;
                case SpecialFieldType.SecondEarnerDeduction: selneRelSpecialFieldType = EnmTextType.InfoDeductionSecondEarner; break;
                case SpecialFieldType.DeductionInstruction: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsDeductionInstruction; break;
                case SpecialFieldType.DeductionAssets: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsDeductionAssets; break;
                case SpecialFieldType.DeductionChildren: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsDeductionChildren; break;
                case SpecialFieldType.DeductionOccupationalExpenses: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsCostInsurancesAndOccupationalExpenses; break;
                case SpecialFieldType.DeductionPersonal: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsAllowance; break;
                case SpecialFieldType.DeductionTargeted: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsTargetedDeduction; break;
                case SpecialFieldType.HintOccupationalExpenses: selneRelSpecialFieldType = EnmTextType.InfoCantonoalTaxbillsAssessmentBasisProfession; break;
                default: return string.Empty;
            }

            // The language is converted only after the switch, so unmatched fields never reach the
            // converter. Because this happens outside the try, a converter failure is not wrapped.
            var engineLanguage = LanguageTypeConverter.Instance.Convert(language);

            try
            {
                // A new empty List<object> is passed for the engine's object-list parameter on
                // every call.
                var result = TaxLogic.Instance.CantonText(year, cantonText, selneRelSpecialFieldType, new List<object>(), engineLanguage);
                return result;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextNoSpecialFieldTooltip, specialField, canton, year);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Getting the fiscal years for individuals failed</exception>
        public IEnumerable<int> GetFiscalYearsIndividuals()
        {
            try
            {
                // The sequence is returned as the engine produced it. If it is evaluated lazily,
                // errors during enumeration would surface at the caller, outside this try.
                var years = TaxLogic.Instance.FiscalYearsIndividuals();

                return years;
            }
            catch (Exception ex)
            {
                Logger.Error(Properties.Resources.ExceptionTextGetIndividualsFiscalYearsNotDetermined, ex);
                // Unlike the other methods, the resource text is only logged. The thrown exception
                // carries the engine exception's own message, and the resource string is used
                // without formatting arguments.
                throw new GeneralWrapperException(ex.Message, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the fix-value failed</exception>
        public decimal GetFixValue(FixValueType fixValueType, int year)
        {
            try
            {
                // Here the conversion sits inside the try, so a converter failure is also logged
                // and wrapped.
                var converted = FixValueTypeConverter.Instance.Convert(fixValueType);
                var value = TaxLogic.Instance.GetFixValue(converted, year);
                return value;
            }
            catch (Exception ex)
            {
                // The year is formatted with the invariant culture before insertion, while
                // fixValueType is formatted by string.Format as its enum name.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextGetFixValueNotDetermined, year.ToString(CultureInfo.InvariantCulture), fixValueType);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction instruction failed</exception>
        public decimal DeductionInstruction(int year, CantonType? canton)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // The engine's deduction instruction value is returned unchanged for this year and
                // canton key.
                var value = TaxLogic.Instance.DeductionInstruction(year, cantonText);
                return value;
            }
            catch (Exception ex)
            {
                // The message is a fixed English format string rather than a resource, so it is
                // not localized. With a null canton it ends after the year, for example "Deduction
                // instruction could not be calculated 2023 ".
                var exceptionText = string.Format(CultureInfo.CurrentCulture, "Deduction instruction could not be calculated {0} {1}", year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the minimal deduction instruction failed</exception>
        public decimal MinimalDeductionInstruction(int year, CantonType? canton)
        {
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // Same flow as DeductionInstruction, but it queries the engine's minimal variant.
                var value = TaxLogic.Instance.MinimalDeductionInstruction(year, cantonText);
                return value;
            }
            catch (Exception ex)
            {
                // This also uses a hard-coded English message, with the same null-canton behaviour
                // as DeductionInstruction.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, "Minimal deduction instruction could not be calculated {0} {1}", year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction for children failed</exception>
        public ChildrenDeduction DeductionIncomeChildren(int year, CantonType? canton, int numChildren, decimal deductionPart, decimal pureIncome)
        {
            try
            {
                // The canton mapping sits inside the try in this overload, so mapper failures are
                // wrapped too.
                var cantonText = CantonMapper.Instance.Map(canton);
                var returnValue = TaxLogic.Instance.DeductionIncomeChildren(year, cantonText, numChildren, deductionPart, pureIncome);
                // The engine's result is mapped back into the wrapper's ChildrenDeduction type.
                // The children overloads are the only methods here that map a result.
                var mapped = ChildrenDeductionMapper.Instance.Map(returnValue);
                return mapped;
            }
            catch (Exception ex)
            {
                // Only the year reaches the message. Child count, deduction part and income are
                // not included.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionChildren, year);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <summary>
        /// An overload that takes individual child records and a reporting date instead of a child
        /// count and a deduction part.
        /// </summary>
        public ChildrenDeduction DeductionIncomeChildren(DateTime reportingDate, CantonType? canton, IEnumerable<ChildParameter> children, decimal pureIncome)
        {
            // ToList runs every child through ChildMapper here, before the try. A null children
            // sequence (ArgumentNullException from Select) or a mapping failure is therefore not
            // wrapped, and the engine receives a fixed list rather than a deferred query.
            var convertedChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

            try
            {
                var cantonText = CantonMapper.Instance.Map(canton);
                var returnValue = TaxLogic.Instance.DeductionIncomeChildren(reportingDate, cantonText, convertedChildren,
                    pureIncome);
                var mapped = ChildrenDeductionMapper.Instance.Map(returnValue);
                return mapped;
            }
            catch (Exception ex)
            {
                // This uses the same resource as the count overload, but {0} receives the
                // DateTime, formatted with the current culture instead of a plain year.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionChildren, reportingDate);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction second earner failed</exception>
        public decimal DeductionSecondEarner(int year, CantonType? canton, PartnershipType partnership,
            decimal netWagesLeading, decimal netWagesSecond, decimal occupationalExpensesLeading,
            decimal occupationalExpensesSecond, decimal payment3ALeading, decimal payment3ASecond,
            decimal paymentLobLeading, decimal paymentLobSecond)
        {
            // The partnership and canton are converted before the try, so their failures propagate
            // unwrapped.
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);
            try
            {
                // The ten amounts are passed positionally in leading/second pairs. All are
                // decimal, so swapping two of them would still compile and silently change the
                // result; keep the order aligned with the engine signature.
                var value = TaxLogic.Instance.DeductionSecondEarner(year, cantonText, selneRelPartnership,
                    netWagesLeading, netWagesSecond, occupationalExpensesLeading, occupationalExpensesSecond,
                    payment3ALeading, payment3ASecond, paymentLobLeading, paymentLobSecond);
                return value;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionSecondEarnerNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction occupational expenses failed</exception>
        public decimal DeductionOccupationsExpenses(int year, CantonType? canton, PartnershipType partnership, decimal netWagesLeading,
            decimal netWagesSecond, TargetPersonType targetPerson)
        {
            // Three conversions happen before the try: partnership, canton and target person.
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);
            var selneRelTargetPerson = TargetPersonTypeConverter.Instance.Convert(targetPerson);

            try
            {
                // Both partners' net wages are passed even though a single target person is given.
                // The engine receives the converted target person alongside them.
                var value = TaxLogic.Instance.DeductionOccupationsExpenses(year, cantonText, selneRelPartnership,
                    netWagesLeading, netWagesSecond, selneRelTargetPerson);
                return value;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionOccupationsExpensesNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction personal failed</exception>
        public decimal DeductionPersonal(int year, CantonType? canton, PartnershipType partnership, int numChildren, decimal pureIncome)
        {
            // The count-based overload: children enter only as numChildren, with no dates per
            // child.
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);

            try
            {
                var value = TaxLogic.Instance.DeductionPersonal(year, cantonText, selneRelPartnership, numChildren,
                    pureIncome);
                return value;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionPersonalNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <summary>
        /// The children-list overload of DeductionPersonal replaces the count with mapped child
        /// records and adds periodEnd. Its failure message uses the same resource as the count
        /// overload.
        /// </summary>
        public decimal DeductionPersonal(int year, CantonType? canton, PartnershipType partnership,
            IEnumerable<ChildParameter> children, decimal pureIncome, DateTime periodEnd)
        {
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);

            // The children are mapped eagerly outside the try, as in the children overload of
            // DeductionIncomeChildren, so mapping failures and a null sequence escape unwrapped.
            var convertedChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

            try
            {
                // The engine result is returned directly, without a local variable or any mapping
                // back.
                return TaxLogic.Instance.DeductionPersonal(year, cantonText, selneRelPartnership, convertedChildren,
                    pureIncome, periodEnd);
            }
            catch (Exception ex)
            {
                // The message shows only year and canton, not periodEnd, so the two overloads'
                // messages look identical in logs.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionPersonalNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction assets failed</exception>
        public decimal DeductionAssets(int year, CantonType canton, PartnershipType partnership, int numChildren,
            bool childrenHalf, decimal pureIncome, decimal pureAssets)
        {
            // In the count-based assets deduction, childrenHalf is passed through unchanged next
            // to the count. Its meaning is decided by the engine.
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);

            try
            {
                // Both income and assets are passed, so the engine can use either when it
                // determines the assets deduction.
                var value = TaxLogic.Instance.DeductionAssets(year, cantonText, selneRelPartnership, numChildren, childrenHalf, pureIncome, pureAssets);
                return value;
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionAssetsNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }

        /// <exception cref="GeneralWrapperException">Determining the deduction assets failed</exception>
        public decimal DeductionAssets(int year, CantonType canton, PartnershipType partnership,
            IEnumerable<ChildParameter> children, decimal pureIncome, decimal pureAssets, DateTime periodEnd)
        {
            // The canton is non-nullable in both assets overloads, unlike most income-side
            // deductions.
            var selneRelPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
            var cantonText = CantonMapper.Instance.Map(canton);

            // Children are materialized before the try, as in the other list overloads.
            var convertedChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

            try
            {
                // The argument order matches the count overload, except that the child list
                // replaces numChildren and childrenHalf and periodEnd is appended.
                return TaxLogic.Instance.DeductionAssets(year, cantonText, selneRelPartnership, convertedChildren, pureIncome, pureAssets, periodEnd);
            }
            catch (Exception ex)
            {
                // The same resource as the count overload is used, with year and canton only.
                var exceptionText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextDeductionAssetsNotCalculated, year, canton);
                Logger.Error(exceptionText, ex);
                throw new GeneralWrapperException(exceptionText, ex);
            }
        }
    }
}
