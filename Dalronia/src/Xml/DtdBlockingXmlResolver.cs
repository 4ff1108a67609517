using System;
using System.IO;
using System.Net;
using System.Xml;

namespace Dalronia.Xml
{
    /// <summary>
    /// Resolver for reading input documents that fetches nothing: every external DTD or entity
    /// reads as empty, so no file or network access happens while parsing.
    /// </summary>
    internal class DtdBlockingXmlResolver : XmlResolver
    {
        public override ICredentials Credentials
        {
            set { }
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            return new MemoryStream(new byte[0]);
        }
    }
}
