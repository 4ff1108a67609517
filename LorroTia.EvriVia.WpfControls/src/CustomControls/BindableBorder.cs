/*
 * Exposes a Border's four edge thicknesses as separate double dependency properties, so each edge
 * can be bound on its own. A change to any of the four runs one shared callback, which rebuilds
 * the whole BorderThickness from all four current values. OnInitialized runs the same rebuild
 * once, so the four values are applied even if none of them ever changes. A thickness set directly
 * on BorderThickness is overwritten by either path and is never copied back into the four
 * properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// <see cref="Border"/> control implementation which allow to update Border thickness through DataBinding
    /// </summary>
    public class BindableBorder : Border
    {
        #region public methods

        #region public dependency properties

        /// <summary>
        /// Width of the left edge. Like the other three edges it defaults to 0.0, so an edge that
        /// is never set draws no line.
        /// </summary>
        public double BorderThicknessLeft
        {
            get { return (double) GetValue(BorderThicknessLeftProperty); }
            set { SetValue(BorderThicknessLeftProperty, value); }
        }

        /// <summary>
        /// All four registrations share BorderValueChanged, so setting one edge also reapplies the
        /// other three at their current values.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessLeftProperty =
            DependencyProperty.Register(PropertyHelper<BindableBorder>.GetPropertyName(p => p.BorderThicknessLeft),
                typeof (double),
                typeof (BindableBorder), new PropertyMetadata(0.0, BorderValueChanged));

        public double BorderThicknessTop
        {
            get { return (double) GetValue(BorderThicknessTopProperty); }
            set { SetValue(BorderThicknessTopProperty, value); }
        }

        public static readonly DependencyProperty BorderThicknessTopProperty =
            DependencyProperty.Register(PropertyHelper<BindableBorder>.GetPropertyName(p => p.BorderThicknessTop),
                typeof (double),
                typeof (BindableBorder), new PropertyMetadata(0.0, BorderValueChanged));

        public double BorderThicknessRight
        {
            get { return (double) GetValue(BorderThicknessRightProperty); }
            set { SetValue(BorderThicknessRightProperty, value); }
        }

        public static readonly DependencyProperty BorderThicknessRightProperty =
            DependencyProperty.Register(PropertyHelper<BindableBorder>.GetPropertyName(p => p.BorderThicknessRight),
                typeof (double),
                typeof (BindableBorder), new PropertyMetadata(0.0, BorderValueChanged));

        public double BorderThicknessBottom
        {
            get { return (double) GetValue(BorderThicknessBottomProperty); }
            set { SetValue(BorderThicknessBottomProperty, value); }
        }

        public static readonly DependencyProperty BorderThicknessBottomProperty =
            DependencyProperty.Register(PropertyHelper<BindableBorder>.GetPropertyName(p => p.BorderThicknessBottom),
                typeof (double),
                typeof (BindableBorder), new PropertyMetadata(0.0, BorderValueChanged));

        #endregion public dependency properties

        #endregion public methods

        #region private methods

        #region dependency properties changed

        /// <summary>
        /// The cast holds because these properties are registered only on BindableBorder. Example:
        /// with Left at 2 and the rest at 0, changing Top to 1 yields Thickness(2,1,0,0).
        /// </summary>
        private static void BorderValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var border = (BindableBorder) dependencyObject;
            border.UpdateBorderFromBindableValues();
        }

        #endregion dependency properties changed

        #region override methods

        /// <summary>
        /// Without this call, a border whose four values all stay at their defaults would never
        /// fire the change callback, so BorderThickness would keep whatever was set directly
        /// instead of 0.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            UpdateBorderFromBindableValues();
        }

        #endregion override methods

        /// <summary>
        /// Reads all four properties every time, so the result depends only on their current values
        /// and not on which one changed.
        /// </summary>
        private void UpdateBorderFromBindableValues()
        {
            BorderThickness = new Thickness
                              {
                                  Left = BorderThicknessLeft,
                                  Top = BorderThicknessTop,
                                  Right = BorderThicknessRight,
                                  Bottom = BorderThicknessBottom
                              };
        }

        #endregion private methods
    }
}
