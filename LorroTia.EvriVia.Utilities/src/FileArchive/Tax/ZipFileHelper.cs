/*
 * Supports TaxArchive with a quick zip file check and with reading and writing single zip entries,
 * either as XML through XmlSerializer or as raw bytes. Each entry helper opens the entry's stream,
 * does its work and closes the stream. Any failure is logged and rethrown, so callers see the
 * original exception.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax
{
    internal static class ZipFileHelper
    {
        private static readonly ILogger logger = LogManager.GetLogger(typeof(ZipFileHelper));

        internal static bool IsZipFile(string filePath)
        {
            // A missing file, one shorter than four bytes, or any error while reading gives false
            // instead of an exception.
            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    if (fs.Length < 4)
                    {
                        return false;
                    }

                    var header = new byte[4];
                    fs.Read(header, 0, 4);
                    
                    // Compares the first bytes with the zip local file header signature, 'PK'
                    // followed by 3 and 4. An empty zip with no entries starts with a different
                    // record and is reported as not a zip.
                    return header[0] == 0x50 && header[1] == 0x4B && header[2] == 0x03 && header[3] == 0x04;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error checking if file is ZIP: " + filePath, ex);
                return false;
            }
        }

        internal static TArchive DeserializeEntry<TArchive>(this ZipArchiveEntry entry)
        {
            try
            {
                using (var stream = entry.Open())
                {
                    // XmlSerializer needs TArchive to be a public type with a parameterless
                    // constructor, which the info classes provide.
                    var serializer = new XmlSerializer(typeof(TArchive));
                    return (TArchive)serializer.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error deserializing entry: " + entry.FullName, ex);
                throw;
            }
        }

        internal static void SerializeEntry<TArchive>(this ZipArchiveEntry entry, TArchive archive)
        {
            try
            {
                using (var stream = entry.Open())
                {
                    var serializer = new XmlSerializer(typeof(TArchive));
                    serializer.Serialize(stream, archive);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error serializing entry: " + entry.FullName, ex);
                throw;
            }
        }

        internal static void WriteEntryContent(this ZipArchiveEntry entry, byte[] content)
        {
            try
            {
                using (var stream = entry.Open())
                {
                    // A null content array fails inside the try and is logged and rethrown like
                    // any other write error.
                    stream.Write(content, 0, content.Length);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error writing content to entry: " + entry.FullName, ex);
                throw;
            }
        }
    }
}
