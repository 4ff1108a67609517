using System.Collections.Generic;
using System.IO;

namespace Dalronia.Publisher.Output
{
    /// <summary>
    /// A file attached to the output document: the name it is listed under, a description and
    /// its content.
    /// </summary>
    internal class EmbeddedFile
    {
        public EmbeddedFile(string name, string description, Stream stream)
        {
            EmbeddedFiles = name;
            Description = description;
            Stream = stream;
        }

        /// <summary>
        /// The file name under which the document lists the attachment.
        /// </summary>
        public string EmbeddedFiles { get; private set; }

        public string Description { get; private set; }

        public Stream Stream { get; private set; }
    }

    /// <summary>
    /// The files attached to an output document, written by the PDF writer as its embedded files.
    /// </summary>
    internal class EmbeddedFileList
    {
        private readonly List<EmbeddedFile> items = new List<EmbeddedFile>();

        public List<EmbeddedFile> Items
        {
            get { return items; }
        }
    }
}
