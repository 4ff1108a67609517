/*
 * A text parameter whose displayed string comes from a raw selected object and a report language.
 * A LocalizableString is resolved in that language, any other object is cast to string, and null
 * becomes empty. ReportViewModel changes the language through UpdateLanguage and the raw value
 * through UpdateValue, and each recomputes the text.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Validation;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    internal class StringReportParameterViewModel : SimpleValueReportParameterViewModel<string>
    {
        private string reportLanguageCode;
        /// <summary>
        /// The raw object is kept so that a language change can re-resolve the text later.
        /// </summary>
        private object selectedValue;

        public StringReportParameterViewModel()
        {
        }

        public StringReportParameterViewModel(CustomReportParameterDefinition parameter, string reportLanguageCode)
            : base(parameter, true)
        {
            this.reportLanguageCode = reportLanguageCode;
            this.UpdateValue(this.Parameter.CurrentValue);
            this.SetCurrentValue();

            if (this.ParameterType == ReportParameterType.Normal)
            {
                // Only Normal parameters get a validator requiring a non-empty Value.
                this.AddValidator(() => Value, new StringValueRequiredValidator());
            }

            IsLocked = parameter.IsReadOnlyOnDisplay;
        }

        public bool IsLocked { get; set; }

        public void UpdateLanguage(string reportLanguage)
        {
            this.reportLanguageCode = reportLanguage;
            this.SetCurrentValue();
        }

        public void UpdateValue(object value)
        {
            selectedValue = value;
            this.SetCurrentValue();
        }

        private void SetCurrentValue()
        {
            if (this.selectedValue == null)
            {
                this.Value = string.Empty;
            }
            else
            {
                var locString = this.selectedValue as LocalizableString;
                // Any selected object that is neither a LocalizableString nor a string makes the
                // cast throw InvalidCastException; for example, an integer 5.
                this.Value = locString != null ? LanguageHelper.GetText(locString, this.reportLanguageCode) : (string)this.selectedValue;
            }

            this.RaisePropertyChanged(() => Value);
        }
    }
}
