/*
 * Attaches a tooltip adorner to any FrameworkElement through two attached properties, a tooltip
 * object and a data template for it. Setting the object runs OnTooltipObjectChanged, which applies
 * the value at once if the element is loaded, or else waits for its Loaded event, since an adorner
 * layer is only found once the element sits in a visual tree. SetToolTip then either updates the
 * InformationTooltipAdorner already on the element or creates one from a template that is cached
 * statically after loading it from the assembly's generic.xaml. The template property has no
 * change callback, so it is only read when the object changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LorroTia.EvriVia.WpfControls.CustomControls.Tooltips
{
    public class InformationTooltipAdorners : DependencyObject
    {
        public static readonly DependencyProperty TooltipObjectProperty;
        public static readonly DependencyProperty TooltipDataTemplateProperty;

        /// <summary>
        /// Shared by every adorner once loaded; while the resource lookup yields null it stays
        /// null, and the dictionary is loaded again on the next call.
        /// </summary>
        private static DataTemplate template;
        private const string TEMPLATE_NAME = "InformationTooltipAdornerTemplate";
        private const string TOOLTIP_OBJECT_PROPERTY_NAME = "TooltipObject";
        private const string DATA_VIEW_TEMPLATE_NAME = "TooltipDataTemplate";
        /// <summary>
        /// Assigned only to newly created adorners; updated adorners keep the delay they were
        /// created with.
        /// </summary>
        private const int POPUP_DELAY = 100;

        static InformationTooltipAdorners()
        {
            // Only TooltipObject gets a change callback; because it sits in the metadata it runs
            // for every element the property is set on, whether by XAML, binding or
            // SetTooltipObject.
            TooltipObjectProperty = DependencyProperty.RegisterAttached(
                TOOLTIP_OBJECT_PROPERTY_NAME,
                typeof(object),
                typeof(InformationTooltipAdorners),
                new PropertyMetadata(null, OnTooltipObjectChanged));

            TooltipDataTemplateProperty = DependencyProperty.RegisterAttached(
                DATA_VIEW_TEMPLATE_NAME,
                typeof(DataTemplate),
                typeof(InformationTooltipAdorners),
                new PropertyMetadata(null));
        }

        //--------------------------------- DEPENDENCY PROPERTIES --------------------------------- 
        public static object GetTooltipObject(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return element.GetValue(TooltipObjectProperty);
        }

        /// <summary>
        /// Reads the same property as GetTooltipDataTemplate; SetToolTip uses this one and
        /// AttachGenericAdorner the other, so both paths get the same template.
        /// </summary>
        public static DataTemplate GetTooltipTemplate(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return element.GetValue(TooltipDataTemplateProperty) as DataTemplate;
        }

        public static void SetTooltipObject(DependencyObject element, object value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(TooltipObjectProperty, value);
        }

        /// <summary>
        /// This Get/Set pair matches the registered name TooltipDataTemplate, which is what XAML
        /// looks for when the attached property is used in markup.
        /// </summary>
        public static DataTemplate GetTooltipDataTemplate(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return element.GetValue(TooltipDataTemplateProperty) as DataTemplate;
        }

        public static void SetTooltipDataTemplate(DependencyObject element, DataTemplate value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(TooltipDataTemplateProperty, value);
        }

        private static void OnTooltipObjectChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as FrameworkElement;
            // Other DependencyObjects are ignored because IsLoaded and the Loaded event are
            // FrameworkElement members.
            if (element == null) return;

            // Before loading, AdornerLayer.GetAdornerLayer finds no layer, so the work is deferred
            // to the Loaded event.
            if (element.IsLoaded)
                SetToolTip(element, e.NewValue);
            else
                element.Loaded += ElementLoaded;
        }

        private static void ElementLoaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // Unsubscribing first makes the handler run once, so the element entering the tree
            // again later does not re-apply the value.
            element.Loaded -= ElementLoaded;

            // The current value is read instead of the one the change callback saw, so the latest
            // assignment made before loading is the one applied.
            object value = GetTooltipObject(element);
            SetToolTip(element, value);
        }

        private static void SetToolTip(FrameworkElement element, object value)
        {
            InformationTooltipAdorner adorner;
            // Reusing an existing adorner keeps repeated changes from stacking adorners; a null
            // value only hides it and does not remove it.
            if (TryGetAdornerOnElement(element, out adorner))
            {
                adorner.TooltipObject = value;
                adorner.TooltipTemplate = GetTooltipTemplate(element);
                ToggleVisibilityOfAdornedElement(adorner, value != null);
            }
            else if (value != null)
            {
                // Only a non-null value creates an adorner; null on an element without one leaves
                // it untouched.
                AttachGenericAdorner(element, value);
            }
        }

        private static void ToggleVisibilityOfAdornedElement(InformationTooltipAdorner adorner, bool visible)
        {
            adorner.Visible = visible;
        }

        private static void AttachGenericAdorner(FrameworkElement element, object tooltipObject)
        {
            var adornerElement = GetAdornerUiElement();
            var adorner = new InformationTooltipAdorner(element, adornerElement)
            {
                Visible = true
            };
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            // Without an adorner layer the new adorner is dropped; since none is then found on the
            // element, the next non-null value tries again.
            if (layer != null)
            {
                layer.Add(adorner);
                adorner.TooltipObject = tooltipObject;
                adorner.TooltipTemplate = GetTooltipDataTemplate(element);
                adorner.PopupDelay = POPUP_DELAY;
            }
        }

        private static bool TryGetAdornerOnElement(FrameworkElement element, out InformationTooltipAdorner adorner)
        {
            adorner = null;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null) return false;

            // GetAdorners returns null when the element has no adorners at all, hence the separate
            // check.
            Adorner[] adorners = layer.GetAdorners(element);
            if (adorners == null) return false;

            // Adorners of other types on the same element are skipped; if several of this type
            // exist, the first is used.
            var my = adorners.OfType<InformationTooltipAdorner>().FirstOrDefault();
            if (my == null) return false;

            adorner = my;
            return true;
        }

        private static ContentPresenter GetAdornerUiElement()
        {
            if (template == null)
            {
                // The pack URI names this assembly's Themes/generic.xaml, so the template has to
                // be defined there under TEMPLATE_NAME.
                var resourceDictionary = new ResourceDictionary()
                {
                    Source = new Uri("/LorroTia.EvriVia.WpfControls;component/Themes/generic.xaml", UriKind.RelativeOrAbsolute)
                };
                template = template ?? resourceDictionary[TEMPLATE_NAME] as DataTemplate;
            }

            if (template == null) return null;

            var contentPresenter = new ContentPresenter();
            // LoadContent builds a fresh element tree on each call, so every adorner gets its own
            // instance; a visual can have only one parent.
            contentPresenter.Content = template.LoadContent() as FrameworkElement;

            return contentPresenter;
        }
    }
}
