namespace LorroTia.SelneRel.ViewModel.Options
{
    using System.IO;

    /// <summary>
    /// View Model for a logo file
    /// </summary>
    public class ReportingLogoFileViewModel : ReportingFileViewModelBase
    {
        #region Constructor(s)

        public ReportingLogoFileViewModel(string filePath)
            : base(filePath)
        {
        }

        #endregion

        /// <summary>
        /// Retrieves the name of a logo file.
        /// </summary>
        /// <param name="filePath">The path of the logo file</param>
        /// <returns>Returns the name of the file if it exists</returns>
        protected override string GetFileDisplayName(string filePath)
        {
            // A null, empty or no longer existing path shows as an empty name rather than failing.
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }

            if (File.Exists(filePath))
            {
                return Path.GetFileName(filePath);
            }

            return string.Empty;
        }
    }
}
