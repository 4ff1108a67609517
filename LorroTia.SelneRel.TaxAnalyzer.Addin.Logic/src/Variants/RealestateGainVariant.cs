/*
 * Defines the real-estate-gain variant. It reports its type and a prefix from Resources, builds
 * year, canton, municipality, denomination and parish controls bound to this variant, and defaults
 * year, canton and municipality. SetDefaultValues locates those controls by ControlKind, so they
 * must already have been added, and it finishes with YearClick.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class RealestateGainVariant : VariantBase
    {
        #region constants

        /// <summary>
        /// Default canton and municipality texts applied by SetDefaultValues.
        /// </summary>
        private const string DEFAULT_VALUE_CANTON = "BE";
        private const string DEFAULT_VALUE_MUNICIPALITY = "A";

        #endregion

        #region constructor

        public RealestateGainVariant(string key) : base(key)
        { 
        }
        #endregion

        #region overrides

        protected override VariantType GetVariantType()
        {
            return VariantType.RealestateGain;
        }

        protected override string GetVariantPrefix()
        {
            return Resources.VariantKeyRG;
        }

        protected override void InitializeControls()
        {
            var year = new Year();
            year.InitializeObject(this);
            this.AddControl(year); 

            var canton = new Controls.Canton();
            canton.InitializeObject(this);
            this.AddControl(canton);

            var municipality = new Controls.Municipality();
            municipality.InitializeObject(this);
            this.AddControl(municipality);

            // Uses single Denomination and Parish controls, not the leading and second pairs of
            // the providence variant.
            var denomination = new Controls.Denomination();
            denomination.InitializeObject(this);
            this.AddControl(denomination);

            var parish = new Controls.Parish();
            parish.InitializeObject(this);
            this.AddControl(parish);
        }

        protected override void SetDefaultValues()
        {
            // Single throws InvalidOperationException if Controls has no control of kind Year or
            // more than one. The year text is the current local year, formatted with the invariant
            // culture.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.Year)
                .ComboBox.Text = DateTime.Now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Canton)
                .ComboBox.Text = DEFAULT_VALUE_CANTON;

            this.Controls
                .Single(c => c.ControlKind == ControlKind.Municipality)
                .ComboBox.Text = DEFAULT_VALUE_MUNICIPALITY;

            // Runs after the three defaults are set, so it works with the defaulted year, canton
            // and municipality.
            YearClick();
        }

        #endregion
    }
}
