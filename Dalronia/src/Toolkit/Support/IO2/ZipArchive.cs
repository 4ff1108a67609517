// Written from its callers (Dalronia.Packaging.Package and PackagePart): reads the entries of a zip
// package. The zip format itself is read by System.IO.Compression's ZipArchive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dalronia.Compression.Options;

namespace Toolkit.Support.IO2
{
    internal class ZipArchive : IEnumerable<PackagePartName>
    {
        private readonly System.IO.Compression.ZipArchive archive;
        private readonly Dictionary<string, PackagePartName> entries = new Dictionary<string, PackagePartName>(StringComparer.Ordinal);
        private readonly List<PackagePartName> order = new List<PackagePartName>();

        public ZipArchive(string path)
            : this(File.OpenRead(path), true)
        {
        }

        public ZipArchive(Stream stream, bool closeStream)
        {
            try
            {
                // leaveOpen is the inverse of closeStream, so with closeStream true the archive
                // owns the stream. The path constructor always passes true.
                archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read, !closeStream);
            }
            catch (InvalidDataException e)
            {
                // Zip format errors surface as MalformedDataException, which is an IOException.
                throw new MalformedDataException(e.Message, e);
            }
            foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
            {
                PackagePartName name = new PackagePartName(entry.FullName);
                name.Size = entry.Length;
                // Only the clock time is kept; the entry's UTC offset is dropped.
                name.DateTime = entry.LastWriteTime.DateTime;
                // With a duplicate FullName, the later entry replaces the earlier one in the
                // lookup while order keeps both. Enumeration can therefore yield a name that
                // GetEntry does not return.
                entries[entry.FullName] = name;
                order.Add(name);
            }
        }

        /// <summary>The entry of that name, or null.</summary>
        public PackagePartName GetEntry(string name)
        {
            PackagePartName entry;
            return entries.TryGetValue(name, out entry) ? entry : null;
        }

        /// <summary>The entry's content, unpacked into a stream that can seek.</summary>
        public Stream GetInputStream(PackagePartName entry)
        {
            // The whole entry is unpacked into memory, so the returned stream can seek and stays
            // readable after the archive is done with. Memory use equals the entry's unpacked
            // size.
            MemoryStream content = new MemoryStream();
            try
            {
                using (Stream data = archive.GetEntry(entry.Name).Open())
                    data.CopyTo(content);
            }
            catch (InvalidDataException e)
            {
                throw new MalformedDataException(e.Message, e);
            }
            // Rewound so the caller reads from the first byte rather than from the end of the
            // copy.
            content.Position = 0;
            return content;
        }

        public IEnumerator<PackagePartName> GetEnumerator()
        {
            return order.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Thrown when a package's data is not a readable zip.</summary>
    internal class MalformedDataException : IOException
    {
        public MalformedDataException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
