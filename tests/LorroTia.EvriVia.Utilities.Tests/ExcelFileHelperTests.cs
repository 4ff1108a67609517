using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LorroTia.EvriVia.Utilities.Office;
using Xunit;

namespace LorroTia.EvriVia.Utilities.Tests
{
    public class ExcelFileHelperTests
    {
        [Fact]
        public void CustomStringPropertiesAreCreatedThenUpdated()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            try
            {
                // A workbook with an empty Sheets makes a valid package for the helper to open.
                using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = document.AddWorkbookPart();
                    workbookPart.Workbook = new Workbook(new Sheets());
                }

                ExcelFileHelper.WriteCustomStringProperties(path, new[]
                {
                    new DocumentPropertyString("TemplateId", "42"),
                    new DocumentPropertyString("Title_de", "Steuern"),
                });
                // The second write sets only Title_de. The count of 2 shows it updates that
                // property in place and keeps TemplateId.
                ExcelFileHelper.WriteCustomStringProperties(path, new[] { new DocumentPropertyString("Title_de", "Vorsorge") });

                var properties = ExcelFileHelper.ReadCustomStringProperties(path).ToDictionary(p => p.Key, p => p.Value);

                Assert.Equal(2, properties.Count);
                Assert.Equal("42", properties["TemplateId"]);
                Assert.Equal("Vorsorge", properties["Title_de"]);
            }
            finally
            {
                // File.Delete does not throw when the file is missing.
                File.Delete(path);
            }
        }
    }
}
