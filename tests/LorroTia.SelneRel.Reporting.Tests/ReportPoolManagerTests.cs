namespace LorroTia.SelneRel.Reporting.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.SelneRel.Reporting.Definition;
    using LorroTia.SelneRel.ReportingInterfaces.Definition;
    using Xunit;

    public class ReportPoolManagerTests
    {
        /// <summary>
        /// A fresh module id per test run, so only the two archives saved below are listed for it
        /// and another id lists nothing.
        /// </summary>
        private static readonly Guid ModuleId = Guid.NewGuid();

        /// <summary>
        /// Each call gives a new ReportId and LogicId under the shared ModuleId; the name is set
        /// for German only.
        /// </summary>
        private static ReportDefinition Definition(string name, int sequence) => new ReportDefinition
        {
            ReportId = Guid.NewGuid(),
            ModuleId = ModuleId,
            LogicId = Guid.NewGuid(),
            ReportName = LocalizableString.CreateAndInitializeWithDefaultText(new[] { new Language { LanguageCode = "de" } }, name),
            Sequence = sequence
        };

        [Fact]
        public void PoolListsTheArchivesOfTheReportsFolderAndSkipsOtherFiles()
        {
            // The pool keeps its list of archives in the user's local application data; a folder of
            // the test's own keeps another run's list out. The pool scans the Reports folder beside
            // the program once, on first use.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var reportsPath = Path.Combine(AssemblyHelper.GetStartupPath(), "Reports");
            Directory.CreateDirectory(reportsPath);
            var summary = Definition("Summary", 1);
            var detail = Definition("Detail", 2);
            TaxReportArchive.Save(summary, Path.Combine(reportsPath, "summary" + TaxReportArchive.DefaultExtension));
            TaxReportArchive.Save(detail, Path.Combine(reportsPath, "detail" + TaxReportArchive.DefaultExtension));
            // A file without the archive extension lies in the same folder and must not appear in
            // the list.
            File.WriteAllText(Path.Combine(reportsPath, "readme.txt"), "no archive");

            Assert.Equal(reportsPath, ReportManager.GetReportingBasePath());
            var listed = ReportManager.GetReportFilesList(ModuleId);

            // Both sides are sorted by id, because the order in which the pool lists its archives
            // is not fixed here.
            Assert.Equal(new[] { summary.ReportId, detail.ReportId }.OrderBy(id => id), listed.Select(d => d.ArchiveId).OrderBy(id => id));
            Assert.All(listed, d => Assert.EndsWith(TaxReportArchive.DefaultExtension, d.ArchivePath));
            Assert.Equal("Detail", LanguageHelper.GetText(ReportManager.GetReportDefintion(detail.ReportId).ReportName));
            Assert.Empty(ReportManager.GetReportFilesList(Guid.NewGuid()));
        }
    }
}
