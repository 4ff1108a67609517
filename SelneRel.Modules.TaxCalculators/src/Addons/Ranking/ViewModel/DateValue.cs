/*
 * Plain data holder pairing a DateTime with a double, with no logic of its own.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    using System;

    public class DateValue
    {
        #region Public Properties

        public DateTime Date { get; set; }

        public double Value { get; set; }

        #endregion
    }
}
