namespace LorroTia.SelneRel.CantonFlag
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Data;

    using LorroTia.SelneRel.BusinessObjects;

    /// <summary>
    /// Turns a canton flag's canton (its abbreviation) into the flag's menu: one entry per registered
    /// provider that has information for the canton, in the providers' order; choosing an entry
    /// opens the provider's link. The program's App.xaml gives every canton flag this menu.
    /// </summary>
    public class CantonInfoMenuConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Enum.TryParse(value as string, true, out CantonType canton))
            {
                return null;
            }

            return CantonInfoProviderController.Instance.InfoProviders
                .Where(provider => provider.HasInfoForCanton(canton))
                .Select(provider =>
                {
                    var item = new MenuItem
                    {
                        Header = provider.GetInfoTitle(canton),
                        ToolTip = provider.GetInfoDescription(canton),
                        Icon = provider.Image == null ? null : new System.Windows.Controls.Image { Source = provider.Image, Width = 16 }
                    };
                    item.Click += (sender, e) => provider.OpenLink(canton);
                    return item;
                })
                .ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
