/*
 * Presents one row of tax coefficients: a municipality's coefficient and legal bodies plus the
 * coefficients of three parish types. SetData replaces all backing objects at once and raises
 * change notification for the whole Default group, so every bound property re-reads in one pass.
 * Each display property is computed from a stored object and yields null while that object is
 * null.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    public class TaxCoefficientRowDataItemViewModel : ViewModelBasePropertyChangedGroup
    {
        private const string GROUP_DEFAULT = "Default";

        private CoefficientMunicipality coefficientMunicipality;
        private CoefficientParish coefficientParishRoman;
        private CoefficientParish coefficientParishCatholic;
        private CoefficientParish coefficientParishEvangelic;

        public void SetData(CoefficientMunicipality coeffMunicipality, string parish,
            CoefficientParish coeffParishRoman, CoefficientParish coeffParishCatholic,
            CoefficientParish coeffParishEvangelic)
        {
            coefficientMunicipality = coeffMunicipality;
            coefficientParishCatholic = coeffParishCatholic;
            coefficientParishEvangelic = coeffParishEvangelic;
            coefficientParishRoman = coeffParishRoman;
            ParishName = parish;
            // Fields are assigned first so that handlers reading the group properties see the new
            // data.
            RaisePropertyChangedForGroup(GROUP_DEFAULT);
        }

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string MunicipalityName => coefficientMunicipality?.MunicipalityName;

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string MunicipalityCoefficient => coefficientMunicipality?.Coefficient;

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string MunicipalityCoefficientLegalBody => coefficientMunicipality?.CoefficientLegalBody;

        /// <summary>
        /// Taken from the municipality object, not from any of the parish objects.
        /// </summary>
        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string ParishCoefficientLegalBody => coefficientMunicipality?.CoefficientParishLegalBody;
        
        /// <summary>
        /// Only SetData changes this, and its group notification covers it, so the private setter
        /// raises nothing itself.
        /// </summary>
        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string ParishName { get; private set; }

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string ParishCoefficientRoman => coefficientParishRoman?.Coefficient;

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string ParishCoefficientCatholic => coefficientParishCatholic?.Coefficient;

        [PropertyChangedGroup(GROUP_DEFAULT)]
        public string ParishCoefficientEvangelic => coefficientParishEvangelic?.Coefficient;
    }
}
