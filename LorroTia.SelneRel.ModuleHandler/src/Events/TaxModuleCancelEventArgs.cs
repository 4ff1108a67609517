namespace LorroTia.SelneRel.ModuleHandler.Events
{
  /// <summary>
  /// Cancel defaults to false, so an event without handlers lets the action proceed.
  /// </summary>
  public class TaxModuleCancelEventArgs : TaxModuleEventArgs
  {
    /// <summary>
    /// true: Aktion abbrechen, false: Aktion ausführen
    /// </summary>
    public bool Cancel { get; set; }

    public TaxModuleCancelEventArgs(ITaxModule module)
			: base(module, false)
    {
    }
  }
}
