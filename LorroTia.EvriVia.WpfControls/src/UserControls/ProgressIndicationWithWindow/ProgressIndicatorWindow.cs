/*
 * Shows and closes a window from any thread by posting DoShow and DoClose to its dispatcher. A
 * flag under a lock keeps a show that runs after a close request from opening the window. The
 * first Close is cancelled so opacity can fade out over 50 ms; the next Close goes through and
 * shuts the dispatcher down.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LorroTia.EvriVia.WpfControls.UserControls.ProgressIndicationWithWindow
{
	internal partial class ProgressIndicatorWindow : Window
	{
		private bool closeRequested;
		private readonly object closeRequestLock = new object();
		private readonly Location location;

		public ProgressIndicatorWindow(Location location)
		{
			this.location = location;
			Closing += ProgressIndicatorWindowClosing;
		}

		public void RequestShowProgressIndicator()
		{
			this.Dispatcher.BeginInvoke(new Action(DoShow));
		}

		public void RequestCloseProgressIndicator()
		{
			lock (this.closeRequestLock)
			{
				this.closeRequested = true;
			}
			this.Dispatcher.BeginInvoke(new Action(DoClose));
		}

		private void ProgressIndicatorWindowClosing(object sender, CancelEventArgs e)
		{
			// first close to avoid hanging while fading out
			Closing -= ProgressIndicatorWindowClosing;

			var animation = new DoubleAnimation
			{
				From = 1,
				To = 0,
				Duration = new Duration(new TimeSpan(0, 0, 0, 0, 50))
			};
			animation.Completed += CloseAnimationCompleted;
			BeginAnimation(OpacityProperty, animation);
			// Cancelling keeps the window open during the fade, and CloseAnimationCompleted closes
			// it for real.
			e.Cancel = true;
		}

		private void CloseAnimationCompleted(object sender, EventArgs e)
		{
			Close();
			// Ends this window's dispatcher loop once the window has closed.
			this.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
		}

		private void Initialize()
		{
			InitializeComponent();
			if (this.location.IsDefined)
			{
				this.Left = this.location.X;
				this.Top = this.location.Y;
				this.Width = this.location.Width;
				this.Height = this.location.Height;
			}
		}

		private void DoShow()
		{
			lock (this.closeRequestLock)
			{
				// A close requested before this queued show ran wins, so the window stays hidden.
				if (!this.closeRequested)
				{
					Initialize();
					Show();
				}
			}
		}

		private void DoClose()
		{
			Close();
		}
	}
}
