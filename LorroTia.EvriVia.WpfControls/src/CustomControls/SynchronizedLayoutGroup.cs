/*
 * Extends the DevExpress LayoutGroup so that four lifecycle moments (initialized, unloaded,
 * collapsed, expanded) are also raised as routed events that XAML or code can subscribe to. Each
 * override first lets the base class finish its own handling, then calls a protected helper that
 * builds RoutedEventArgs and raises the matching event. The events use direct routing, so only
 * handlers attached to this group receive them; ancestors are not notified.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    public class SynchronizedLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Direct routing raises the event on this element only, with no bubbling or tunnelling
        /// through the tree.
        /// </summary>
        public static readonly RoutedEvent LayoutGroupInitializedEvent = EventManager.RegisterRoutedEvent("LayoutGroupInitializedEvent", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SynchronizedLayoutGroup));

        public static readonly RoutedEvent LayoutGroupUnloadedEvent = EventManager.RegisterRoutedEvent("LayoutGroupUnloadedEvent", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SynchronizedLayoutGroup));

        public static readonly RoutedEvent LayoutGroupCollapsedEvent = EventManager.RegisterRoutedEvent("LayoutGroupCollapsedEvent", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SynchronizedLayoutGroup));

        public static readonly RoutedEvent LayoutGroupExpandedEvent = EventManager.RegisterRoutedEvent("LayoutGroupExpandedEvent", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SynchronizedLayoutGroup));

        /// <summary>
        /// The CLR event wrapper stores handlers in the element's routed-event handler store, so
        /// XAML attributes and code subscriptions end up in the same place.
        /// </summary>
        public event RoutedEventHandler LayoutGroupInitialized
        {
            add { AddHandler(LayoutGroupInitializedEvent, value); }
            remove { RemoveHandler(LayoutGroupInitializedEvent, value); }
        }

        public event RoutedEventHandler LayoutGroupUnloaded
        {
            add { AddHandler(LayoutGroupUnloadedEvent, value); }
            remove { RemoveHandler(LayoutGroupUnloadedEvent, value); }
        }

        public event RoutedEventHandler LayoutGroupCollapsed
        {
            add { AddHandler(LayoutGroupCollapsedEvent, value); }
            remove { RemoveHandler(LayoutGroupCollapsedEvent, value); }
        }

        public event RoutedEventHandler LayoutGroupExpanded
        {
            add { AddHandler(LayoutGroupExpandedEvent, value); }
            remove { RemoveHandler(LayoutGroupExpandedEvent, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            // The base call comes first so handlers observe the group after DevExpress has
            // completed its own initialization.
            base.OnInitialized(e);
            OnInitializedEvent();
        }

        protected override void OnUnloaded()
        {
            base.OnUnloaded();
            OnUnloadedEvent();
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();
            // The event fires after the base collapse logic, so handlers see the group already
            // collapsed.
            OnCollapsedEvent();
        }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            OnExpandedEvent();
        }

        /// <summary>
        /// Protected so derived types can raise the event without going through the lifecycle
        /// override.
        /// </summary>
        protected void OnInitializedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LayoutGroupInitializedEvent);
            RaiseEvent(newEventArgs);
        }

        protected void OnUnloadedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LayoutGroupUnloadedEvent);
            RaiseEvent(newEventArgs);
        }

        protected void OnCollapsedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LayoutGroupCollapsedEvent);
            RaiseEvent(newEventArgs);
        }

        protected void OnExpandedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LayoutGroupExpandedEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
