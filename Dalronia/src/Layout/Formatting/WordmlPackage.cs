// Written from its caller (Office2003XmlInput): the package of a Word 2003 XML document, which keeps
// the document's embedded "wordml:" parts by name for the source resolver.
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Layout.Formatting
{
    internal class WordmlPackage
    {
        /// <summary>The embedded parts, by their "wordml:" URI.</summary>
        public readonly Dictionary<string, Stream> Parts = new Dictionary<string, Stream>(StringComparer.Ordinal);
        private readonly ParseContext context;
        private readonly CoreSchemaLoader schema;

        public WordmlPackage(ParseContext context, CoreSchemaLoader schema)
        {
            this.context = context;
            this.schema = schema;
        }
    }
}
