namespace SelneRel.Updater
{
   using System;

   /// <summary>
   /// Gives the changelog as HTML, optionally for one version, language and canton only.
   /// </summary>
   public interface IChangeLogHandler
   {
      string GetChangeLog(Version specificVersion = null, string languageCode = null, string canton = null);
   }
}
