namespace LorroTia.SelneRel.CantonFlag
{
    using System.Globalization;
    using System.Windows.Media;

    using DevExpress.Mvvm;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Messaging;
    using LorroTia.SelneRel.Properties;

    /// <summary>
    /// Offers the change log of the tax data for each canton; opening it asks the main window to show
    /// the canton's change log.
    /// </summary>
    public class ChangeLogHistoryInfoProvider : ICantonInfoProvider
    {
        public int Squence => 2;

        public ImageSource Image => null;

        public bool HasInfoForCanton(CantonType canton)
        {
            return true;
        }

        public string GetInfoTitle(CantonType canton)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.ChangeLogHistoryInfoProviderTitleText, canton);
        }

        public string GetInfoDescription(CantonType canton)
        {
            return Resources.ToolTipForCantonFlag;
        }

        public void OpenLink(CantonType canton)
        {
            Messenger.Default.Send(new CantonFlagChangeLogMessage(canton));
        }
    }
}
