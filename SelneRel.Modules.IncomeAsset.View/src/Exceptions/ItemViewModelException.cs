using System;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Exceptions
{
    /// <summary>
    /// Thrown when the calculator's view models and the objects they show no longer match.
    /// </summary>
    [Serializable]
    public class ItemViewModelException : SelneRelException
    {
        public ItemViewModelException(string message)
            : base(message)
        {
        }
    }
}
