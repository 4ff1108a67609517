/*
 * Holds two decimal amounts and a decimal list that only the count constructor creates; the
 * parameterless constructor leaves the list null.
 */
using System.Collections.Generic;

internal class AmountsBase
{
    /// <summary>
    /// Count 3 gives [0, 0, 0]; a zero or negative count gives an empty list.
    /// </summary>
    public AmountsBase(int count)
    {
        ZeroedAmounts = new List<decimal>();
        for (var i = 0; i < count; i++)
        {
            ZeroedAmounts.Add(0m);
        }
    }

    public AmountsBase()
    {
    }

    public decimal PrimaryAmount { get; set; }

    public decimal SecondaryAmount { get; set; }

    public List<decimal> ZeroedAmounts { get; set; }
}
