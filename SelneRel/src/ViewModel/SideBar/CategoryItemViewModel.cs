namespace LorroTia.SelneRel.ViewModel.SideBar
{
  /// <summary>
  /// View Model to display side bar items as Category
  /// </summary>
  public class CategoryItemViewModel : VideoBaseItemViewModel
  {
    public CategoryItemViewModel(string categoryHeaderText)
    {
      // Disabled so the header is shown but cannot be chosen like a normal item.
      this.IsEnabled = false;
      this.CategoryHeaderText = categoryHeaderText;
    }

    public string CategoryHeaderText { get; set; }

  }
}
