using System;

namespace SelneRel.Modules.Utilities.Calculation
{
    /// <summary>
    /// Runs a calculator's calculation and hands the result to <see cref="ResultChanged"/>. While a
    /// <see cref="RecalculateDelayed"/> scope is open, recalculations wait; when the outermost scope
    /// is disposed, the calculation runs once.
    /// </summary>
    public abstract class CalculationLogic<T>
    {
        private int delayDepth;
        private bool pending;

        public event EventHandler<ResultChangedEventArgs<T>> ResultChanged;

        protected abstract T Calculate();

        /// <summary>
        /// Calculates now, or at the end of the open delayed scope.
        /// </summary>
        public void Recalculate()
        {
            if (delayDepth > 0)
            {
                pending = true;
                return;
            }

            pending = false;
            var result = Calculate();
            ResultChanged?.Invoke(this, new ResultChangedEventArgs<T>(result));
        }

        /// <summary>
        /// Opens a scope that ends with one recalculation when it is disposed; nested scopes share it.
        /// </summary>
        public DelayedCalculation<T> RecalculateDelayed()
        {
            delayDepth++;
            pending = true;
            return new DelayedCalculation<T>(this);
        }

        internal void EndDelay()
        {
            if (delayDepth == 0)
                return;

            delayDepth--;
            if (delayDepth == 0 && pending)
                Recalculate();
        }
    }
}
