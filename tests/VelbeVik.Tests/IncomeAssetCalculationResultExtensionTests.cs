using System.Collections.Generic;
using VelbeVik.Calculations;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using V1 = VelbeVik.Models.MaintenancePayments.V1.Dto;
using V2 = VelbeVik.Models.MaintenancePayments.V2.Dto;
using Xunit;

namespace VelbeVik.Tests
{
    /// <summary>
    /// The tax summaries of the maintenance-payment calculations (V1 and V2) on the made-up data:
    /// an adult in Ennetdorf (NW, zip 6399) with 300,000 of movable assets in 2024.
    /// </summary>
    public class IncomeAssetCalculationResultExtensionTests
    {
        [Fact]
        public void MaintenancePaymentCaseReportsTheTotalAssetsBesideTheAssetTax()
        {
            var parameter = new VelbeVik.Models.MaintenancePayments.V1.Parameter.MaintenancePaymentCaseParameter
            {
                TaxYear = 2024,
                PersonLeading = new V1.PersonDto { Id = 1, TaxData = V1Data(300000m) },
                PersonSecond = new V1.PersonDto { Id = 2, TaxData = V1Data(0m) },
                IsPersonLeadingReceiver = true
            };

            var taxes = MaintenancePaymentCaseCalculation.Instance.Calculate(parameter).PersonTaxesResultLeading.BeforeMaintenancePaymentTaxes;

            Assert.Equal(300000m, taxes.TotalAssetCanton);
        }

        [Fact]
        public void AdultTaxesBeforeMaintenancePaymentsReportTheTotalAssetsBesideTheAssetTax()
        {
            // The V2 steps build the adult as married without a second person, which the income and
            // asset calculation does not take; so the adult's result is made here as a single person's.
            var incomeAsset = IncomeAssetCalculations.Instance.Calculate(new IncomeAssetCalculationParams
            {
                Year = 2024, CantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(2024, 6399, "Ennetdorf"),
                PersonLeading = new IncomeAssetPersonDetails(), Assets = 300000m
            });

            var taxes = new V2.AdultDto { TaxData = new V2.TaxDataDto() }.CreateAdultTaxesResult(incomeAsset, 2024).Taxes;

            Assert.Equal(300000m, taxes.TotalAssetCanton);
        }

        private static V1.TaxDataDto V1Data(decimal assets) => new V1.TaxDataDto
        {
            ZipCode = 6399, City = "Ennetdorf",
            Incomes = new List<V1.IncomeItemDto>(), Deductions = new List<V1.DeductionItemDto>(),
            Assets = new List<V1.AssetItemDto> { new V1.AssetItemDto { Amount = assets } }, Debts = new List<V1.DebtItemDto>()
        };
    }
}
