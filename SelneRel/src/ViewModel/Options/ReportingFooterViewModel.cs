/*
 * Wraps one ReportFooter for editing in the options view. FooterLine and IsDefault read and write
 * the wrapped object directly, so edits reach it immediately, and deletion is handed to the owning
 * options view model.
 */
namespace LorroTia.SelneRel.ViewModel.Options
{
    using System;
    using System.Windows.Input;

    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.Logic;
    using LorroTia.SelneRel.Properties;

    public class ReportingFooterViewModel : ViewModelBase
    {
        #region Member Fields

        private readonly ReportingOptionsViewModelBase parent;

        private ICommand deleteFootlineCommand;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// A null footer throws. Parent is optional, but without it the delete command throws
        /// InvalidOperationException when executed.
        /// </summary>
        public ReportingFooterViewModel(ReportFooter footer, bool isReadOnly, ReportingOptionsViewModelBase parent = null)
        {
            if (footer == null)
            {
                throw new ArgumentNullException("footer");
            }

            ReportFooter = footer;
            this.parent = parent;
            // ProtocolOptionsViewModel.Save skips read-only footers, so they are not copied into
            // ReportSettings.Footers.
            IsReadOnly = isReadOnly;
        }

        #endregion

        #region Public Properties

        public ReportFooter ReportFooter { get; private set; }

        public string FooterLine
        {
            get
            {
                return ReportFooter.FooterLine;
            }

            set
            {
                ReportFooter.FooterLine = value;
                RaisePropertyChanged(() => FooterLine);
            }
        }

        public bool IsDefault
        {
            get
            {
                return ReportFooter.IsDefault;
            }

            set
            {
                ReportFooter.IsDefault = value;
                RaisePropertyChanged(() => IsDefault);
            }
        }

        public bool IsReadOnly { get; private set; }

        #endregion

        #region Commands

        public ICommand DeleteFootlineCommand
        {
            get
            {
                return deleteFootlineCommand ?? (deleteFootlineCommand = new RelayCommand(param => DeleteFooter()));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The parent removes this item from its list; the command parameter is ignored.
        /// </summary>
        private void DeleteFooter()
        {
            if (parent == null)
            {
                throw new InvalidOperationException(Resources.ExceptionTextReportingFooterNotDeletable);
            }

            parent.DeleteFooter(this);
        }

        #endregion
    }
}
