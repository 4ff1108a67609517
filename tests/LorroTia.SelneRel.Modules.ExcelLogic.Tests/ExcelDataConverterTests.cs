using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelLogic;
using LorroTia.SelneRel.Modules.ExcelLogic.Logic;
using Xunit;

namespace LorroTia.SelneRel.Modules.ExcelLogic.Tests
{
    public class ExcelDataConverterTests
    {
        [Fact]
        public void RangesReadFromAWorkbookComeBackFromTheirScenario()
        {
            var exported = ExcelDataConverter.ConvertToExcelData(new Collection<ExportObject>
            {
                new ExportObject("tw_ia_income", 123456.789),
                new ExportObject("tw_language", "de")
            });
            var table = new NamedRange("twp_rates") { Scope = "Sheet1", UseScope = true };
            table.Cells.Add(new Cell(0.1, 0, 0));
            table.Cells.Add(new Cell(new DateTime(2024, 12, 31), 1, 0));
            exported.Add(table);

            var scenario = ExcelDataConverter.ConvertToExcelScenario(exported, "Plan", "first draft");
            var ranges = ExcelDataConverter.ConvertToExcelData(scenario);

            Assert.Equal("Plan", scenario.Title);
            // Each cell becomes one value: two single values plus the two cells of the table.
            Assert.Equal(4, scenario.Values.Count);
            // Ranges come back in the order they were exported.
            Assert.Equal(new object[] { "tw_ia_income", "tw_language", "twp_rates" }, ranges.Select(r => r.Name));
            Assert.Equal(123456.789, ranges[0].Cells.Single().Value);
            // Single values carry no row index, while table cells keep theirs.
            Assert.Null(ranges[0].Cells.Single().RowIndex);
            Assert.Equal("de", ranges[1].Cells.Single().Value);
            Assert.Equal("Sheet1", ranges[2].Scope);
            Assert.True(ranges[2].UseScope);
            // Value types survive the scenario, so a double and a DateTime come back as such.
            Assert.Equal(new object[] { 0.1, new DateTime(2024, 12, 31) }, ranges[2].Cells.Select(c => c.Value));
            Assert.Equal(new int?[] { 0, 1 }, ranges[2].Cells.Select(c => c.RowIndex));
        }
    }
}
