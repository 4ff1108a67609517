/*
 * View model that wraps a LicensePickerObject, writing License and LicenseKey straight through to
 * it and deriving two UI flags from them. Each setter raises a change notification that the view
 * model's own PropertyChanged handler catches. That handler recomputes IsCheckButtonEnabled and
 * IsKeyTextEditReadOnly and raises notifications for both. Description is localized once from the
 * picker scenario in the constructor.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Media;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;
using LorroTia.EvriVia.Licensing.Client.UserInterface.Enums;
using LorroTia.EvriVia.Licensing.Client.UserInterface.Localizer;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel
{
    public class LicenseControlViewModel : ViewModelBase
    {
        private readonly LicensePickerObject licensePickerObject;

        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseControlViewModel(LicensePickerObject pickerObject, PickerScenario pickerScenario, Brush background)
        {
            licensePickerObject = pickerObject;
            Background = background;
            Description = new PickerScenarioLocalizer().GetLocalizedString(pickerScenario);

            // Both flags stay false until License or LicenseKey is first set through these
            // setters, even if the picker object already holds values.
            PropertyChanged += OnPropertyChanged;
        }

        public string License
        {
            get
            {
                return licensePickerObject.License;
            }
            set
            {
                licensePickerObject.License = value;
                RaisePropertyChanged(() => License);
            }
        }

        public Guid LicenseKey
        {
            get
            {
                return licensePickerObject.Key;
            }
            set
            {
                licensePickerObject.Key = value;
                RaisePropertyChanged(() => LicenseKey);
            }
        }

        public string Description { get; set; }

        public Brush Background { get; set; }

        public bool IsCheckButtonEnabled { get; set; }

        public bool IsKeyTextEditReadOnly { get; set; }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The flag notifications raised below also pass through this handler but match neither
            // name, so they cause no recursion.
            if (e.PropertyName == PropertyHelper<LicenseControlViewModel>.GetPropertyName(x => x.LicenseKey)
                || e.PropertyName == PropertyHelper<LicenseControlViewModel>.GetPropertyName(x => x.License))
            {
                SetIsCheckButtonEnabled();
                SetIsKeyTextEditReadOnly();
            }
        }

        private void SetIsCheckButtonEnabled()
        {
            // Enabled when either value is present: an empty key with empty License gives false,
            // while a non-empty key alone gives true.
            IsCheckButtonEnabled = LicenseKey != Guid.Empty || !string.IsNullOrEmpty(License);
            RaisePropertyChanged(() => IsCheckButtonEnabled);
        }

        private void SetIsKeyTextEditReadOnly()
        {
            // Key editing locks as soon as any license text is present, whatever the key holds.
            IsKeyTextEditReadOnly = !string.IsNullOrEmpty(License);
            RaisePropertyChanged(() => IsKeyTextEditReadOnly);
        }
    }
}
