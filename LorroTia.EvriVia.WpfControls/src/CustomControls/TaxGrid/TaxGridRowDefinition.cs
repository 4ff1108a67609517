/*
 * Declarative description of one grid row, kept as dependency properties so rows can be declared
 * in XAML, bound and styled. Deriving from FrameworkElement supplies MinHeight and MaxHeight,
 * which Clone copies. It also means that Height and Parent here hide the base-class members of the
 * same name. Clone produces a new instance carrying the current values of the listed properties.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    /// <summary>
    /// The debugger shows the row name for each definition.
    /// </summary>
    [DebuggerDisplay("{RowName}")]
    public class TaxGridRowDefinition : FrameworkElement
    {
        /// <summary>
        /// Registered names come from lambdas over the wrapper properties. Defaults are null for
        /// references and types and false for flags, except Highlight, which defaults to true.
        /// </summary>
        public static readonly DependencyProperty RowNameProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.RowName), typeof(string), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.Header), typeof(object), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        /// <summary>
        /// Parent is a string, not an element. It hides FrameworkElement.Parent, so code that holds
        /// this object through a FrameworkElement reference reads the logical-tree parent instead
        /// of this value.
        /// </summary>
        public static readonly DependencyProperty ParentProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.Parent), typeof(string), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        /// <summary>
        /// NestedType and DynamicType hold Type objects and default to null, and nothing here
        /// checks what they refer to.
        /// </summary>
        public static readonly DependencyProperty NestedTypeProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.NestedType), typeof(Type), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        public static readonly DependencyProperty DynamicTypeProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.DynamicType), typeof(Type), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        /// <summary>
        /// ItemsSource is stored as given, with no enumeration or change tracking in this class.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.ItemsSource), typeof(IEnumerable), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        public static readonly DependencyProperty IsLastFixedRowProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.IsLastFixedRow), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDefaultMinimizedProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.IsDefaultMinimized), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        /// <summary>
        /// Height is a GridLength registered on this type under the same name as
        /// FrameworkElement.Height, which is a double. Registration is keyed by owner type, so both
        /// properties coexist, and which one is read depends on the static type of the reference.
        /// Its default, default(GridLength), has IsAuto true.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.Height), typeof(GridLength), typeof(TaxGridRowDefinition), new PropertyMetadata(default(GridLength)));

        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.IsCollapsed), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.IsHidden), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        /// <summary>
        /// UseParentsParent and UseParentsHeader are plain flags with no callbacks, so they have no
        /// effect inside this class.
        /// </summary>
        public static readonly DependencyProperty UseParentsParentProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.UseParentsParent), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        public static readonly DependencyProperty UseParentsHeaderProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.UseParentsHeader), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        public static readonly DependencyProperty HeaderControlTemplateProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.HeaderControlTemplate), typeof(ControlTemplate), typeof(TaxGridRowDefinition), new PropertyMetadata(null));

        /// <summary>
        /// Highlight is the only property here whose default is true.
        /// </summary>
        public static readonly DependencyProperty HighlightProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.Highlight), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(true));

        public static readonly DependencyProperty ExpandOnRequestProperty = DependencyProperty.Register(
            PropertyHelper<TaxGridRowDefinition>.GetPropertyName(p => p.ExpandOnRequest), typeof(bool), typeof(TaxGridRowDefinition), new PropertyMetadata(false));

        public bool Highlight
        {
            get { return (bool)GetValue(HighlightProperty); }
            set { SetValue(HighlightProperty, value); }
        }

        public ControlTemplate HeaderControlTemplate
        {
            get { return (ControlTemplate)GetValue(HeaderControlTemplateProperty); }
            set { SetValue(HeaderControlTemplateProperty, value); }
        }

        public bool UseParentsHeader 
        {
            get { return (bool)GetValue(UseParentsHeaderProperty); }
            set { SetValue(UseParentsHeaderProperty, value); }
        }

        public bool UseParentsParent 
        {
            get { return (bool)GetValue(UseParentsParentProperty); }
            set { SetValue(UseParentsParentProperty, value); }
        }

        public bool IsHidden 
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        public bool IsCollapsed 
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        /// <summary>
        /// This wrapper reaches this class's GridLength property, so setting it leaves the
        /// base-class Height untouched; that double is the one used for this element's own layout.
        /// </summary>
        public GridLength Height 
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public bool IsLastFixedRow 
        {
            get { return (bool)GetValue(IsLastFixedRowProperty); }
            set { SetValue(IsLastFixedRowProperty, value); }
        }

        public bool IsDefaultMinimized
        {
            get { return (bool)GetValue(IsDefaultMinimizedProperty); }
            set { SetValue(IsDefaultMinimizedProperty, value); }
        }

        public Type NestedType
        {
            get { return (Type)GetValue(NestedTypeProperty); }
            set { SetValue(NestedTypeProperty, value); }
        }

        public Type DynamicType
        {
            get { return (Type)GetValue(DynamicTypeProperty); }
            set { SetValue(DynamicTypeProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Reading Parent through this type returns the string stored in ParentProperty, because
        /// the base class's read-only Parent is hidden, not overridden.
        /// </summary>
        public string Parent 
        {
            get { return (string)GetValue(ParentProperty); }
            set { SetValue(ParentProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public string RowName
        {
            get { return (string)GetValue(RowNameProperty); }
            set { SetValue(RowNameProperty, value); }
        }

        /// <summary>
        /// ExpandOnRequest defaults to false and, like every flag here, has no validation or
        /// callback.
        /// </summary>
        public bool ExpandOnRequest
        {
            get { return (bool)GetValue(ExpandOnRequestProperty); }
            set { SetValue(ExpandOnRequestProperty, value); }
        }

        /// <summary>
        /// Builds a new definition by reading the effective value of each listed property and
        /// setting it as a local value on the copy. Bindings, styles and other FrameworkElement
        /// properties such as Name or DataContext are not carried over, so the copy gets values
        /// only.
        /// </summary>
        public TaxGridRowDefinition Clone()
        {
            // The copy is shallow: ItemsSource, Header, HeaderControlTemplate and the Type values
            // are shared references, so changes inside a shared items source are visible through
            // both definitions. MinHeight and MaxHeight here are the base class's double
            // properties, while Height is this class's GridLength property.
            return new TaxGridRowDefinition
            {
                DynamicType = DynamicType,
                Header = Header,
                Height = Height,
                IsLastFixedRow = IsLastFixedRow,
                IsDefaultMinimized = IsDefaultMinimized,
                IsCollapsed = IsCollapsed,
                IsHidden = IsHidden,
                ItemsSource = ItemsSource,
                MaxHeight = MaxHeight,
                MinHeight = MinHeight,
                NestedType = NestedType,
                Parent = Parent,
                RowName = RowName,
                UseParentsParent = UseParentsParent,
                UseParentsHeader = UseParentsHeader,
                HeaderControlTemplate = HeaderControlTemplate,
                ExpandOnRequest = ExpandOnRequest,
                Highlight = Highlight
            };
        }
    }
}
