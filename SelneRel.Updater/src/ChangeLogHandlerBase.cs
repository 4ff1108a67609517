/*
 * Renders a changelog to text by running an XSLT stylesheet stored in the resources over it and
 * returning the output as a string. GetChangeLog asks the subclass whether a changelog exists,
 * GetTransformedChangeLog compiles the stylesheet, GetArgumentList builds its parameters, and the
 * subclass's DoXsltTransform writes into a string-backed writer.
 */
namespace SelneRel.Updater
{
   using LorroTia.EvriVia.Logging;
   using System.IO;
   using System.Text;
   using System.Threading;
   using System;
   using System.Xml;
   using System.Xml.Xsl;

   /// <summary>
   /// base implementation of chanelog handling
   /// </summary>
   public abstract class ChangeLogHandlerBase : IChangeLogHandler
   {
      private const string PARAM_LANGUAGE = "LanguageCode";
      private const string PARAM_UPDATER_TYPE = "EntryType";
      private const string PARAM_UPDATER_TYPE_DATA = "Data";
      private const string PARAM_UPDATER_TYPE_BOTH = "Both";
      private const string PARAM_UPDATER_TYPE_APPLICATION = "Application";
      private const string PARAM_VERSION = "Version";
      private const string PARAM_CANTON = "Canton";
      private static readonly ILogger Logger = LogManager.GetLogger(typeof(ChangeLogHandlerBase));

      /// <summary>
      /// gets a value indicating whether this instance has a changelog file
      /// </summary>
      protected abstract bool HasChangeLogFile();

      /// <summary>
      /// do the xsl transformation
      /// </summary>
      /// <param name="xslt">Xsl stylesheet</param>
      /// <param name="xsltArguments">arguments for xsl transformation</param>
      /// <param name="xmlWriter">xml writer as output</param>
      protected abstract void DoXsltTransform(XslCompiledTransform xslt, XsltArgumentList xsltArguments, XmlWriter xmlWriter);

      /// <summary>
      /// Gets the change log of the components.
      /// </summary>
      /// <param name="specificVersion">Get changelog for specific version. Default: NULL (performs the delta-mechanism)</param>
      /// <param name="languageCode">The language code.</param>
      /// <param name="canton">The canton.</param>
      public string GetChangeLog(Version specificVersion = null, string languageCode = null, string canton = null)
      {
         // Without a changelog source the transform is skipped and callers get an empty string
         // rather than null.
         if (!HasChangeLogFile())
         {
            return string.Empty;
         }

         // Any exception from loading, compiling or running the stylesheet is logged and becomes
         // an empty string, so transformation errors do not reach callers.
         try
         {
            return GetTransformedChangeLog(specificVersion, languageCode, canton);
         }
         catch (Exception ex)
         {
            Logger.Error("Cannot transform changlog", ex);

            return string.Empty;
         }
      }

      private string GetTransformedChangeLog(Version specificVersion, string languageCode, string canton)
      {
         // DTDs in the stylesheet are parsed rather than rejected, and it must be one whole
         // document.
         var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, ConformanceLevel = ConformanceLevel.Document };
         var sb = new StringBuilder();

         StringReader stringReader = null;

         try
         {
            stringReader = new StringReader(Properties.Resources.ChangelogTransform);

            using (var reader = XmlReader.Create(stringReader, settings))
            {
               // Clearing the local means the finally block disposes the StringReader only when
               // XmlReader.Create threw before this line.
               stringReader = null;

               // setup auto closeable objects here
               var xslt = new XslCompiledTransform();
               // The stylesheet may use the document() function and embedded script blocks; no
               // resolver is passed to Load.
               var xsltSettings = new XsltSettings(enableDocumentFunction: true, enableScript: true);

               xslt.Load(reader, xsltSettings, null);

               // The writer is disposed before sb is read, so its buffered output is flushed into
               // the builder first.
               using (XmlWriter writer = XmlWriter.Create(sb, xslt.OutputSettings))
               {
                  var args = GetArgumentList(specificVersion, languageCode, canton);

                  DoXsltTransform(xslt, args, writer);
               }

               return sb.ToString();
            }
         }
         finally
         {
            stringReader?.Dispose();
         }
      }

      private XsltArgumentList GetArgumentList(Version specificVersion, string languageCode, string canton)
      {
         var args = new XsltArgumentList();

         // Language defaults to the current UI culture name, e.g. "de-CH"; a non-blank
         // languageCode such as "fr" replaces it.
         var culture = Thread.CurrentThread.CurrentUICulture.Name;
         if (!string.IsNullOrWhiteSpace(languageCode))
         {
            culture = languageCode;
         }

         args.AddParam(PARAM_LANGUAGE, string.Empty, culture);

         // Version and canton are added only when given, so otherwise the stylesheet gets no such
         // parameter; version 2.3.1 is passed as "2.3.1".
         if (specificVersion != null)
         {
            var versionString = specificVersion.ToString();
            args.AddParam(PARAM_VERSION, string.Empty, versionString);
         }

         if (!string.IsNullOrWhiteSpace(canton))
         {
            args.AddParam(PARAM_CANTON, string.Empty, canton);
         }

         return args;
      }
   }
}
