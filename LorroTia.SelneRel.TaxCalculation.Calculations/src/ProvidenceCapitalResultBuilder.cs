/*
 * Builds per-domicile capital-payment tax data for one taxpayer and works out the rate-defining
 * amounts for each domicile. BuildDomicileResult creates a ProvidenceCapitalDomicileData from a
 * domicile's leading and second payments, taxable values, family and age data, and its cumulation
 * window sizes. ApplyRatedefValues copies explicit rate-defining values and payment sums into that
 * object's working fields. ApplyTaxableValueRatedefs reads those fields on the target domicile and
 * on the taxpayer's other domiciles in a year window, and writes federal and canton rate-defining
 * results into DomicileResult.TaxableValueResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using CantonType = LorroTia.SelneRel.BusinessObjects.CantonType;

// ReSharper disable once CheckNamespace
internal class ProvidenceCapitalResultBuilder
{
    /// <summary>
    /// Fills the working fields that ApplyTaxableValueRatedefs later reads, both on the domicile
    /// being rated and on every domicile that lands in its windows. ReportedIncome, CarriedForward,
    /// AdjustedIncome and Deduction take the explicit rate-defining overrides, which may be null.
    /// TotalTax, NetTax, TaxCredit and AmountDue take sums over the payment results, so an empty
    /// payment list gives zero.
    /// </summary>
    public void ApplyRatedefValues(ProvidenceCapitalTaxPayerData taxpayerResult, ProvidenceCapitalDomicileData domicileResult, bool includeSecond)
    {
        if (taxpayerResult == null)
            throw new ArgumentNullException(nameof(taxpayerResult));

        if (domicileResult == null)
            throw new ArgumentNullException(nameof(domicileResult));

        domicileResult.ReportedIncome = domicileResult.Domicile.TaxableValue.RatedefFederalLeading;
        domicileResult.TotalTax = domicileResult.Payments.Sum(item => item.Balance);
        domicileResult.CarriedForward = domicileResult.Domicile.TaxableValue.RatedefCantonLeading;
        domicileResult.NetTax = domicileResult.Payments.Sum(item => item.Tax);

        // When the second side is excluded, its four fields are not assigned, so their values come
        // only from how the object was created.
        if (includeSecond)
        {
            domicileResult.AdjustedIncome = domicileResult.Domicile.TaxableValue.RatedefFederalSecond;
            domicileResult.TaxCredit = domicileResult.Distributions.Sum(item => item.Balance);
            domicileResult.Deduction = domicileResult.Domicile.TaxableValue.RatedefCantonSecond;
            domicileResult.AmountDue = domicileResult.Distributions.Sum(item => item.Tax);
        }
    }

    /// <summary>
    /// Reads StartYear, EndYear, HasSpouse and HasDependents set by BuildDomicileResult, and the
    /// fields set by ApplyRatedefValues, so both must have run first. Federal amounts use a window
    /// of EndYear years and HasDependents; canton amounts use StartYear years and HasSpouse.
    /// </summary>
    public void ApplyTaxableValueRatedefs(ProvidenceCapitalTaxPayerData taxpayerResult, ProvidenceCapitalDomicileData intermediateDomicileResult)
    {
        if (taxpayerResult == null)
            throw new ArgumentNullException(nameof(taxpayerResult));

        if (intermediateDomicileResult == null)
            throw new ArgumentNullException(nameof(intermediateDomicileResult));

        var taxYear = intermediateDomicileResult.Domicile.Year;
        // The window covers years greater than taxYear minus EndYear up to taxYear itself. For
        // example, taxYear 10 and EndYear 3 keep years 8, 9 and 10. Exempt domiciles, meaning
        // those taxed at source, are dropped, and the domicile being rated is included if it is in
        // the taxpayer's list.
        var container = new List<ProvidenceCapitalDomicileData>(taxpayerResult.Domiciles.Where(domicile => domicile.Domicile.Year > (taxYear - intermediateDomicileResult.EndYear) && (domicile.Domicile.Year <= taxYear) && (domicile.IsExempt == false)));

        // For tax-at-source domiciles the domicile's own taxable value is used when no explicit
        // override exists, so the window is not summed.
        intermediateDomicileResult.DomicileResult.TaxableValueResult.RatedefFederalLeading = CheckYear(
            intermediateDomicileResult.ReportedIncome,
            intermediateDomicileResult.Domicile.TaxAtSource ? intermediateDomicileResult.Principal : (decimal?) null,
            container, true, true, intermediateDomicileResult.HasDependents, intermediateDomicileResult.TotalTax,
            intermediateDomicileResult.TaxCredit);

        intermediateDomicileResult.DomicileResult.TaxableValueResult.RatedefFederalSecond = CheckYear(
            intermediateDomicileResult.AdjustedIncome,
            intermediateDomicileResult.Domicile.TaxAtSource ? intermediateDomicileResult.Interest : (decimal?) null,
            container, true, false, intermediateDomicileResult.HasDependents, intermediateDomicileResult.TotalTax,
            intermediateDomicileResult.TaxCredit);

        // The list is reused for the canton window, so the federal results above must be computed
        // before it is cleared.
        container.Clear();
        container.AddRange(taxpayerResult.Domiciles.Where(domicile => (domicile.Domicile.Year > (taxYear - intermediateDomicileResult.StartYear)) && (domicile.Domicile.Year <= taxYear) && (domicile.IsExempt == false)));

        intermediateDomicileResult.DomicileResult.TaxableValueResult.RatedefCantonLeading = CheckYear(
            intermediateDomicileResult.CarriedForward,
            intermediateDomicileResult.Domicile.TaxAtSource ? intermediateDomicileResult.Balance : (decimal?) null,
            container, false, true, intermediateDomicileResult.HasSpouse, intermediateDomicileResult.NetTax,
            intermediateDomicileResult.AmountDue);

        intermediateDomicileResult.DomicileResult.TaxableValueResult.RatedefCantonSecond = CheckYear(
            intermediateDomicileResult.Deduction,
            intermediateDomicileResult.Domicile.TaxAtSource ? intermediateDomicileResult.Penalty : (decimal?) null,
            container, false, false, intermediateDomicileResult.HasSpouse, intermediateDomicileResult.NetTax,
            intermediateDomicileResult.AmountDue);
    }

    /// <summary>
    /// Leading payments are always processed; second payments only when includeSecond is true.
    /// Explicit taxable values on the domicile take priority over sums of the payment results.
    /// </summary>
    public ProvidenceCapitalDomicileData BuildDomicileResult(ProvidenceCapitalTaxPayerData taxPayer, ProvidenceCapitalDomicile domicile, Family family, bool includeSecond, PartnershipType partnershipType)
    {
        if (taxPayer == null)
            throw new ArgumentNullException(nameof(taxPayer));

        if (domicile == null)
            throw new ArgumentNullException(nameof(domicile));

        var result = this.GetEmptyDomicileResult(taxPayer, domicile, family, partnershipType);
        result.Domicile = domicile;

        var paymentLeadingResults = this.GetPaymentResults(domicile.PaymentsLeading).ToList();
        result.DomicileResult.PaymentLeadingResults.AddRange(paymentLeadingResults.Select(item => item.Result).ToList());
        result.Payments.AddRange(paymentLeadingResults.ToList());

        // The canton base sums each payment result's Amount, while the federal base sums its
        // Interest.
        result.DomicileResult.TaxableValueResult.TaxableCantonLeading = domicile.TaxableValue.TaxableCantonLeading ?? paymentLeadingResults.Sum(item => item.Amount);

        result.DomicileResult.TaxableValueResult.TaxableFederalLeading = domicile.TaxableValue.TaxableFederalLeading ?? paymentLeadingResults.Sum(item => item.Interest);

        // OtherCapitalPayments counts only payments flagged OnlyRatedefining, while TotalAmount
        // counts every payment, whatever the overrides above.
        result.DomicileResult.TaxableValueResult.OtherCapitalPaymentsLeading = domicile.PaymentsLeading.Where(item => item.OnlyRatedefining).Sum(item => item.Amount);
        result.DomicileResult.TaxableValueResult.TotalAmountLeading = domicile.PaymentsLeading.Sum(item => item.Amount);

        if (includeSecond)
        {
            var paymentSecondResults = this.GetPaymentResults(domicile.PaymentsSecond).ToList();
            result.DomicileResult.PaymentSecondResults.AddRange(paymentSecondResults.Select(item => item.Result));
            result.Distributions.AddRange(paymentSecondResults);

            result.DomicileResult.TaxableValueResult.TaxableCantonSecond = domicile.TaxableValue.TaxableCantonSecond ?? paymentSecondResults.Sum(item => item.Amount);
            result.DomicileResult.TaxableValueResult.TaxableFederalSecond = domicile.TaxableValue.TaxableFederalSecond ?? paymentSecondResults.Sum(item => item.Interest);

            result.DomicileResult.TaxableValueResult.OtherCapitalPaymentsSecond = domicile.PaymentsSecond.Where(item => item.OnlyRatedefining).Sum(item => item.Amount);
            result.DomicileResult.TaxableValueResult.TotalAmountSecond = domicile.PaymentsSecond.Sum(item => item.Amount);
        }

        // A null canton gives the window and flag used for the federal calculation; passing the
        // domicile's canton gives the ones used for the canton calculation.
        result.StartYear = this.GetCountedCumulationCapitalProvidenceYear(domicile.Year, domicile.DomicileData.Canton);
        result.EndYear = this.GetCountedCumulationCapitalProvidenceYear(domicile.Year, null);
        result.HasSpouse = this.GetCountedCumulationSpousesProvidenceYear(domicile.Year, domicile.DomicileData.Canton);
        result.HasDependents = this.GetCountedCumulationSpousesProvidenceYear(domicile.Year, null);
        // These copies feed CheckYear as the tax-at-source value for each of the four results.
        result.Balance = result.DomicileResult.TaxableValueResult.TaxableCantonLeading;
        result.Penalty = result.DomicileResult.TaxableValueResult.TaxableCantonSecond;
        result.Principal = result.DomicileResult.TaxableValueResult.TaxableFederalLeading;
        result.Interest = result.DomicileResult.TaxableValueResult.TaxableFederalSecond;

        return result;
    }

    private int GetCountedCumulationCapitalProvidenceYear(int year, CantonType? canton)
    {
        return TaxWrapper.Instance.CumulationProvidenceCapitalYears(year, canton);
    }

    private bool GetCountedCumulationSpousesProvidenceYear(int year, CantonType? canton)
    {
        return TaxWrapper.Instance.CumulationProvidenceCapitalSpouses(year, canton);
    }

    /// <summary>
    /// Creates one factory per call and returns one result per payment, in input order; an empty
    /// input gives an empty collection.
    /// </summary>
    private Collection<ProvidenceCapitalPaymentData> GetPaymentResults(IEnumerable<ProvidenceCapitalPayment> payments)
    {
        var items = new Collection<ProvidenceCapitalPaymentData>();
        var factory = new PaymentResultFactory();
        foreach (var payment in payments)
        {
            var calculationResult = factory.CreatePaymentResult(payment);

            items.Add(calculationResult);
        }

        return items;
    }

    private ProvidenceCapitalDomicileData GetEmptyDomicileResult(ProvidenceCapitalTaxPayerData taxPayer, ProvidenceCapitalDomicile domicile, Family family, PartnershipType partnershipType)
    {
        // IsExempt follows TaxAtSource, which removes such domiciles from other domiciles'
        // cumulation windows.
        var result = new ProvidenceCapitalDomicileData {Domicile = domicile, IsExempt = domicile.TaxAtSource};

        var domicileResult = new ProvidenceCapitalDomicileResult
        {
            DomicileId = domicile.Id,
        };
        result.DomicileResult = domicileResult;


        // Only the child count and the responsibility type are kept from the family calculation;
        // its other outputs are discarded.
        FamilyCalculator.CalculateChildCountChildrenResponsibilityTypeAndChildParameters(domicile.Year, taxPayer.TaxPayer.AssignedPersons, domicile.ChildrenCount,
            domicile.ChildrenResponsibility, family, out int childrenCount, out _, out _, out var childrenResponsibility, 
            out _);
        domicileResult.ChildrenCount = childrenCount;
        domicileResult.ChildrenResponsibility = childrenResponsibility;
        domicileResult.IsAgeAndGenderRelevant = ProvidenceCapitalCalculator.HasProvidenceWithPensionRate(domicile.Year, domicile
            .DomicileData.Canton);
        domicileResult.AgeLeading = this.GetAge(true, taxPayer.TaxPayer.AssignedPersons, family, domicile, taxPayer.TaxPayerResult.GenderLeading,
            taxPayer.TaxPayerResult.GenderSecond);
        domicileResult.AgeSecond = this.GetAge(false, taxPayer.TaxPayer.AssignedPersons, family, domicile, taxPayer.TaxPayerResult.GenderLeading,
            taxPayer.TaxPayerResult.GenderSecond);
        domicileResult.TaxableValueResult = new CapitalTaxableValueResult { DomicileId = domicile.Id };

        return result;
    }

    /// <summary>
    /// The leading person is looked up only when assigned persons are Leading or Both and a family
    /// exists. The second age is zero unless assigned persons are Both.
    /// </summary>
    private int GetAge(bool leading, AssignedPersonsType assignedPersons, Family family, ProvidenceCapitalDomicile domicile, GenderType genderLeading, GenderType genderSecond)
    {
        GenderType gender;
        int? age;
        Person person;
        if (leading)
        {
            gender = genderLeading;
            age = domicile.AgeLeading;
            person = ((assignedPersons == AssignedPersonsType.Leading || assignedPersons == AssignedPersonsType.Both) && (family != null)) ? family.PersonLeading : null;
        }
        else
        {
            if (assignedPersons != AssignedPersonsType.Both)
                return 0;

            person = (family != null) ? family.PersonSecond : null;
            age = domicile.AgeSecond;
            gender = genderSecond;
        }
        return GetAge(person, gender, domicile.Year, age);
    }

    /// <summary>
    /// An explicit age on the domicile wins. Otherwise the age is the tax year minus the birth
    /// year, ignoring month and day. Without a birth date it falls back to 65 for Male and 64 for
    /// any other gender.
    /// </summary>
    private int GetAge(Person person, GenderType gender, int year, int? age)
    {
        if (age.HasValue)
            return age.Value;

        var taxDate = new DateTime(year, 1, 1);
        return ((person != null) && person.DateOfBirth.HasValue) ? (taxDate.Year - person.DateOfBirth.Value.Year) : ((gender == GenderType.Male) ? 65 : 64);
    }

    /// <summary>
    /// Priority is the explicit override, then the tax-at-source value, then a window sum. With
    /// isCountingCumulation the sum covers both the leading and second sides; otherwise it covers
    /// only the requested side.
    /// </summary>
    private decimal CheckYear(decimal? ratedefFederalLeading, decimal? ratedefFederalSource, ICollection<ProvidenceCapitalDomicileData> container, bool isFederal, bool leading, bool isCountingCumulation, decimal leadingAmount, decimal secondAmount)
    {
        if (ratedefFederalLeading.HasValue)
            return ratedefFederalLeading.Value;

        if (ratedefFederalSource.HasValue)
            return ratedefFederalSource.Value;

        var amount = this.CheckYearCapitalValue(container, isFederal, leading);

        if (isCountingCumulation)
            amount += this.CheckYearCapitalValue(container, isFederal, !leading);

        // An empty window replaces the sum with the amounts passed in. For example, leading with
        // cumulation, leadingAmount 100 and secondAmount 40 gives 140; without cumulation it gives
        // 100.
        if (container.Count == 0)
        {
            amount = (leading ? leadingAmount : secondAmount);

            if (isCountingCumulation)
                amount += (leading ? secondAmount : leadingAmount);
        }
        return amount;
    }

    /// <summary>
    /// Exactly one of the four branches runs, picked by the federal and leading flags. For each
    /// domicile it uses the explicit taxable value when set, and otherwise the matching sum stored
    /// by ApplyRatedefValues. For example, one domicile with an explicit 200 and another with none
    /// but a TotalTax of 50 give 250 on the federal leading side.
    /// </summary>
    private decimal CheckYearCapitalValue(ICollection<ProvidenceCapitalDomicileData> container, bool federal, bool leading)
    {
        var value = 0M;
        if (federal && leading)
        {
            value += container.Sum(item => item.Domicile.TaxableValue.TaxableFederalLeading ?? decimal.Zero);
            value += container.Where(item => item.Domicile.TaxableValue.TaxableFederalLeading == null).Sum(item => item.TotalTax);
        }
        if (federal && (leading == false))
        {
            value += container.Sum(item => item.Domicile.TaxableValue.TaxableFederalSecond ?? decimal.Zero);
            value += container.Where(item => item.Domicile.TaxableValue.TaxableFederalSecond == null).Sum(item => item.TaxCredit);
        }
        if ((federal == false) && leading)
        {
            value += container.Sum(item => item.Domicile.TaxableValue.TaxableCantonLeading ?? decimal.Zero);
            value += container.Where(item => item.Domicile.TaxableValue.TaxableCantonLeading == null).Sum(item => item.NetTax);
        }
        if ((federal == false) && (leading == false))
        {
            value += container.Sum(item => item.Domicile.TaxableValue.TaxableCantonSecond ?? decimal.Zero);
            value += container.Where(item => item.Domicile.TaxableValue.TaxableCantonSecond == null).Sum(item => item.AmountDue);
        }
        return value;
    }
}
