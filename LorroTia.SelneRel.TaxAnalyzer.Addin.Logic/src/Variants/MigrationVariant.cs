/*
 * Defines the migration variant. It reports VariantType.Migration and an empty key prefix, builds
 * sixteen controls from the Migration control set, and defaults the year, canton and municipality.
 * The controls cover personal data (partnership, denominations, parishes, children, second pillar,
 * genders, relationship degree) and legal-body data (canton, municipality, legal form) in the same
 * variant. SetDefaultValues finds controls by ControlKind and then calls YearClick, so the
 * controls must be added before defaults are applied.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class MigrationVariant : VariantBase
    {
        #region constants

        /// <summary>
        /// Default combo box texts for the canton and municipality controls. They are the same
        /// values as in the other variants shown.
        /// </summary>
        private const string DEFAULT_VALUE_CANTON = "BE";
        private const string DEFAULT_VALUE_MUNICIPALITY = "A";

        #endregion

        #region constructors

        public MigrationVariant(string key) : base(key)
        {
        }

        #endregion

        #region overrides

        protected override VariantType GetVariantType()
        {
            return VariantType.Migration;
        }

        protected override string GetVariantPrefix()
        {
            // Returns an empty prefix, while the other variants read theirs from Resources.
            return string.Empty;
        }

        protected override void InitializeControls()
        {
            // Every control goes through the same steps: create, bind to this variant with
            // InitializeObject, then AddControl.
            var year = new YearMigration();
            year.InitializeObject(this);
            this.AddControl(year);

            var canton = new CantonMigration();
            canton.InitializeObject(this);
            this.AddControl(canton);

            var municipality = new MunicipalityMigration();
            municipality.InitializeObject(this);
            this.AddControl(municipality);

            var partnership = new PartnershipMigration();
            partnership.InitializeObject(this);
            this.AddControl(partnership);

            var denominationLeading = new DenominationLeadingMigration();
            denominationLeading.InitializeObject(this);
            this.AddControl(denominationLeading);

            var denominationSecond = new DenominationSecondMigration();
            denominationSecond.InitializeObject(this);
            this.AddControl(denominationSecond);

            var parishLeading = new ParishLeadingMigration();
            parishLeading.InitializeObject(this);
            this.AddControl(parishLeading);

            var parishSecond = new ParishSecondMigration();
            parishSecond.InitializeObject(this);
            this.AddControl(parishSecond);

            var childrenCount = new ChildrenCountMigration();
            childrenCount.InitializeObject(this);
            this.AddControl(childrenCount);

            var withSecondPillar = new WithSecondPillarMigration();
            withSecondPillar.InitializeObject(this);
            this.AddControl(withSecondPillar);

            var genderLeading = new GenderLeadingMigration();
            genderLeading.InitializeObject(this);
            this.AddControl(genderLeading);

            var genderSecond = new GenderSecondMigration();
            genderSecond.InitializeObject(this);
            this.AddControl(genderSecond);

            var degreeOfRelationship = new DegreeOfRelationshipMigration();
            degreeOfRelationship.InitializeObject(this);
            this.AddControl(degreeOfRelationship);

            // The legal-body canton and municipality controls are separate instances from the
            // canton and municipality controls added above. Only the lookups below by ControlKind
            // decide which of them receives the defaults.
            var legalBodyCanton = new CantonLegalBodyMigration();
            legalBodyCanton.InitializeObject(this);
            this.AddControl(legalBodyCanton);

            var legalBodyMunicipality = new MunicipalityLegalBodyMigration();
            legalBodyMunicipality.InitializeObject(this);
            this.AddControl(legalBodyMunicipality);

            var legalForm = new LegalFormMigration();
            legalForm.InitializeObject(this);
            AddControl(legalForm);
        }

        protected override void SetDefaultValues()
        {
            // Single throws InvalidOperationException if zero or several controls report
            // ControlKind.Year. The same holds for Canton and Municipality, so no two added
            // controls may share one of these kinds.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.Year)
                .ComboBox.Text = DateTime.Now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Canton)
                .ComboBox.Text = DEFAULT_VALUE_CANTON;

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Municipality)
                .ComboBox.Text = DEFAULT_VALUE_MUNICIPALITY;

            // Called last, so it runs with all three default texts already in place.
            YearClick();
        }

        #endregion
    }
}
