/*
 * Holds one message string for the view in a WPF dependency property, so bindings are notified of
 * changes by the property system rather than by a PropertyChanged call.
 */
using System;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels {
    public class LegacyMessageViewModel : ViewModelBase {
        /// <summary>
        /// The property is registered under the name taken from the Message expression, so renaming
        /// Message keeps the registration in step. Its default value is null.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                PropertyHelper<LegacyMessageViewModel>.GetPropertyName(d => d.Message),
                typeof(String),
                typeof(LegacyMessageViewModel),
                new PropertyMetadata(null)
            );

        public LegacyMessageViewModel() {
        }

        public String Message {
            get { return ((String)GetValue(MessageProperty)); }
            set { SetValue(MessageProperty, value); }
        }

    }
}
