using System.Windows;
using DevExpress.Xpf.Core;

namespace LorroTia.EvriVia.WpfControls.Helper;

/// <summary>
/// Provides an object that allows you to display modal dialog boxes using the <see cref="MessageBoxTaxHelper.Show" /> method of the <see cref="MessageBoxTaxHelper" /> class.
/// </summary>
public static class MessageBoxTaxHelper
{
	/// <summary>
	/// Displays a message box with the specified title and text.
	/// </summary>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(string boxTitle, string boxText)
	{
		// This helper takes the title first, while DXMessageBox takes the text first. The
		// arguments are swapped here on purpose, and every overload below follows the same swap.
		return DXMessageBox.Show(boxText, boxTitle);
	}

	/// <summary>
	/// Displays a message box with the specified title, text, and button.
	/// </summary>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(string boxTitle, string boxText, MessageBoxButton boxButton)
	{
		// Title and text are swapped for DXMessageBox. The button set decides which
		// MessageBoxResult values can come back.
		return DXMessageBox.Show(boxText, boxTitle, boxButton);
	}

	/// <summary>
	/// Displays a message box with the specified title, text, button, and icon.
	/// </summary>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(string boxTitle, string boxText, MessageBoxButton boxButton, MessageBoxImage boxIcon)
	{
		// Title and text are swapped for DXMessageBox. The icon only changes how the box looks and
		// does not affect the result.
		return DXMessageBox.Show(boxText, boxTitle, boxButton, boxIcon);
	}

	/// <summary>
	/// Displays a message box with the specified title, text, button, icon, and default result.
	/// </summary>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <param name="boxDefaultResult">The default result of the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(string boxTitle, string boxText, MessageBoxButton boxButton, MessageBoxImage boxIcon, MessageBoxResult boxDefaultResult)
	{
		// Title and text are swapped for DXMessageBox. The default result is the button
		// preselected when the box opens.
		return DXMessageBox.Show(boxText, boxTitle, boxButton, boxIcon, boxDefaultResult);
	}

	/// <summary>
	/// Displays a message box with the specified title, text, button, icon, default result, and options.
	/// </summary>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <param name="boxDefaultResult">The default result of the message box.</param>
	/// <param name="boxOptions">The options to be applied to the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(
		string boxTitle,
		string boxText,
		MessageBoxButton boxButton,
		MessageBoxImage boxIcon,
		MessageBoxResult boxDefaultResult,
		MessageBoxOptions boxOptions)
	{
		// Title and text are swapped for DXMessageBox. The options are passed through to
		// DXMessageBox unchanged.
		return DXMessageBox.Show(boxText, boxTitle, boxButton, boxIcon, boxDefaultResult, boxOptions);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, and text.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(FrameworkElement window, string boxTitle, string boxText)
	{
		// The window sets the owner of the box. Title and text are still swapped for DXMessageBox.
		return DXMessageBox.Show(window, boxText, boxTitle);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, text, and button.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(FrameworkElement window, string boxTitle, string boxText, MessageBoxButton boxButton)
	{
		// Owner-aware variant with a button set. Title and text are swapped for DXMessageBox.
		return DXMessageBox.Show(window, boxText, boxTitle, boxButton);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, text, button, and icon.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(
		FrameworkElement window,
		string boxTitle,
		string boxText,
		MessageBoxButton boxButton,
		MessageBoxImage boxIcon)
	{
		// Owner-aware variant with an icon. Title and text are swapped for DXMessageBox.
		return DXMessageBox.Show(window, boxText, boxTitle, boxButton, boxIcon);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, text, button, icon, and default result.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <param name="boxDefaultResult">The default result of the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(
		FrameworkElement window,
		string boxTitle,
		string boxText,
		MessageBoxButton boxButton,
		MessageBoxImage boxIcon,
		MessageBoxResult boxDefaultResult)
	{
		// Owner-aware variant with a default result. Title and text are swapped for DXMessageBox.
		return DXMessageBox.Show(window, boxText, boxTitle, boxButton, boxIcon, boxDefaultResult);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, text, button, icon, default result, and options.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <param name="boxDefaultResult">The default result of the message box.</param>
	/// <param name="boxOptions">The options to be applied to the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(
		FrameworkElement window,
		string boxTitle,
		string boxText,
		MessageBoxButton boxButton,
		MessageBoxImage boxIcon,
		MessageBoxResult boxDefaultResult,
		MessageBoxOptions boxOptions)
	{
		// Owner-aware variant with options. Title and text are swapped for DXMessageBox.
		return DXMessageBox.Show(window, boxText, boxTitle, boxButton, boxIcon, boxDefaultResult, boxOptions);
	}

	/// <summary>
	/// Displays a message box with the specified window, title, text, button, icon, default result, and options.
	/// </summary>
	/// <param name="window">The window to display the message box in.</param>
	/// <param name="boxTitle">The title of the message box.</param>
	/// <param name="boxText">The text to be displayed in the message box.</param>
	/// <param name="boxButton">The button to be displayed in the message box.</param>
	/// <param name="boxIcon">The icon to be displayed in the message box.</param>
	/// <param name="boxDefaultResult">The default result of the message box.</param>
	/// <param name="boxOptions">The options to be applied to the message box.</param>
	/// <param name="boxDesiredFloatingMode">The desired floating mode of the message box.</param>
	/// <returns>A <see cref="MessageBoxResult" /> value that indicates the result of the user's interaction with the message box.</returns>
	public static MessageBoxResult Show(
		FrameworkElement window,
		string boxTitle,
		string boxText,
		MessageBoxButton boxButton,
		MessageBoxImage boxIcon,
		MessageBoxResult boxDefaultResult,
		MessageBoxOptions boxOptions,
		FloatingMode boxDesiredFloatingMode)
	{
		// The floating mode is the last argument and is passed through to DXMessageBox unchanged.
		// Title and text are swapped as in every other overload.
		return DXMessageBox.Show(window, boxText, boxTitle, boxButton, boxIcon, boxDefaultResult, boxOptions, boxDesiredFloatingMode);
	}
}
