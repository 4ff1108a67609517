/*
 * Second WPF button with its own XAML markup and its own IsEditModeDataModified dependency
 * property; it shares nothing with EditButton except the same pattern.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.EditButton
{
    public partial class MaterialDesignEditButton : Button
    {
        #region Statics

        /// <summary>
        /// Registered separately for this type: false by default, two-way by default, and the
        /// source is updated on every change rather than on focus loss.
        /// </summary>
        public static readonly DependencyProperty IsEditModeDataModifiedProperty =
            DependencyProperty.Register(
                PropertyHelper<MaterialDesignEditButton>.GetPropertyName(p => p.IsEditModeDataModified),
                typeof(bool),
                typeof(MaterialDesignEditButton),
                new FrameworkPropertyMetadata(false)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });

        #endregion

        #region Constructors

        public MaterialDesignEditButton()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes through the dependency property so bindings observe changes.
        /// </summary>
        public bool IsEditModeDataModified
        {
            get => (bool)GetValue(IsEditModeDataModifiedProperty);
            set => SetValue(IsEditModeDataModifiedProperty, value);
        }

        #endregion
    }
}
