/*
 * Exposes one shared IValueConverter that forwards every call to a wrapped WPF
 * BooleanToVisibilityConverter, which maps true to Visible and false to Collapsed. The private
 * constructor leaves Instance as the only way to obtain it.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Data;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    public class BooleanToVisibilityConverterSingleton : IValueConverter
    {
        /// <summary>
        /// LazyThreadSafetyMode.None creates the instance without locking, so first access is
        /// reliable only from a single thread.
        /// </summary>
        private static readonly Lazy<BooleanToVisibilityConverterSingleton> LazyInstance =
            new Lazy<BooleanToVisibilityConverterSingleton>(() => new BooleanToVisibilityConverterSingleton(), LazyThreadSafetyMode.None);

        private readonly BooleanToVisibilityConverter converter = new BooleanToVisibilityConverter();

        private BooleanToVisibilityConverterSingleton()
        {
        }

        public static BooleanToVisibilityConverterSingleton Instance
        {
            get { return LazyInstance.Value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this.converter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return this.converter.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
