/*
 * Dialog window that lists keyword names bound to AvailableKeywords. AvailableKeywords is a
 * dependency property whose name is taken from the property itself through PropertyHelper and
 * whose default is null. A caller sets the collection, and the close command ends the dialog with
 * DialogResult set to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// Used by the help option - Get Available Keywords
    /// </summary>
    public partial class ShowAvailableKeywordsWindow : TaxWindow.TaxWindow
    {
        #region[Fields]

        private ICommand _closeWindowCommand;

        /// <summary>
        /// Available Keywords Property
        /// </summary>
        public static readonly DependencyProperty AvailableKeywordsProperty =
           DependencyProperty.Register(PropertyHelper<ShowAvailableKeywordsWindow>.
               GetPropertyName(p => p.AvailableKeywords), typeof(ICollection<String>),
                                       typeof(ShowAvailableKeywordsWindow),
                                       new PropertyMetadata(null));

        #endregion[Fields]

        #region[Constructors]
        public ShowAvailableKeywordsWindow()
        {
            InitializeComponent();
        }
        #endregion[Constructors]

        /// <summary>
        /// Gets/Sets data grid items source
        /// </summary>
        public ICollection<String> AvailableKeywords
        {
            get
            {
                // Reads through the dependency property, so bindings and the CLR property see the
                // same value. The value is null until set.
                return (ICollection<String>)GetValue(AvailableKeywordsProperty);
            }
            set
            {
                SetValue(AvailableKeywordsProperty, value);
            }
        }

        #region[Commands]

        /// <summary>
        /// Close window command
        /// </summary>
        public ICommand CloseWindowCommand
        {
            get
            {
                // Created on first access and cached in _closeWindowCommand.
                return _closeWindowCommand ?? (_closeWindowCommand =
                    new RelayCommand(CloseWindow, null));
            }
        }

        #endregion[Commands]

        #region[Private Methods]

        private void CloseWindow(object o)
        {
            // In WPF, setting DialogResult is allowed only on a window opened with ShowDialog and
            // throws InvalidOperationException otherwise. ShowDialog then returns true to the
            // caller.
            DialogResult = true;
            Close();
        }

        #endregion[Private Methods]
    }
}
