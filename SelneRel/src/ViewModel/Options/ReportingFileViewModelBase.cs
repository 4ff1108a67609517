/*
 * Holds a report file path and derives its display name from it through the abstract
 * GetFileDisplayName, which each subclass implements.
 */
namespace LorroTia.SelneRel.ViewModel.Options
{
    using LorroTia.EvriVia.WpfControls.ViewModel;

    /// <summary>
    /// Base ViewModel of any reporting file(Logo, Style, Graphic Style)
    /// </summary>
    public abstract class ReportingFileViewModelBase : ViewModelBase
    {
        private string filePath;

        protected ReportingFileViewModelBase(string filePath)
        {
            this.FilePath = filePath;
        }

        public string FileName
        {
            // Computed on every read, so a subclass that inspects the file reflects its current
            // state; for this reason the FilePath setter also announces FileName.
            get { return this.GetFileDisplayName(this.FilePath); }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }

            private set
            {
                this.filePath = value;
                this.RaisePropertyChanged(() => this.FilePath);
                this.RaisePropertyChanged(() => this.FileName);
            }
        }

        protected abstract string GetFileDisplayName(string fileFullPath);
    }
}
