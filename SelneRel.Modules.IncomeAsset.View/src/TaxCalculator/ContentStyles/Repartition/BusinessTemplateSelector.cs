using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ContentStyles.Repartition
{
    /// <summary>
    /// Template-Selektor für die Aufteilung der Unternehmenseinkuenfte
    /// </summary>
    public class BusinessTemplateSelector : DataTemplateSelector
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
            // Only per-domicile business view models get a template; any other item returns null
            // and falls back to the default WPF template lookup.
            if (item is BusinessForDomicileViewModel)
                return BusinessDomicileTemplate;
            
            return null;
        }

        /// <summary>
        /// Ausprägung des Domizils
        /// </summary>
        public DataTemplate BusinessDomicileTemplate { get; set; }
    }
}
