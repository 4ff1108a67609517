// Written from its callers (XpsPackageWriter, PackageWriter): a stream that writes the parts of a zip
// package one after another. The zip format itself is done by System.IO.Compression's ZipArchive.
using System;
using System.IO;
using System.IO.Compression;

namespace Dalronia.Compression.Options
{
    internal class ZipPackage : Stream
    {
        private readonly Stream baseStream;
        private ZipArchive archive;
        private Stream part;

        public ZipPackage(Stream stream)
        {
            baseStream = stream;
            CloseBaseStream = true;
        }

        private int deflateLevel = 6;

        /// <summary>The deflate level of the parts that follow, 0 (stored) to 9.</summary>
        public void SetLevel(int level)
        {
            deflateLevel = level;
        }

        /// <summary>Whether Close also closes the stream the package is written to.</summary>
        public bool CloseBaseStream { get; set; }

        /// <summary>Starts the next part; what is written until EndPart is its content.</summary>
        public void BeginPart(PackagePartName name)
        {
            EndPart();
            if (archive == null)
                archive = new ZipArchive(baseStream, ZipArchiveMode.Create, !CloseBaseStream);
            CompressionLevel level = name.Method == CompressionMethod.Stored || deflateLevel == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
            ZipArchiveEntry entry = archive.CreateEntry(name.Name.TrimStart('/'), level);
            entry.LastWriteTime = name.DateTime;
            part = entry.Open();
        }

        /// <summary>Ends the part begun last.</summary>
        public void EndPart()
        {
            if (part != null)
            {
                part.Dispose();
                part = null;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (part == null)
                throw new InvalidOperationException("No part has been begun.");
            part.Write(buffer, offset, count);
        }

        public override void Close()
        {
            EndPart();
            if (archive != null)
            {
                archive.Dispose();
                archive = null;
            }
            else if (CloseBaseStream)
                baseStream.Close();
            base.Close();
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public override void Flush()
        {
            if (part != null)
                part.Flush();
        }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
