using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ExcelLogic.Logic
{
    /// <summary>
    /// Converts the modules' export data and stored Excel scenarios into the named ranges the TaxAnalyzer
    /// add-in writes into a workbook, and the ranges read back from a workbook into a scenario.
    /// </summary>
    public static class ExcelDataConverter
    {
        /// <summary>
        /// One range per export object, named by its key, holding the value as the range's default cell.
        /// Values Excel cannot hold (enums and other objects) go as their text.
        /// </summary>
        public static IList<NamedRange> ConvertToExcelData(ICollection<ExportObject> exportObjects)
        {
            return exportObjects.Select(exportObject =>
            {
                var namedRange = new NamedRange(exportObject.Key);
                namedRange.Cells.Add(new Cell(ToCellValue(exportObject.Value)));
                return namedRange;
            }).ToList();
        }

        /// <summary>
        /// The scenario's values, one range per name and scope; a scoped value goes only to its sheet.
        /// </summary>
        public static IList<NamedRange> ConvertToExcelData(ExcelScenario scenario)
        {
            return scenario.Values
                .GroupBy(value => new { value.Name, value.Scope })
                .Select(group =>
                {
                    var namedRange = new NamedRange(group.Key.Name) { Scope = group.Key.Scope, UseScope = group.Key.Scope != null };
                    namedRange.Cells.AddRange(group.Select(value => new Cell(ParseValue(value), value.RowIndex, value.ColumnIndex)));
                    return namedRange;
                })
                .ToList();
        }

        /// <summary>
        /// A new scenario with the given title and comment, holding every cell of the ranges.
        /// </summary>
        public static ExcelScenario ConvertToExcelScenario(ICollection<NamedRange> namedRanges, string name, string comment)
        {
            var now = DateTime.Now;
            var scenario = new ExcelScenario { Title = name, Comment = comment, CreationDate = now, ModificationDate = now };
            scenario.Values = ToExcelValues(namedRanges, scenario.Id);
            return scenario;
        }

        /// <summary>
        /// Replaces the scenario's values by the cells of the ranges.
        /// </summary>
        public static void UpdateExcelScenario(ExcelScenario scenario, ICollection<NamedRange> namedRanges)
        {
            scenario.Values = ToExcelValues(namedRanges, scenario.Id);
            scenario.ModificationDate = DateTime.Now;
        }

        private static Collection<ExcelValue> ToExcelValues(ICollection<NamedRange> namedRanges, int scenarioId)
        {
            return new Collection<ExcelValue>(namedRanges
                .SelectMany(range => range.Cells.Select(cell => new ExcelValue
                {
                    ExcelScenarioId = scenarioId,
                    Name = range.Name,
                    Scope = range.Scope,
                    Value = FormatValue(cell.Value),
                    ValueDataType = cell.Value?.GetType().FullName,
                    RowIndex = cell.RowIndex,
                    ColumnIndex = cell.ColumnIndex
                }))
                .ToList());
        }

        private static object ToCellValue(object value)
        {
            return value == null || value is string || value is DateTime || value is decimal || (value.GetType().IsPrimitive)
                ? value
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        // Doubles as round-trip text, everything else invariant.
        private static string FormatValue(object value)
        {
            return value is double number
                ? number.ToString("R", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object ParseValue(ExcelValue value)
        {
            var type = value.ValueDataType == null ? null : Type.GetType(value.ValueDataType);
            return type == null || value.Value == null
                ? value.Value
                : Convert.ChangeType(value.Value, type, CultureInfo.InvariantCulture);
        }
    }
}
