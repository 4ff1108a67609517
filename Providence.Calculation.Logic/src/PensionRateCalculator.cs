using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates;

 
internal class PensionRateCalculator
{

    ///  <summary>
    ///  Get the rate you need to multiply with to calculate your lifelong pension in the new x year
    /// </summary>
    /// <param name="yearOfToken"></param>
    /// <param name="calculationYear"></param>
    /// <param name="gender"></param>
    /// <param name="pensionConversionTable"></param>
    /// <returns></returns>
    public static decimal GetPensionRate(int yearOfToken, int calculationYear, GenderType gender, CustomPensionConversionRates pensionConversionTable)
    {
        if (pensionConversionTable is null)
        {
            // Without a custom table the rate comes from the tax service.
            return TaxWrapper.Instance.GetPensionConversionRate(yearOfToken, calculationYear, gender);
        }

        // If no table is valid from the token year or earlier, the rate is 0.
        if (!pensionConversionTable.PensionConversionTables.Any(x => x.YearValidFrom <= yearOfToken))
        {
            return 0;
        }

        // Only tables valid from the token year or earlier are considered, and the newest of those is
        // taken. calculationYear is matched against the item's Age.
        var conversion = pensionConversionTable.PensionConversionTables
                .Where(x => x.YearValidFrom <= yearOfToken)
                .OrderByDescending(x => x.YearValidFrom)
                .FirstOrDefault()
                ?.PensionConversionItems
                .FirstOrDefault(y => y.Age == calculationYear)
            ;

        // A missing table or a missing age entry both give a rate of 0.
        if (conversion is null)
        {
            return 0;
        }

        // Every gender other than Male uses the female rate.
        return gender == GenderType.Male
            ? conversion.RateMale
            : conversion.RateFemale;
    }
}
