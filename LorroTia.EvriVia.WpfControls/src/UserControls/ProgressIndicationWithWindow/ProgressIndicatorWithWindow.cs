/*
 * Shows a progress window on its own STA thread with its own dispatcher, so the window keeps
 * running while the calling thread is busy, and sets the wait cursor meanwhile.
 * ShowProgressIndicator takes a screen rectangle from the given element, or else from the shared
 * default element, then blocks in Start until the new thread has created the window. Dispose, or
 * the application's Exit event, asks the window to close and clears the cursor override.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LorroTia.EvriVia.WpfControls.UserControls.ProgressIndicationWithWindow
{
    public class ProgressIndicatorWithWindow : IDisposable
    {
        /// <summary>
        /// Created on the worker thread; set to null under lockObject on shutdown, so a later
        /// shutdown request skips closing it.
        /// </summary>
        private ProgressIndicatorWindow window;
        private readonly object lockObject;
        /// <summary>
        /// Stays unsignalled until ShowProgress has created the window and asked it to show.
        /// </summary>
        private readonly ManualResetEvent waiter;
        private Thread thread;
        private readonly Location location;

        private static readonly object DefaultLocationLock = new object();
        /// <summary>
        /// Shared by all instances and guarded by DefaultLocationLock; used only when the parent
        /// passed in gives no location.
        /// </summary>
        private static FrameworkElement defaultLocation;

        private ProgressIndicatorWithWindow(Location location)
        {
            lockObject = new object();
            waiter = new ManualResetEvent(false);
            this.location = location;

            var app = Application.Current;
            // Without a current Application there is no Exit event to hook, so only Dispose closes
            // the window.
            if (app == null)
                return;

            app.Exit += ApplicationExit;

        }

        public static ProgressIndicatorWithWindow ShowProgressIndicator(FrameworkElement parent = null)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var location = GetLocation(parent);
            // A null parent, or one not in a presentation source, gives Location.Undefined; the
            // default element may be undefined too.
            if (!location.IsDefined)
            {
                lock (DefaultLocationLock)
                {
                    location = GetLocation(defaultLocation);
                }
            }

            var progressIndicator = new ProgressIndicatorWithWindow(location);
            progressIndicator.Start();

            return progressIndicator;
        }

        public static void Suspend(bool suspend)
        {
            // Suspending queues clearing the cursor override; resuming queues restoring the wait
            // cursor, both on the caller's dispatcher.
            bool showWaitCursor = !suspend;
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => SetMouseWaitCursor(showWaitCursor)), DispatcherPriority.Background);
        }

        public void Dispose()
        {
            // Runs later, at Background priority on the disposing thread's dispatcher, not before
            // Dispose returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RequestShutdownDelayed), DispatcherPriority.Background);
        }

        public static FrameworkElement DefaultLocation
        {
            set
            {
                lock (DefaultLocationLock)
                {
                    defaultLocation = value;
                }
            }
        }

        private void ApplicationExit(object sender, ExitEventArgs exitEventArgs)
        {
            RequestShutdownDelayed();
        }

        /// <summary>
        /// This method creates a new dedicated thread, that is snchronous in it: Waits until the wait window asynchronously. 
        /// Even if the method is finished, the thread continues to run, till Dispose/RequestShotdown is called.
        /// </summary>
        private void Start()
        {
            thread = new Thread(ShowProgress);
            // WPF windows must be created on an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // Blocks until the window exists, so a Dispose right afterwards finds it.
            waiter.WaitOne();
        }

        private void ShowProgress()
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
            window = new ProgressIndicatorWindow(location);
            window.RequestShowProgressIndicator();
            waiter.Set();

            // Runs this thread's message loop, keeping the thread alive after Start returns.
            Dispatcher.Run();
        }

        private void RequestShutdownDelayed()
        {
            // Dispose and application exit may both arrive here; the lock serializes them.
            lock (lockObject)
            {
                Mouse.OverrideCursor = null;

                var app = Application.Current;
                if (app != null)
                    app.Exit -= ApplicationExit;

                var w = window;
                if (w != null)
                    w.RequestCloseProgressIndicator();
                window = null;
            }
        }

        private static Location GetLocation(FrameworkElement parent)
        {
            var location = Location.Undefined;
            if (parent != null && PresentationSource.FromVisual(parent) != null)
            {
                var parentLocation = parent.PointToScreen(new Point(0, 0));
                // PointToScreen gives device pixels; at 150% scaling a device point (300,150)
                // becomes (200,100), the units of ActualWidth and ActualHeight.
                parentLocation = RealPixelsToWpf(parent, parentLocation);
                location.IsDefined = true;
                location.X = parentLocation.X;
                location.Y = parentLocation.Y;
                location.Width = parent.ActualWidth;
                location.Height = parent.ActualHeight;
            }
            return location;
        }

        private static Point RealPixelsToWpf(FrameworkElement element, Point p)
        {
            var source = PresentationSource.FromVisual(element);
            if ((source == null) || (source.CompositionTarget == null))
                return p;

            return source.CompositionTarget.TransformFromDevice.Transform(p);
        }

        private static void SetMouseWaitCursor(bool showMouseCursor)
        {
            Mouse.OverrideCursor = showMouseCursor ? Cursors.Wait : null;
        }
    }
}
