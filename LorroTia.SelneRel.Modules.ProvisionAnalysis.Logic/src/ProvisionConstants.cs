// ReSharper disable InconsistentNaming

using System;
using System.Collections.Generic;

/// <summary>
/// Holds fixed values for provision calculations; every property is expression-bodied, so
/// ConversionRateTable builds a new dictionary on each read, and changes made to one returned
/// instance are not seen by later reads.
/// </summary>
internal class ProvisionConstants
{
    public static int EarlyRetirementYears => 5;

    public static int ChildPensionAgeLimit => 16;

    public static int AdultAgeLimit => 18;

    public static IDictionary<int, decimal> ConversionRateTable => new Dictionary<int, decimal>
                                                                    {
                                                                        { 21, 0.05m }, { 30, 0.025m }
                                                                    };

    public static DateTime ReferenceDate => new DateTime(2017, 1, 1);

    public static int DefaultPeriodYears => 2;
}
