/*
 * Opens a channel address with Process.Start, recording a usage statistic first. If either step
 * throws, the error is logged and shown in a message box over the main window, with the address as
 * its caption.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Globalization;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client;

namespace LorroTia.SelneRel.Logic.SideBar
{
    public class VideoHelper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(VideoHelper));

        public static void OpenChannel(String channelUrl)
        {
            try
            {
                // Logged before the start, so it is recorded even when opening then fails; if
                // logging throws, nothing is opened and the error path runs.
                StatisticsManager.Instance.LogStatistic(1012,
                    "open video channel");

                Process.Start(channelUrl);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot open channel", ex);
                var msg = String.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMessageCannotOpenChannel, ex.Message);
                DXMessageBox.Show(Application.Current.MainWindow, msg, channelUrl, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
