/*
 * Helpers that re-create bindings declared on TaxGridRowDefinition objects so they can be applied
 * to other targets or evaluated against a chosen object. CopyBinding clones a Binding or
 * MultiBinding without its source, so the copy resolves against the new target's DataContext.
 * GetTaxGridRowNestedItems evaluates the ItemsSource binding path against a given object through a
 * private DependencyObject holder and returns the result.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal static class ControllerHelper
    {
        public static IEnumerable? GetTaxGridRowNestedItems(TaxGridRowDefinition row, object boundObject)
        {
            // Only a plain Binding on ItemsSource is considered; otherwise the result is null.
            var binding = BindingOperations.GetBinding(row, TaxGridRowDefinition.ItemsSourceProperty);
            if (binding != null)
            {
                var newBinding = new Binding(binding.Path.Path)
                {
                    Source = boundObject
                };
                // Setting Source makes the binding evaluate immediately, so Items holds the path's
                // value as soon as SetBinding returns.
                var dummy = new DummyIEnumerableBinding();
                BindingOperations.SetBinding(dummy, DummyIEnumerableBinding.ItemsProperty, newBinding);
                return dummy.Items;
            }

            return null;
        }

        public static BindingBase? CopyBinding(DependencyObject dependencyObject, DependencyProperty dependencyProperty)
        {
            var binding = BindingOperations.GetBinding(dependencyObject, dependencyProperty);
            if (binding != null)
            {
                // Only path, converter, parameter and mode are carried over, so Source,
                // RelativeSource or ElementName on the original are lost and the copy binds to the
                // target's DataContext.
                return new Binding(binding.Path.Path)
                {
                    Converter = binding.Converter, ConverterParameter = binding.ConverterParameter, Mode = binding.Mode
                };
            }

            var multiBinding = BindingOperations.GetMultiBinding(dependencyObject, dependencyProperty);
            if (multiBinding != null)
            {
                var newMultiBinding = new MultiBinding
                {
                    Converter = multiBinding.Converter,
                    ConverterParameter = multiBinding.ConverterParameter,
                    Mode = multiBinding.Mode
                };
                foreach (var bindingBase in multiBinding.Bindings)
                {
                    // Child bindings that are not plain Binding objects are left out of the copy.
                    if (bindingBase is Binding bind)
                    {
                        var newBinding = new Binding(bind.Path.Path)
                        {
                            Converter = bind.Converter, ConverterParameter = bind.ConverterParameter, Mode = bind.Mode
                        };
                        newMultiBinding.Bindings.Add(newBinding);
                    }
                }

                return newMultiBinding;
            }

            // Neither kind found; callers then set no binding on the row.
            return null;
        }

        /// <summary>
        /// Class that solely exist to convert a binding definition to a IEnumerable. Used because a single binding can't bind a result to a type that doesn't exist yet.
        /// </summary>
        private class DummyIEnumerableBinding : DependencyObject
        {
            /// <summary>
            /// The property exists only so a binding can write its result somewhere typed as
            /// IEnumerable.
            /// </summary>
            public static readonly DependencyProperty ItemsProperty =
                DependencyProperty.Register(PropertyHelper<DummyIEnumerableBinding>.GetPropertyName(p => p.Items), typeof(IEnumerable), typeof(DummyIEnumerableBinding), new PropertyMetadata(null));

            public IEnumerable Items
            {
                get => (IEnumerable) GetValue(ItemsProperty);
                set => SetValue(ItemsProperty, value);
            }
        }
    }

}
