/*
 * Single view model holding the highlight-fields flag shown by the quick settings check buttons.
 * It starts from the stored setting and, whenever the dependency property changes, writes the new
 * value to TaxCalculatorSettings and saves it.
 */
using System;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.TaxCalculators.ViewModel {
    public class QuickSettingsViewModel : ViewModelBase {
        private static QuickSettingsViewModel instance;

        public static readonly DependencyProperty HighlightFieldsProperty =
            DependencyProperty.Register(PropertyHelper<QuickSettingsViewModel>.GetPropertyName(p => p.HighlightFields), typeof(bool), typeof(QuickSettingsViewModel), new PropertyMetadata(false, HighlightFieldChanged));

        private QuickSettingsViewModel() {
            // When the stored value is true, this assignment fires the change callback, but that
            // callback finds the values equal and skips saving.
            HighlightFields = TaxCalculatorSettings.Instance.IsHighlightEnabled;
        }

        public static QuickSettingsViewModel Instance => instance ?? (instance = new QuickSettingsViewModel());

        private static void HighlightFieldChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            var viewModel = (QuickSettingsViewModel)dependencyObject;

            // Skips writing and saving when the new value already equals the stored one, as
            // happens during construction.
            if (viewModel.HighlightFields == TaxCalculatorSettings.Instance.IsHighlightEnabled) { return; }

            TaxCalculatorSettings.Instance.IsHighlightEnabled = viewModel.HighlightFields;
            TaxCalculatorSettings.Instance.Save();
        }

        public Boolean HighlightFields {
            get { return (Boolean)GetValue(HighlightFieldsProperty); }
            set { SetValue(HighlightFieldsProperty, value); }
        }
    }
}
