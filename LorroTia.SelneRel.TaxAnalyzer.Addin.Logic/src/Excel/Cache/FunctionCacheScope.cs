using System;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel.Cache
{
    /// <summary>Fills the <see cref="FunctionCache"/> for its lifetime and empties it at the end.</summary>
    public sealed class FunctionCacheScope : IDisposable
    {
        public FunctionCacheScope()
        {
            FunctionCache.Instance.Fill();
        }

        public void Dispose()
        {
            FunctionCache.Instance.Clear();
        }
    }
}
