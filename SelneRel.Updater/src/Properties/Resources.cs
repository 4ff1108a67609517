namespace SelneRel.Updater.Properties
{
   using System.Globalization;
   using System.Resources;

   /// <summary>
   /// The updater's texts and the changelog transformation (Resources.resx).
   /// </summary>
   internal static class Resources
   {
      private static ResourceManager resourceMan;

      /// <summary>
      /// Created on first use. The base name must match the embedded resource's namespace and file
      /// name, or the lookups below fail.
      /// </summary>
      internal static ResourceManager ResourceManager =>
         resourceMan ?? (resourceMan = new ResourceManager("SelneRel.Updater.Properties.Resources", typeof(Resources).Assembly));

      /// <summary>
      /// Null means every lookup uses the current UI culture.
      /// </summary>
      internal static CultureInfo Culture { get; set; }

      /// <summary>
      /// XSLT that turns the changelog file into HTML (parameters LanguageCode, Version, Canton).
      /// </summary>
      internal static string ChangelogTransform => ResourceManager.GetString(nameof(ChangelogTransform), Culture);

      /// <summary>
      /// Each text is looked up by its member name, so renaming a property also needs the resource
      /// key renamed.
      /// </summary>
      internal static string ExceptionTextCannotPerformUpdateManually => ResourceManager.GetString(nameof(ExceptionTextCannotPerformUpdateManually), Culture);

      internal static string ExceptionTextNoUpdateAvailable => ResourceManager.GetString(nameof(ExceptionTextNoUpdateAvailable), Culture);

      internal static string ExceptionTextUpdatePerformInstanceShutdownException => ResourceManager.GetString(nameof(ExceptionTextUpdatePerformInstanceShutdownException), Culture);

      /// <summary>
      /// Used as a format string that receives the failure message as {0}.
      /// </summary>
      internal static string ExceptionTextUpdatePerformUpdateExeption => ResourceManager.GetString(nameof(ExceptionTextUpdatePerformUpdateExeption), Culture);

      internal static string ExceptionTextUpdatePerformValidationException => ResourceManager.GetString(nameof(ExceptionTextUpdatePerformValidationException), Culture);

      internal static string UpdaterCheckConditionsForUpdateText => ResourceManager.GetString(nameof(UpdaterCheckConditionsForUpdateText), Culture);

      internal static string UpdaterTitleApplication => ResourceManager.GetString(nameof(UpdaterTitleApplication), Culture);
   }
}
