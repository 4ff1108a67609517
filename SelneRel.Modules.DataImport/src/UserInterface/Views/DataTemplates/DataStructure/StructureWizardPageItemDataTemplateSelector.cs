/*
 * Gives structure-wizard topics whose data object is an IncomeDomicile the domicile template and
 * every other item the item template; a null or non-topic item makes the null-conditional test
 * false and so also gets the item template.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.Views.DataTemplates.DataStructure
{
    using System.Windows;
    using System.Windows.Controls;

    using DataModel;

    using ViewModels.StructureWizard;

    public class StructureWizardPageItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DomicileTemplate { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ((item as TopicViewModel)?.DataObject is IncomeDomicile)
            {
                return DomicileTemplate;
            }

            return ItemTemplate;
        }
    }
}
