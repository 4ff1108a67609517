namespace SelneRel.Updater
{
   using System;

   /// <summary>
   /// What the update prompt shows of an updater and lets the user change.
   /// </summary>
   public interface IUpdater
   {
      Version CurrentVersion { get; }

      Version UpdateVersion { get; }

      string UpdateChangeLogHtml { get; }

      bool IsAutoUpdateEnabled { get; set; }

      bool CanChangeAutoUpdateEnableState { get; }
   }
}
