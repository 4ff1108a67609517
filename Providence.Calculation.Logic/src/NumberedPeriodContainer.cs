/*
 * Holds a list of NumberedPeriod items behind a read-only property. The list is set once through
 * the constructor's private setter and is read back through NumberedPeriods.
 */
using System.Collections.Generic;
using Providence.Calculation.Logic.Logic;

/// <summary>
/// Kontejner číslovaných období
/// </summary>
internal class NumberedPeriodContainer
{
    #region Fields & Properties

    private IList<NumberedPeriod> numberedPeriods;
    #endregion

    #region Constructors

    public NumberedPeriodContainer(IList<NumberedPeriod> numberedPeriods)
    {
        // The reference is stored as given: it is not copied and null is not rejected, so later
        // changes to the caller's list show through NumberedPeriods.
        this.NumberedPeriods = numberedPeriods;
    }
    #endregion

    /// <summary>
    /// Číslovaná období
    /// </summary>
    public IList<NumberedPeriod> NumberedPeriods
    {
        get { return this.numberedPeriods; }
        private set { this.numberedPeriods = value; }
    }
}
