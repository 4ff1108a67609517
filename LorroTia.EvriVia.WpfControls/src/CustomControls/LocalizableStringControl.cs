using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    /// 
    /// Step 1a) Using this custom control in a XAML file that exists in the current project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    /// 
    ///     xmlns:MyNamespace="clr-namespace:LorroTia.EvriVia.WpfControls.CustomControls"
    /// 
    /// 
    /// Step 1b) Using this custom control in a XAML file that exists in a different project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    /// 
    ///     xmlns:MyNamespace="clr-namespace:LorroTia.EvriVia.WpfControls.CustomControls;assembly=EvriVia.WpfControls"
    /// 
    /// You will also need to add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    /// 
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Select this project]
    /// 
    /// 
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    /// 
    ///     <MyNamespace:LocalizableStringControl/>
    /// 
    /// </summary>
    [TemplatePart(Name = TextBoxNameTextBoxPartName, Type = typeof(TextBox))]
    public class LocalizableStringControl : ContentControl, IDisposable
    {
        private TextBox displayTextTextBox;

        /// <summary>
        /// Points the default style key at this type, so the theme style must supply a template
        /// with the PART_DisplayTextTextBox part.
        /// </summary>
        static LocalizableStringControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LocalizableStringControl), new FrameworkPropertyMetadata(typeof(LocalizableStringControl)));
        }
        
        public static readonly DependencyProperty LocalizableTextProperty =
            DependencyProperty.Register(PropertyHelper<LocalizableStringControl>.GetPropertyName(p => p.LocalizableText), typeof(LocalizableString), typeof(LocalizableStringControl), new PropertyMetadata(null, (dependencyObject, args) => ((LocalizableStringControl)dependencyObject).RefreshDisplayText()));
        
        public LocalizableString LocalizableText
        {
            get
            {
                return (LocalizableString)GetValue(LocalizableTextProperty);
            }
            set
            {
                SetValue(LocalizableTextProperty, value);
            }
        }

        /// <summary>
        /// Every new list selects its first language, or null when the list is null or empty,
        /// replacing any language chosen before.
        /// </summary>
        public static readonly DependencyProperty AvailableLanguagesProperty = DependencyProperty.Register(
            PropertyHelper<LocalizableStringControl>.GetPropertyName(p => p.AvailableLanguages),
            typeof(IList<Language>),
            typeof(LocalizableStringControl),
            new PropertyMetadata(null, (dependencyObject, args) => ((LocalizableStringControl)dependencyObject).SelectedLanguage = ((LocalizableStringControl)dependencyObject).AvailableLanguages?.FirstOrDefault()));

        public IList<Language> AvailableLanguages
        {
            get
            {
                return (IList<Language>)GetValue(AvailableLanguagesProperty);
            }
            set
            {
                SetValue(AvailableLanguagesProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true, so the text can only be edited once a caller sets this to false.
        /// </summary>
        public static readonly DependencyProperty IsTextReadOnlyProperty =
            DependencyProperty.Register(PropertyHelper<LocalizableStringControl>.GetPropertyName(p => p.IsTextReadOnly), typeof(bool), typeof(LocalizableStringControl), new PropertyMetadata(true));
        
        public bool IsTextReadOnly
        {
            get
            {
                return (bool)GetValue(IsTextReadOnlyProperty);
            }
            set
            {
                SetValue(IsTextReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Each change of language reloads the text box with that language's text.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageProperty = DependencyProperty.Register(
            PropertyHelper<LocalizableStringControl>.GetPropertyName(p => p.SelectedLanguage),
            typeof(Language),
            typeof(LocalizableStringControl),
            new FrameworkPropertyMetadata((dependencyObject, args) => (dependencyObject as LocalizableStringControl)?.RefreshDisplayText()));
        
        public Language SelectedLanguage
        {
            get
            {
                return (Language)GetValue(SelectedLanguageProperty);
            }
            set
            {
                SetValue(SelectedLanguageProperty, value);
            }
        }
        #region Template Parts

        private const string TextBoxNameTextBoxPartName = "PART_DisplayTextTextBox";

        /// <summary>
        /// The template part may not exist yet when properties are first set, so the text is loaded
        /// here as well as from the property callbacks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (Template != null)
            {
                displayTextTextBox = Template.FindName(TextBoxNameTextBoxPartName, this) as TextBox;
            }

            // With no language chosen, picking the first one triggers the refresh through the
            // SelectedLanguage callback; otherwise the refresh is called directly.
            if (SelectedLanguage == null)
            {
                SelectedLanguage = AvailableLanguages?.FirstOrDefault();
            }
            else
            {
                RefreshDisplayText();
            }

            // A template applied more than once adds this handler again; Dispose removes one of
            // them.
            displayTextTextBox?.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DisplayTextTextBoxTextTextChanged));
        }

        #endregion

        /// <summary>
        /// Writes the typed text back into the matching entry of LocalizableText and pushes the
        /// binding, since changing the entry alone raises no property change.
        /// </summary>
        private void DisplayTextTextBoxTextTextChanged(object sender, TextChangedEventArgs e)
        {
            // SingleOrDefault throws if two entries share the language code ignoring case; when no
            // entry matches, the edit is not stored.
            var displayStringLanguage = LocalizableText?.LocalizedStrings?.SingleOrDefault(l => SelectedLanguage != null && string.Equals(l.LanguageCode, SelectedLanguage.LanguageCode, StringComparison.OrdinalIgnoreCase));
            if (displayStringLanguage == null)
            {
                return;
            }

            displayStringLanguage.Text = displayTextTextBox.Text;
            var bindingExpression = GetBindingExpression(LocalizableTextProperty);
            bindingExpression?.UpdateSource();
        }

        public void Dispose()
        {
            displayTextTextBox?.RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DisplayTextTextBoxTextTextChanged));
        }

        /// <summary>
        /// Does nothing until both the template part and a language are present.
        /// </summary>
        private void RefreshDisplayText()
        {
            if (displayTextTextBox == null || SelectedLanguage == null)
            {
                return;
            }

            displayTextTextBox.Text = LocalizableText?.GetText(SelectedLanguage.LanguageCode);
        }
    }
}
