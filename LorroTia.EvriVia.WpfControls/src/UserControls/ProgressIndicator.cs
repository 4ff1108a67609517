/*
 * Shows the wait cursor while any progress indicator is open, counting indicators in a static
 * list. The first ShowProgressIndicator call sets the cursor. Each Dispose removes its indicator
 * and, once the list is empty, clears the cursor at Background priority after checking again in
 * case a new indicator opened meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LorroTia.EvriVia.WpfControls.UserControls
{
	public class ProgressIndicator: IDisposable
	{
		private static readonly List<ProgressIndicator> ProgressIndicators = new List<ProgressIndicator>();
		

		private ProgressIndicator()
		{
			
		}

		public static ProgressIndicator ShowProgressIndicator(FrameworkElement parent = null)
		{
			ProgressIndicator indicator = new ProgressIndicator();
			if (ProgressIndicators.Count == 0)
				SetMouseWaitCursor(true);

			ProgressIndicators.Add(indicator);
			return indicator;
		}

		/// <summary>
		/// Suspend(true) clears and Suspend(false) restores the wait cursor, queued at Background
		/// priority whether or not indicators are open.
		/// </summary>
		public static void Suspend(bool suspend)
		{
			bool showMouseWaitCursor = !suspend;
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => SetMouseWaitCursor(showMouseWaitCursor)), DispatcherPriority.Background);
		}
		
		public void Dispose()
		{
			ProgressIndicators.Remove(this);
			if (ProgressIndicators.Count == 0)
				Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { if (ProgressIndicators.Count == 0) SetMouseWaitCursor(false); }), DispatcherPriority.Background);
		}
		
		public static FrameworkElement DefaultLocation
		{
			set { }
		}

		private static void SetMouseWaitCursor(bool showWaitCursor)
		{
			Mouse.OverrideCursor = showWaitCursor ? Cursors.Wait : null;
		}
	}

	
}
