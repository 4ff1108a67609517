using System;
using System.IO;
using System.Linq;
using LorroTia.SelneRel.Logic;
using Xunit;

namespace SelneRel.ProgramFolder.ScanImport.Tests
{
    /// <summary>
    /// The report screen's layout, graphic style and logo lists (ReportSettings), read in
    /// SelneRel.exe's folder as the started program reads them.
    /// </summary>
    public class ReportScreenListsTests
    {
        [Fact]
        public void TheReportScreensListsHoldTheShippedLayoutsAndLogoAndTakeTheDefaults()
        {
            // The runner is a MarshalByRefObject, so only the string arrays come back into the
            // test's domain.
            ScanImportTests.RunInProgramFolder<ListsRunner>(runner =>
            {
                Assert.Equal(new[] { "ProtocolStyles.xslt", "GraphicsStyles.xslt", "Logo.png" }, runner.Lists());
                Assert.Equal(new[] { "ProtocolStyles.xslt", "GraphicsStyles.xslt", "Logo.png" }, runner.Defaults());
            });
        }

        public sealed class ListsRunner : MarshalByRefObject
        {
            public string[] Lists()
            {
                var settings = ReportSettings.Instance;
                // The false list comes first, then the true list, then the logos, which is the
                // order of the expected array. Path.GetFileName drops the folder, which differs
                // from machine to machine.
                return settings.GetLayoutFiles(false).Concat(settings.GetLayoutFiles(true)).Concat(settings.GetLogoFiles()).Select(Path.GetFileName).ToArray();
            }

            public string[] Defaults()
            {
                var settings = ReportSettings.Instance;
                // The defaults come in the same order as the lists.
                return new[] { settings.GetDefaultLayoutFileFullPath(false), settings.GetDefaultLayoutFileFullPath(true), settings.GetDefaultLogoFileFullPath() }.Select(Path.GetFileName).ToArray();
            }
        }
    }
}
