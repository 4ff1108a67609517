using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using Microsoft.Vbe.Interop.Forms;
using NetOffice.ExcelApi;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// One combo box of a variant: an ActiveX combo box on the worksheet, linked to a named cell whose name
    /// the worksheet functions take as argument. Its list comes from the business logic; its value is kept
    /// by a value persister while the list is reloaded (for example in another language).
    /// </summary>
    public abstract class ControlBase
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ControlBase));

        private IValuePersister valuePersister;

        /// <summary>The variant the control belongs to.</summary>
        protected VariantBase VariantBase { get; private set; }

        /// <summary>The combo box on the worksheet, once inserted or mapped.</summary>
        public ComboBox ComboBox { get; private set; }

        /// <summary>Name of the ActiveX object: variant prefix and key, then the control's own name.</summary>
        public string ControlName => string.Concat(VariantBase?.VariantPrefix, VariantBase?.VariantKey, GetControlName());

        /// <summary>Name of the linked cell (in the current language): variant prefix and key, then the cell's own name.</summary>
        public string CellName => string.Concat(VariantBase?.VariantPrefix, VariantBase?.VariantKey, GetCellName());

        /// <summary>
        /// The name under which the main program fills the value ("tw_" and the cell's own name); only the
        /// variant without key carries it.
        /// </summary>
        public string CellImportName => string.IsNullOrEmpty(VariantBase?.VariantKey) ? "tw_" + GetCellName() : null;

        public string LabelText => GetLabelText();

        public KeywordFieldType KeywordFieldType => GetKeywordFieldType();

        public ControlKind ControlKind => GetControlKind();

        public IList<string> DisplayStringList => GetDisplayStringList();

        /// <summary>The text shown in the combo box, empty while there is none.</summary>
        public string TryGetLocalizedComboBoxText => ComboBox?.Text ?? string.Empty;

        protected abstract string GetControlName();

        protected abstract string GetCellName();

        protected abstract ControlKind GetControlKind();

        protected virtual string GetLabelText() => GetControlName();

        protected virtual KeywordFieldType GetKeywordFieldType() => KeywordFieldType.List;

        protected virtual IList<string> GetDisplayStringList() => new List<string>();

        protected virtual IValuePersister GetValuePersister() => new ValuePersister();

        /// <summary>The value a new or emptied combo box shows: the first entry of its list.</summary>
        protected virtual string DefaultValue() => DisplayStringList.FirstOrDefault() ?? string.Empty;

        public void InitializeObject(VariantBase variant)
        {
            VariantBase = variant ?? throw new ArgumentNullException(nameof(variant));
            valuePersister = GetValuePersister();
        }

        protected ControlBase GetControl(ControlKind kind) => VariantBase.GetControl(kind);

        /// <summary>Finds this control's combo box on the workbook's sheets; true when there is one.</summary>
        public bool MapComboBox()
        {
            ComboBox = ActiveXLogic.GetComboBox(ControlName);
            return ComboBox != null;
        }

        /// <summary>Writes label and linked cell at the given cell and drops the combo box beside the label.</summary>
        public void InsertControls(int rowIndex, int columnIndex)
        {
            ExcelHandler.Instance.CreateControls(this, rowIndex, columnIndex);
            MapComboBox();
        }

        public void RemoveControl()
        {
            ActiveXLogic.RemoveComboBox(ControlName);
            if (ExcelHandler.Instance.HasCellName(CellName))
            {
                ExcelHandler.Instance.RemoveNamedCell(CellName);
            }

            ComboBox = null;
        }

        /// <summary>Keeps the shown value in the persister (values the persister cannot read are not kept).</summary>
        public void PersistValue()
        {
            if (string.IsNullOrEmpty(ComboBox?.Text))
            {
                return;
            }

            try
            {
                valuePersister.SaveValue(ComboBox.Text);
            }
            catch (InvalidCastException ex)
            {
                Logger.Debug(string.Format("Value '{0}' of control '{1}' is not kept.", ComboBox.Text, ControlName), ex);
            }
        }

        /// <summary>
        /// Fills the list again; the combo box then shows the kept value (kept first from the combo box when
        /// persistValues is set), else the default.
        /// </summary>
        public void ReloadComboBox(bool persistValues)
        {
            if (ComboBox == null)
            {
                return;
            }

            if (persistValues)
            {
                PersistValue();
            }

            var list = DisplayStringList;
            ComboBox.Clear();
            foreach (var item in list)
            {
                ComboBox.AddItem(item, Type.Missing);
            }

            var value = valuePersister.HasPersistedValue() ? valuePersister.GetValue() : null;
            if (string.IsNullOrEmpty(value) || (list.Count > 0 && !list.Contains(value)))
            {
                value = DefaultValue();
            }

            ComboBox.Text = value;
        }

        /// <summary>Completes typed text to the first list entry that starts with it (ignoring case).</summary>
        public void AutocompleteSelection()
        {
            var text = ComboBox?.Text;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var list = DisplayStringList;
            if (list.Contains(text))
            {
                return;
            }

            var match = list.FirstOrDefault(item => item != null && item.StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
            if (match != null)
            {
                ComboBox.Text = match;
            }
        }

        /// <summary>The cell the combo box on the given sheet is linked to, or null.</summary>
        public string LinkedCell(Worksheet worksheet) => ActiveXLogic.GetLinkedCell(ControlName, worksheet);
    }
}
