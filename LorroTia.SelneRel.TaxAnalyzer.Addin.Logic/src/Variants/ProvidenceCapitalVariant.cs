/*
 * Defines the providence-capital variant. It reports its type and a prefix from Resources and
 * builds eleven controls for year, location, partnership, and the denomination, parish and gender
 * of a leading and a second person, plus children count. SetDefaultValues writes defaults into
 * year, canton, municipality and second gender, found by ControlKind, and then calls YearClick.
 * The controls must therefore be added before the defaults are applied.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class ProvidenceCapitalVariant : VariantBase
    {
        #region constants

        /// <summary>
        /// Default combo box texts for canton and municipality, written by SetDefaultValues.
        /// </summary>
        private const string DEFAULT_VALUE_CANTON = "BE";
        private const string DEFAULT_VALUE_MUNICIPALITY = "A";

        #endregion

        #region constructor

        public ProvidenceCapitalVariant(string key) : base(key)
        { 
        }
        #endregion

        #region overrides

        protected override VariantType GetVariantType()
        {
            return VariantType.ProvidenceCapital;
        }

        protected override string GetVariantPrefix()
        {
            return Resources.VariantKeyPvC;
        }

        protected override void InitializeControls()
        {
            // Each control is constructed, bound to this variant through InitializeObject, then
            // registered with AddControl.
            var year = new Year();
            year.InitializeObject(this);
            this.AddControl(year); 

            var canton = new Controls.Canton();
            canton.InitializeObject(this);
            this.AddControl(canton);

            var municipality = new Controls.Municipality();
            municipality.InitializeObject(this);
            this.AddControl(municipality);

            var partnership = new Partnership();
            partnership.InitializeObject(this);
            this.AddControl(partnership);

            var denominationLeading = new DenominationLeading();
            denominationLeading.InitializeObject(this);
            this.AddControl(denominationLeading);

            var denominationSecond = new DenominationSecond();
            denominationSecond.InitializeObject(this);
            this.AddControl(denominationSecond);

            var parishLeading = new ParishLeading();
            parishLeading.InitializeObject(this);
            this.AddControl(parishLeading);

            var parishSecond = new ParishSecond();
            parishSecond.InitializeObject(this);
            this.AddControl(parishSecond);

            // Gender is kept as two controls, one for the leading and one for the second person.
            // Only the second one gets a default below.
            var genderLeading = new GenderLeading();
            genderLeading.InitializeObject(this);
            this.AddControl(genderLeading);

            var genderSecond = new GenderSecond();
            genderSecond.InitializeObject(this);
            this.AddControl(genderSecond);

            var childrenCount = new ChildrenCount();
            childrenCount.InitializeObject(this);
            this.AddControl(childrenCount);
        }

        protected override void SetDefaultValues()
        {
            // Single throws InvalidOperationException unless exactly one control has the given
            // kind. This applies to each of the four lookups in this method.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.Year)
                .ComboBox.Text = DateTime.Now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Canton)
                .ComboBox.Text = DEFAULT_VALUE_CANTON;

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Municipality)
                .ComboBox.Text = DEFAULT_VALUE_MUNICIPALITY;

            // The second gender's default text comes from BusinessLogic rather than a local
            // constant. It is set before YearClick, so that call sees it.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.GenderSecond)
                .ComboBox.Text = BusinessLogic.GetSecondGenderAsString();
        
            // Runs only after all four defaults are written.
            YearClick();
        }

        #endregion
    }
}
