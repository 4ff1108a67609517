/*
 * Extends AmountsBase with one more decimal and a second decimal list.
 */
using System.Collections.Generic;

internal class Amounts : AmountsBase
{
    public decimal Amount { get; set; }

    public List<decimal> Amounts2 { get; set; }
}
