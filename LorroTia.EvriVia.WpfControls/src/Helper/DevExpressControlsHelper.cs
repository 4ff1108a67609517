using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Ribbon;
using Binding = System.Windows.Data.Binding;

namespace LorroTia.EvriVia.WpfControls.Helper;

/// <summary>
/// Provides helper methods for creating and customizing DevExpress WPF controls.
/// </summary>
public static class DevExpressControlsHelper
{
	/// <summary>
	/// Creates a check bar item with the specified properties.
	/// </summary>
	/// <param name="largeIcon">The large icon of the check bar item.</param>
	/// <param name="smallIcon">The small icon of the check bar item.</param>
	/// <param name="caption">The caption of the check bar item.</param>
	/// <param name="command">The command associated with the check bar item.</param>
	/// <param name="commandParameter">The parameter of the command.</param>
	/// <returns>A new instance of the <see cref="BarCheckItem"/> class.</returns>
	public static BarCheckItem CreateCheckBarButton(ImageSource largeIcon, ImageSource smallIcon, string caption, ICommand command = null, object commandParameter = null)
	{
		// AllowUncheckInGroup lets the user clear a checked item that shares a group. IsThreeState
		// false keeps IsChecked limited to checked or unchecked.
		var barItem = new BarCheckItem
		{
			AllowUncheckInGroup = true,
			Command = command,
			CommandParameter = commandParameter,
			Content = caption,
			Glyph = smallIcon,
			IsThreeState = false,
			LargeGlyph = largeIcon,
		};

		return barItem;
	}

	/// <summary>
	/// Creates a binding with the specified mode, path, and source.
	/// </summary>
	/// <param name="mode">The binding mode.</param>
	/// <param name="pathObject">The property path for the binding.</param>
	/// <param name="source">The source object for the binding.</param>
	/// <returns>A new instance of the <see cref="Binding"/> class.</returns>
	public static Binding CreateBinding(BindingMode mode, PropertyPath pathObject, object source)
	{
		// The binding is returned unattached. The caller decides which target property it drives.
		return new Binding { Mode = mode, Path = pathObject, Source = source };
	}

	/// <summary>
	/// Creates a binding with the specified mode, path, source, converter, and converter parameter.
	/// </summary>
	/// <param name="mode">The binding mode.</param>
	/// <param name="pathObject">The property path for the binding.</param>
	/// <param name="source">The source object for the binding.</param>
	/// <param name="converter">The value converter for the binding.</param>
	/// <param name="converterParam">The converter parameter.</param>
	/// <returns>A new instance of the <see cref="Binding"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the converter is null.</exception>
	/// <exception cref="ArgumentNullException">Thrown when the converter parameter is null or empty.</exception>
	public static Binding CreateBinding(BindingMode mode, PropertyPath pathObject, object source, IValueConverter converter, string converterParam)
	{
		// Both checks run before the binding is built, so a bad argument never yields a
		// half-configured binding.
		if (converter == null)
		{
			throw new ArgumentNullException("converter");
		}

		// An empty parameter is rejected like null, so every converter reached through this
		// overload gets a non-empty string.
		if (string.IsNullOrEmpty(converterParam))
		{
			throw new ArgumentNullException("converterParam");
		}

		// The plain overload sets mode, path and source, so this overload only adds converter and
		// parameter on top.
		Binding retVal = CreateBinding(mode, pathObject, source);
		retVal.Converter = converter;
		retVal.ConverterParameter = converterParam;
		return retVal;
	}

	/// <summary>
	/// Creates a ribbon page with the specified groups and caption.
	/// </summary>
	/// <param name="groups">The groups to be added to the ribbon page.</param>
	/// <param name="caption">The caption of the ribbon page.</param>
	/// <returns>A new instance of the <see cref="RibbonPage"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the groups parameter is null.</exception>
	public static RibbonPage CreateRibbonPage(IEnumerable<RibbonPageGroup> groups, string caption)
	{
		// Only the sequence itself is checked. Null groups inside it are passed on to Groups.Add
		// unchanged.
		if (groups == null)
		{
			throw new ArgumentNullException("groups");
		}

		var retVal = new RibbonPage
		{
			Caption = caption,
		};

		// Groups keep the order of the input sequence. An empty sequence gives a page with no
		// groups.
		foreach (RibbonPageGroup group in groups)
		{
			retVal.Groups.Add(group);
		}

		return retVal;
	}

	/// <summary>
	/// Creates a contextual tab with the specified ribbon pages, caption, and name.
	/// </summary>
	/// <param name="ribbonPages">The ribbon pages to be added to the contextual tab.</param>
	/// <param name="caption">The caption of the contextual tab.</param>
	/// <param name="name">The name of the contextual tab.</param>
	/// <returns>A new instance of the <see cref="RibbonPageCategory"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the ribbonPages parameter is null.</exception>
	public static RibbonPageCategory CreateContextualTab(IEnumerable<RibbonPage> ribbonPages, string caption, string name)
	{
		if (ribbonPages == null)
		{
			throw new ArgumentNullException("ribbonPages");
		}

		// The category starts hidden. A contextual tab only shows once the caller sets IsVisible
		// to true.
		var retVal = new RibbonPageCategory
		{
			Name = name,
			Caption = caption,
			IsVisible = false,
		};

		// Pages are added in input order. The sequence is enumerated once, so lazy sources are
		// evaluated here.
		foreach (RibbonPage tab in ribbonPages)
		{
			retVal.Pages.Add(tab);
		}

		return retVal;
	}

	/// <summary>
	/// Creates a menu button with the specified properties.
	/// </summary>
	/// <param name="buttonImage">The large image of the button.</param>
	/// <param name="buttonImageSmall">The small image of the button.</param>
	/// <param name="content">The content of the button.</param>
	/// <param name="isDropDown">Indicates if the button is a dropdown button.</param>
	/// <returns>A new instance of the <see cref="BarItem"/> class.</returns>
	public static BarItem CreateMenuButton(ImageSource buttonImage, ImageSource buttonImageSmall, string content, bool isDropDown = false)
	{
		// A drop-down button becomes a BarSplitButtonItem with ActAsDropDown, so clicking anywhere
		// on it opens the drop-down. Otherwise a plain BarButtonItem is used.
		BarItem barButtonEdit = isDropDown
									? new BarSplitButtonItem { Content = content, ActAsDropDown = true }
									: new BarButtonItem { Content = content };
		barButtonEdit.LargeGlyph = buttonImage;
		barButtonEdit.Glyph = buttonImageSmall;
		// RibbonItemStyles.All lets the ribbon choose large, small or text-only display depending
		// on available space.
		barButtonEdit.RibbonStyle = RibbonItemStyles.All;
		return barButtonEdit;
	}

	/// <summary>
	/// Builds an editor item that shows a combo box of the given width. DisplayMember names the
	/// shown text and ValueMember names the value taken from each item.
	/// </summary>
	public static BarEditItem CreateComboBoxEdit(double width, object itemsSource, string displayMember, string valueMember)
	{
		var barEditTextBox = new BarEditItem { EditWidth = width };
		var cbeEdit = new ComboBoxEditSettings { ItemsSource = itemsSource, DisplayMember = displayMember, ValueMember = valueMember };
		barEditTextBox.EditSettings = cbeEdit;
		return barEditTextBox;
	}

	/// <summary>
	/// Creates a menu button with the specified properties.
	/// </summary>
	/// <param name="buttonImage">The large image of the button.</param>
	/// <param name="buttonImageSmall">The small image of the button.</param>
	/// <param name="content">The content of the button.</param>
	/// <param name="command">The command to be executed when the button is clicked.</param>
	/// <param name="isDropDown">Indicates if the button is a dropdown button.</param>
	/// <returns>A new instance of the <see cref="BarItem"/> class.</returns>
	public static BarItem CreateMenuButton(
		ImageSource buttonImage,
		ImageSource buttonImageSmall,
		string content,
		ICommand command,
		bool isDropDown = false)
	{
		// Forwards with a null command parameter, so the full overload leaves CommandParameter
		// unset.
		return CreateMenuButton(buttonImage, buttonImageSmall, content, command, null, isDropDown);
	}

	/// <summary>
	/// Creates a menu button with the specified properties.
	/// </summary>
	/// <param name="buttonImage">The large image of the button.</param>
	/// <param name="buttonImageSmall">The small image of the button.</param>
	/// <param name="content">The content of the button.</param>
	/// <param name="command">The command to be executed when the button is clicked.</param>
	/// <param name="commandParam">The command parameter</param>
	/// <param name="isDropDown">Indicates if the button is a dropdown button.</param>
	/// <returns>A new instance of the <see cref="BarItem"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the command parameter is null.</exception>
	public static BarItem CreateMenuButton(
		ImageSource buttonImage,
		ImageSource buttonImageSmall,
		string content,
		ICommand command,
		Enum commandParam,
		bool isDropDown = false)
	{
		// A command is required here, unlike the overload without one that creates a command-less
		// button.
		if (command == null)
		{
			throw new ArgumentNullException("command");
		}

		BarItem retVal = CreateMenuButton(buttonImage, buttonImageSmall, content, isDropDown);
		retVal.Command = command;

		// CommandParameter is only assigned when a value is given, so a null argument leaves the
		// item's default in place.
		if (commandParam != null)
		{
			retVal.CommandParameter = commandParam;
		}

		return retVal;
	}

	/// <summary>
	/// Creates a check button with the specified properties.
	/// </summary>
	/// <param name="content">The content of the button.</param>
	/// <param name="binding">The binding for the check status of the button.</param>
	/// <returns>A new instance of the <see cref="BarCheckItem"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the binding parameter is null.</exception>
	public static BarCheckItem CreateCheckButton(string content, BindingBase binding)
	{
		// A binding is mandatory because IsChecked is driven only through it. The item has no
		// other check state source.
		if (binding == null)
		{
			throw new ArgumentNullException("binding");
		}

		var retVal = new BarCheckItem
		{
			Content = content,
		};

		// The binding is attached after construction, so it targets this specific item's IsChecked
		// property.
		retVal.SetBinding(BarCheckItem.IsCheckedProperty, binding);

		return retVal;
	}

	/// <summary>
	/// Creates a button group from a collection of bar items.
	/// </summary>
	/// <param name="buttons">The bar items to be added to the button group.</param>
	/// <returns>A new instance of the <see cref="BarButtonGroup"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the buttons parameter is null.</exception>
	public static BarButtonGroup CreateButtonGroup(IEnumerable<BarItem> buttons)
	{
		// Only the sequence is checked. Items are linked, not copied, so the same BarItem may
		// appear in several groups.
		if (buttons == null)
		{
			throw new ArgumentNullException("buttons");
		}

		var retVal = new BarButtonGroup();

		// Items are linked in input order. An empty sequence yields an empty group.
		foreach (BarItem item in buttons)
		{
			retVal.ItemLinks.Add(item);
		}

		return retVal;
	}

	/// <summary>
	/// Creates a page group from a collection of bar items and a caption.
	/// </summary>
	/// <param name="buttons">The bar items to be added to the page group.</param>
	/// <param name="caption">The caption of the page group.</param>
	/// <returns>A new instance of the <see cref="RibbonPageGroup"/> class.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the buttons parameter is null.</exception>
	public static RibbonPageGroup CreatePageGroup(IEnumerable<BarItem> buttons, string caption)
	{
		if (buttons == null)
		{
			throw new ArgumentNullException("buttons");
		}

		// Same pattern as CreateButtonGroup, but the links go into a ribbon group that has a
		// caption.
		var retVal = new RibbonPageGroup
		{
			Caption = caption,
		};

		// Items are linked in input order, so the caller's sequence sets the left-to-right layout.
		foreach (BarItem bi in buttons)
		{
			retVal.ItemLinks.Add(bi);
		}

		return retVal;
	}
}
