using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Helper
{
    /// <summary>
    /// The progression settings of this session (tax type, range, steps, shown taxes), so the next
    /// progression view starts where the last one was left. Unset values keep the view's defaults.
    /// </summary>
    public class TemporarySavedProgressionData
    {
        private static TemporarySavedProgressionData instance;

        public static TemporarySavedProgressionData Instance => instance ??= new TemporarySavedProgressionData();

        public ProgressionTaxType ProgressionTaxType { get; set; }

        public int? MinTaxableValue { get; set; }

        public int? MaxTaxableValue { get; set; }

        public int? PropertiesNumSteps { get; set; }

        public int? PropertiesStepSize { get; set; }

        public bool? FederalIsChecked { get; set; }

        public bool? CantonIsChecked { get; set; }

        public bool? MunicipalityIsChecked { get; set; }

        public bool? ParishIsChecked { get; set; }

        public bool? MarginalTaxRateIsChecked { get; set; }

        public bool? AverageTaxRateIsChecked { get; set; }
    }
}
