namespace LorroTia.SelneRel.ViewModel
{
  /// <summary>
  /// This class contains static references to all the view models in the
  /// application and provides an entry point for the bindings.
  /// </summary>
  public class ViewModelLocator
  {
    public ViewModelLocator()
    {
    }

    /// <summary>
    /// One main window model is built with the type and is shared by every locator instance and
    /// binding.
    /// </summary>
    public static MainWindowViewModel MainWindow { get; } = new MainWindowViewModel();
  }
}
