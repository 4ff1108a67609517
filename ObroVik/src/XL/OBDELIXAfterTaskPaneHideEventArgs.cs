/*
 * Event data raised after a task pane is hidden; it holds no values and has an empty Dispose.
 */
namespace ObroVik.XL {
  using System;

  public class OBDELIXAfterTaskPaneHideEventArgs : EventArgs, IDisposable { 
    internal OBDELIXAfterTaskPaneHideEventArgs() 
    {
    }

    #region IDisposable Members

    void IDisposable.Dispose() {
    }

    #endregion
  }
}
