/*
 * Defines the inheritance-and-gift variant. It reports its variant type and a key prefix read from
 * Resources, builds four input controls bound to this variant, and fills three of them with
 * defaults. SetDefaultValues looks up controls in Controls by ControlKind, so those controls must
 * already be present. It ends with YearClick once the year, canton and municipality texts are set.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class InheritanceGiftVariant : VariantBase
    {
        #region constants

        /// <summary>
        /// Default combo box texts that SetDefaultValues writes into the canton and municipality
        /// controls.
        /// </summary>
        private const string DEFAULT_VALUE_CANTON = "BE";
        private const string DEFAULT_VALUE_MUNICIPALITY = "A";

        #endregion

        #region constructor

        public InheritanceGiftVariant(string key) : base(key)
        { 
        }
        #endregion

        #region overrides

        protected override VariantType GetVariantType()
        {
            return VariantType.InheritanceGift;
        }

        protected override string GetVariantPrefix()
        {
            return Resources.VariantKeyIG;
        }

        protected override void InitializeControls()
        {
            // Each control is created, given this variant through InitializeObject, and only then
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

            var degreeOfRelationship = new DegreeOfRelationship();
            degreeOfRelationship.InitializeObject(this);
            this.AddControl(degreeOfRelationship);
        }

        protected override void SetDefaultValues()
        {
            // Single throws InvalidOperationException unless Controls holds exactly one control of
            // kind Year. The text is the current local year as plain digits, formatted the same
            // way under any user culture.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.Year)
                .ComboBox.Text = DateTime.Now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Canton)
                .ComboBox.Text = DEFAULT_VALUE_CANTON;

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Municipality)
                .ComboBox.Text = DEFAULT_VALUE_MUNICIPALITY;
            
            // Runs after all three texts are written, so YearClick sees the defaulted year, canton
            // and municipality.
            YearClick();
        }

        #endregion
    }
}
