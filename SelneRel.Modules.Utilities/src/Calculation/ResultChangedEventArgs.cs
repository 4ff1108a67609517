using System;

namespace SelneRel.Modules.Utilities.Calculation
{
    /// <summary>
    /// The result of a finished calculation.
    /// </summary>
    public class ResultChangedEventArgs<T> : EventArgs
    {
        public ResultChangedEventArgs(T results)
        {
            Results = results;
        }

        public T Results { get; }
    }
}
