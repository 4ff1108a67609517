using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ContentStyles.Repartition
{
    /// <summary>
    /// Template-Selektor für die Aufteilung der Liegenschaftseinkuenfte
    /// </summary>
    public class RealestateTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gibt das aktuelle Template für einen Datenkontext (hier der Wert
        /// des Parameters item) zurück.
        /// </summary>
        /// <param name="item">Wert des Datenkontext</param>
        /// <param name="container">Container-Instanz für den Datenkontext</param>
        /// <returns>DataTemplate</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Per-domicile rows and aggregation rows get separate templates; other items return
            // null.
            if (item is RealestateForDomicileViewModel)
                return RealestateDomicileTemplate;

            if (item is RealestateAggregationViewModel)
                return RealestateAggregationTemplate;

            return null;
        }

        /// <summary>
        /// Ausprägung des Domizils
        /// </summary>
        public DataTemplate RealestateDomicileTemplate { get; set; }

        /// <summary>
        /// Ausprägung der Aggregation
        /// </summary>
        public DataTemplate RealestateAggregationTemplate { get; set; }
    }
}
