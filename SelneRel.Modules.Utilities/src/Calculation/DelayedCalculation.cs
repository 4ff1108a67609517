using System;

namespace SelneRel.Modules.Utilities.Calculation
{
    /// <summary>
    /// A delayed recalculation scope of <see cref="CalculationLogic{T}"/>; disposing it (once) ends the scope.
    /// </summary>
    public class DelayedCalculation<T> : IDisposable
    {
        private CalculationLogic<T> logic;

        internal DelayedCalculation(CalculationLogic<T> logic)
        {
            this.logic = logic;
        }

        public void Dispose()
        {
            var owner = logic;
            logic = null;
            owner?.EndDelay();
        }
    }
}
