/*
 * Collects the XML element and attribute names used when writing an XPS package: the document
 * sequence, fixed document, page content and fixed page, relationship entries, content-type
 * entries and link targets. The class adds these to the names inherited from XamlNames, so XPS
 * code reaches both sets through one type.
 */
using System;

namespace Dalronia.Publisher.Output.XPS
{
   internal class XpsPackageNames : Dalronia.Publisher.Output.XAML.XamlNames
   {
      public const string FixedDocumentSequenceElement = "FixedDocumentSequence";
      public const string DocumentReferenceElement     = "DocumentReference";
      public const string SourceAttribute              = "Source";
      /// <summary>
      /// Relationships, Relationship, Target, Id and Type name the parts of a package relationships
      /// entry.
      /// </summary>
      public const string RelationshipsElement         = "Relationships";
      public const string RelationshipElement          = "Relationship";
      public const string TargetAttribute              = "Target";
      public const string IdAttribute                  = "Id";
      public const string Type                         = "Type";
      public const string FixedDocumentElement         = "FixedDocument";
      public const string PageContentElement           = "PageContent";
      public const string FixedPageElement             = "FixedPage";
      /// <summary>
      /// Types, Default, Extension and ContentType name the entries of the package's content-types
      /// listing.
      /// </summary>
      public const string Types                        = "Types";
      public const string Default                      = "Default";
      public const string ExtensionAttribute           = "Extension";
      public const string ContentType                  = "ContentType";
      public const string FixedPageResourcesElement    = "FixedPage.Resources";
      public const string LinkTargetElement    = "LinkTarget";
      public const string PageContentLinkTargetsElement    = "PageContent.LinkTargets";
   }
}
