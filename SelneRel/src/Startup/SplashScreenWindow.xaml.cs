/*
 * Code-behind for the splash window that fades it in and out. Once a DataContext is set, the
 * window subscribes to the view model's BeforeClosingSplashScreen. The first closing request
 * cancels the event and starts a 500 ms opacity fade to zero. When the fade completes, the window
 * sets a flag, shuts down the view model's dispatcher and closes itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace LorroTia.SelneRel.Startup
{
    public partial class SplashScreenWindow
    {
        /// <summary>
        /// Becomes true only when the fade-out finishes; after that, closing requests are no longer
        /// canceled and start no new fade.
        /// </summary>
        private bool closeStoryBoardCompleted;

        public SplashScreenWindow()
        {
            InitializeComponent();
            DataContextChanged += SplashScreenWindowDataContextChanged;
        }

        /// <summary>
        /// Casts the context on every change, so a null context throws NullReferenceException and
        /// any other type throws InvalidCastException.
        /// </summary>
        void SplashScreenWindowDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((SplashScreenViewModel)DataContext).BeforeClosingSplashScreen += SplashScreenWindowClosing;
        }

        void SplashScreenWindowClosing(object sender, CancelEventArgs e)
        {
            // Requests that arrive while a fade is running each start another storyboard, because
            // the flag changes only when a fade completes.
            if (!closeStoryBoardCompleted)
            {
                var opacity = new DoubleAnimation
                    {
                        From = 1d,
                        To = 0d,
                        Duration = new Duration(TimeSpan.FromMilliseconds(500)),
                    };

                Storyboard.SetTargetProperty(opacity, new PropertyPath(OpacityProperty));

                var storyboard = new Storyboard { Children = { opacity } };
                storyboard.Completed += StoryboardCompleted;

                storyboard.Begin(this);

                // Keeps the window open; StoryboardCompleted closes it once the opacity has
                // reached 0.
                e.Cancel = true;
            }
        }

        void StoryboardCompleted(object sender, EventArgs e)
        {
            // Set before Close so that later closing requests pass through without another fade.
            closeStoryBoardCompleted = true;
            ((SplashScreenViewModel)DataContext).ShutDown();
            Close();
        }

        void SplashScreenWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Mirrors the fade-out, taking opacity from 0 to 1 over 500 ms when this handler runs.
            var opacity = new DoubleAnimation
                {
                    From = 0d,
                    To = 1d,
                    Duration = new Duration(TimeSpan.FromMilliseconds(500)),
                };

            Storyboard.SetTargetProperty(opacity, new PropertyPath(OpacityProperty));

            var storyboard = new Storyboard { Children = { opacity } };

            storyboard.Begin(this);
        }
    }
}
