using System;
using System.Windows.Media;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.ViewModel.Options
{
	/// <summary>
	/// A viewmodel to set categories in the options window.
	/// </summary>
	internal class OptionsCategory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsCategory"/> class.
		/// </summary>
		/// <param name="page">The option page.</param>
		public OptionsCategory(IOptionsPage page)
		{
			// The page's members are read once here, including the options view, so later changes
			// to the page are not reflected in this category.
			CategoryTitle = page.MenuTitle;
			CategoryPage = page.GetOptionsView();
			// Save holds a delegate bound to the page instance, which lets the options window save
			// every page without knowing its type.
			Save = page.Save;
            CategoryDescription = page.PageTitle;
            ImageSource = page.ImageSource;
        }

		/// <summary>
		/// Gets the category title.
		/// </summary>
		public string CategoryTitle { get; private set; }

		/// <summary>
		/// Gets the category page.
		/// </summary>
		public object CategoryPage { get; private set; }

		/// <summary>
		/// Gets the category description.
		/// </summary>
		public string CategoryDescription { get; private set; }

		/// <summary>
		/// Gets the image source.
		/// </summary>
		public string ImageSource { get; private set; }

		/// <summary>
		/// Gets the save.
		/// </summary>
		public Action Save { get; private set; }
	}
}
