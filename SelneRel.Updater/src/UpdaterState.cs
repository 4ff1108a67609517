namespace SelneRel.Updater
{
   /// <summary>
   /// The states an updater passes through while checking, downloading and applying updates.
   /// </summary>
   public enum UpdaterState
   {
      NoCheckPerformed,
      CheckingForUpdate,
      CheckingForUpdateFailed,
      NoUpdateAvailable,
      DownloadingUpdate,
      DownloadingUpdateFailed,
      UpdateAvailable,
      ApplyingUpdate,
      ApplyingUpdateFailed,
      RestartRequired
   }
}
