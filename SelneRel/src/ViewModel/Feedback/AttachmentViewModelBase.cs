namespace LorroTia.SelneRel.ViewModel.Feedback
{
    using System.Globalization;
    using System.Windows.Input;

    using FeedbackService.Models;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;

    using static System.Math;
    using static LorroTia.SelneRel.Properties.Resources;

    /// <summary>Represents a viewmodel for an attachment.</summary>
    public class AttachmentViewModelBase
        : ViewModelBase
    {
        /// <summary>
        /// The limit is exclusive: CheckSize accepts at most 3,145,727 bytes.
        /// </summary>
        private const int MAX_SINGLE_ATTACHMENT_SIZE = 3145728; // 3 MB in bytes - 3 * 1024 * 1024;
        private const string IMAGE_MIME_TYPE_FIRST = "image/";
        private readonly FeedbackViewModel parent;
        private ICommand removeCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentViewModelBase"/> class.</summary>
        /// <param name="parent">The parent viewmodel.</param>
        /// <param name="attachment">The attachment.</param>
        public AttachmentViewModelBase(FeedbackViewModel parent, Attachment attachment)
        {
            // Neither argument is checked; a null attachment throws on the first property access
            // and a null parent throws on Remove.
            this.parent = parent;
            this.Attachment = attachment;
        }

        /// <summary> Gets or sets the name of the attachment.</summary>
        public string Name
        {
            // All these properties read and write the wrapped Attachment directly, so changes show
            // up in the model without a separate copy step.
            get => this.Attachment.Name;

            set
            {
                this.Attachment.Name = value;
                this.RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>Gets or sets the type of the mime.</summary>
        public string MimeType
        {
            get => this.Attachment.MimeType;

            set
            {
                this.Attachment.MimeType = value;
                this.RaisePropertyChanged(() => MimeType);
            }
        }

        /// <summary>Gets or sets the data.</summary>
        public byte[] Data
        {
            get => this.Attachment.Data;

            set
            {
                this.Attachment.Data = value;
                this.RaisePropertyChanged(() => Data);
            }
        }

        /// <summary> Gets the attachment.</summary>
        public Attachment Attachment { get; }

        /// <summary> Gets a value indicating whether the size is valid.</summary>
        public bool IsValidSize => this.CheckSize();

        /// <summary>Gets the size.</summary>
        public int Size => this.Attachment.Data.Length;

        /// <summary> Gets the size in Mb.</summary>
        public string SizeInMb => string.Format(
            CultureInfo.CurrentUICulture,
            NumMbString,
            Round(this.Attachment.Data.Length / (decimal)(1024 * 1024), 2));

        /// <summary> Gets a value indicating whether this instance is image.</summary>
        public bool IsImage => this.Attachment.MimeType.Contains(IMAGE_MIME_TYPE_FIRST);

        /// <summary>Gets the remove command.</summary>
        public ICommand RemoveCommand
        {
            get =>
                this.removeCommand ??
                (this.removeCommand = new RelayCommand(param => this.Remove()));
        }

        /// <summary>The remove command callback.</summary>
        protected void Remove() => this.parent.RemoveAttachment(this);

        /// <summary>
        /// A null Data array throws here and in Size.
        /// </summary>
        private bool CheckSize() => this.Data.Length < MAX_SINGLE_ATTACHMENT_SIZE;
    }
}
