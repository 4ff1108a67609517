using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Utilities.Office;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelLogic.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin;
using Xunit;
using Excel = NetOffice.ExcelApi.Application;

namespace LorroTia.SelneRel.Modules.ExcelLogic.Tests
{
    /// <summary>
    /// The shipped template opened as the program's Excel module (020) opens it, with the TaxAnalyzer COM add-in
    /// connected when Excel starts, as Excel does for the registered add-in.
    /// </summary>
    public class TemplateSessionTests
    {
        private static readonly string Template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExcelTemplates", "TaxOverview.xltx");

        [Fact]
        public void VariantValuesFilledThroughTheAddInAreReadBackFromTheTemplate()
        {
            SkipAddInConfigurationSwitchOnMono();
            Action<Excel> connect = application => new AddIn().OnConnection(application);
            Excel.LoadAtStartup.Add(connect);
            try
            {
                using (var session = ExcelSession.OpenWorkbook(Template, null, null))
                {
                    var addIn = (AddIn)session.GetComAddIn("TaxAnalyzer.AddinModule");
                    var values = ExcelDataConverter.ConvertToExcelData(new Collection<ExportObject>
                    {
                        new ExportObject("tw_Year", "2024"),
                        new ExportObject("tw_Canton", "NW"),
                        new ExportObject("tw_Municipality", "Seewil"),
                        new ExportObject("tw_ChildrenCount", 2d),
                        new ExportObject("tw_language", "fr"),
                        new ExportObject("tw_NotInTheTemplate", 1d)
                    });

                    addIn.FillValues(BinarySerializer.SerializeBinary(values.ToList()), false);
                    var read = BinarySerializer.DeserializeBinary<List<NamedRange>>(addIn.ReadValues(true))
                        .Where(range => SelneRelValuesFilter.Instance.DoProcess(range.Name))
                        .ToDictionary(range => range.Name, range => range.Cells.Single().Value);

                    Assert.Equal("TaxOverview.xltx", session.WorkbookName);
                    // 020's template pool lists a file by its TW_ID property.
                    Assert.Contains(ExcelFileHelper.ReadCustomStringProperties(Template), p => p.Key == "TW_ID" && p.Value == "TaxOverview");
                    Assert.Equal(new[] { "tw_language", "tw_Year", "tw_Canton", "tw_Municipality", "tw_PartnershipType", "tw_DenominationLeading", "tw_ChildrenCount" }, read.Keys);
                    Assert.Equal("2024", read["tw_Year"]);
                    Assert.Equal("NW", read["tw_Canton"]);
                    Assert.Equal("Seewil", read["tw_Municipality"]);
                    Assert.Equal(2d, read["tw_ChildrenCount"]);
                    Assert.Equal("fr", read["tw_language"]);
                    Assert.Null(read["tw_PartnershipType"]);
                }
            }
            finally
            {
                Excel.LoadAtStartup.Remove(connect);
            }
        }

        /// <summary>
        /// The add-in points the AppDomain at its own .config through System.Configuration.ClientConfigPaths,
        /// which Mono lacks; there the step is taken as done (Excel's loader gives the add-in its .config).
        /// </summary>
        private static void SkipAddInConfigurationSwitchOnMono()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }

            var configuration = typeof(AddIn).Assembly.GetType("LorroTia.SelneRel.TaxAnalyzer.Addin.ConfigurationHandler");
            var handler = configuration.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            configuration.GetField("initialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, true);
        }
    }
}
