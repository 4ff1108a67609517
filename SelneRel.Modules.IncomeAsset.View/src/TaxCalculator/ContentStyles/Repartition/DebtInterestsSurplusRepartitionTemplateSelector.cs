using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ContentStyles.Repartition
{
    /// <summary>
    /// Template-Selektor für die Aufteilung der Guthabenzinsenüberschüsse
    /// </summary>
    public class DebtInterestsSurplusRepartitionTemplateSelector : DataTemplateSelector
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
            // The domicile and aggregation view models each get their own template; unknown items
            // return null.
            if (item is DebtInterestsSurplusRepartitionForDomicileViewModel)
                return DebtInterestsSurplusRepartitionDomicileTemplate;

            if (item is DebtInterestsSurplusRepartitionAggregationViewModel)
                return DebtInterestsSurplusRepartitionAggregationTemplate;

            return null;
        }

        /// <summary>
        /// Ausprägung für DebtInterestsSurplusRepartitionForDomicileViewModel
        /// </summary>
        public DataTemplate DebtInterestsSurplusRepartitionDomicileTemplate { get; set; }

        /// <summary>
        /// Ausprägung für DebtInterestsSurplusRepartitionAggregationViewModel
        /// </summary>
        public DataTemplate DebtInterestsSurplusRepartitionAggregationTemplate { get; set; }
    }
}
