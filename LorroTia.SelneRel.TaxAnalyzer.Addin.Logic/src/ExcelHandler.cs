using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.ExcelLogic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel.Cache;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using VBIDE = NetOffice.VBIDEApi;
using ExcelApi = NetOffice.ExcelApi;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic
{
    /// <summary>
    /// Provides helper functionality for the excel application
    /// </summary>
    public class ExcelHandler
    {
        #region Private Static Fields

        private const string DOC_PROPERTY_WORKBOOK_ID = "tw_workbookid_comaddin";
        private const string DOC_PROPERTY_IDENTIFIER_FIVE_OLD = "twControlsPerSheet";
        private const string DOC_PROPERTY_FIVE_TEMPLATE_ID = "tw_id";
        private const string TAX_READ_VALUE_PREFIX = "tw_";
        private const string TAX_READ_VALUE_PREFIX_PERSIST = "twp_";
        private const string TAX_READ_VALUE_PREFIX_PERSIST_NOT_NULL = "twp0_";

        private static readonly IList<string> SpecialTemplateIds = new[]
                                                                   {
                                                                       "FinancialPlanning",
                                                                       "HomeFeasability",
                                                                       "LobContributions",
                                                                       "Savings3a",
                                                                       "AdditionalTaxation",
                                                                       "Budget",
                                                                       "SplittingPensionCapital",
                                                                       "PensionOrCapital",
                                                                   };

        #endregion

        #region Private Static Properties

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExcelHandler));

        #endregion

        #region Private Fields

        private Guid workbookGuid;

        private bool workbookLoaded;

        private static ExcelHandler instance;

        private ExcelApi.Workbook activeWorkbook;

        #endregion

        #region Public Static Properties

        /// <summary>
        /// Singleton instance of ExcelHandler object
        /// </summary>
        public static ExcelHandler Instance
        {
            get
            {
#pragma warning disable S2696
                // Lazy creation with no lock. Two threads arriving at the same time could each
                // build an instance.
                return instance ?? (instance = new ExcelHandler());
#pragma warning restore S2696
            }
        }

        #endregion

        #region Private Fields

        private readonly ConcurrentQueue<ExcelApi.Range> rangesToDispose = new ConcurrentQueue<ExcelApi.Range>();
        private readonly ConcurrentQueue<ExcelApi.Name> namesToDispose = new ConcurrentQueue<ExcelApi.Name>();

        #endregion

        private ExcelHandler()
        {
        }

        #region Public Properties

        // Supposed to return the Excel application instance of the workbook document
        // which is actual linked during runtime
        public ExcelApi.Application ExcelApplication { get; private set; }

        /// <summary>
        /// Workbook Guid of the active workbook.
        /// </summary>
        public Guid ActiveWorkbookGuid
        {
            get
            {
                return GetWorkbookGuid(ActiveWorkbook);
            }
        }

        /// <summary>
        /// Active workbook object of the workbook which is currently linked to
        /// this loaded Addin during runtime
        /// </summary>
        public ExcelApi.Workbook ActiveWorkbook
        {
            get
            {
                if (activeWorkbook != null)
                {
                    return activeWorkbook;
                }

                // An explicitly set workbook takes priority. Otherwise the application's active
                // workbook is used, or null if there is no application.
                return ExcelApplication != null ? ExcelApplication.ActiveWorkbook : null;
            }

            set
            {
                // Setting a workbook clears the cached Guid, so the next ActiveWorkbookGuid call
                // reads or creates this workbook's own id.
                workbookLoaded = false;
                activeWorkbook = value;
            }
        }

        #endregion

        /// <summary>
        /// Cause Excel to recalculate its formulas. Can be used to update all formula results
        /// after a client not managed by Excel changes the tw_language Excel-namedrange programmatically.
        /// </summary>
        public void RaiseFakeLanguageChange()
        {
            // Writing the current value back counts as a change to the cell. This makes Excel
            // recalculate the formulas that depend on tw_language.
            using (var nm = ActiveWorkbook.Names["tw_language", null, null])
            {
                var v = nm.RefersToRange.Value;
                nm.RefersToRange.Value = v;
            }
        }

        /// <summary>
        /// Initializes the excel handler
        /// </summary>
        /// <param name="excelApplication">The excel application which is linked
        /// to the controller during runtime</param>
        public void Initialize(object excelApplication)
        {
            if (excelApplication == null)
            {
                throw new ArgumentNullException("excelApplication");
            }

            workbookLoaded = false;
            // The raw COM application object is wrapped with no parent.
            ExcelApplication = new ExcelApi.Application(null, excelApplication);
        }

        /// <summary>
        /// Gets called when the excel logic addin gets deinitialized
        /// </summary>
        public void Deinitialize()
        {
            ExcelApplication?.Dispose();
        }

        /// <summary>
        /// Saves the specified property value to the custom excel documents
        /// properties with the specified property name
        /// </summary>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">The property value</param>
        public void SaveDocumentProperty(string propertyName, string value)
        {
            SaveDocumentProperty(ActiveWorkbook, propertyName, value);
        }

        /// <summary>
        /// Loads the specified document property
        /// </summary>
        /// <param name="propertyName">The name of group variant setting</param>
        /// <returns>The value of the document property</returns>
        public string LoadDocumentProperty(string propertyName)
        {
            return LoadDocumentProperty(ActiveWorkbook, propertyName);
        }

        /// <summary>
        /// Checks if the specified document property exists
        /// </summary>
        /// <param name="name">The property name</param>
        /// <returns>True or false</returns>
        public bool DocumentPropertyExists(string name)
        {
            return DocumentPropertyExists(ActiveWorkbook, name);
        }

        /// <summary>
        /// Inserts the function in active cell and/or shows up the function wizard
        /// </summary>
        /// <param name="function">Function name</param>
        /// <param name="showFunctionWizard">Bool value, if function wizard at least is shown</param>
        public void InsertFunction(string function, bool showFunctionWizard)
        {
            ExcelApplication.ActiveCell.Formula = function;

            if (showFunctionWizard)
            {
                ExcelApplication.Dialogs[XlBuiltInDialog.xlDialogFunctionWizard].Show();
            }
        }

        /// <summary>
        /// Remove a named cell with the specified name from the
        /// opened covariant workbook
        /// </summary>
        /// <param name="name">The name of the named cell to be removed</param>
        public void RemoveNamedCell(string name)
        {
            ActiveWorkbook.Names[name, Missing.Value, Missing.Value].Delete();
        }

        /// <summary>
        /// Creates an excel form control in the next available excel worksheet cell
        /// </summary>
        /// <param name="control">Control object</param>
        /// <param name="rowIndex">Actual row in the excel worksheet</param>
        /// <param name="columnIndex">Actual column in the excel worksheet</param>
        public void CreateControls(ControlBase control, int rowIndex, int columnIndex)
        {
            if (control == null)
            {
                return;
            }

            var labelCell = ExcelApplication.Cells[rowIndex, columnIndex];
            var valueCell = ExcelApplication.Cells[rowIndex, columnIndex + 1];

            labelCell.RowHeight = 17;
            labelCell.ColumnWidth = 21;
            labelCell.Formula = control.LabelText;

            valueCell.RowHeight = 17;
            valueCell.ColumnWidth = 21;
            valueCell.Name = control.CellName;

            // An import name is added only if no name like it exists yet. The value cell can then
            // carry both names.
            if (!string.IsNullOrEmpty(control.CellImportName)
                && !HasCellName(control.CellImportName))
            {
                valueCell.Name = control.CellImportName;
            }

            ActiveXLogic.CreateComboBox(
                control.ControlName,
                control.CellName,
                (double)valueCell.Left,
                (double)valueCell.Top,
                (double)valueCell.Width,
                (double)valueCell.Height,
                control.DisplayStringList);

            labelCell.Dispose();
            valueCell.Dispose();
        }

        public bool HasCellName(string name)
        {
            try
            {
                // A name that is not found throws from COM. That is why the catch block returns
                // false.
                var cell = ExcelApplication.ActiveWorkbook.Names[name];

                if (cell != null)
                {
                    cell.Dispose();
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Renames the cell name from the already created excel cell.
        /// The control is linked to this cell through it's cell name property
        /// </summary>
        /// <param name="name">The existing name of the cell</param>
        /// <param name="newName">The new cell name</param>
        public void RenameCellName(string name, string newName)
        {
            ((Name_)ActiveWorkbook.Names[name, Missing.Value, Missing.Value]).Name = newName;
        }

        /// <summary>
        /// Get cell value from the cached value.
        /// The cell value object is not disposed by this method.
        /// It is required for future usage
        /// </summary>
        /// <param name="cellName">The new cell name</param>
        public string GetCellValue(string cellName)
        {
            string result = string.Empty;

            using (var name = ActiveWorkbook.Names[cellName])
            {
                if (name != null)
                {
                    using (var cell = name.RefersToRange)
                    {
                        if (cell != null && cell.Value != null)
                        {
                            result = cell.Value.ToString();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Renames a function name
        /// </summary>
        /// <param name="name">The name of the function which is going to be renamed</param>
        /// <param name="newName">The new function name</param>
        public void TryReplaceFunctionName(string name, string newName)
        {
            foreach (var cachedFunction in FunctionCache.Instance.CachedFunctions)
            {
                // Test if the function is used
                if (!cachedFunction.RangeToFunctions.Any(fm => fm.Formula.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    continue;
                }

                // Sheets whose scenarios are protected are skipped, as the replace would fail on
                // them.
                if (cachedFunction.Sheet.ProtectScenarios)
                {
                    continue;
                }

                // Replace is case-insensitive and matches any part of a cell. Every occurrence of
                // the name on the sheet changes, not only the function call.
                cachedFunction.Sheet.Cells.Replace(
                    name,
                    newName,
                    XlLookAt.xlPart,
                    XlSearchOrder.xlByColumns,
                    false,
                    false);

                Logger.DebugFormat("Successfully renamed function '{0}' to '{1}'", name, newName);
            }
        }

        /// <summary>
        /// Adds an name to an already existing named cell
        /// </summary>
        /// <param name="cellName">Cell name name of the control</param>
        /// <param name="additionalName">Additional cell name</param>
        public void AddNameToCell(string cellName, string additionalName)
        {
            if (HasCellName(cellName))
            {
                using (var name = ActiveWorkbook.Names[cellName])
                {
                    name.Name = additionalName;
                }
            }
        }

        public void ReplaceOldCellNames()
        {
            foreach (var oldCellName in OldCellNames.OldNameToNewNameDictionary)
            {
                // A name is renamed only when the new name is not yet taken. This avoids a clash
                // and makes repeated runs harmless.
                if (this.HasCellName(oldCellName.Key) && !this.HasCellName(oldCellName.Value))
                {
                    this.RenameCellName(oldCellName.Key, oldCellName.Value);
                }
            }
        }

        public void UpdateCombobxLinkedCellValues()
        {
            try
            {
                // Only visible worksheets are checked. Hidden sheets keep their dropdown values as
                // they are.
                foreach (var worksheet in from s in ActiveWorkbook.Sheets.OfType<Worksheet>() where s.Visible == XlSheetVisibility.xlSheetVisible select s)
                {
                    using (worksheet)
                    {
                        try
                        {
                            foreach (var variant in VariantHandler.Instance.VariantsOfCurrentWorkbook)
                            {
                                foreach (var control in variant.Controls)
                                {
                                    if (worksheet.ProtectScenarios)
                                    {
                                        continue;
                                    }

                                    var replacement = control.LinkedCell(worksheet);

                                    if (!string.IsNullOrEmpty(replacement) && this.HasCellName(replacement))
                                    {
                                        using (var name =
                                            ActiveWorkbook.Names[
                                                replacement, Missing.Value, Missing.Value])
                                        {
                                            ExcelApi.Range range = null;

                                            try
                                            {
                                                range = name.RefersToRange;
                                                if (range.Value != null)
                                                {
                                                    var possibleIncorrectCellValue = range.Value.ToString();

                                                    // A stored value is replaced by the list entry it
                                                    // matches when case is ignored. This makes the cell
                                                    // match the dropdown's text exactly. Values that
                                                    // match no entry stay as they are.
                                                    var correctValue =
                                                        control.DisplayStringList.FirstOrDefault(
                                                            ds =>
                                                            string.Equals(
                                                                ds,
                                                                possibleIncorrectCellValue,
                                                                StringComparison.CurrentCultureIgnoreCase));

                                                    if (correctValue != null)
                                                    {
                                                        name.RefersToRange.Value = correctValue;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                // Any failure reading one linked cell stops the
                                                // whole update, including all remaining sheets.
                                                return;
                                            }
                                            finally
                                            {
                                                range?.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Updating combobox linked cell values: unprotect worksheet failed.", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Replacing incorrect combobox linked cell values failed.", ex);
            }
        }

        /// <summary>
        /// Removes just the links to the old VBA XLA addin
        /// </summary>
        public void ReplaceOldLinks()
        {
            try
            {
                using (new ExcelFreezer())
                {
                    // Get base name
                    string baseName = string.Empty;

                    foreach (var item in ActiveWorkbook.Sheets)
                    {
                        using (var sheet = item as Worksheet)
                        {
                            if (sheet == null)
                            {
                                continue;
                            }

                            using (var range = sheet.Cells.Find(
                            "TaxAnalyzer.xla",
                            Missing.Value,
                            XlFindLookIn.xlFormulas,
                            XlLookAt.xlPart,
                            XlSearchOrder.xlByColumns,
                            XlSearchDirection.xlNext,
                            false,
                            false))
                            {
                                if (range == null || range.Formula == null)
                                {
                                    continue;
                                }

                                var formular = range.Formula.ToString();

                                if (formular.Contains("TaxAnalyzer.xla'!"))
                                {
                                    // Skip past the 17-character marker "TaxAnalyzer.xla'!", so
                                    // idx is the index just after the "!". Example: if the marker
                                    // starts at 10, idx is 27.
                                    var idx = formular.IndexOf("TaxAnalyzer.xla'!", StringComparison.Ordinal) + 17;
                                    // This is the last quote found in the first idx characters. It
                                    // is the quote before "!", so the substring taken is
                                    // "'...TaxAnalyzer.xla'!", ending at idx. The search must stop
                                    // before idx for that to hold.
                                    var idx2 = formular.IndexOf("'", 0, idx, StringComparison.Ordinal);

                                    // The extracted base name runs from that quote through the
                                    // "!". Replacing it with an empty string turns a call into the
                                    // external add-in into a plain local function call.
                                    baseName = formular.Substring(idx2, idx - idx2);

                                    // Only the first sheet that contains a link supplies the base
                                    // name. Every sheet is then cleaned with that one prefix.
                                    break;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(baseName))
                    {
                        foreach (var worksheet in this.ActiveWorkbook.Sheets)
                        {
                            using (var sheet = worksheet as Worksheet)
                            {
                                if (sheet == null)
                                {
                                    continue;
                                }

                                using (new Unprotector(sheet))
                                {
                                    using (var range = sheet.Cells.Find(
                                    baseName,
                                    Missing.Value,
                                    XlFindLookIn.xlFormulas,
                                    XlLookAt.xlPart,
                                    XlSearchOrder.xlByColumns,
                                    XlSearchDirection.xlNext,
                                    false,
                                    false))
                                    {
                                        // ProtectScenarios is checked inside the Unprotector. A
                                        // sheet that still reports it here is left untouched.
                                        if (sheet.ProtectScenarios || range == null)
                                        {
                                            continue;
                                        }

                                        sheet.Cells.Replace(
                                        baseName,
                                        string.Empty,
                                        XlLookAt.xlPart,
                                        XlSearchOrder.xlByColumns,
                                        false,
                                        false);
                                    }
                                }
                            }
                        }

                        // VBA code is only cleaned when a formula link was found. A workbook with
                        // no such formula keeps its macro references.
                        this.ReplaceOldVbCode();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Replacing old links failed.", ex);
            }
        }

        public bool RemoveWorkbookGuid(ExcelApi.Workbook wb)
        {
            if (this.DocumentPropertyExists(wb, DOC_PROPERTY_WORKBOOK_ID))
            {
                this.RemoveDocumentProperty(wb, DOC_PROPERTY_WORKBOOK_ID);
                return true;
            }

            return false;
        }

        public void SwitchUserLanguage()
        {
            if (this.HasCellName("tw_language"))
            {
                using (var name = this.ActiveWorkbook.Names["tw_language"])
                {
                    this.SwitchUserLanguage(name.RefersToRange);
                }
            }
        }

        public void SwitchUserLanguage(ExcelApi.Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            // An empty language cell leaves the user language as it is.
            if (range.Value == null)
            {
                return;
            }

            var language_value = range.Value.ToString();

            // Unknown language codes are ignored.
            if (LanguageHandler.Instance.IsValidLanguage(language_value))
            {
                LanguageHandler.Instance.SetUserLanguage(language_value, this.ActiveWorkbookGuid);
            }
        }

        public void ActiveWorkbookChanged()
        {
            workbookLoaded = false;
        }

        public bool IsFiveTemplate()
        {
            if (DocumentPropertyExists(DOC_PROPERTY_IDENTIFIER_FIVE_OLD))
            {
                // Newly opened 3.9 workbook (XMLDocument, but already saved once as excel addin)
                return true;
            }

            if (DocumentPropertyExists("TaxAnalyzerSettingCount"))
            {
                // Newly opened 4.4 workbook (already saved once as excel addin)
                return true;
            }

            if (IsSpecialFiveTemplate())
            {
                // Newly opened workbook in english or old special workbook
                return true;
            }

            return false;
        }

        public bool IsSpecialFiveTemplate()
        {
            // Id's in workbooks are not the same as defined in
            // FiveLogic.cs SpecialTemplates.
            // This check definitely implements a lower coupling, although
            // this information is redundantly maintained and stored in SelneRel5/FiveLogic.SelneRel.cs
            if (this.DocumentPropertyExists(DOC_PROPERTY_FIVE_TEMPLATE_ID))
            {
                string id = this.LoadDocumentProperty(DOC_PROPERTY_FIVE_TEMPLATE_ID);
                // Template ids are matched against the special list without regard to case.
                return SpecialTemplateIds.Any(knownWorkbookId => id.Equals(knownWorkbookId, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Checks obsolete versions of specia workbooks which do not have a document property ID.
                if (this.IsOldSpecialFiveTemplate())
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsOldSpecialFiveTemplate()
        {
            // Checking three worksheets seems enough to distinguish form other templates
            bool c = false, l = false, n = false;

            using (var sheets = this.ActiveWorkbook.Worksheets)
            {
                foreach (var item in sheets)
                {
                    using (var worksheet = item as Worksheet)
                    {
                        if (worksheet != null)
                        {
                            if (worksheet.Name.Equals("code", StringComparison.OrdinalIgnoreCase))
                            {
                                c = true;
                            }

                            if (worksheet.Name.Equals("lizenzierung", StringComparison.OrdinalIgnoreCase))
                            {
                                l = true;
                            }

                            if (worksheet.Name.Equals("listenbereiche", StringComparison.OrdinalIgnoreCase))
                            {
                                n = true;
                            }
                        }
                    }
                }
            }

            // Only a workbook that has all three sheets counts as an old special template.
            return c & l & n;
        }

        public void Recalc()
        {
            this.ExcelApplication.CalculateFull();
        }

        public void FillNamedRangesInWorkbook(ICollection<NamedRange> namedRanges)
        {
            // For faster processing create a dictionary by name and
            // consider only names with no scope, so names which
            // scope is the workbook.
            var idx = namedRanges.Where(p => p.UseScope == false || p.Scope == null)
                .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);

            foreach (var name in this.ActiveWorkbook.Names)
            {
                this.FillRange(name, name.Name, idx);
                // The name wrappers are disposed in the background once the loop ends.
                this.namesToDispose.Enqueue(name);
            }

            this.DisposeAsync();
        }

        public void FillNamedRangesInWorksheets(ICollection<NamedRange> namedRanges)
        {
            // For each worksheet gather corresponding names.
            var worksheets = this.ActiveWorkbook.Worksheets;

            foreach (Worksheet worksheet in worksheets)
            {
                var idx = namedRanges.Where(
                    p => p.UseScope == false || string.Equals(p.Scope, worksheet.CodeName))
                    .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);

                foreach (var name in worksheet.Names)
                {
                    var nameRangeNamePlain = this.ExtractNameRangeName(name.Name);

                    this.FillRange(name, nameRangeNamePlain, idx);
                }
            }

            worksheets.Dispose();
        }

        /// <summary>
        /// Read named ranges in workbook.
        /// </summary>
        /// <returns>named ranges</returns>
        public IList<NamedRange> ReadNamedRangesInWorkbook()
        {
            // Result holds contents read from worksheets.
            var result = new Collection<NamedRange>();

            foreach (var name in this.ActiveWorkbook.Names)
            {
                if (this.DoProcess(name.Name))
                {
                    // Every API call translates into expensive COM interop crossings.
                    var range = this.ReadRange(name, name.Name);

                    if (range != null)
                    {
                        result.Add(range);
                    }
                }

                this.namesToDispose.Enqueue(name);
            }

            this.DisposeAsync();
            return result;
        }

        /// <summary>
        /// Reads contents of named ranges in each worksheet.
        /// </summary>
        /// <returns>The named ranges contents.</returns>
        public IList<NamedRange> ReadNamedRangesInWorksheets()
        {
            // Result holds contents read from worksheets.
            var result = new Collection<NamedRange>();

            using (var worksheets = this.ActiveWorkbook.Worksheets)
            {
                foreach (Worksheet worksheet in worksheets)
                {
                    using (var names = worksheet.Names)
                    {
                        foreach (var name in names)
                        {
                            var nameRangeNamePlain = this.ExtractNameRangeName(name.Name);

                            if (this.DoProcess(nameRangeNamePlain))
                            {
                                // Every API call translates into expensive COM interop crossings.
                                var range = this.ReadRange(name, nameRangeNamePlain);

                                if (range != null)
                                {
                                    // The worksheet's CodeName is recorded so that
                                    // FillNamedRangesInWorksheets can later match it to the same
                                    // sheet.
                                    range.Scope = worksheet.CodeName;
                                    result.Add(range);
                                }
                            }

                            name.Dispose();
                        }
                    }

                    worksheet.Dispose();
                }
            }

            return result;
        }

        public bool IsActiveSheetProtected()
        {
            var sheet = this.ActiveWorkbook.ActiveSheet as Worksheet;

            return IsWorksheetProtected(sheet);
        }

        public bool IsAnySheetProtected()
        {
            var any = false;

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (Worksheet sheet in this.ActiveWorkbook.Worksheets)
            {
                if (IsWorksheetProtected(sheet))
                {
                    any = true;
                    // The loop breaks before Dispose, so the protected sheet's wrapper is not
                    // disposed here.
                    break;
                }

                sheet.Dispose();
            }

            return any;
        }

        private void ReplaceOldVbCode()
        {
            if (ActiveWorkbook.HasVBProject)
            {
                using (var vbp = ActiveWorkbook.VBProject)
                {
                    // A locked project cannot be read. In that case its components are not touched
                    // at all.
                    if (vbp.Protection != VBIDE.Enums.vbext_ProjectProtection.vbext_pp_locked && vbp != null)
                    {
                        using (var components = vbp.VBComponents)
                        {
                            if (components != null)
                            {
                                foreach (var component in components)
                                {
                                    if (component == null)
                                    {
                                        continue;
                                    }

                                    using (var compm = component.CodeModule)
                                    {
                                        if (compm != null)
                                        {
                                            // CountOfLines is read again on every pass, so the
                                            // bound shrinks as lines are deleted.
                                            for (var i = 1; i <= compm.CountOfLines; i++)
                                            {
                                                var lineContent = compm.Lines(i, 1);
                                                if (!string.IsNullOrWhiteSpace(lineContent))
                                                {
                                                    if (lineContent.Contains("TaxAnalyzer.xla!"))
                                                    {
                                                        compm.DeleteLines(i, 1);
                                                        // Stepping i back re-reads the line that moved up
                                                        // into the deleted line's place. Without it, the
                                                        // line directly after a deleted line would be
                                                        // skipped.
                                                        i--;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Excel Utilities

        private Guid GetWorkbookGuid(ExcelApi.Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            // The Guid is cached until ActiveWorkbook is set, ActiveWorkbookChanged runs or
            // Initialize runs. Until then, every workbook passed in gets the same cached value.
            if (!this.workbookLoaded)
            {
                // Load or add document property with guid
                var guidStr = string.Empty;

                if (!this.DocumentPropertyExists(workbook, DOC_PROPERTY_WORKBOOK_ID))
                {
                    // The first access writes a new random Guid into the workbook. From then on
                    // the workbook keeps its identity across saves.
                    this.SaveDocumentProperty(workbook, DOC_PROPERTY_WORKBOOK_ID, Guid.NewGuid().ToString());
                }

                // Guid.Parse throws if the stored text is not a Guid.
                var id = Guid.Parse(this.LoadDocumentProperty(workbook, DOC_PROPERTY_WORKBOOK_ID));

                Logger.DebugFormat("Workbook Guid is '{0}' of workbook '{1}'", guidStr, id);

                this.workbookGuid = id;
                this.workbookLoaded = true;
            }

            return this.workbookGuid;
        }

        private void SaveDocumentProperty(ExcelApi.Workbook workbook, string propertyName, string value)
        {
            using (var properties = workbook.CustomDocumentProperties as DocumentProperties)
            {
                if (null == properties)
                {
                    return;
                }

                // The property is created with LinkToContent false and string type. Later saves
                // only overwrite its value.
                if (!this.DocumentPropertyExists(workbook, propertyName))
                {
                    properties.Add(
                                   propertyName,
                                   false,
                                   MsoDocProperties.msoPropertyTypeString,
                                   value,
                                   Missing.Value);
                }
                else
                {
                    using (var p = properties[propertyName])
                    {
                        p.Value = value;
                    }
                }
            }
        }

        private string LoadDocumentProperty(ExcelApi.Workbook workbook, string propertyName)
        {
            var properties = workbook.CustomDocumentProperties as DocumentProperties;

            if (null == properties)
            {
                return string.Empty;
            }

            using (var property = properties[propertyName])
            {
                // A missing property throws. Callers check with DocumentPropertyExists first.
                return property.Value.ToString();
            }
        }

        private bool DocumentPropertyExists(ExcelApi.Workbook workbook, string name)
        {
            using (var properties = workbook.CustomDocumentProperties as DocumentProperties)
            {
                if (null == properties)
                {
                    return false;
                }

                foreach (var property in properties)
                {
                    // Names are compared case-insensitively with the current culture. An existing
                    // property is therefore found whatever its case.
                    if (property.Name.ToLower(Thread.CurrentThread.CurrentCulture) == name.ToLower(Thread.CurrentThread.CurrentCulture))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private void RemoveDocumentProperty(ExcelApi.Workbook workbook, string name)
        {
            using (var properties = workbook.CustomDocumentProperties as DocumentProperties)
            {
                if (null == properties)
                {
                    return;
                }

                // Deleting a property that does not exist throws. RemoveWorkbookGuid checks that
                // it exists first.
                properties[name].Delete();
            }
        }

        private string ExtractNameRangeName(string nameRange)
        {
            // Worksheet-scoped names come back as "Sheet!Name". Only the part after the last "!"
            // is kept. Example: "Data!tw_rate" gives "tw_rate".
            return nameRange.Split('!').LastOrDefault();
        }

        private void FillRange(ExcelApi.Name namedRange, string nameRangeNamePlain, Dictionary<string, NamedRange> rangeNameToValues)
        {
            // Fill every named range that has a corresponding key in the dictionary.
            NamedRange nameRange;
            if (rangeNameToValues.TryGetValue(nameRangeNamePlain, out nameRange))
            {
                ExcelApi.Range range;
                try
                {
                    range = namedRange.RefersToRange;
                }
                catch
                {
                    return;
                }

                int row = range.Row;
                int column = range.Column;
                // The cell with neither a row nor a column index is the fallback value. It is used
                // for every cell in the range that has no cell of its own. SingleOrDefault throws
                // if there is more than one.
                var nameRangeDefaultCell = nameRange.Cells.SingleOrDefault(p => p.ColumnIndex == null && p.RowIndex == null);

                foreach (ExcelApi.Range rangeCell in range.Cells)
                {
                    // Formula cells and locked cells on protected sheets are never overwritten.
                    if (!(bool)rangeCell.HasFormula && rangeCell.AllowEdit)
                    {
                        // Positions are relative to the top-left cell of the range. Example: if
                        // the range starts at C5, cell D7 becomes row 2, column 1.
                        var relativeRowIndex = rangeCell.Row - row;
                        var relativeColIndex = rangeCell.Column - column;

                        // Look for a cell with the relative reference in the dictionary.
                        var cellExists = nameRange.Cells.SingleOrDefault(p => p.RowIndex == relativeRowIndex && p.ColumnIndex == relativeColIndex);

                        // Scoping:
                        // In case no scoped name could be found the workbook scoped name
                        // is used.
                        cellExists = cellExists ?? nameRangeDefaultCell;
                        if (cellExists != null)
                        {
                            // If overwriting the scoped name is mandatory (like for "twp_")
                            // leave out the condition in the following if statement.
                            var cellValue = rangeCell.Value;
                            var nameRangeValue = cellExists.Value;

                            // Cells are left alone when nothing would change. A value that is
                            // equal but not a string is still written again.
                            if (cellValue == null && nameRangeValue == null)
                            {
                                // Do not write stuff into the cell
                                continue;
                            }

                            if (cellValue != null && nameRangeValue != null)
                            {
                                var cellValueType = cellValue.GetType();
                                var nameRangeValueType = nameRangeValue.GetType();

                                if (cellValueType == typeof(string) && nameRangeValueType == typeof(string))
                                {
                                    var strCellValue = (string)cellValue;
                                    var strNameRangeValue = (string)nameRangeValue;

                                    if (string.Equals(strCellValue, strNameRangeValue, StringComparison.Ordinal))
                                    {
                                        // Do not write stuff into the cell
                                        continue;
                                    }
                                }
                            }

                            rangeCell.Value = nameRangeValue;
                        }

                        // The cell wrappers are queued and disposed later in the background by
                        // DisposeNetOfficeObjects. They are not released here.
                        rangesToDispose.Enqueue(rangeCell);
                    }
                }
                rangesToDispose.Enqueue(range);
            }
        }

        private bool IsWorksheetProtected(Worksheet sheet)
        {
            if (sheet != null)
            {
                if (sheet.ProtectContents || sheet.ProtectDrawingObjects || sheet.ProtectScenarios)
                {
                    return true;
                }
            }

            return false;
        }

        public void SheetChange(object range)
        {
            // Without variants in the current workbook, sheet changes are ignored and no COM range
            // wrapper is created.
            if (!VariantHandler.Instance.VariantsOfCurrentWorkbook.Any())
            {
                return;
            }

            using (var r = new ExcelApi.Range(null, range))
            {
                this.SheetChange(r);
            }
        }

        private void SheetChange(ExcelApi.Range range)
        {
            if (range == null || range.Address == null)
            {
                return;
            }

            // Test if the tw_language cell was changed:
            // the changed cell address must be the cell address the getter yields.
            if (!this.HasCellName("tw_language"))
            {
                return;
            }

            var cellResult = this.ActiveWorkbook.Names["tw_language"];

            // Only a change to the tw_language cell itself triggers the language switch.
            if (range.Address == cellResult.RefersToRange.Address)
            {
                // Current values are persisted before the language changes, so the controls reload
                // with them afterwards.
                foreach (var v in VariantHandler.Instance.VariantsOfCurrentWorkbook)
                    v.PersistValues();

                this.SwitchUserLanguage(range);

                // ExcelFreezer is held while all variants reload their controls.
                using (new ExcelFreezer())
                {
                    foreach (var variant in VariantHandler.Instance.VariantsOfCurrentWorkbook)
                    {
                        variant.ReloadControls(false);
                    }
                }

                cellResult.Dispose();
            }
        }

        private NamedRange ReadRange(ExcelApi.Name namedRange, string nameRangePlain)
        {
            // UseScope true means the value is written back only to the sheet named by Scope.
            // Without a Scope, it goes to names at workbook level.
            var result = new NamedRange(nameRangePlain) { UseScope = true };
            ExcelApi.Range range;
            try
            {
                range = namedRange.RefersToRange;
            }
            catch
            {
                return null;
            }

            int row = range.Row;
            int column = range.Column;

            foreach (ExcelApi.Range rangeCell in range.Cells)
            {
                // Formula cells are not read, so derived values are never stored and written back.
                if (!(bool)rangeCell.HasFormula)
                {
                    {
                        var relativeRowIndex = rangeCell.Row - row;
                        var relativeColIndex = rangeCell.Column - column;
                        result.Cells.Add(new Cell(rangeCell.Value, relativeRowIndex, relativeColIndex));
                    }
                    rangesToDispose.Enqueue(rangeCell);
                }
            }
            rangesToDispose.Enqueue(range);

            // "twp0_" names never carry null values. If every cell is null, the whole name is
            // dropped. Otherwise only the null cells are removed.
            if (result.Name.StartsWith(TAX_READ_VALUE_PREFIX_PERSIST_NOT_NULL, StringComparison.OrdinalIgnoreCase))
            {
                // Do not write new values back
                if (result.Cells.All(cell => cell.Value == null))
                {
                    return null;
                }

                // New values can be null, which can destroy
                // e.g. combobox ComboBox0 (DropDown) - Value is not in the list.
                var nullValueCells = result.Cells.Where(cell => cell.Value == null);

                result.Cells.RemoveRange(nullValueCells);
            }

            return result;
        }

        private bool DoProcess(string nameRangeName)
        {
            if (nameRangeName == null)
            {
                throw new ArgumentNullException("nameRangeName");
            }

            // Ignore formatting names.
            return nameRangeName.StartsWith(TAX_READ_VALUE_PREFIX, StringComparison.OrdinalIgnoreCase)
                   || nameRangeName.StartsWith(TAX_READ_VALUE_PREFIX_PERSIST, StringComparison.OrdinalIgnoreCase)
                   || nameRangeName.StartsWith(TAX_READ_VALUE_PREFIX_PERSIST_NOT_NULL, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This is fire-and-forget. The queues are concurrent because a later read can add entries
        /// while an earlier task is still draining them.
        /// </summary>
        private void DisposeAsync()
        {
            var taskFactory = new TaskFactory();

            taskFactory.StartNew(() => this.DisposeNetOfficeObjects());
        }

        private void DisposeNetOfficeObjects()
        {
            // Cleanup after we read from work book.
            while (this.rangesToDispose.TryDequeue(out ExcelApi.Range range))
            {
                if (range != null)
                {
                    try
                    {
                        range.Dispose();
                    }
                    catch (Exception err)
                    {
                        Logger.Warn("Unable to dispose range.", err);
                    }
                }
            }

            while (this.namesToDispose.TryDequeue(out ExcelApi.Name name))
            {
                if (name != null)
                {
                    try
                    {
                        name.Dispose();
                    }
                    catch (Exception err)
                    {
                        Logger.Warn("Unable to dispose name.", err);
                    }
                }
            }
        }

        #endregion
    }
}
