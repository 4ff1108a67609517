/*
 * Reads and writes the version 1 layout of a tax archive. Each entry's bytes live under DATA/, and
 * an index file, content.xml, lists each entry's path, full zip name, version and key. Loading
 * reads content.xml first, then looks up each listed zip entry by its recorded full name, so zip
 * files the index does not list are ignored. Saving writes the data entries first and the index
 * last, once all entry infos are collected.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using LorroTia.EvriVia.Utilities.Exceptions;
using LorroTia.EvriVia.Utilities.Properties;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax.TaxArchiveLogicV1
{
    internal class ArchiveLogicV1 : IArchiveLogic
    {
        private const string PATH_DATA = "DATA";
        private const string FILE_CONTENT = "content.xml";

        private static readonly ILogger logger = LogManager.GetLogger(typeof(ArchiveLogicV1));

        public ICollection<TaxArchiveEntry> LoadArchive(ICollection<ZipArchiveEntry> entries)
        {
            // No comparer is given, so the string keys compare ordinally, and duplicate entry
            // names throw.
            var pathToEntry = entries.ToDictionary(zipEntry => zipEntry.FullName);

            var contentInfo = ReadContentInfo(pathToEntry);

            var loadedArchiveEntries = new List<TaxArchiveEntry>();

            // A null Entries list yields an empty result rather than an error.
            if (contentInfo.Entries != null)
            {
                loadedArchiveEntries.AddRange(contentInfo.Entries.Select(entry => LoadZipEntry(pathToEntry, entry)));
            }

            return loadedArchiveEntries;
        }

        public void SaveArchive(ZipArchive zipArchive, ICollection<TaxArchiveEntry> entries)
        {
            var archiveContent = new TaxArchiveContentInfo { Entries = new System.Collections.ObjectModel.Collection<TaxArchiveContentEntryInfo>() };

            foreach (var entry in entries)
            {
                // Each entry is written to the zip before its info is added, so the index lists
                // only entries that reached the zip.
                var entryInfo = AddEntry(zipArchive, entry);
                archiveContent.Entries.Add(entryInfo);
            }

            SaveContentInfo(zipArchive, archiveContent);
        }

        /// <summary>
        /// Add an entry to the zip-file
        /// </summary>
        /// <returns>The entry info that must be stored in content.xml</returns>
        private TaxArchiveContentEntryInfo AddEntry(ZipArchive zipArchive, TaxArchiveEntry taxArchiveEntry)
        {
            // For a Path of 'reports\a.xml', Path.Combine on Windows gives 'DATA\reports\a.xml',
            // and the replacement turns it into 'DATA/reports/a.xml'. Loading looks the entry up
            // by this stored value, not by a recomputed one.
            var archiveEntryInfo = new TaxArchiveContentEntryInfo
            {
                Version = taxArchiveEntry.Version,
                Path = taxArchiveEntry.Path,
                Key = taxArchiveEntry.Key,
                FullPath = Path.Combine(PATH_DATA, taxArchiveEntry.Path).Replace('\\', '/')
            };

            var entry = zipArchive.CreateEntry(archiveEntryInfo.FullPath, CompressionLevel.Optimal);
            entry.WriteEntryContent(taxArchiveEntry.GetContent());

            return archiveEntryInfo;
        }

        private TaxArchiveContentInfo ReadContentInfo(Dictionary<string, ZipArchiveEntry> pathToEntry)
        {
            // Without content.xml the archive is invalid, and no entries are loaded.
            if (!pathToEntry.TryGetValue(FILE_CONTENT, out ZipArchiveEntry contentEntry))
            {
                logger.ErrorFormat("Invalid tax archive, content entry '{0}' is missing", FILE_CONTENT);
                throw new TaxArchivException(Resources.ExceptionTextTaxArchiveContentFileMissing);
            }
            return contentEntry.DeserializeEntry<TaxArchiveContentInfo>();
        }


        private void SaveContentInfo(ZipArchive zipArchive, TaxArchiveContentInfo contentInfo)
        {
            var contentEntry = zipArchive.CreateEntry(FILE_CONTENT, CompressionLevel.Optimal);
            contentEntry.SerializeEntry(contentInfo);
        }

        private TaxArchiveEntry LoadZipEntry(Dictionary<string, ZipArchiveEntry> pathToEntry,
            TaxArchiveContentEntryInfo entry)
        {
            logger.DebugFormat("Loading archive entry '{0}'", entry.FullPath);

            // A listed entry that is missing from the zip fails the whole load instead of being
            // skipped.
            if (!pathToEntry.TryGetValue(entry.FullPath, out ZipArchiveEntry zipEntry))
            {
                logger.ErrorFormat("Invalid tax archive, file '{0}' is missing", entry.FullPath);
                throw new TaxArchivException(Resources.ExceptionTextTaxArchiveContentMissing);
            }

            using (var stream = zipEntry.Open())
            using (var memoryStream = new MemoryStream())
            {
                // Copies the decompressed data in 80 KB chunks. The result is a fresh array owned
                // by the new entry.
                stream.CopyTo(memoryStream, 81920);
                return new TaxArchiveEntry(memoryStream.ToArray())
                {
                    Version = entry.Version,
                    Path = entry.Path,
                    Key = entry.Key
                };
            }
        }
    }
}
