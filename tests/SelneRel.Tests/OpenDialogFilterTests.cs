using LorroTia.SelneRel.Properties;
using Xunit;

namespace SelneRel.Tests
{
    /// <summary>
    /// The Open dialog's filter: MainWindowViewModel.LoadData formats the resource with the native and the
    /// import patterns joined by commas ({0}) and by semicolons ({1}). LoadData itself opens WPF's
    /// OpenFileDialog and cannot run here, so its formatting step runs alone.
    /// </summary>
    public class OpenDialogFilterTests
    {
        [Fact]
        public void SupportedFilesFilterOnTheSemicolonJoinedPatternsBesideAnAllFilesEntry()
        {
            string filter = string.Format(Resources.DefaultOpenTaxFileDialogFilter, "*.txwx,*.txwe,*.tax", "*.txwx;*.txwe;*.tax");

            Assert.Equal(new[] { "Supported files (*.txwx,*.txwe,*.tax)", "*.txwx;*.txwe;*.tax", "All files (*.*)", "*.*" }, filter.Split('|'));
        }
    }
}
