namespace SelneRel.Updater.Settings
{
   using System;
   using System.Configuration;
   using System.IO;
   using LorroTia.SelneRel.Config;

   /// <summary>
   /// The updater's settings: whether to look for application updates (the user's choice), the
   /// application's update id and key token, the main and the alternative update location with
   /// their credentials, and where the last found update is recorded.
   /// </summary>
   public class UpdaterSettings : SettingsWrapperBase
   {
      /// <summary>
      /// Lazy creates one shared instance on the first read of Instance. The default Lazy mode
      /// allows only one thread to run the factory.
      /// </summary>
      private static readonly Lazy<UpdaterSettings> LazyInstance = new Lazy<UpdaterSettings>(() => new UpdaterSettings());

      private UpdaterSettings()
      {
      }

      public static UpdaterSettings Instance => LazyInstance.Value;

      public bool CheckForApplicationUpdates
      {
         get { return Properties.Settings.Default.CheckForApplicationUpdates; }
         // Each assignment calls Save at once, even when the value is unchanged.
         set
         {
            Properties.Settings.Default.CheckForApplicationUpdates = value;
            Save();
         }
      }

      /// <summary>
      /// Application-scoped, so it has no setter and only the configuration file changes it.
      /// </summary>
      public bool AllowChangeCheckForApplicationUpdates => Properties.Settings.Default.AllowChangeCheckForApplicationUpdates;

      public Guid ApplicationUpdateApplicationId => Properties.Settings.Default.ApplicationUpdateApplicationId;

      public string ApplicationUpdatePublicKeyToken => Properties.Settings.Default.ApplicationUpdatePublicKeyToken;

      public string ApplicationUpdateUpdateLocation => Properties.Settings.Default.ApplicationUpdateUpdateLocation;

      public string ApplicationUpdateUpdateLocationUserName => Properties.Settings.Default.ApplicationUpdateUpdateLocationUserName;

      public string ApplicationUpdateUpdateLocationPassword => Properties.Settings.Default.ApplicationUpdateUpdateLocationPassword;

      public string ApplicationUpdateUpdateLocationAlternative => Properties.Settings.Default.ApplicationUpdateUpdateLocationAlternative;

      public string ApplicationUpdateUpdateLocationUserNameAlternative => Properties.Settings.Default.ApplicationUpdateUpdateLocationUserNameAlternative;

      public string ApplicationUpdateUpdateLocationPasswordAlternative => Properties.Settings.Default.ApplicationUpdateUpdateLocationPasswordAlternative;

      /// <summary>
      /// With the default setting the file part is ApplicationUpdateSettings.xml. If the configured
      /// name is an absolute path, Path.Combine returns it without the data folder.
      /// </summary>
      public string ApplicationUpdateSettingsFullFilename => Path.Combine(CommonPaths.Instance.LocalApplicationDataPath, Properties.Settings.Default.ApplicationUpdateSettingsFileName);

      protected override ApplicationSettingsBase Settings => Properties.Settings.Default;

      /// <summary>
      /// Backed by a user setting that defaults to true.
      /// </summary>
      protected override bool UpgradeRequired
      {
         get { return Properties.Settings.Default.UpgradeRequired; }
         set { Properties.Settings.Default.UpgradeRequired = value; }
      }
   }
}
