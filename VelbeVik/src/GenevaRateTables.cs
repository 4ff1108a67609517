using System;

/// <summary>
/// Geneva's reduced-tariff tables of 2004 to 2009 (see TaxRateTable.ForYear): each entry is the
/// running total of the formula's marginal tax up to a multiple of 1,000 francs, the total that
/// GenevaTaxCalculator continues franc by franc from the nearest entry below an income. The
/// totals are summed at the formula's base schedule (index 105.8).
/// </summary>
internal abstract class FormulaRateTable : TaxRateTable
{
    protected FormulaRateTable()
    {
        const double schedule = 5.482429E7;
        RateTable = new decimal[(int)(ThresholdLimit / StepSize) + 1];
        double total = 0d;
        for (int d = 1; d <= ThresholdLimit; d++)
        {
            double a1 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (d - 0.5) / schedule, -6500d));
            double a2 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (d - 0.5) / schedule, -350.618));
            double h1 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (Math.Floor((d + 1d) / 2d) - 0.5) / schedule, -6500d));
            double h2 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (Math.Floor((d + 1d) / 2d) - 0.5) / schedule, -350.618));
            double n = Math.Pow(1d - Math.Pow(1d + d / (2d * schedule), -6000d), 70d);
            total += n * (0.647 * a1 + 0.353 * a2) + (1d - n) * (0.647 * h1 + 0.353 * h2);
            if (d % (int)StepSize == 0)
            {
                RateTable[d / (int)StepSize] = (decimal)total;
            }
        }
    }
}

internal sealed class LookupTable : FormulaRateTable { public static readonly LookupTable Instance = new LookupTable(); }

internal sealed class RangeTable : FormulaRateTable { public static readonly RangeTable Instance = new RangeTable(); }

internal sealed class ThresholdTable : FormulaRateTable { public static readonly ThresholdTable Instance = new ThresholdTable(); }

internal sealed class ValueTable : FormulaRateTable { public static readonly ValueTable Instance = new ValueTable(); }

internal sealed class ScheduleTable : FormulaRateTable { public static readonly ScheduleTable Instance = new ScheduleTable(); }

internal sealed class ValueTable2 : FormulaRateTable { public static readonly ValueTable2 Instance = new ValueTable2(); }
