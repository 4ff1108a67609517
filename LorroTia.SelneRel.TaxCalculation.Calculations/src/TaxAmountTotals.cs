/// <summary>
/// Fourteen decimal totals numbered 01 to 14, each starting at zero and settable on its own; the
/// code gives the individual slots no meaning.
/// </summary>
internal class TaxAmountTotals
{
    public decimal Amount01 { get; set; }
    public decimal Amount02 { get; set; }
    public decimal Amount03 { get; set; }
    public decimal Amount04 { get; set; }
    public decimal Amount05 { get; set; }
    public decimal Amount06 { get; set; }
    public decimal Amount07 { get; set; }
    public decimal Amount08 { get; set; }
    public decimal Amount09 { get; set; }
    public decimal Amount10 { get; set; }
    public decimal Amount11 { get; set; }
    public decimal Amount12 { get; set; }
    public decimal Amount13 { get; set; }
    public decimal Amount14 { get; set; }
}
