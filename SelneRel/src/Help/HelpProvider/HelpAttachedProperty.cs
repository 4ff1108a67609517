/*
 * Attached properties let any WPF element name a help keyword and navigator, and a class-wide
 * handler for the Help command opens a compiled help file. The static constructor binds
 * ApplicationCommands.Help for every FrameworkElement, and the command is enabled only after
 * SetFilename stores a path. On execution, the search walks up the visual tree from the element
 * that raised the command to the nearest one with a search context. The file then opens at that
 * keyword or, if none is found, at its start.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

namespace LorroTia.SelneRel.Help.HelpProvider
{
    public static class HelpAttachedProperty
    {
        #region Fields

        /// <summary>
        /// Shared by every element; while null or empty the Help command stays disabled.
        /// </summary>
        private static string fileName;

        public static readonly DependencyProperty SearchContextProperty =
            DependencyProperty.RegisterAttached("SearchContext", typeof(string), typeof(HelpAttachedProperty));

        public static readonly DependencyProperty HelpNavigatorProperty =
            DependencyProperty.RegisterAttached("HelpNavigator", typeof(HelpNavigator), typeof(HelpAttachedProperty));

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Runs once, on first use of any member of this class; until then Help has no handler from
        /// here.
        /// </summary>
        static HelpAttachedProperty()
        {
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(
                    ApplicationCommands.Help,
                    Executed,
                    CanExecute));
        }

        #endregion

        #region Methods

        internal static void SetFilename(string value)
        {
            fileName = value;
        }

        public static string GetSearchContext(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException(nameof(dependencyObject));
            }

            return (string)dependencyObject.GetValue(SearchContextProperty);
        }

        public static void SetSearchContext(DependencyObject dependencyObject, string value)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException(nameof(dependencyObject));
            }

            dependencyObject.SetValue(SearchContextProperty, value);
        }

        public static HelpNavigator GetHelpNavigator(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException(nameof(dependencyObject));
            }

            return (HelpNavigator)dependencyObject.GetValue(HelpNavigatorProperty);
        }

        /// <summary>
        /// Takes a string, e.g. from XAML; text that Enum.TryParse cannot read stores the enum's
        /// default, which Executed treats as no navigator.
        /// </summary>
        public static void SetHelpNavigator(DependencyObject dependencyObject, string value)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException(nameof(dependencyObject));
            }

            HelpNavigator helpNavigator;
            Enum.TryParse(value, out helpNavigator);
            dependencyObject.SetValue(HelpNavigatorProperty, helpNavigator);
        }

        private static void CanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // CanExecute is left untouched otherwise, so the command stays disabled for that
            // element.
            if (sender is FrameworkElement && !string.IsNullOrEmpty(fileName))
            {
                args.CanExecute = true;
            }
        }

        private static void Executed(object sender, ExecutedRoutedEventArgs args)
        {
            var helperObject = FindBestHelpStartConditions(args.OriginalSource as DependencyObject);

            var helpPath = fileName;

            // With a context but a default navigator only the keyword is passed to ShowHelp;
            // otherwise the navigator decides how the context is used.
            if (helperObject != null && !string.IsNullOrEmpty(helperObject.SearchContext))
            {
                if (helperObject.HelpNavigator == default(HelpNavigator))
                {
                    System.Windows.Forms.Help.ShowHelp(null, helpPath, helperObject.SearchContext);
                }
                else
                {
                    System.Windows.Forms.Help.ShowHelp(null, helpPath, helperObject.HelpNavigator, helperObject.SearchContext);
                }
            }
            else
            {
                // No element on the path had a context, so the file opens without a topic.
                System.Windows.Forms.Help.ShowHelp(null, helpPath);
            }
        }

        /// <summary>
        /// Recursive: an element with an empty context defers to its visual parent, and a null
        /// parent yields null. Example: a TextBox with no context inside a Grid with context "Tax"
        /// returns "Tax" and the Grid's navigator.
        /// </summary>
        private static HelperObject FindBestHelpStartConditions(DependencyObject sender)
        {
            if (sender != null)
            {
                var searchContext = GetSearchContext(sender);
                var helpNavigator = GetHelpNavigator(sender);

                if (!string.IsNullOrEmpty(searchContext))
                {
                    return new HelperObject { HelpNavigator = helpNavigator, SearchContext = searchContext };
                }

                return FindBestHelpStartConditions(VisualTreeHelper.GetParent(sender));
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Pairs the context found with the navigator read from the same element.
        /// </summary>
        private class HelperObject
        {
            public HelpNavigator HelpNavigator { get; set; }

            public string SearchContext { get; set; }
        }
    }
}
