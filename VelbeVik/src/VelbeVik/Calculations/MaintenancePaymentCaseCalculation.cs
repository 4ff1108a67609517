/*
 * Works out the tax effect of maintenance payments between two persons, one receiving and one
 * paying, and splits that effect into monthly tax amounts for each payment. Calculate checks the
 * input and runs baseline tax calculations for both persons. It then walks every year from the
 * earliest payment start to one year past the latest end. For each year it grosses up the
 * receiver's income until the net equals the payments, and shares the extra tax among person and
 * child payments in proportion to their amounts. It also recalculates the payer's tax with the
 * grossed-up sum deducted. All results go into one shared result object, and every tax figure
 * comes from the injected calculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.BusinessLogic;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.MaintenancePayment.Logic;
using VelbeVik.Exceptions.MaintenancePayment;
using VelbeVik.Models.MaintenancePayments.V1;
using VelbeVik.Models.MaintenancePayments.V1.Dto;
using VelbeVik.Models.MaintenancePayments.V1.Parameter;
using VelbeVik.Models.MaintenancePayments.V1.Result;

namespace VelbeVik.Calculations
{
    public class MaintenancePaymentCaseCalculation : ICalculator<MaintenancePaymentCaseParameter, MaintenancePaymentCaseResult>
    {
        /// <summary>
        /// Lazily built singleton wired to IncomeAssetCalculations.Instance;
        /// ExecutionAndPublication makes concurrent first callers share one instance.
        /// </summary>
        private static readonly Lazy<MaintenancePaymentCaseCalculation> lazy =
            new Lazy<MaintenancePaymentCaseCalculation>(() => new MaintenancePaymentCaseCalculation(IncomeAssetCalculations.Instance), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        private readonly ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations;

        public static MaintenancePaymentCaseCalculation Instance => lazy.Value;

        /// <summary>
        /// Lets callers supply a calculator other than the singleton's; every tax figure in this
        /// class goes through it.
        /// </summary>
        public MaintenancePaymentCaseCalculation(ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations)
        {
            this.incomeAssetCalculations = incomeAssetCalculations;
        }

        /// <summary>
        /// Only the parameter, both persons and their TaxData are required; null Children or
        /// MaintenancePayments are treated as empty lists.
        /// </summary>
        public MaintenancePaymentCaseResult Calculate(MaintenancePaymentCaseParameter parameter)
        {
            if (parameter == null) { throw new ArgumentNullException(nameof(parameter)); }
            if (parameter.PersonLeading == null) { throw new ArgumentNullException(nameof(parameter.PersonLeading)); }
            if (parameter.PersonSecond == null) { throw new ArgumentNullException(nameof(parameter.PersonSecond)); }
            if (parameter.PersonLeading.TaxData == null) { throw new ArgumentNullException(nameof(parameter.PersonLeading.TaxData)); }
            if (parameter.PersonSecond.TaxData == null) { throw new ArgumentNullException(nameof(parameter.PersonSecond.TaxData)); }
            // IsPersonLeadingReceiver decides which of the two persons receives and which pays;
            // the rest of the method works in receiver/payer terms.
            var receiverPerson = parameter.IsPersonLeadingReceiver ? parameter.PersonLeading : parameter.PersonSecond;
            var payerPerson = parameter.IsPersonLeadingReceiver ? parameter.PersonSecond : parameter.PersonLeading;
            var listenChildren = parameter.Children ?? new List<ChildDto>();
            // Baseline for the requested tax year without any payment income: the receiver is
            // calculated with the children, the payer without.
            var incomeAssetCalculationResultReceiver = this.CalculateIncomeAsset(parameter.TaxYear, receiverPerson, listenChildren, 0);
            var incomeAssetCalculationResultPayer = this.CalculateIncomeAsset(parameter.TaxYear, payerPerson, null, 0);
            // Despite their names, these two variables put the baseline results back in
            // leading/second order, so each person's summary is built from that person's own
            // result.
            var incomeAssetCalculationResultReceivers = parameter.IsPersonLeadingReceiver ? incomeAssetCalculationResultReceiver : incomeAssetCalculationResultPayer;
            var incomeAssetCalculationResultPayers = parameter.IsPersonLeadingReceiver ? incomeAssetCalculationResultPayer : incomeAssetCalculationResultReceiver;
            var maintenancePaymentCaseResult = new MaintenancePaymentCaseResult
            {
                PersonTaxesResultLeading = VelbeVik.Calculations.MaintenancePayment.Logic.PersonTaxesResultExtension.CreatPersonTaxesResult(parameter.PersonLeading, incomeAssetCalculationResultReceivers, parameter.TaxYear),
                PersonTaxesResultSecond = VelbeVik.Calculations.MaintenancePayment.Logic.PersonTaxesResultExtension.CreatPersonTaxesResult(parameter.PersonSecond, incomeAssetCalculationResultPayers, parameter.TaxYear)
            };
            var payReceiverList = receiverPerson.MaintenancePayments ?? new List<MaintenancePaymentPersonDto>();
            var list = payReceiverList;
            // Overlap is checked only within the receiver's own payment list; an overlap there
            // aborts the whole calculation.
            if (DateTimeExtension.HasOverlappingDates(list.Select((MaintenancePaymentPersonDto n) => (((MaintenancePaymentDto)n).StartDate, ((MaintenancePaymentDto)n).EndDate)).ToList())) { throw new PaymentsOverlappingException(); }
            var allChildPayOfChildren = new List<MaintenancePaymentDto>();
            // Each child's payments are checked for overlap separately, so payments of different
            // children may overlap; the collected list is used only for the emptiness check and
            // the year range.
            foreach (ChildDto current in listenChildren)
            {
                if (current.MaintenancePaymentChildren != null)
                {
                    List<MaintenancePaymentDto> maintenancePaymentChildren = current.MaintenancePaymentChildren;
                    if (DateTimeExtension.HasOverlappingDates(maintenancePaymentChildren.Select((MaintenancePaymentDto n) => (n.StartDate, n.EndDate)).ToList())) { throw new PaymentsOverlappingException(); }
                    allChildPayOfChildren.AddRange(current.MaintenancePaymentChildren);
                }
            }
            // One entry per child is created before any early return, so every child appears in
            // the result; the Single lookup in the year loop relies on these entries and throws if
            // two children share an Id.
            listenChildren.ForEach(delegate (ChildDto n)
            {
                maintenancePaymentCaseResult.MaintenancePaymentsChildren.Add(new MaintenancePaymentChildTaxResult
                {
                    ChildId = n.Id
                });
            });
            // With no person or child payments, only the baseline summaries and empty child
            // entries are returned.
            if (!(list.Any() || allChildPayOfChildren.Any()))
            {
                return maintenancePaymentCaseResult;
            }
            var startAndEndYearOfPhases = StartAndEndYearOfPhases(parameter.TaxYear, list, allChildPayOfChildren, listenChildren);
            // Start and End are both visited, and End is already one year past the latest relevant
            // year.
            for (int i = startAndEndYearOfPhases.Start; i <= startAndEndYearOfPhases.End; i++)
            {
                int year = i;
                IList<PeriodicPaymentPerson> relevantPersonPayments = VelbeVik.Calculations.MaintenancePayment.Logic.PeriodicPaymentLogic.GetRelevantPersonPayments(year, list);
                IList<PeriodicPaymentPerson> source = relevantPersonPayments;
                // Additional net income tied to the receiver's payments feeds the year's baseline
                // as extra income, and is also passed into the gross-up.
                decimal sonstigeEinkuenfteRecv = source.Sum((PeriodicPaymentPerson n) => n.PeriodTotalAdditionalNetIncome);
                source = relevantPersonPayments;
                var relevantPersonPayTotaleSumme = source.Sum((PeriodicPaymentPerson n) => ((PeriodicPayment)n).PeriodTotalAmount);
                var relevantChildPayments = VelbeVik.Calculations.MaintenancePayment.Logic.PeriodicPaymentLogic.GetRelevantChildrenPayments(year, listenChildren);
                var nonRelevantForReceiverChildrenPayment = relevantChildPayments.Where((PeriodicPaymentChild n) => !n.IsTaxRelevantForReceiver).Sum((PeriodicPaymentChild n) => ((PeriodicPayment)n).PeriodTotalAmount);
                var relevantForReceiverChildPayment = relevantChildPayments.Where((PeriodicPaymentChild n) => n.IsTaxRelevantForReceiver).Sum((PeriodicPaymentChild n) => ((PeriodicPayment)n).PeriodTotalAmount);
                // The net amount the receiver must end up with for the year: person payments plus
                // only those child payments that are tax-relevant for the receiver.
                var personChildPaymentNotificationValue = relevantPersonPayTotaleSumme + relevantForReceiverChildPayment;
                var incomeAssetCalculationResultNonePayment = this.CalculateIncomeAsset(year, receiverPerson, listenChildren, sonstigeEinkuenfteRecv);
                // Item1 is the tax result at the grossed-up income, Item2 the gross extra income
                // found; for a person without city or zip code this is (null, 0).
                var valueTuple = this.CalculateGrossedUpIncome(year, receiverPerson, listenChildren, incomeAssetCalculationResultNonePayment, personChildPaymentNotificationValue, sonstigeEinkuenfteRecv);
                // A null result counts as zero tax, so a missing address gives a zero tax
                // difference instead of an exception.
                decimal taxDifferenceValue = (valueTuple.Item1?.TaxTotal ?? decimal.Zero) - (incomeAssetCalculationResultNonePayment?.TaxTotal ?? decimal.Zero);
                // Person payments' share of the extra tax, e.g. person 6000 and relevant child
                // 4000 of 10000 with a tax difference of 2000 gives 1200.
                decimal monthlyTaxOf12 = GetMonthlyTaxOf12(relevantPersonPayTotaleSumme, personChildPaymentNotificationValue, taxDifferenceValue);
                var personTaxesResult = parameter.IsPersonLeadingReceiver ? maintenancePaymentCaseResult.PersonTaxesResultLeading : maintenancePaymentCaseResult.PersonTaxesResultSecond;
                foreach (PeriodicPaymentPerson item in relevantPersonPayments)
                {
                    decimal monthlyTax = GetPaymentMonthlyTax(year, item, relevantPersonPayTotaleSumme, monthlyTaxOf12);
                    // Results are matched by payment Id, so a result builds up across the years;
                    // two results with the same Id would make SingleOrDefault throw.
                    MaintenancePaymentResult matchedResult = personTaxesResult.PaymentResults.SingleOrDefault((MaintenancePaymentResult n) => n.Id == ((MaintenancePaymentDto)item.MaintenancePayment).Id);
                    if (matchedResult == null)
                    {
                        matchedResult = new MaintenancePaymentResult
                        {
                            Id = ((MaintenancePaymentDto)item.MaintenancePayment).Id
                        };
                        personTaxesResult.PaymentResults.Add(matchedResult);
                    }
                    var partPaymentResult = matchedResult.PartPayments.LastOrDefault();
                    // An unchanged monthly tax keeps the last part, which already runs to the
                    // payment's end date, so parts are created only when the amount changes.
                    if ((partPaymentResult != null) && (partPaymentResult.MonthlyTaxAmount == monthlyTax))
                    {
                        continue;
                    }
                    if (partPaymentResult != null)
                    {
                        // A changed amount closes the previous part on the day before this year's
                        // period starts.
                        partPaymentResult.EndDate = ((PeriodicPayment)item).PeriodStartDate.AddDays(-1.0);
                    }
                    // A new part starts with the payment's own end date and is shortened later if
                    // a following year yields a different monthly tax.
                    matchedResult.PartPayments.Add(new PartPaymentResult
                    {
                        StartDate = ((PeriodicPayment)item).PeriodStartDate,
                        EndDate = ((MaintenancePaymentDto)item.MaintenancePayment).EndDate,
                        MonthlyTaxAmount = monthlyTax,
                        MonthlyPaymentNetAmount = ((MaintenancePaymentDto)item.MaintenancePayment).MonthlyAmount,
                        MonthlyPaymentAmountWithTaxes = monthlyTax + ((MaintenancePaymentDto)item.MaintenancePayment).MonthlyAmount
                    });
                }
                // Same split for the tax-relevant child payments; in the example above 4000 of
                // 10000 gives 800.
                decimal totalProzent = GetMonthlyTaxOf12(relevantForReceiverChildPayment, personChildPaymentNotificationValue, taxDifferenceValue);
                TaxDataResult taxDataResult = VelbeVik.Calculations.MaintenancePayment.Logic.IncomeAssetCalculationResultExtension.CreateTaxDataResult(valueTuple.Item1, year);
                AfterMaintenancePaymentsTaxDataResult afterMaintenancePaymentsTaxDataResult = new AfterMaintenancePaymentsTaxDataResult
                {
                    Taxes = taxDataResult,
                    TaxesTotalDifference = valueTuple.Item2 - personChildPaymentNotificationValue,
                    YearlyMaintenancePayments = valueTuple.Item2,
                    YearlyTaxNeutralMaintenancePaymentsForAdultChildren = nonRelevantForReceiverChildrenPayment,
                    TaxPortionChildren = totalProzent,
                    TaxBurdenWithoutChildren = taxDataResult.TaxesTotal - totalProzent
                };
                personTaxesResult.AfterMaintenancePaymentsTaxes.Add(afterMaintenancePaymentsTaxDataResult);
                foreach (PeriodicPaymentChild chHelpcontainer in relevantChildPayments)
                {
                    // Child payments not tax-relevant for the receiver carry zero tax, but they
                    // still get part payments so their net amounts are listed.
                    decimal chMonthlyTax = chHelpcontainer.IsTaxRelevantForReceiver ? GetPaymentMonthlyTax(year, chHelpcontainer, relevantForReceiverChildPayment, totalProzent) : decimal.Zero;
                    // Single requires that the child has an entry from the initial per-child
                    // setup.
                    MaintenancePaymentChildTaxResult matchedResult2 = maintenancePaymentCaseResult.MaintenancePaymentsChildren.Single((MaintenancePaymentChildTaxResult n) => n.ChildId == chHelpcontainer.Child.Id);
                    MaintenancePaymentResult childPayResult = matchedResult2.PaymentResults.SingleOrDefault((MaintenancePaymentResult n) => n.Id == chHelpcontainer.MaintenancePayment.Id);
                    if (childPayResult == null)
                    {
                        childPayResult = new MaintenancePaymentResult
                        {
                            Id = chHelpcontainer.MaintenancePayment.Id
                        };
                        matchedResult2.PaymentResults.Add(childPayResult);
                    }
                    // Same part-merging rule as for person payments: a new part only when the
                    // monthly tax changes.
                    var partPaymentResult2 = childPayResult.PartPayments.LastOrDefault();
                    if ((partPaymentResult2 != null) && (partPaymentResult2.MonthlyTaxAmount == chMonthlyTax))
                    {
                        continue;
                    }
                    if (partPaymentResult2 != null)
                    {
                        partPaymentResult2.EndDate = ((PeriodicPayment)chHelpcontainer).PeriodStartDate.AddDays(-1.0);
                    }
                    childPayResult.PartPayments.Add(new PartPaymentResult
                    {
                        StartDate = ((PeriodicPayment)chHelpcontainer).PeriodStartDate,
                        EndDate = chHelpcontainer.MaintenancePayment.EndDate,
                        MonthlyTaxAmount = chMonthlyTax,
                        MonthlyPaymentNetAmount = chHelpcontainer.MaintenancePayment.MonthlyAmount,
                        MonthlyPaymentAmountWithTaxes = chMonthlyTax + chHelpcontainer.MaintenancePayment.MonthlyAmount
                    });
                }
                // The payer is recalculated with the grossed-up amount, not the net payments,
                // deducted as expenses.
                var incomeAssetCalculationResultSchein = this.CalculateIncomeAssetWithExpenses(year, payerPerson, valueTuple.Item2);
                AfterMaintenancePaymentsTaxDataResult afterMaintenancePaymentsTaxesSchein = new AfterMaintenancePaymentsTaxDataResult
                {
                    Taxes = VelbeVik.Calculations.MaintenancePayment.Logic.IncomeAssetCalculationResultExtension.CreateTaxDataResult(incomeAssetCalculationResultSchein, year),
                    TaxesTotalDifference = valueTuple.Item2 - personChildPaymentNotificationValue,
                    YearlyMaintenancePayments = valueTuple.Item2,
                    YearlyTaxNeutralMaintenancePaymentsForAdultChildren = nonRelevantForReceiverChildrenPayment
                };
                // The payer's yearly entry goes to whichever person is not the receiver.
                if (parameter.IsPersonLeadingReceiver)
                {
                    maintenancePaymentCaseResult.PersonTaxesResultSecond.AfterMaintenancePaymentsTaxes.Add(afterMaintenancePaymentsTaxesSchein);
                }
                else
                {
                    maintenancePaymentCaseResult.PersonTaxesResultLeading.AfterMaintenancePaymentsTaxes.Add(afterMaintenancePaymentsTaxesSchein);
                }
            }
            return maintenancePaymentCaseResult;
        }

        /// <summary>
        /// Start is the earlier of the tax year and the first payment start. End is the latest of
        /// the tax year, every payment end and each child's birth year plus the larger of 18 and
        /// EducationUntilAge. The result's End is one past that year.
        /// </summary>
        private static Range<int> StartAndEndYearOfPhases(int taxYear, IList<MaintenancePaymentPersonDto> payReceiverList, IList<MaintenancePaymentDto> allChildPayOfChildren, IList<ChildDto> childrenlisten)
        {
            var startYear = taxYear;
            var endYear = taxYear;
            if (payReceiverList.Any())
            {
                startYear = Math.Min(startYear, payReceiverList.Min((MaintenancePaymentPersonDto n) => ((MaintenancePaymentDto)n).StartDate.Year));
                // Open-ended payments count as year 0 here, so they never push the end beyond the
                // other bounds.
                endYear = Math.Max(endYear, payReceiverList.Max((MaintenancePaymentPersonDto n) => ((MaintenancePaymentDto)n).EndDate?.Year ?? 0));
            }
            if (allChildPayOfChildren.Any())
            {
                startYear = Math.Min(startYear, allChildPayOfChildren.Min((MaintenancePaymentDto n) => n.StartDate.Year));
                endYear = Math.Max(endYear, allChildPayOfChildren.Max(n => n.EndDate?.Year ?? 0));
            }
            if (childrenlisten.Any())
            {
                // E.g. a child born in year Y with EducationUntilAge 21 extends the end to Y + 21;
                // with 16 it stays at Y + 18.
                endYear = Math.Max(endYear, childrenlisten.Max((ChildDto n) => n.DateOfBirth.Year + Math.Max(18, n.EducationUntilAge)));
            }
            return new Range<int>(startYear, endYear + 1);
        }

        /// <summary>
        /// Gives the payment its share of taxAmount in proportion to its period amount, then
        /// divides by the ratio RatioOfTimePeriodInYear returns for the payment's period. A zero
        /// payment or total returns zero before any division.
        /// </summary>
        private static decimal GetPaymentMonthlyTax(int year, PeriodicPayment payment, decimal totalAmount, decimal taxAmount)
        {
            if ((payment.PeriodTotalAmount == decimal.Zero) || (totalAmount == decimal.Zero))
            {
                return decimal.Zero;
            }
            return payment.PeriodTotalAmount * taxAmount / totalAmount / VelbeVik.Calculations.MaintenancePayment.Logic.PeriodicPaymentLogic.RatioOfTimePeriodInYear(year, payment.PeriodStartDate, payment.PeriodEndDate);
        }

        /// <summary>
        /// Returns taxDifference times partAmount / totalAmount; zero part or total returns zero
        /// and avoids dividing by zero.
        /// </summary>
        private static decimal GetMonthlyTaxOf12(decimal partAmount, decimal totalAmount, decimal taxDifference)
        {
            if ((partAmount == decimal.Zero) || (totalAmount == decimal.Zero))
            {
                return decimal.Zero;
            }
            decimal taxShareOfRelevantPersonPayment = partAmount / totalAmount;
            return taxDifference * taxShareOfRelevantPersonPayment;
        }

        private IncomeAssetCalculationResult CalculateIncomeAsset(int year, PersonDto person, List<ChildDto> children, decimal additionalIncome = 0m)
        {
            // A blank city or zero zip code means no tax calculation; null is returned and callers
            // read it as zero tax.
            if (string.IsNullOrWhiteSpace(person.TaxData.City) || (person.TaxData.ZipCode == 0))
            {
                return null;
            }
            var input = VelbeVik.Calculations.MaintenancePayment.Logic.TaxDataPersonMapper.MapToCalculationParams(year, person, children, additionalIncome);
            return incomeAssetCalculations.Calculate(input);
        }

        private IncomeAssetCalculationResult CalculateIncomeAssetWithExpenses(int year, PersonDto person, decimal miscExpenses)
        {
            if (string.IsNullOrWhiteSpace(person.TaxData.City) || (person.TaxData.ZipCode == 0))
            {
                return null;
            }
            var calculationParams = VelbeVik.Calculations.MaintenancePayment.Logic.TaxDataPersonMapper.MapToCalculationParams(year, person, null, 0);
            // Adds to the expenses from the mapper instead of replacing them.
            calculationParams.MiscExpenses += miscExpenses;
            return incomeAssetCalculations.Calculate(calculationParams);
        }

        /// <summary>
        /// Searches for a gross extra income G so that G minus the tax it adds over baseResult is
        /// within 0.01 of targetAmount. The step is halved each pass, and its sign follows whether
        /// the net overshoots. The search stops at 100 passes.
        /// </summary>
        private (IncomeAssetCalculationResult, decimal) CalculateGrossedUpIncome(int year, PersonDto person, List<ChildDto> children, IncomeAssetCalculationResult baseResult, decimal targetAmount, decimal additionalIncome)
        {
            if (string.IsNullOrWhiteSpace(person.TaxData.City) || (person.TaxData.ZipCode == 0))
            {
                return (null, decimal.Zero);
            }
            var incomeAssetCalculationParams = VelbeVik.Calculations.MaintenancePayment.Logic.TaxDataPersonMapper.MapToCalculationParams(year, person, children, additionalIncome);
            // The first step is four times the target, e.g. target 1000 starts at G = 4000.
            decimal maxDif = targetAmount * 4m;
            decimal miscIncome = incomeAssetCalculationParams.MiscIncome;
            decimal getMiscIncome = 0.0m;
            int maxIter = 0;
            decimal dif;
            do
            {
                ++maxIter;
                getMiscIncome += maxDif;
                incomeAssetCalculationParams.MiscIncome = miscIncome + getMiscIncome;
                // Extra tax of this trial over the base result; baseResult is non-null here
                // because it comes from the same person, who passed the same address check.
                dif = this.incomeAssetCalculations.Calculate(incomeAssetCalculationParams).TaxTotal - baseResult.TaxTotal;
                // dif becomes the net amount the receiver keeps from G.
                dif = getMiscIncome - dif;
                maxDif = Math.Abs(maxDif / 2m);
                // Overshooting makes the next step negative. E.g. G = 4000 netting 2800 against a
                // target of 1000 moves next to G = 2000.
                if (dif > targetAmount)
                    maxDif = -maxDif;
            }
            while (Math.Abs(targetAmount - dif) > 0.01m && maxIter < 100);
            // G is rounded to whole units and the tax recalculated, so the returned result matches
            // the rounded amount, not the last trial.
            getMiscIncome = Math.Round(getMiscIncome, 0);
            incomeAssetCalculationParams.MiscIncome = miscIncome + getMiscIncome;
            return (this.incomeAssetCalculations.Calculate(incomeAssetCalculationParams), getMiscIncome);
        }
    }
}
