// Written from its caller (Office2003XmlInput): the package of a Word 2003 XML document, which keeps
// the document's embedded "wordml:" parts by name for the source resolver. The name is the code's own
// hidden one and stays as it is.
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Layout.Formatting
{
    internal class n60ED
    {
        /// <summary>The embedded parts, by their "wordml:" URI.</summary>
        public readonly Dictionary<string, Stream> n5C96 = new Dictionary<string, Stream>(StringComparer.Ordinal);
        private readonly ParseContext context;
        private readonly CoreSchemaLoader schema;

        public n60ED(ParseContext context, CoreSchemaLoader schema)
        {
            this.context = context;
            this.schema = schema;
        }
    }
}
