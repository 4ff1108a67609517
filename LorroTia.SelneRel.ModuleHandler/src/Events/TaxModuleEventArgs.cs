/*
 * Event data naming the tax module concerned, which must not be null, and whether the event
 * happens while the application is starting.
 */
using System;

namespace LorroTia.SelneRel.ModuleHandler.Events
{
  public class TaxModuleEventArgs : EventArgs
  {
    public ITaxModule Module { get; private set; }

    public bool ApplicationIsStarting { get; set; }

    public TaxModuleEventArgs(ITaxModule module, bool applicationIsStarting = false)
    {
      if (module == null) throw new ArgumentNullException(nameof(module));

      ApplicationIsStarting = applicationIsStarting;
      Module = module;
    }
  }
}
