using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    /// <summary>
    /// A view model whose edits recalculate the variant: a scope that holds back the recalculation until it is disposed.
    /// </summary>
    public interface ICalculatable
    {
        IDisposable RecalcDelayed();
    }
}
