/*
 * Event data raised after a task pane is shown; it holds no values and has an empty Dispose.
 */
namespace ObroVik.XL {
  using System;

  public class OBDELIXAfterTaskPaneShowEventArgs : EventArgs, IDisposable { 
    internal OBDELIXAfterTaskPaneShowEventArgs() 
    {
    }

    #region IDisposable Members

    void IDisposable.Dispose() {
    }

    #endregion
  }
}
