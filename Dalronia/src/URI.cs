/*
 * Pairs a location, given either as a file path or as an open stream, with a resolver, and
 * forwards opening, readability, writability and timestamp queries to that resolver. Length is
 * worked out once and cached, and XML readers and writers are built over the streams the resolver
 * opens.
 */
namespace Dalronia
{
    using Dalronia.IO;
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;

    internal class URI
    {
        private readonly UriResolver resolver;
        internal readonly String path;
        internal readonly bool takesOwnership;
        internal readonly System.IO.Stream stream;
        /// <summary>
        /// -1 means not yet computed.
        /// </summary>
        private long length = -1;

        public URI(UriResolver resolver, String path, bool takesOwnership, Stream stream)
        {
            this.resolver = resolver;
            this.stream = stream;
            this.path = path;
            this.takesOwnership = takesOwnership;
        }

        public Stream OpenWrite()
        {
            return resolver.OpenWrite(path, stream);
        }

        public virtual XmlWriter CreateXmlWriter()
        {
            // UTF-8 output indented three spaces per level.
            XmlTextWriter writer = new XmlTextWriter(OpenWrite(), Encoding.UTF8);

            writer.Formatting = System.Xml.Formatting.Indented;
            writer.IndentChar = ' ';
            writer.Indentation = 3;

            return writer;
        }

        public long Length
        {
            get
            {
                // Unreadable gives 0; otherwise the open stream's Length, or else the file size at
                // path. With neither stream nor path it stays -1 and is retried on each call.
                if (length == -1)
                {
                    if (!CanRead)
                    {
                        length = 0;
                    }
                    else if (stream != null)
                    {
                        length = stream.Length;
                    }
                    else if (path != null)
                    {
                        length = new FileInfo(path).Length;
                    }
                }

                return length;
            }
        }

        public bool CanWrite
        {
            get
            {
                return resolver.CanWriteSource(path, stream);
            }
        }

        public Stream OpenRead()
        {
            return resolver.OpenRead(path, stream);
        }

        public bool CanRead
        {
            get
            {
                return resolver.CanReadSource(path, stream);
            }
        }

        public static bool IsReadable(URI uri)
        {
            return uri != null && uri.CanRead;
        }

        /// <summary>
        /// True for a location given by a file path rather than by an open stream.
        /// </summary>
        public static bool IsLocalPath(URI uri)
        {
            return uri != null && uri.stream == null && uri.path != null;
        }

        public XmlReader CreateXmlReader()
        {
            XmlTextReader reader = new XmlTextReader(OpenRead());

            // A null XmlResolver stops the reader from fetching external DTDs and entities.
            reader.XmlResolver = null;

            return reader;
        }

        public UriResolver Storage
        {
            get
            {
                return resolver;
            }
        }

        public bool TakesOwnership
        {
            get
            {
                return takesOwnership;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
        }

        public System.DateTime LastWriteTime
        {
            get
            {
                return resolver.GetLastWriteTime(path, stream);
            }
        }
    }
}
