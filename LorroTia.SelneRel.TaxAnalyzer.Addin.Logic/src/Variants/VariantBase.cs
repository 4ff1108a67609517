/*
 * Manages the worksheet controls of one variant as a group. A subclass supplies the variant type,
 * the prefix, the control set and the default values. This base either maps existing combo boxes
 * or inserts new controls downward from the active cell, and it attaches event handlers to each
 * control. Click methods reload the combo boxes of other, dependent controls, while Change methods
 * run AutocompleteSelection on the control of the same kind. Controls are found by ControlKind
 * through SingleOrDefault, so each kind may appear at most once in Controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.ExcelLogic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using NetOffice.ExcelApi;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    public abstract partial class VariantBase
    {
        /// <summary>
        /// Stores the key and records the GUID of whichever workbook is active at construction
        /// time, tying the variant to that workbook.
        /// </summary>
        protected VariantBase(string key)
        {
            VariantKey = key;
            // Read once here, so if the user later switches to another workbook, this value still
            // names the original one.
            Workbook = ExcelHandler.Instance.ActiveWorkbookGuid;
        }

        protected abstract VariantType GetVariantType();

        protected abstract string GetVariantPrefix();

        public string VariantKey { get; private set; }
        /// <summary>
        /// Evaluated on every access by calling the subclass's GetVariantType, so the result is not
        /// cached.
        /// </summary>
        public VariantType VariantType => GetVariantType();
        /// <summary>
        /// Like VariantType, this calls the abstract method on every read.
        /// </summary>
        public string VariantPrefix => GetVariantPrefix();
        public Guid Workbook { get; private set; }
        /// <summary>
        /// List order matters: InsertControls places the controls on consecutive rows in this
        /// order, and every bulk operation iterates in it.
        /// </summary>
        internal readonly IList<ControlBase> Controls = new List<ControlBase>();

        protected abstract void InitializeControls();

        protected abstract void SetDefaultValues();

        /// <summary>
        /// Appends without any check, so adding a second control of an existing ControlKind makes
        /// later SingleOrDefault lookups for that kind throw InvalidOperationException.
        /// </summary>
        public void AddControl(ControlBase controlBase)
        {
            Controls.Add(controlBase);
        }

        /// <summary>
        /// Attaches to combo boxes that already exist. Reloading and handler wiring happen only for
        /// controls whose MapComboBox returns true, so a control that fails to map is left without
        /// handlers.
        /// </summary>
        public void MapControls()
        {
            using (new ExcelFreezer())
            {
                // Runs before the loop, so the loop works on whatever Controls holds once the
                // subclass has initialized it.
                InitializeControls();
                foreach (var controlBase in Controls)
                {
                    if (controlBase.MapComboBox())
                    {
                        // The true argument is passed in the same position as ReloadControls'
                        // persistValues.
                        controlBase.ReloadComboBox(true);
                        AddEventHandler(controlBase);
                    }
                }
            }
        }

        /// <summary>
        /// Places every control on the sheet, starting at the active cell and moving one row down
        /// per control. Handlers are attached as each control is placed, and the defaults are set
        /// last.
        /// </summary>
        public void InsertControls()
        {
            using (new ExcelFreezer())
            {
                InitializeControls();
                // The active workbook is cast to _Workbook to reach its Application, whose
                // ActiveCell gives the anchor position for the first control.
                var activeCell = ((_Workbook)ExcelHandler.Instance.ActiveWorkbook).Application.ActiveCell;
                var rowIndex = activeCell.Row;
                var columnIndex = activeCell.Column;
                // Example: if the active cell is row 5, column 3, and there are three controls,
                // they go to (5,3), (6,3) and (7,3). The column stays fixed and only the row
                // advances.
                foreach (var controlBase in Controls)
                {
                    controlBase.InsertControls(rowIndex, columnIndex);
                    rowIndex++;
                    AddEventHandler(controlBase);
                }

                // Called only after every control is placed and has its handlers, so the default
                // values are applied to controls that already exist on the sheet.
                SetDefaultValues();
            }
        }

        /// <summary>
        /// Removes the controls from the sheet but leaves them in the Controls list. Their handlers
        /// are not detached here.
        /// </summary>
        public void RemoveControls()
        {
            using (new ExcelFreezer())
            {
                foreach (var controlBase in Controls)
                {
                    controlBase.RemoveControl();
                }
            }
        }

        /// <summary>
        /// Returns null when no control has this kind. SingleOrDefault throws if two controls share
        /// the kind.
        /// </summary>
        public ControlBase GetControl(ControlKind kind)
        {
            return Controls.SingleOrDefault(c => c.ControlKind == kind);
        }

        /// <summary>
        /// Returns the live list itself, not a copy, so changes made by the caller alter this
        /// variant's controls.
        /// </summary>
        public ICollection<ControlBase> GetControls()
        {
            return Controls;
        }

        /// <summary>
        /// Detaches handlers by calling the per-control overload for every entry in list order.
        /// </summary>
        public void RemoveEventHandler()
        {
            foreach (var control in Controls)
            {
                RemoveEventHandler(control);
            }
        }

        /// <summary>
        /// Attaches handlers to every control, including controls that MapControls skipped because
        /// mapping failed.
        /// </summary>
        public void AddEventHandler()
        {
            foreach (var control in Controls)
            {
                AddEventHandler(control);
            }
        }

        /// <summary>
        /// Reloads every control's combo box inside one freezer scope, passing persistValues
        /// through unchanged. It defaults to true.
        /// </summary>
        public void ReloadControls(bool persistValues = true)
        {
            using (new ExcelFreezer())
            {
                foreach (var control in Controls)
                {
                    control.ReloadComboBox(persistValues);
                }
            }
        }

        /// <summary>
        /// Calls PersistValue on each control in list order and runs outside any ExcelFreezer
        /// scope.
        /// </summary>
        public void PersistValues()
        {
            foreach (var control in Controls)
            {
                control.PersistValue();
            }
        }

        /// <summary>
        /// True as soon as any control has a non-null ComboBox. An empty list or a list of unmapped
        /// controls gives false.
        /// </summary>
        public bool IsMapped()
        {
            return Controls.Any(c => c.ComboBox != null);
        }

        /// <summary>
        /// Reloads only the ParishSecond combo box. It does nothing if no control of that kind
        /// exists, and it throws if there are two.
        /// </summary>
        protected virtual void DenominationTypeSecondClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecond);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void DenominationTypeSecondMigrationClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecondMigration);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void DenominationTypeLeadingClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeading);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void DenominationTypeLeadingMigrationClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeadingMigration);
                control?.ReloadComboBox(true);
            }
        }

        /// <summary>
        /// Reloads two dependents, ParishSecond and ParishLeading, in that order, within a single
        /// freezer scope. Either one is skipped if absent.
        /// </summary>
        protected virtual void MunicipalityClick()
        {
            using (new ExcelFreezer())
            {
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecond)?.ReloadComboBox(true);
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeading)?.ReloadComboBox(true);
            }
        }

        /// <summary>
        /// The migration counterpart of MunicipalityClick: it reloads the two migration parish
        /// controls.
        /// </summary>
        protected virtual void MunicipalityMigrationClick()
        {
            using (new ExcelFreezer())
            {
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecondMigration)
                    ?.ReloadComboBox(true);
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeadingMigration)
                    ?.ReloadComboBox(true);
            }
        }

        /// <summary>
        /// Reloads Municipality and then MunicipalityLegalBody. CantonChange also calls this
        /// method, so a canton change cascades to both.
        /// </summary>
        protected virtual void CantonClick()
        {
            using (new ExcelFreezer())
            {
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.Municipality)?.ReloadComboBox(true);
                Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityLegalBody)
                    ?.ReloadComboBox(true);
            }
        }

        protected virtual void CantonMigrationClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityMigration);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void CantonLegalBodyMigrationClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityLegalBodyMigration);
                control?.ReloadComboBox(true);
            }
        }

        /// <summary>
        /// A click on Year reloads the Municipality combo box. YearMigrationClick and
        /// YearLegalBodyClick below do the same for their own municipality kinds.
        /// </summary>
        protected virtual void YearClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.Municipality);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void YearMigrationClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityMigration);
                control?.ReloadComboBox(true);
            }
        }

        protected virtual void YearLegalBodyClick()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityLegalBody);
                control?.ReloadComboBox(true);
            }
        }

        /// <summary>
        /// Change handlers do not reload other controls. Each runs AutocompleteSelection on the
        /// control of its own kind and does nothing when that kind is absent. Unlike the Click
        /// handlers, most open no ExcelFreezer scope.
        /// </summary>
        protected virtual void WithSecondPillarChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.WithSecondPillar);
            control?.AutocompleteSelection();
        }

        protected virtual void WithSecondPillarMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.WithSecondPillarMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void DegreeOfRelationshipChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DegreeOfRelationship);
            control?.AutocompleteSelection();
        }

        protected virtual void DegreeOfRelationshipMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DegreeOfRelationshipMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void ChildrenCountChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ChildrenCount);
            control?.AutocompleteSelection();
        }

        protected virtual void ChildrenCountMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ChildrenCountMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void GenderSecondChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.GenderSecond);
            control?.AutocompleteSelection();
        }

        protected virtual void GenderSecondMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.GenderSecondMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void GenderLeadingChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.GenderLeading);
            control?.AutocompleteSelection();
        }

        protected virtual void GenderLeadingMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.GenderLeadingMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void ParishSecondChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecond);
            control?.AutocompleteSelection();
        }

        protected virtual void ParishSecondMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishSecondMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void ParishLeadingChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeading);
            control?.AutocompleteSelection();
        }

        protected virtual void ParishLeadingMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.ParishLeadingMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void DenominationTypeSecondChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DenominationTypeSecond);
            control?.AutocompleteSelection();
        }

        protected virtual void DenominationTypeSecondMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DenominationTypeSecondMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void DenominationTypeLeadingChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DenominationTypeLeading);
            control?.AutocompleteSelection();
        }

        protected virtual void DenominationTypeLeadingMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.DenominationTypeLeadingMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void PartnershipTypeChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.PartnershipType);
            control?.AutocompleteSelection();
        }

        protected virtual void PartnershipTypeMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.PartnershipTypeMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void MunicipalityChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.Municipality);
            control?.AutocompleteSelection();
        }

        protected virtual void MunicipalityLegalBodyChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityLegalBody);
            control?.AutocompleteSelection();
        }

        protected virtual void MunicipalityMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityMigration);
            control?.AutocompleteSelection();
        }

        /// <summary>
        /// Opens a freezer scope for both steps, so the nested scope inside CantonClick runs within
        /// this one.
        /// </summary>
        protected virtual void CantonChange()
        {
            using (new ExcelFreezer())
            {
                var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.Canton);
                // Without a Canton control there is nothing to autocomplete, and the dependent
                // reloads in CantonClick are also skipped.
                if (control == null)
                {
                    return;
                }

                control.AutocompleteSelection();
                // Runs after autocompletion, so Municipality and MunicipalityLegalBody reload once
                // the canton selection has been completed.
                CantonClick();
            }
        }

        protected virtual void CantonMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.CantonMigration);
            control?.AutocompleteSelection();
        }

        /// <summary>
        /// Only autocompletes Year. The Municipality reload comes from YearClick, not from this
        /// change handler.
        /// </summary>
        protected virtual void YearChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.Year);
            control?.AutocompleteSelection();
        }

        protected virtual void YearMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.YearMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void YearLegalBodyChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.YearLegalBody);
            control?.AutocompleteSelection();
        }

        protected virtual void LegalFormChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.LegalForm);
            control?.AutocompleteSelection();
        }

        protected virtual void LegalFormMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.LegalFormMigration);
            control?.AutocompleteSelection();
        }

        protected virtual void CantonLegalBodyMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.CantonLegalBodyMigration);
            control?.AutocompleteSelection();
        }

        /// <summary>
        /// Autocompletes the MunicipalityLegalBodyMigration control. Its combo box is reloaded
        /// separately by CantonLegalBodyMigrationClick.
        /// </summary>
        protected virtual void MunicipalityLegalBodyMigrationChange()
        {
            var control = Controls.SingleOrDefault(c => c.ControlKind == ControlKind.MunicipalityLegalBodyMigration);
            control?.AutocompleteSelection();
        }
    }
}
