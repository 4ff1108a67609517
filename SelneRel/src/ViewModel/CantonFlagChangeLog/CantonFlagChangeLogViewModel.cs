/*
 * Backs a view that shows change-log HTML filtered by canton. One shared instance loads the
 * localized canton list for selection and takes the change log file from the application update
 * controller once. It then rebuilds the HTML whenever ChangeLogHtmlText is read. Changing
 * SelectedCanton notifies both the selection and the HTML text, so the view re-reads the log.
 * CloseCommand raises Close for whoever listens.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using SelneRel.Updater;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Properties;

namespace LorroTia.SelneRel.ViewModel.CantonFlagChangeLog
{
    /// <summary>
    /// The view model for the ChangeLog view.
    /// </summary>
    public class CantonFlagChangeLogViewModel : ViewModelBase
    {
        /// <summary>
        /// LazyThreadSafetyMode.None does no locking, so the first read of Instance must not race
        /// across threads.
        /// </summary>
        private static readonly Lazy<CantonFlagChangeLogViewModel> LazyInstance = new Lazy<CantonFlagChangeLogViewModel>(() => new CantonFlagChangeLogViewModel(), LazyThreadSafetyMode.None);

        private readonly SingleChangeLogHandler dataUpdateChangeLogHandler;
        private readonly List<EnumLocalized<CantonType>> availableCantonTypes = new List<EnumLocalized<CantonType>>();

        private CantonType selectedCanton;
        private ICommand closeCommand;

        private CantonFlagChangeLogViewModel()
        {
            CantonTypeLocalizer cantonLocalizer = new CantonTypeLocalizer();
            availableCantonTypes.AddRange(cantonLocalizer.GetLocalizedEnumList());

            dataUpdateChangeLogHandler = new SingleChangeLogHandler(ApplicationUpdateController.Instance.ChangeLogFile);
        }

        public static CantonFlagChangeLogViewModel Instance
        {
            get { return LazyInstance.Value; }
        }

        public event EventHandler Close;

        public string ChangeLogHtmlText
        {
            get
            {
                if (dataUpdateChangeLogHandler == null)
                {
                    return string.Empty;
                }
                // Rebuilt on every read. The canton enum name is the only filter passed; the other
                // two arguments are null.
                return dataUpdateChangeLogHandler.GetChangeLog(null, null, SelectedCanton.ToString());
            }
        }

        public CantonType SelectedCanton
        {
            get { return selectedCanton; }
            set
            {
                // Notifies even when the value is unchanged. Until the view sets a canton, the
                // selection is the enum's default value.
                selectedCanton = value;
                RaisePropertyChanged(() => SelectedCanton);
                RaisePropertyChanged(() => ChangeLogHtmlText);
            }
        }

        public IList<EnumLocalized<CantonType>> AvailableCantons
        {
            get { return availableCantonTypes; }
        }

        public ICommand CloseCommand
        {
            get
            {
                return closeCommand ?? (closeCommand = new RelayCommand(
                          param => OnClose(new EventArgs())));
            }
        }

        private void OnClose(EventArgs eventArgs)
        {
            Close?.Invoke(this, eventArgs);
        }
    }
}
