using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ContentStyles.Repartition
{
    /// <summary>
    /// Template-Selektor für die Auswahl des Domizils.
    /// </summary>
    public class DomicileTemplateSelector : DataTemplateSelector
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
            // Aggregation is tested first, before the RepartitionDomicileViewModel cast.
            if (item is RepartitionDomicileAggregationViewModel)
                return AggregationTemplate;
            var repDomicile = item as RepartitionDomicileViewModel;
            if (repDomicile != null)
            {
                // The main tax domicile gets its own template; every other domicile shares
                // DomicileTemplate.
                if (repDomicile.IsMainTaxDomicile)
                    return MainDomicileTemplate;
                return DomicileTemplate;
            }
            if (item is RepartitionFederalViewModel)
                return FederalTemplate;
            // Items of any other type get no template from this selector.
            return null;
        }

        /// <summary>
        /// Ausprägung des Aggregateionsdomiziles
        /// </summary>
        public DataTemplate AggregationTemplate { get; set; }

        /// <summary>
        /// Ausprägung des Hauptsteuerdomiziles
        /// </summary>
        public DataTemplate MainDomicileTemplate { get; set; }

        /// <summary>
        /// Ausprägung des Domizils
        /// </summary>
        public DataTemplate DomicileTemplate { get; set; }

        /// <summary>
        /// Ausprägung des Bundes
        /// </summary>
        public DataTemplate FederalTemplate { get; set; }
    }
}
