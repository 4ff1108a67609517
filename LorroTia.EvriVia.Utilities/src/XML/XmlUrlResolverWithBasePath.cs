/*
 * Resolves relative XML URIs against a fixed absolute base directory given at construction,
 * ignoring the base URI the caller passes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LorroTia.EvriVia.Utilities.XML
{
    public class XmlUrlResolverWithBasePath : XmlUrlResolver
    {
        private readonly Uri reportingBasePath;

        public XmlUrlResolverWithBasePath(string reportingBasePath)
        {
            // Solves '/' at the end of the url problem
            if (!reportingBasePath.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture),
                StringComparison.Ordinal))
                reportingBasePath += Path.DirectorySeparatorChar;

            // The trailing separator added above makes Uri treat the last segment as a folder.
            // Without it, base "C:\r" with "a.xsl" would resolve to "C:\a.xsl". A relative path
            // here throws UriFormatException.
            this.reportingBasePath = new Uri(reportingBasePath, UriKind.Absolute);
        }

        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            return base.ResolveUri(reportingBasePath, relativeUri);
        }
    }
}
