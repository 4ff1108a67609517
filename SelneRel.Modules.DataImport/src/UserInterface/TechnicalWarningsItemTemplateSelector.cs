/*
 * Picks the WPF template for a technical-warning row by testing the item's type in a fixed order,
 * so the first matching test wins: date-time, then integer, then a direct base class built from
 * the generic enum base view model, then any other warning view model. Null or unrelated items get
 * no template.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface
{
    using System.Windows;
    using System.Windows.Controls;

    using ViewModels.TechnicalWarnings;

    public class TechnicalWarningsItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DateTimeTemplate { get; set; }

        public DataTemplate IntegerTemplate { get; set; }

        public DataTemplate EnumTemplate { get; set; }

        public DataTemplate GenericTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }

            if (item is TechnicalWarningsItemDateTimeViewModel)
            {
                return DateTimeTemplate;
            }

            if (item is TechnicalWarningsItemIntegerViewModel)
            {
                return IntegerTemplate;
            }

            // Only the immediate base class is examined, so a non-generic class in between sends
            // an enum item on to a later test.
            var baseType = item.GetType().BaseType;
            if (baseType != null && baseType.IsGenericType && (typeof(TechnicalWarningsItemEnumBaseViewModel<,>).IsAssignableFrom(baseType.GetGenericTypeDefinition())))
            {
                return EnumTemplate;
            }

            if (item is TechnicalWarningsItemViewModelBase)
            {
                return GenericTemplate;
            }

            return null;
        }
    }
}
