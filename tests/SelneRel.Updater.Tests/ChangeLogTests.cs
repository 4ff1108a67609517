using System;
using System.IO;
using Xunit;

namespace SelneRel.Updater.Tests
{
    public class ChangeLogTests
    {
        private static readonly string ChangelogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Changelog.xml");

        [Fact]
        public void ChangelogIsShownInTheAskedLanguage()
        {
            string html = new SingleChangeLogHandler(ChangelogFile).GetChangeLog(new Version(1, 0, 0, 0), "fr-CH");

            Assert.Contains("Première version.", html);
            Assert.DoesNotContain("First release.", html);
        }
    }
}
