using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using Microsoft.Vbe.Interop.Forms;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    public abstract partial class VariantBase
    {
        /// <summary>Wires the control's combo box events to the variant's handlers for the control's kind.</summary>
        private void AddEventHandler(ControlBase control)
        {
            // A control without a combo box has no events to wire, so it is skipped.
            if (control?.ComboBox == null)
            {
                return;
            }

            // Both attach and detach look up their delegates here, so they always pair up.
            GetHandlers(control.ControlKind, out var click, out var change);
            if (click != null)
            {
                control.ComboBox.Click += click;
            }

            if (change != null)
            {
                control.ComboBox.Change += change;
            }
        }

        /// <summary>
        /// Detaches exactly the delegates that AddEventHandler attaches for the same kind. A `-=`
        /// with a new delegate for the same method on this instance removes the attached one,
        /// because delegates with the same target and method are equal. Removing a handler that was
        /// never attached has no effect. A control without a combo box is skipped.
        /// </summary>
        private void RemoveEventHandler(ControlBase control)
        {
            if (control?.ComboBox == null)
            {
                return;
            }

            GetHandlers(control.ControlKind, out var click, out var change);
            if (click != null)
            {
                control.ComboBox.Click -= click;
            }

            if (change != null)
            {
                control.ComboBox.Change -= change;
            }
        }

        /// <summary>A click on a choice reloads the lists that depend on it; a change completes the typed text.</summary>
        private void GetHandlers(ControlKind kind, out MdcComboEvents_ClickEventHandler click, out MdcComboEvents_ChangeEventHandler change)
        {
            // Both outputs start as null, so a kind missing from the switch gets no handlers and
            // its combo box stays unwired.
            click = null;
            change = null;
            switch (kind)
            {
                case ControlKind.Year: click = YearClick; change = YearChange; break;
                case ControlKind.YearMigration: click = YearMigrationClick; change = YearMigrationChange; break;
                case ControlKind.YearLegalBody: click = YearLegalBodyClick; change = YearLegalBodyChange; break;
                case ControlKind.Canton: click = CantonClick; change = CantonChange; break;
                case ControlKind.CantonMigration: click = CantonMigrationClick; change = CantonMigrationChange; break;
                case ControlKind.CantonLegalBodyMigration: click = CantonLegalBodyMigrationClick; change = CantonLegalBodyMigrationChange; break;
                case ControlKind.Municipality: click = MunicipalityClick; change = MunicipalityChange; break;
                case ControlKind.MunicipalityMigration: click = MunicipalityMigrationClick; change = MunicipalityMigrationChange; break;
                // From here on several kinds get only a Change handler. A click on them attaches
                // nothing.
                case ControlKind.MunicipalityLegalBody: change = MunicipalityLegalBodyChange; break;
                case ControlKind.MunicipalityLegalBodyMigration: change = MunicipalityLegalBodyMigrationChange; break;
                case ControlKind.DenominationTypeLeading: click = DenominationTypeLeadingClick; change = DenominationTypeLeadingChange; break;
                case ControlKind.DenominationTypeLeadingMigration: click = DenominationTypeLeadingMigrationClick; change = DenominationTypeLeadingMigrationChange; break;
                case ControlKind.DenominationTypeSecond: click = DenominationTypeSecondClick; change = DenominationTypeSecondChange; break;
                case ControlKind.DenominationTypeSecondMigration: click = DenominationTypeSecondMigrationClick; change = DenominationTypeSecondMigrationChange; break;
                case ControlKind.ParishLeading: change = ParishLeadingChange; break;
                case ControlKind.ParishLeadingMigration: change = ParishLeadingMigrationChange; break;
                case ControlKind.ParishSecond: change = ParishSecondChange; break;
                case ControlKind.ParishSecondMigration: change = ParishSecondMigrationChange; break;
                case ControlKind.PartnershipType: change = PartnershipTypeChange; break;
                case ControlKind.PartnershipTypeMigration: change = PartnershipTypeMigrationChange; break;
                case ControlKind.ChildrenCount: change = ChildrenCountChange; break;
                case ControlKind.ChildrenCountMigration: change = ChildrenCountMigrationChange; break;
                case ControlKind.WithSecondPillar: change = WithSecondPillarChange; break;
                case ControlKind.WithSecondPillarMigration: change = WithSecondPillarMigrationChange; break;
                case ControlKind.GenderLeading: change = GenderLeadingChange; break;
                case ControlKind.GenderLeadingMigration: change = GenderLeadingMigrationChange; break;
                case ControlKind.GenderSecond: change = GenderSecondChange; break;
                case ControlKind.GenderSecondMigration: change = GenderSecondMigrationChange; break;
                case ControlKind.DegreeOfRelationship: change = DegreeOfRelationshipChange; break;
                case ControlKind.DegreeOfRelationshipMigration: change = DegreeOfRelationshipMigrationChange; break;
                case ControlKind.LegalForm: change = LegalFormChange; break;
                case ControlKind.LegalFormMigration: change = LegalFormMigrationChange; break;
            }
        }
    }
}
