/*
 * Drives a delayed help tooltip with one DispatcherTimer whose tick means different things
 * depending on ShowToolTip: while hidden, a tick shows the tooltip, and while shown, a tick hides
 * it. ShowDelayed schedules showing, HideDelayed schedules hiding after a short grace period,
 * Activate cancels any pending tick and shows at full opacity, and Reset hides at once. Content,
 * template, visibility and opacity are dependency properties for a view to bind.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls.Tooltips.ViewModel
{
    using System;
    using System.Windows.Threading;

    /// <summary>
    /// Represents a wrapper for displaying tooltips with an automatic click away function and a waiting slot for slow content.
    /// </summary>
    public class HelpToolTipViewModel : DependencyObject
    {
        public static readonly DependencyProperty ToolTipContentProperty = DependencyProperty.Register(
            PropertyHelper<HelpToolTipViewModel>.GetPropertyName(p => p.ToolTipContent),
            typeof(object),
            typeof(HelpToolTipViewModel),
            new PropertyMetadata(null));

        public static readonly DependencyProperty TooltipTemplateProperty = DependencyProperty.Register(
            PropertyHelper<HelpToolTipViewModel>.GetPropertyName(p => p.TooltipTemplate),
            typeof(DataTemplate),
            typeof(HelpToolTipViewModel),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ShowToolTipProperty = DependencyProperty.Register(
            PropertyHelper<HelpToolTipViewModel>.GetPropertyName(x => x.ShowToolTip),
            typeof(bool),
            typeof(HelpToolTipViewModel),
            new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register(
            PropertyHelper<HelpToolTipViewModel>.GetPropertyName(x => x.Opacity),
            typeof(double),
            typeof(HelpToolTipViewModel),
            new FrameworkPropertyMetadata(OPACITY_MIN));
        /// <summary>
        /// Created with the instance, so it ticks on the dispatcher of the thread that constructed
        /// the view model.
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// In milliseconds: 300000 ms is five minutes, after which a shown tooltip closes on its
        /// own.
        /// </summary>
        private const int HIDE_DELAY = 300000;
        /// <summary>
        /// Opacity starts at and resets to 0.3; only Activate raises it to 1.0.
        /// </summary>
        private const double OPACITY_MIN = 0.3;
        private const double OPACITY_MAX = 1.0;

        public HelpToolTipViewModel()
        {
            this.timer.Tick += this.TimerTick;
        }

        public object ToolTipContent
        {
            get { return this.GetValue(ToolTipContentProperty); }
            set { this.SetValue(ToolTipContentProperty, value); }
        }

        public DataTemplate TooltipTemplate
        {
            get { return (DataTemplate)this.GetValue(TooltipTemplateProperty); }
            set { this.SetValue(TooltipTemplateProperty, value); }
        }

        public bool ShowToolTip
        {
            get { return (bool)this.GetValue(ShowToolTipProperty); }
            set { this.SetValue(ShowToolTipProperty, value); }
        }

        public double Opacity
        {
            get { return (double)this.GetValue(OpacityProperty); }
            set { this.SetValue(OpacityProperty, value); }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            if (this.ShowToolTip)
            {
                this.Reset();
                return;
            }

            // Example: ShowDelayed(100) ticks after 100 ms with ShowToolTip false, so the tooltip
            // appears at opacity 0.3 and the timer is re-armed for the five-minute hide; the next
            // tick then takes the branch above and resets.
            this.ShowToolTip = true;
            this.timer.Stop();
            this.timer.Interval = TimeSpan.FromMilliseconds(HIDE_DELAY);
            this.timer.Start();
        }

        public void Reset()
        {
            this.ShowToolTip = false;
            this.timer.Stop();
            this.Opacity = OPACITY_MIN;
        }

        public void ShowDelayed(int popupDelay)
        {
            // Reset stops any running timer and hides first, so calling this again restarts the
            // wait and does not stack ticks.
            this.Reset();
            this.timer.Interval = TimeSpan.FromMilliseconds(popupDelay);
            this.timer.Start();
        }

        public void HideDelayed()
        {
            // If the tooltip has not appeared yet, the pending show is cancelled at once.
            if (!this.ShowToolTip)
            {
                this.Reset();
                return;
            }

            this.timer.Stop();
            // A call to Activate within these 300 ms stops the timer before the hiding tick and
            // keeps the tooltip open.
            this.timer.Interval = TimeSpan.FromMilliseconds(300);
            this.timer.Start();
        }

        public void Activate()
        {
            // Stopping the timer cancels both a pending show and a pending hide, so the tooltip
            // stays until HideDelayed or Reset is called.
            this.timer.Stop();
            this.ShowToolTip = true;
            this.Opacity = OPACITY_MAX;
        }
    }
}
