/*
 * Hosts a single visual child, the adorner element, over an adorned FrameworkElement, and uses
 * mouse enter and leave on that child to show or hide a shared help popup. The constructor and the
 * AdornerElement setter wire a new child in the same way: its DataContext becomes the adorned
 * element, its Visibility is bound to the adorned element's ActualHeight through
 * DoubleToVisibilityConverter, mouse handlers are attached, and InitializeAdorner measures it,
 * fixes its size, makes its logical tree non-focusable and adds it as a visual child. The popup is
 * one HelpToolTipView per thread, created on first use. Entering the child copies TooltipObject
 * and TooltipTemplate into the popup's view model and asks it to show after PopupDelay; leaving
 * the child asks it to hide after a delay.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Converter;

namespace LorroTia.EvriVia.WpfControls.CustomControls.Tooltips
{
    /// <summary>
    /// Class for showing information tooltip for the adorned element.
    /// </summary>
    public class InformationTooltipAdorner : Adorner, IDisposable
    {
        /// <summary>
        /// Content handed to the popup; while it is null, entering the adorner shows nothing.
        /// </summary>
        public static readonly DependencyProperty TooltipObjectProperty =
            DependencyProperty.Register(PropertyHelper<InformationTooltipAdorner>.GetPropertyName(p => p.TooltipObject), typeof(object), typeof(InformationTooltipAdorner), new PropertyMetadata(null));

        /// <summary>
        /// When null at show time, this is filled once from the attached TooltipDataTemplate value
        /// on the adorned element and is then kept for later shows.
        /// </summary>
        public static readonly DependencyProperty TooltipTemplateProperty =
            DependencyProperty.Register(PropertyHelper<InformationTooltipAdorner>.GetPropertyName(p => p.TooltipTemplate), typeof(DataTemplate), typeof(InformationTooltipAdorner), new PropertyMetadata(null));

        private readonly FrameworkElement adornedElement;
        private FrameworkElement adornerElement;
        /// <summary>
        /// Natural size measured in InitializeAdorner; ArrangeOverride always arranges the child at
        /// this size.
        /// </summary>
        private Size adornerSize;

        /// <summary>
        /// ThreadStatic gives each thread its own popup view; a static field initializer would run
        /// only on the first thread, so the instance is created lazily in View instead.
        /// </summary>
        [ThreadStatic]
        private static HelpToolTipView view;

        private bool visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationTooltipAdorner" /> class.
        /// </summary>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="adornerElement">The adorner element.</param>
        public InformationTooltipAdorner(UIElement adornedElement, UIElement adornerElement)
            : base(adornedElement)
        {
            if (adornedElement == null)
            {
                throw new ArgumentNullException(nameof(adornedElement));
            }

            if (adornerElement == null)
            {
                throw new ArgumentNullException(nameof(adornerElement));
            }

            var adornedFrameworkElement = adornedElement as FrameworkElement;
            if (adornedFrameworkElement == null)
            {
                throw new ArgumentException($"{nameof(adornedElement)} must be a FrameworkElement");
            }

            var adornerFrameworkElement = adornerElement as FrameworkElement;
            if (adornerFrameworkElement == null)
            {
                throw new ArgumentException($"{nameof(adornerElement)} must be a FrameworkElement");
            }

            this.adornedElement = adornedFrameworkElement;
            this.adornerElement = adornerFrameworkElement;
            // Bindings inside the adorner element resolve against the adorned element.
            this.adornerElement.DataContext = this.adornedElement;

            // The child's Visibility follows the adorned element's ActualHeight, converted by
            // DoubleToVisibilityConverter.
            var binding = new Binding
            {
                Source = adornedElement,
                Path = new PropertyPath(PropertyHelper<FrameworkElement>.GetPropertyName(p => p.ActualHeight)),
                Mode = BindingMode.OneWay,
                Converter = new DoubleToVisibilityConverter {}
            };

            BindingOperations.SetBinding(this.adornerElement, VisibilityProperty, binding);
            this.adornerElement.MouseEnter += adornerElement_MouseEnter;
            this.adornerElement.MouseLeave += adornerElement_MouseLeave;

            // Must run after the wiring above, because it also adds the element as this adorner's
            // visual child.
            InitializeAdorner();
        }

        /// <summary>
        /// Passed unchanged to ShowDelayed; it is 0 unless set.
        /// </summary>
        public int PopupDelay { get; set; }

        public UIElement AdornerElement
        {
            get
            {
                return adornerElement;
            }

            set
            {
                // Detaches the old child completely (handlers, binding and visual parent) so it no
                // longer triggers the popup and can be parented elsewhere.
                if (adornerElement != null)
                {
                    adornerElement.MouseEnter -= adornerElement_MouseEnter;
                    adornerElement.MouseLeave -= adornerElement_MouseLeave;
                    BindingOperations.ClearBinding(adornerElement, VisibilityProperty);
                    RemoveVisualChild(adornerElement);
                }

                // A value that is not a FrameworkElement becomes null, which leaves the adorner
                // with no visual child.
                adornerElement = value as FrameworkElement;
                if (adornerElement != null)
                {
                    adornerElement.DataContext = adornedElement;
                    var binding = new Binding
                    {
                        Source = adornedElement,
                        Path = new PropertyPath(PropertyHelper<FrameworkElement>.GetPropertyName(p => p.ActualHeight)),
                        Mode = BindingMode.OneWay,
                        Converter = new DoubleToVisibilityConverter {}
                    };

                    BindingOperations.SetBinding(adornerElement, VisibilityProperty, binding);
                    adornerElement.MouseEnter += adornerElement_MouseEnter;
                    adornerElement.MouseLeave += adornerElement_MouseLeave;
                    InitializeAdorner();
                }

                InvalidateMeasure();
                InvalidateVisual();
            }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }

            set
            {
                // Collapses or shows the whole adorner by setting its own Visibility, not the
                // child's.
                visible = value;
                ToggleVisibility();
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Reports one child exactly when an adorner element is present; GetVisualChild relies on
        /// the same rule.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return adornerElement != null ? 1 : 0; }
        }

        /// <summary>
        /// Lazily creates this thread's shared popup, so every adorner on the thread drives the
        /// same view.
        /// </summary>
        internal static HelpToolTipView View => view ?? (view = new HelpToolTipView());

        public object TooltipObject
        {
            get { return GetValue(TooltipObjectProperty); }
            set { SetValue(TooltipObjectProperty, value); }
        }

        public DataTemplate TooltipTemplate
        {
            get { return (DataTemplate)GetValue(TooltipTemplateProperty); }
            set { SetValue(TooltipTemplateProperty, value); }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (adornerElement != null)
            {
                // Aligns the child's bottom edge with the adorned element's bottom edge at x = 0;
                // e.g. adorned ActualHeight 100 and child Height 20 give y = 80.
                var adornerLocation = new Point(0, adornedElement.ActualHeight - adornerElement.Height);

                adornerElement.Arrange(new Rect(adornerLocation, adornerSize));
            }

            return finalSize;
        }

        // Override the VisualChildrenCount and GetVisualChild properties to interface with the adorner's visual child.
        protected override Visual GetVisualChild(int index)
        {
            if (index == 0 && adornerElement != null)
            {
                return adornerElement;
            }

            return base.GetVisualChild(index);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            RemoveVisualChild(adornerElement);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == MaxHeightProperty)
            {
                // A MaxHeight change is copied into the child's Height, which changes the y
                // position computed in ArrangeOverride; the arranged size stays the measured
                // adornerSize.
                adornerElement.Height = MaxHeight;
            }

            base.OnPropertyChanged(e);
        }

        private void InitializeAdorner()
        {
            // Measuring with infinite space yields the child's natural size, which is then fixed
            // as explicit Width and Height so later layout passes do not resize it.
            adornerElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            adornerSize = adornerElement.DesiredSize;

            adornerElement.Height = adornerSize.Height;
            adornerElement.Width = adornerSize.Width;

            // The child and every UIElement in its logical tree are made non-focusable, so the
            // overlay cannot take keyboard focus from the adorned element.
            SetPropertyRecursive(adornerElement, element => element.Focusable = false);

            AddVisualChild(adornerElement);
        }

        /// <summary>
        /// Walks the logical tree depth-first and applies the setter to each UIElement;
        /// non-UIElement children such as strings are skipped.
        /// </summary>
        private void SetPropertyRecursive(UIElement element, Action<UIElement> setter)
        {
            if (element == null)
            {
                return;
            }

            setter(element);
            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is UIElement childElement)
                {
                    SetPropertyRecursive(childElement, setter);
                }
            }
        }

        #region Tooltip Visibilty handling

        private void ToggleVisibility()
        {
            Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void adornerElement_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only asks the shared view to hide after its delay; TooltipObject and the template
            // are left as they are.
            View.HideDelayed();
        }

        private void adornerElement_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowToolTip();
        }

        private void ShowToolTip()
        {
            if (TooltipObject == null)
            {
                return;
            }

            // The shared view model is overwritten, so the adorner entered most recently decides
            // what the popup shows.
            View.ViewModel.ToolTipContent = TooltipObject;

            if (TooltipTemplate == null)
            {
                // The looked-up template is stored in TooltipTemplate, so the attached value is
                // read only until a template is found.
                TooltipTemplate = AdornedElement.GetValue(InformationTooltipAdorners.TooltipDataTemplateProperty) as DataTemplate;
            }

            View.ViewModel.TooltipTemplate = TooltipTemplate;

            View.ShowDelayed(PopupDelay);
        }
        #endregion
    }
}
