#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates
{
    /// <summary>
    /// This class stores parameters to make pensions converted from the pension plan policies comparable
    /// to retirement pensions issued by the pension foundation.
    /// </summary>
    public class CustomPensionConversionRates
    {
        #region constructor
        /// <summary>
        /// The table collection is get-only and created here, so it is never null.
        /// </summary>
        public CustomPensionConversionRates()
        {
            PensionConversionTables = new Collection<PensionConversionTable>();
        }
        #endregion

        #region public properties

        public Collection<PensionConversionTable> PensionConversionTables { get; }

        #endregion
    }
}
