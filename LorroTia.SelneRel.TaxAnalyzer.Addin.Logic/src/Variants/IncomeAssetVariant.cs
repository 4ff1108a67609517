/*
 * Defines the income and asset variant: its type, its key prefix taken from the resources, the ten
 * controls it shows and their start values. InitializeControls creates each control, binds it to
 * this variant with InitializeObject and registers it with AddControl in a fixed order.
 * SetDefaultValues looks up those controls by kind, so they must already be registered.
 */
using System;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    internal class IncomeAssetVariant : VariantBase
    {
        private const string DEFAULT_VALUE_CANTON = "BE";
        private const string DEFAULT_VALUE_MUNICIPALITY = "A";

        public IncomeAssetVariant(string key) : base(key)
        {
        }

        protected override VariantType GetVariantType()
        {
            return VariantType.IncomeAsset;
        }

        protected override string GetVariantPrefix()
        {
            return Properties.Resources.VariantKeyIA;
        }

        /// <summary>
        /// Each control is bound to this variant through InitializeObject before AddControl
        /// registers it.
        /// </summary>
        protected override void InitializeControls()
        {
            var year = new Year();
            year.InitializeObject(this);
            AddControl(year);

            var canton = new Canton();
            canton.InitializeObject(this);
            AddControl(canton);

            var municipality = new Municipality();
            municipality.InitializeObject(this);
            AddControl(municipality);

            var partnerhip = new Partnership();
            partnerhip.InitializeObject(this);
            AddControl(partnerhip);

			var denomination_leading = new DenominationLeading();
			denomination_leading.InitializeObject(this);
			AddControl(denomination_leading);

            var denomination_second = new DenominationSecond();
            denomination_second.InitializeObject(this);
            AddControl(denomination_second);

            var parish_leading = new ParishLeading();
            parish_leading.InitializeObject(this);
            AddControl(parish_leading);

            var parish_second = new ParishSecond();
            parish_second.InitializeObject(this);
            AddControl(parish_second);
            
            var children_count = new ChildrenCount();
            children_count.InitializeObject(this);
            AddControl(children_count);

            var wsp = new WithSecondPillar();
            wsp.InitializeObject(this);
            AddControl(wsp);
        }

        protected override void SetDefaultValues()
        {
            // Single throws if no control, or more than one control, has the given kind. The year
            // is the current calendar year written in invariant digits.
            this.Controls.Single(c => c.ControlKind == ControlKind.Year).ComboBox.Text = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
            this.Controls.Single(c => c.ControlKind == ControlKind.Canton).ComboBox.Text = DEFAULT_VALUE_CANTON;
            // Uses the same literal that DEFAULT_VALUE_MUNICIPALITY holds.
            this.Controls.Single(c => c.ControlKind == ControlKind.Municipality).ComboBox.Text = "A";

            // Runs only after the year, canton and municipality combo boxes hold their defaults.
            YearClick();
        }
    }
}
