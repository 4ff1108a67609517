namespace LorroTia.SelneRel.Startup
{
    /// <summary>
    /// The splash screen as the start-up code sees it from other threads.
    /// </summary>
    public interface ISplashStatus
    {
        /// <summary>
        /// Whether the splash screen stays above other windows.
        /// </summary>
        bool TopMost { get; set; }

        void ChangeStatusMessage(StatusMessage statusMessage);

        void CloseSplashScreen();
    }
}
