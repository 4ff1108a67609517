/*
 * Holds what the last update check found: when it ran and the offered package's version and
 * description.
 */
namespace SelneRel.Updater.Settings
{
   using System;

   [Serializable]
   public class ApplicationUpdateSettings
   {
      public DateTime LastCheckTime { get; set; }

      public string VersionOfUpdatePackage { get; set; }

      public bool HasUpdate
      {
         get
         {
            // A null or empty version, as in a new instance, means no pending update.
            return !String.IsNullOrEmpty(VersionOfUpdatePackage);
         }
      }

      public string DescriptionOfUpdatePackage { get; set; }
   }
}
