/*
 * Collects a feedback or error report. The parameterless constructor prefills contact fields from
 * personal settings, and the user adds files or a screenshot as attachment view models.
 * SendCommand is enabled only while required fields validate, the total attachment size fits and
 * feedback sending is switched on; it packs everything into a Ticket and sends it. The second
 * constructor marks the report as an error and carries log entries and the exception, which also
 * switches the result messages. SetView should be called first so sending can show a progress
 * indicator over the window and close it afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using FeedbackService.Client;
using FeedbackService.Models;
using LorroTia.EvriVia.Logging.Appender;
using LorroTia.EvriVia.Logging.PerformanceLogging;
using LorroTia.EvriVia.Statistics.Client.Service;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.WpfControls.Validation;
using LorroTia.SelneRel.Config;

namespace LorroTia.SelneRel.ViewModel.Feedback
{
    using LorroTia.SelneRel.Properties;

    /// <summary>
    /// Viewmodel that is used by the view with which the user can send feedback and suggestions.
    /// </summary>
    public class FeedbackViewModel : ViewModelBase
    {
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes, the limit on the sum of all user attachments. The
        /// performance and system info files added in TrySend are not counted.
        /// </summary>
        private const int MAX_TOTAL_ATTACHMENT_SIZE = 5*1024*1024;
        private const string SCREENSHOT_FILENAME = "Screenshot.png";
        private const string PERFORMANCE_FILENAME = "PerformanceLog.txt";
        private const string SYSTEM_INFO_FILENAME = "SystemInfo.txt";
        /// <summary>
        /// True only when built through the error constructor. It picks the message texts in Send
        /// and is copied to the ticket.
        /// </summary>
        private readonly bool isError;
        private ObservableCollection<AttachmentViewModelBase> attachments;
        private ICommand sendCommand;
        private ICommand addFileCommand;
        private ICommand addScreenshotCommand;
        private Window view;

        public FeedbackViewModel()
        {
            Attachments = new ObservableCollection<AttachmentViewModelBase>();
            Attachments.CollectionChanged += AttachmentsOnCollectionChanged;

            // When both names are present, they are combined through a resource format with the
            // last name as first argument and the first name as second. If both are blank,
            // UserName stays null.
            string name = PersonalSettings.Instance.PersonalizeName;
            string firstname = PersonalSettings.Instance.PersonalizeFirstname;

            // Combined user name
            if (!string.IsNullOrWhiteSpace(name) &&
                !string.IsNullOrWhiteSpace(firstname))
            {
                UserName = string.Format(CultureInfo.CurrentCulture, Resources.ErrorLastnameFirstname, name, firstname);
            }
            // Lastname
            else if (!string.IsNullOrWhiteSpace(name))
            {
                UserName = name;
            }
            // Firstname
            else if (!string.IsNullOrWhiteSpace(firstname))
            {
                UserName = firstname;
            }
            UserCompany = PersonalSettings.Instance.Company;
            UserEmail = PersonalSettings.Instance.PersonalizeEmail;
            UserPhone = PersonalSettings.Instance.PersonalizePhone;
        }

        public FeedbackViewModel(System.Collections.Generic.IList<LogEntry> logEntries, Exception exception)
            : this()
        {
            // Runs after the parameterless constructor, so the contact prefill still happens for
            // error reports.
            isError = true;
            LogEntries = logEntries;
            Exception = exception;
        }

        /// <summary>
        /// The size check is computed on each read rather than stored, so every add or remove must
        /// raise this notification for bindings to re-read it.
        /// </summary>
        private void AttachmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RaisePropertyChanged(() => IsAttachmentSizeValid);
        }

        public ObservableCollection<AttachmentViewModelBase> Attachments
        {
            get { return attachments; }
            private set
            {
                attachments = value;

                RaisePropertyChanged(() => Attachments);
                RaisePropertyChanged(() => IsAttachmentSizeValid);
            }
        }

        /// <summary>
        /// Gets or sets the log entries of an error report.
        /// </summary>
        public System.Collections.Generic.IList<LogEntry> LogEntries { get; set; }

        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        public Exception Exception { get; set; }

        [StringValueRequired]
        public string UserName { get; set; }

        public string UserCompany { get; set; }

        [EMailAddressRequired]
        public string UserEmail { get; set; }

        public string UserPhone { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// This and InformationText read the IncludeSendFeedback setting on every access and raise
        /// no change notification, so a setting changed while the view is open shows only when
        /// bindings re-read.
        /// </summary>
        public bool IncludeSendFeedbackForErrorPart => SelneRelSettings.Instance.IncludeSendFeedback;

        public string InformationText
        {
            get
            {
                if (!SelneRelSettings.Instance.IncludeSendFeedback)
                {
                    return Resources.FeedbackNotIncludedText;
                }
                return Resources.FeedbackIncludedText;
            }
        }

        public bool IsAttachmentSizeValid
        {
            get { return CheckAttachmentSize(); }
        }

        public ICommand SendCommand
        {
            get
            {
                // ValidateSend is the can-execute check. The command is disabled while fields fail
                // their attributes, the attachments are too large, or feedback sending is switched
                // off.
                return sendCommand ?? (sendCommand = new RelayCommand(
                    param => Send(),
                    param => ValidateSend()));
            }
        }

        public ICommand AddFileCommand
        {
            get { return addFileCommand ?? (addFileCommand = new RelayCommand(param => AddFile())); }
        }

        public ICommand AddScreenshotCommand
        {
            get { return addScreenshotCommand ?? (addScreenshotCommand = new RelayCommand(param => AddScreenshot())); }
        }

        public void SetView(Window window)
        {
            view = window;
        }

        public void AddAttachment(AttachmentViewModelBase attachment)
        {
            Attachments.Add(attachment);
        }

        /// <summary>
        /// Reads the whole file at once. IO errors propagate to the caller, unlike in AddFile,
        /// which catches them.
        /// </summary>
        public void AddAttachment(string fileName)
        {
            AttachmentViewModelBase attachment = GetAttachment(fileName);

            AddAttachment(attachment);
        }

        public void RemoveAttachment(AttachmentViewModelBase attachmentViewModel)
        {
            Attachments.Remove(attachmentViewModel);
        }

        private bool ValidateSend()
        {
            return ValidateRestictionsFromAttributes() && IsAttachmentSizeValid && SelneRelSettings.Instance.IncludeSendFeedback;
        }

        /// <summary>
        /// Captures the main window into memory and stores the captured bytes. Every screenshot
        /// gets the same file name, so several attachments can carry identical names.
        /// </summary>
        protected void AddScreenshot()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ScreenshotHelper.SaveScreenshotToStream(Application.Current.MainWindow, stream);

                Attachment attachment = new Attachment {Name = SCREENSHOT_FILENAME, MimeType = FileHelper.GetMimeType(SCREENSHOT_FILENAME), Data = stream.ToArray()};
                Attachments.Add(CreateAttachmentViewModel(attachment));
            }
        }

        /// <summary>
        /// Walks the attachments in order and fails on the first one marked invalid, or the first
        /// that would push the running total past the limit; reaching the limit exactly is allowed.
        /// Example: 3,145,728 plus 2,097,152 bytes sums to exactly 5,242,880 and passes, while one
        /// more byte fails. An empty list passes.
        /// </summary>
        protected bool CheckAttachmentSize()
        {
            int totalSize = 0;

            foreach (var attachment in Attachments)
            {
                if (!attachment.IsValidSize || totalSize + attachment.Size > MAX_TOTAL_ATTACHMENT_SIZE)
                {
                    return false;
                }
                totalSize += attachment.Size;
            }
            return true;
        }

        /// <summary>
        /// Adds files one by one, so if a read fails midway, the files before it stay attached.
        /// </summary>
        protected void AddAttachments(string[] files)
        {
            if (files == null)
            {
                throw new ArgumentNullException(nameof(files));
            }

            foreach (string file in files)
            {
                AttachmentViewModelBase attachment = GetAttachment(file);
                Attachments.Add(attachment);
            }
        }

        protected AttachmentViewModelBase GetAttachment(string file)
        {
            // FileShare.Read lets other programs keep reading the file while it is loaded. The
            // attachment name is the file name without its directory.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);

                Attachment attachment = new Attachment {Data = data, Name = Path.GetFileName(file), MimeType = FileHelper.GetMimeType(new FileInfo(file))};
                return CreateAttachmentViewModel(attachment);
            }
        }

        protected void AddFile()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                Multiselect = true
            };

            // A cancelled or closed dialog returns false or null and adds nothing.
            bool? result = dialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // Only IO and access errors are shown to the user in a message box; any other
                // exception propagates.
                try
                {
                    AddAttachments(dialog.FileNames);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    DXMessageBox.Show(ex.Message, Resources.FeedbackSendTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public AttachmentViewModelBase CreateAttachmentViewModel(Attachment attachment)
        {
            return new AttachmentViewModelBase(this, attachment);
        }

        private System.Collections.Generic.IList<LogEntry> GetLogEntries()
        {
            // Feedback without an error has no log entries, so an empty collection is sent instead
            // of null.
            if (LogEntries != null)
            {
                return LogEntries;
            }

            return new System.Collections.ObjectModel.Collection<LogEntry>();
        }

        private void Send()
        {
            // Repeats only the attribute check; attachment size and the feedback setting are not
            // rechecked here.
            if (!ValidateRestictionsFromAttributes())
            {
                return;
            }

            bool success;
            // The progress indicator is disposed as soon as TrySend returns, before any message
            // box appears.
            using (ProgressIndicator.ShowProgressIndicator(view))
            {
                success = TrySend();
            }

            string errorMsg = Resources.FeedbackSendFailed;
            string successMsg = Resources.FeedbackSendSucceeded;
            string successTitle = Resources.FeedbackSendTitle;
            string errorTitle = Resources.FeedbackSendTitle;

            // Error reports use their own resource texts for both the title and the message of
            // each outcome.
            if (isError)
            {
                errorMsg = Resources.SendMsgTextFailed;
                successTitle = Resources.SendMsgTitleSucceeded;
                successMsg = Resources.SendMsgTextSucceeded;
                errorTitle = Resources.SendMsgTitleFailed;
            }

            if (!success)
            {
                DXMessageBox.Show(errorMsg, errorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                DXMessageBox.Show(successMsg, successTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // The window is closed after both success and failure.
            view?.Close();
        }

        public bool TrySend()
        {
            // The build version is the file version of the assembly that holds App, sent in its
            // string form.
            Version buildVersion = AssemblyHelper.GetFileVersion(typeof(App).Assembly);
            Ticket ticket = new Ticket
            {
                UserName = UserName,
                UserCompany = UserCompany,
                UserEmail = UserEmail,
                UserPhone = UserPhone,
                Subject = Subject,
                Message = Message,
                LogEntries = new Collection<LogEntry>(GetLogEntries()),
                Exception = Exception,
                IsError = isError,
                BuildVersion = buildVersion.ToString(),
                Attachments = new Collection<Attachment>()
            };

            // Attachments go in a fixed order: performance log, system info, then the user's
            // attachments in list order. Each of the first two is skipped when it comes back null.
            var performanceAttachment = CreatePerformanceAttachment();
            if (performanceAttachment != null)
            {
                ticket.Attachments.Add(performanceAttachment);
            }

            var systemInfoAttachment = CreateSystemInfoAttachment();
            if (systemInfoAttachment != null)
            {
                ticket.Attachments.Add(systemInfoAttachment);
            }

            foreach (AttachmentViewModelBase attachment in Attachments)
            {
                ticket.Attachments.Add(attachment.Attachment);
            }

            // Returns whatever the ticket's own send reports. This method shows no message and
            // does not close the view.
            return ticket.TrySend();
        }

        private const string PERFORMANCE_MESSAGE_TEMPLATE = "{0};{1};{2}";
        private Attachment CreatePerformanceAttachment()
        {
            // Without performance logging there is no attachment. The loop below assumes Default
            // is a MemoryLogAppender; otherwise the cast throws.
            if (!PerformanceLogAppender.Default.IsEnabled)
            {
                return null;
            }

            StringBuilder performanceStringBuilder = new StringBuilder();

            foreach (var logEntry in ((MemoryLogAppender)PerformanceLogAppender.Default).GetLogEntries())
            {
                // Each line is logger;message;timestamp in the invariant culture, with the time
                // written as year-month-day hour:minute:second plus four fractional digits. A null
                // logger or message leaves that field empty.
                string performanceLogEntry = string.Format(CultureInfo.InvariantCulture,
                    PERFORMANCE_MESSAGE_TEMPLATE,
                    GetNullableString(logEntry.LoggerName),
                    GetNullableString(logEntry.Message),
                    logEntry.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.ffff", CultureInfo.InvariantCulture));

                performanceStringBuilder.AppendLine(performanceLogEntry);
            }

            return CreateAttachment(performanceStringBuilder.ToString(), PERFORMANCE_FILENAME);
        }

        private Attachment CreateSystemInfoAttachment()
        {
            // Gated by the performance logging switch too, so system info is sent only when
            // performance logging is on.
            if (!PerformanceLogAppender.Default.IsEnabled)
            {
                return null;
            }

            string systemInfo = SystemInfoReader.GetSystemInfo();

            return CreateAttachment(systemInfo, SYSTEM_INFO_FILENAME);
        }

        private Attachment CreateAttachment(string content, string filename)
        {
            // ASCII encoding turns every non-ASCII character into a question mark.
            return new Attachment
            {
                Name = filename,
                MimeType = FileHelper.GetMimeType(filename),
                Data = Encoding.ASCII.GetBytes(content)
            };
        }

        private static string GetNullableString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value;
        }
    }
}
