/*
 * Declarative description of one grid column, kept as dependency properties on a DependencyObject
 * so it can be declared in XAML, bound and styled. None of the registrations has a change
 * callback, so changing a value after it has been read notifies nothing in this class.
 */
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    public class TaxGridColumnDefinition : DependencyObject
    {
        /// <summary>
        /// ColumnName defaults to null, and the three flags that follow all default to false.
        /// </summary>
        public static readonly DependencyProperty ColumnNameProperty = DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.ColumnName), typeof(string), typeof(TaxGridColumnDefinition), new PropertyMetadata(null));
        public static readonly DependencyProperty IsMinimizeColumnProperty = DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.IsMinimizeColumn), typeof(bool), typeof(TaxGridColumnDefinition), new PropertyMetadata(false));
        public static readonly DependencyProperty IsSplitterColumnProperty = DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.IsSplitterColumn), typeof(bool), typeof(TaxGridColumnDefinition), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDefaultMinimizedProperty = DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.IsDefaultMinimized), typeof(bool), typeof(TaxGridColumnDefinition), new PropertyMetadata(false));

        /// <summary>
        /// The default is default(GridLength), whose IsAuto is true, so a column with no Width set
        /// is Auto-sized.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.Width), typeof(GridLength), typeof(TaxGridColumnDefinition), new PropertyMetadata(default(GridLength)));

        /// <summary>
        /// MinWidth 0 and MaxWidth positive infinity match the defaults of a WPF ColumnDefinition,
        /// so an unset limit does not constrain the column.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.MinWidth), typeof(double), typeof(TaxGridColumnDefinition), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaxWidthProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.MaxWidth), typeof(double), typeof(TaxGridColumnDefinition), new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Both flags default to false, and nothing in this class keeps them consistent, so more
        /// than one definition may be marked first or last.
        /// </summary>
        public static readonly DependencyProperty IsFirstRealColumnProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.IsFirstRealColumn), typeof(bool), typeof(TaxGridColumnDefinition), new PropertyMetadata(false));

        public static readonly DependencyProperty IsLastRealColumnProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridColumnDefinition>.GetPropertyName(p => p.IsLastRealColumn), typeof(bool), typeof(TaxGridColumnDefinition), new PropertyMetadata(false));

        /// <summary>
        /// Each wrapper reads and writes only through GetValue and SetValue, so values from
        /// bindings, styles and XAML reach callers the same way as values set in code.
        /// </summary>
        public string ColumnName
        {
            get { return (string)GetValue(ColumnNameProperty); }
            set { SetValue(ColumnNameProperty, value); }
        }

        public bool IsMinimizeColumn
        {
            get { return (bool)GetValue(IsMinimizeColumnProperty); }
            set { SetValue(IsMinimizeColumnProperty, value); }
        }

        public bool IsSplitterColumn
        {
            get { return (bool)GetValue(IsSplitterColumnProperty); }
            set { SetValue(IsSplitterColumnProperty, value); }
        }

        public bool IsDefaultMinimized
        {
            get { return (bool)GetValue(IsDefaultMinimizedProperty); }
            set { SetValue(IsDefaultMinimizedProperty, value); }
        }

        /// <summary>
        /// Value is a pixel count only when IsAbsolute is true. For a star width it is the weight,
        /// so 2* gives 2.
        /// </summary>
        public GridLength Width
        {
            get { return (GridLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        /// <summary>
        /// MaxWidth is not checked against MinWidth here, so a pair such as 50 and 100 is stored as
        /// given.
        /// </summary>
        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        public bool IsFirstRealColumn
        {
            get { return (bool)GetValue(IsFirstRealColumnProperty); }
            set { SetValue(IsFirstRealColumnProperty, value); }
        }

        public bool IsLastRealColumn
        {
            get { return (bool)GetValue(IsLastRealColumnProperty); }
            set { SetValue(IsLastRealColumnProperty, value); }
        }
    }
}
