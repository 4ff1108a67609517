/*
 * Wraps one IVideo for display in the side bar, passing its metadata through and formatting its
 * date and duration. It judges the video new against a cutoff fixed when the wrapper is built.
 * Watched videos are tracked by Id in a string collection in user settings, which the constructor
 * creates if missing. OpenVideo is called when the side bar selects the video: it logs a
 * statistic, records the video as watched and opens its URL, showing an error box on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.WpfControls.Commands;
using DevExpress.Xpf.Core;
using LorroTia.SelneRel.Logic.SideBar;
using Settings = LorroTia.SelneRel.Properties.Settings;
using Application = System.Windows.Application;

namespace LorroTia.SelneRel.ViewModel.SideBar
{
    using Resources = LorroTia.SelneRel.Properties.Resources;

    public class VideoItemViewModel:VideoBaseItemViewModel
    {
        public IList<string> Categories
        {
            get
            {
                return video.Categories;
            }
        }

        public string Title
        {
            get { return video.Title; }
        }

        public long? ViewCount
        {
            get { return video.ViewCount; }
        }

        public string Description
        {
            get { return video.Description; }
        }

        /// <summary>
        /// Null when no date is known; otherwise the date part in the current culture's short date
        /// format.
        /// </summary>
        public string PublishedAt
        {
            get
            {
                if (!video.PublishedAt.HasValue)
                {
                    return null;
                }

                return video.PublishedAt.Value.ToShortDateString();

            }
        }

        /// <summary>
        /// Formats like a clock with the culture's time separator. Hours appear only when non-zero,
        /// and then minutes are padded to two digits; seconds always are. With a colon, 1h 5m 7s
        /// gives 1:05:07, and 4m 7s gives 4:07.
        /// </summary>
        public string Duration
        {
            get
            {
                int hours = video.Duration.Hours;
                int minutes = video.Duration.Minutes;
                int seconds = video.Duration.Seconds;

                string separator=CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                List<string> time=new List<string>();
                if (hours > 0)
                {
                    time.Add(hours.ToString());
                    time.Add(minutes.ToString("00"));
                }
                else
                {
                    time.Add(minutes.ToString());
                }
                time.Add(seconds.ToString("00"));
                return String.Join(separator,time);
                
            }
        }

        public string ImageUrl
        {
            get { return video.ImageUrl; }
        }

        private readonly IVideo video;

        /// <summary>
        /// Cutoff 30 days before this wrapper was created; it is fixed, so IsNew does not change
        /// while the instance lives.
        /// </summary>
        private readonly DateTime markAsNewDate = DateTime.Now.AddDays(-30);
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(VideoItemViewModel));

        public bool IsNew
        {
            get
            {
                if ( !video.PublishedAt.HasValue )
                {
                    return false;
                }
                // Only a date strictly later than the cutoff counts as new; an unknown date never
                // does.
                return video.PublishedAt.Value > this.markAsNewDate;
            }
        }

        public bool IsWatched
        {
            // Relies on the constructor having ensured WatchedVideos is non-null.
            get { return Settings.Default.WatchedVideos.Contains(this.video.Id); }
        }


        public VideoItemViewModel(IVideo video)
        {
            this.video = video;

            // Creates the watched list on first use so that Contains and Add can be called; it is
            // only saved once a video is first marked watched.
            if ( Settings.Default.WatchedVideos == null )
            {
                Settings.Default.WatchedVideos = new System.Collections.Specialized.StringCollection();
            }
        }

        internal void OpenVideo()
        {
            try
            {
                // The video is marked watched before it is launched, so a failed launch still
                // leaves it marked. Any exception from these three steps lands in the catch.
                StatisticsManager.Instance.LogStatistic(1013, "open video");
                this.AddVideoToWatchedCollection();
                Process.Start(this.video.VideoUrl);
            }
            catch ( Exception ex )
            {
                Logger.Error("Cannot start video",ex);

                var message = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCannotStartVideo, ex.Message);
                // Shows the error with the video's title as caption, owned by the application's
                // main window.
                DXMessageBox.Show((FrameworkElement)Application.Current.MainWindow, message, this.video.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds the Id only once, saves the settings immediately, then notifies bindings so the
        /// watched state updates.
        /// </summary>
        private void AddVideoToWatchedCollection()
        {
            if ( !IsWatched )
            {
                Settings.Default.WatchedVideos.Add(this.video.Id);
                Settings.Default.Save();
                RaisePropertyChanged(( ) => IsWatched);
            }
        }
    }
}
