/*
 * Adds collapse and remove buttons to a DevExpress LayoutGroup. At initialization the header is
 * replaced by a three-column grid holding the old header, a toggle button and a remove button, and
 * a second toggle button is inserted, hidden, as the group's first child. Both toggle buttons run
 * ToggleCommand, which defaults to Toggle. Collapsing hides every child, saves each one's prior
 * visibility in previousStates and pins the group's width to its measured size; expanding restores
 * the saved visibilities and releases the width. Children added or removed while the group is
 * collapsed are kept in step with previousStates, and the remove button is shown only while
 * RemoveCommand is non-null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.LayoutControl;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// <see cref="LayoutGroup"/> control implementation which allows user to collapse all child items
    /// </summary>
    public class CollapsibleLayoutGroup : LayoutGroup
    {
        #region variables

        /// <summary>
        /// Holds the visibility each child had just before the collapse. It is filled only while
        /// collapsed and emptied on expand, so each child has at most one entry per collapse.
        /// </summary>
        private readonly Dictionary<UIElement, Visibility> previousStates =
            new Dictionary<UIElement, Visibility>();

        /// <summary>
        /// Placed in header column 2. Its Command and Visibility are kept in step with
        /// RemoveCommand by SetRemoveButton.
        /// </summary>
        private readonly Button removeButton = new Button();

        private readonly Button
            toggleButtonTop = new Button(); // Button layed out at upper right corner of the group

        private readonly Button
            toggleButtonCollapsed = new Button(); // Button showed in above the collapsed group to expand it again

        /// <summary>
        /// Lazily created backing command, so repeated reads of ToggleCommandImplementation return
        /// the same instance.
        /// </summary>
        private ICommand toggleCommand;

        #endregion variables

        #region public properties

        #region dependency properties

        /// <summary>
        /// Has no change callback: the value is copied onto both toggle buttons only during
        /// OnInitialized, so assigning it later does not rewire them.
        /// </summary>
        public static readonly DependencyProperty ToggleCommandProperty =
            DependencyProperty.Register(PropertyHelper<CollapsibleLayoutGroup>.GetPropertyName(x => x.ToggleCommand),
                typeof (ICommand),
                typeof (CollapsibleLayoutGroup), new PropertyMetadata(null));

        public ICommand ToggleCommand
        {
            get { return (ICommand) GetValue(ToggleCommandProperty); }
            set { SetValue(ToggleCommandProperty, value); }
        }

        /// <summary>
        /// Unlike ToggleCommand this property has a callback, so it can be bound or changed at any
        /// time and the header button follows.
        /// </summary>
        public static readonly DependencyProperty RemoveCommandProperty =
            DependencyProperty.Register(PropertyHelper<CollapsibleLayoutGroup>.GetPropertyName(x => x.RemoveCommand),
                typeof (ICommand),
                typeof (CollapsibleLayoutGroup),
                new PropertyMetadata(null, RemoveCommandPropertyChangedCallback));

        public ICommand RemoveCommand
        {
            get { return (ICommand) GetValue(RemoveCommandProperty); }
            set { SetValue(RemoveCommandProperty, value); }
        }

        /// <summary>
        /// Shown on the header toggle button. It is assigned once at initialization and is not
        /// swapped when the group collapses.
        /// </summary>
        public static readonly DependencyProperty ToggleCommandContentExpandedProperty =
            DependencyProperty.Register(
                PropertyHelper<CollapsibleLayoutGroup>.GetPropertyName(x => x.ToggleCommandContentExpanded),
                typeof (object),
                typeof (CollapsibleLayoutGroup), new PropertyMetadata("_"));

        public object ToggleCommandContentExpanded
        {
            get { return GetValue(ToggleCommandContentExpandedProperty); }
            set { SetValue(ToggleCommandContentExpandedProperty, value); }
        }

        /// <summary>
        /// Content of the button that stays visible while the group is collapsed; it is read once,
        /// in InitializeExpandButton.
        /// </summary>
        public static readonly DependencyProperty ToggleCommandContentCollapsedProperty =
            DependencyProperty.Register(
                PropertyHelper<CollapsibleLayoutGroup>.GetPropertyName(x => x.ToggleCommandContentCollapsed),
                typeof (object),
                typeof (CollapsibleLayoutGroup), new PropertyMetadata(null));

        public object ToggleCommandContentCollapsed
        {
            get { return GetValue(ToggleCommandContentCollapsedProperty); }
            set { SetValue(ToggleCommandContentCollapsedProperty, value); }
        }

        public static readonly DependencyProperty RemoveCommandContentProperty =
            DependencyProperty.Register(PropertyHelper<CollapsibleLayoutGroup>.GetPropertyName(x => x.RemoveCommandContent),
                typeof (object),
                typeof (CollapsibleLayoutGroup), new PropertyMetadata("X"));

        public object RemoveCommandContent
        {
            get { return GetValue(RemoveCommandContentProperty); }
            set { SetValue(RemoveCommandContentProperty, value); }
        }

        /// <summary>
        /// Set only by Toggle and starts false, so OnChildAdded and OnChildRemoved do nothing
        /// before the first collapse.
        /// </summary>
        public bool IsLayoutGroupCollaped { get; private set; }

        #endregion dependency properties

        private ICommand ToggleCommandImplementation
        {
            get { return toggleCommand ?? (toggleCommand = new RelayCommand(Toggle, null)); }
        }

        #endregion public properties

        #region private methods

        #region dependency properties callback

        /// <summary>
        /// Runs on every RemoveCommand change, including changes before OnInitialized. The button
        /// is a field created with the control, so it can be configured before it is placed in the
        /// header.
        /// </summary>
        private static void RemoveCommandPropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            SetRemoveButton((CollapsibleLayoutGroup) dependencyObject);
        }

        /// <summary>
        /// Operation which is needed to do consequently during method of RemoveCommandPropertyChangedCallback calling and
        /// during the time when LayoutGroup will be loaded
        /// </summary>
        /// <param name="layoutGroup"></param>
        private static void SetRemoveButton(CollapsibleLayoutGroup layoutGroup)
        {
            // Clearing the command first means that a null RemoveCommand leaves the hidden button
            // with no command, rather than the previous one.
            layoutGroup.removeButton.Command = null;
            if (layoutGroup.RemoveCommand == null)
            {
                layoutGroup.removeButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                layoutGroup.removeButton.Command = layoutGroup.RemoveCommand;
                layoutGroup.removeButton.Visibility = Visibility.Visible;
            }
        }

        #endregion dependency properties callback

        #region override methods

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // A ToggleCommand supplied before initialization wins. In that case the buttons run
            // that command, and they never invoke Toggle.
            if (ToggleCommand == null)
            {
                ToggleCommand = ToggleCommandImplementation;
            }
            // Both initializers read ToggleCommand, so it has to be settled above first.
            InitializeHeader();
            InitializeExpandButton();
        }

        protected override void OnChildAdded(FrameworkElement child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            base.OnChildAdded(child);
            // A child joining a collapsed group is hidden at once and its own visibility is saved,
            // so the next expand shows it as it was.
            if (IsLayoutGroupCollaped)
            {
                previousStates.Add(child, child.Visibility);
                child.Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnChildRemoved(FrameworkElement child)
        {
            base.OnChildRemoved(child);
            // Dropping the entry keeps the expand loop from touching an element that is no longer
            // in the group; the removed element itself stays Collapsed.
            if (IsLayoutGroupCollaped)
            {
                previousStates.Remove(child);
            }
        }

        #endregion override methods

        /// <summary>
        /// Extend <see cref="LayoutGroup"/> header with additional buttons (remove and collapse)
        /// </summary>
        private void InitializeHeader()
        {
            // Header is cleared first so that, when the old header is an element, it is detached
            // from the group before it becomes the ContentControl's content.
            var initialHeader = Header;
            Header = null;

            // we need to create Grid for new header
            var newHeader = new Grid();
            // to stay lay divide into three column (name group, collapse button, remove button)
            newHeader.ColumnDefinitions.Add(new ColumnDefinition
                                            {
                                                Width = new GridLength(1, GridUnitType.Star)
                                            });
            // Column 0 (star) takes the leftover width. This column and the next one are Auto and
            // size to the toggle and remove buttons, which keeps the buttons at the right edge.
            newHeader.ColumnDefinitions.Add(new ColumnDefinition
                                            {
                                                Width = GridLength.Auto
                                            });
            newHeader.ColumnDefinitions.Add(new ColumnDefinition
                                            {
                                                Width = GridLength.Auto
                                            });

            // to save normal layout and style it needs to have ContentControl to store old header
            if (initialHeader != null)
            {
                // Wrapping keeps the original header content and centres it vertically against the
                // buttons. With no original header, column 0 stays empty.
                var oldHeaderControl = new ContentControl
                                       {
                                           Content = initialHeader,
                                           VerticalAlignment = VerticalAlignment.Center
                                       };
                Grid.SetColumn(oldHeaderControl, 0);
                newHeader.Children.Add(oldHeaderControl);
            }

            // setup toggle button
            Grid.SetColumn(toggleButtonTop, 1);
            newHeader.Children.Add(toggleButtonTop);

            // ToggleCommand was resolved in OnInitialized, so this is either the supplied command
            // or the built-in one.
            toggleButtonTop.Command = ToggleCommand;
            toggleButtonTop.Content = ToggleCommandContentExpanded;

            // setup remove button
            Grid.SetColumn(removeButton, 2);
            newHeader.Children.Add(removeButton);
            // Applies the current RemoveCommand now, because the callback never runs when
            // RemoveCommand keeps its default null.
            SetRemoveButton(this);

            Header = newHeader;
        }

        private void InitializeExpandButton()
        {
            toggleButtonCollapsed.Content = ToggleCommandContentCollapsed;
            toggleButtonCollapsed.HorizontalAlignment = HorizontalAlignment.Left;
            toggleButtonCollapsed.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Index 0 puts the expand button before all other children. Because it is a child
            // itself, Toggle also records and collapses it before making it visible.
            Children.Insert(0, toggleButtonCollapsed);

            toggleButtonCollapsed.Command = ToggleCommand;
            toggleButtonCollapsed.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Example: child A is Visible and child B is Hidden. Collapsing stores {expand button:
        /// Collapsed, A: Visible, B: Hidden}, sets all three to Collapsed, then shows the expand
        /// button. Expanding restores those three values, then hides the button again.
        /// </summary>
        private void Toggle(object o)
        {
            if (!IsLayoutGroupCollaped)
            {
                foreach (UIElement child in Children)
                {
                    previousStates.Add(child, child.Visibility);
                    child.Visibility = Visibility.Collapsed;
                }
                toggleButtonCollapsed.Visibility = Visibility.Visible;
                // Width and Height are reset to NaN so that the Measure below reports the group's
                // natural size, with only the header and the expand button left, rather than a
                // size fixed earlier.
                Width = Double.NaN;
                Height = Double.NaN;
                Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Pinning Width, MinWidth and MaxWidth to the measured width keeps the collapsed
                // group from being stretched by its container.
                Width = DesiredSize.Width;
                MinWidth = DesiredSize.Width;
                MaxWidth = DesiredSize.Width;
                MinHeight = DesiredSize.Height;
            }
            else
            {
                foreach (var state in previousStates)
                {
                    state.Key.Visibility = state.Value;
                }
                // Clearing is required because the next collapse adds every child again, and
                // Dictionary.Add throws on a key that is already present.
                previousStates.Clear();
                toggleButtonCollapsed.Visibility = Visibility.Collapsed;
                // to stretch LayoutGroup we need to clear Width and MaxWidth values
                MinWidth = 0;
                // MaxWidth and MinWidth are released along with Width, since the fixed values set
                // on collapse would otherwise keep the group at its collapsed width.
                MaxWidth = double.PositiveInfinity;
                Width = Double.NaN;
            }
            // Flipped last, so both branches above test the state from before this toggle.
            IsLayoutGroupCollaped = !IsLayoutGroupCollaped;
        }

        #endregion private methods
    }
}
