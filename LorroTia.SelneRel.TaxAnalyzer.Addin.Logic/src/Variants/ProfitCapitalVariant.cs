/*
 * Defines the profit-and-capital variant. It reports its type and a prefix from Resources, builds
 * the legal-body year, canton, legal-body municipality and legal-form controls, and defaults only
 * the year and canton. The controls are bound to this variant before being added, and
 * SetDefaultValues finds them again by ControlKind.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class ProfitCapitalVariant : VariantBase
    {
        #region constants

        /// <summary>
        /// Default canton text. No municipality default is defined for this variant.
        /// </summary>
        private const string DEFAULT_VALUE_CANTON = "BE";

        #endregion

        #region constructor

        public ProfitCapitalVariant(string key)
            : base(key)
        {
        }

        #endregion

        #region overrides

        protected override VariantType GetVariantType()
        {
            return VariantType.ProfitCapital;
        }

        protected override string GetVariantPrefix()
        {
            return Resources.VariantKeyPfC;
        }

        protected override void InitializeControls()
        {
            // Pairs YearLegalBody and MunicipalityLegalBody with the plain Canton control.
            var year = new YearLegalBody();
            year.InitializeObject(this);
            this.AddControl(year);

            var canton = new Canton();
            canton.InitializeObject(this);
            this.AddControl(canton);

            var municipality = new MunicipalityLegalBody();
            municipality.InitializeObject(this);
            this.AddControl(municipality);

            var legalForm = new LegalForm();
            legalForm.InitializeObject(this);
            this.AddControl(legalForm);
        }

        protected override void SetDefaultValues()
        {
            // Looks up ControlKind.YearLegalBody rather than Year. Single throws unless exactly
            // one control in Controls has that kind.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.YearLegalBody)
                .ComboBox.Text = DateTime.Now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Setting the canton is the last step here; unlike the other variants shown, no
            // YearClick call follows.
            this.Controls
                .Single(c => c.ControlKind == ControlKind.Canton)
                .ComboBox.Text = DEFAULT_VALUE_CANTON;           
        }

        #endregion
    }
}
