namespace SelneRel.Updater
{
   using System.Xml;
   using System.Xml.Xsl;

   /// <summary>
   /// changelog handler with single xml file containing the changelog
   /// </summary>
   public class SingleChangeLogHandler : ChangeLogHandlerBase
   {
      private readonly string changeLogFile;

      public SingleChangeLogHandler(string fileName)
      {
         changeLogFile = fileName;
      }

      /// <summary>
      /// gets a value indicating whether this instance has a changelog file
      /// </summary>
      protected override bool HasChangeLogFile()
      {
         // Only checks that a path is set. A path to a missing file fails at Transform and becomes
         // an empty changelog in GetChangeLog.
         return !string.IsNullOrEmpty(changeLogFile);
      }

      /// <summary>
      /// do the xsl transformation
      /// </summary>
      /// <param name="xslt">Xsl stylesheet</param>
      /// <param name="xsltArguments">arguments for xsl transformation</param>
      /// <param name="xmlWriter">xml writer as output</param>
      protected override void DoXsltTransform(XslCompiledTransform xslt, XsltArgumentList xsltArguments, XmlWriter xmlWriter)
      {
         // The stylesheet is applied to the changelog XML file read from disk.
         xslt.Transform(changeLogFile, xsltArguments, xmlWriter);
      }
   }
}
