/*
 * Wraps one LocalizedString for binding in an editable view. Reads and writes of the text go
 * straight to the wrapped object and raise a change notification. The column title is looked up in
 * the supplied language list by an exact, case-sensitive match on language code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.ViewModel
{
    #nullable enable
    public class LocalizableStringViewModel : ViewModelBase
    {
        public LocalizableStringViewModel(LocalizedString localizedDescription, IList<Language> sortedAvailableLanguages)
        {
            this.localizedDescription = localizedDescription;
            this.sortedAvailableLanguages = sortedAvailableLanguages;
        }

        public string LocalizedDescription
        {
            get => this.localizedDescription.Text;
            set
            {
                this.localizedDescription.Text = value;
                // Raised after writing, so listeners read the already-updated text.
                this.RaisePropertyChanged(() => this.LocalizedDescription);
            }
        }

        public string ColumnTitle
        {
            get
            {
                // The first matching language wins. The title is recomputed on every read and
                // never raises change notification.
                Language? displayLanguage = this.sortedAvailableLanguages.FirstOrDefault(l =>
                    string.Equals(l.LanguageCode, this.localizedDescription.LanguageCode, StringComparison.Ordinal));

                if (displayLanguage == null)
                {
                    // Returned when no language's code matches, for example when the code differs
                    // only in letter case.
                    return string.Empty;
                }

                return displayLanguage.Name;
            }
        }

        /// <summary>
        /// Both fields hold the caller's references, so edits change the caller's LocalizedString
        /// and the title follows changes to the shared list.
        /// </summary>
        private readonly LocalizedString localizedDescription;
        private readonly IList<Language> sortedAvailableLanguages;
    }
}
