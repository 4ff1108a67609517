/*
 * Holds tax archive entries in memory and reads or writes them as a zip file. Load checks the zip
 * signature and reads versioninfo.xml for the archive and content versions. It then hands the
 * remaining zip entries to the logic for that archive version, which rebuilds the entries. Save
 * writes a fresh zip inside a FileTransaction: versioninfo.xml goes first, then ArchiveLogicV1
 * writes the entries and their index. If writing fails, disposing the transaction restores the
 * earlier file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LorroTia.EvriVia.Utilities.Exceptions;
using LorroTia.EvriVia.Utilities.FileArchive.Tax.TaxArchiveLogicV1;
using LorroTia.EvriVia.Utilities.Properties;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax
{
    public class TaxArchive : IArchive
    {
        private const CompressionLevel COMPRESSION_LEVEL = CompressionLevel.Optimal;
        private const int CURRENT_ARCHIVE_VERSION = 1;
        private const string FILE_VERSIONINFO = "versioninfo.xml";

        private static readonly ILogger logger = LogManager.GetLogger(typeof(TaxArchive));

        /// <summary>
        /// AddEntry, RemoveEntry, Load and Save all use this one list. GetEntries hands out a new
        /// list each time, but it holds the same entry objects.
        /// </summary>
        private readonly List<TaxArchiveEntry> archiveEntries = new List<TaxArchiveEntry>();

        /// <summary>
        /// Written to versioninfo.xml on save and reset from that file on load. This class never
        /// interprets the value.
        /// </summary>
        public int ContentVersion { get; set; }

        public IArchiveEntry AddEntry(byte[] content, string path = null)
        {
            // The entry keeps the caller's array as given. A path that is already in the list is
            // not rejected.
            var entry = new TaxArchiveEntry(content) { Path = GetValidPath(path) };

            archiveEntries.Add(entry);

            return entry;
        }

        public bool RemoveEntry(IArchiveEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            // Matches by reference, since TaxArchiveEntry does not override Equals. An entry of
            // another IArchiveEntry type, or one not in this archive, yields false.
            return entry is TaxArchiveEntry taxArchiveEntry && archiveEntries.Remove(taxArchiveEntry);
        }

        public void Load(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                logger.Error("Cannot load archive, the path is not specified");
                throw new ArgumentNullException(nameof(path));
            }

            if (!ZipFileHelper.IsZipFile(path))
            {
                logger.ErrorFormat("Cannot load archive, the specified file '{0}' is not a zip-file", path);
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTaxArchiveNotValid, path);
                throw new TaxArchivException(message);
            }

            logger.DebugFormat("Loading archive from file '{0}'", path);
            // Clearing happens before reading, so a failed load leaves the archive with no
            // entries. ContentVersion may already hold the new file's value by then.
            archiveEntries.Clear();

            LoadArchive(path);

            logger.DebugFormat("Loaded '{0}' files in archive '{1}'", archiveEntries.Count, path);
        }

        private void LoadArchive(string path)
        {
            try
            {
                using (var archive = ZipFile.OpenRead(path))
                {
                    // Keys are exact, case-sensitive entry names. A zip with two entries of the
                    // same name makes ToDictionary throw, and that exception is logged and
                    // rethrown below.
                    var pathToEntry = archive.Entries.ToDictionary(p => p.FullName, StringComparer.Ordinal);

                    var version = ReadVersionInfo(pathToEntry, out ZipArchiveEntry versionEntry);

                    ContentVersion = version.ContentVersion;

                    // Excludes the version entry by reference, so the version logic sees only
                    // content.xml and the data entries.
                    var contentZipEntries = archive.Entries.Where(e => e != versionEntry).ToList();

                    LoadContent(version, contentZipEntries);
                }
            }
            catch (Exception exception)
            {
                if (logger.IsErrorEnabled)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Loading archive '{0}' failed", path);
                    logger.Error(message, exception);
                }

                throw;
            }
        }

        public void Save(string path, bool overrideExistingFile)
        {
            if (string.IsNullOrEmpty(path))
            {
                logger.Error("Cannot save archive, the path is not specified");
                throw new ArgumentNullException(nameof(path));
            }

            logger.DebugFormat("Saving archive to file '{0}'", path);

            SaveArchive(path);
        }

        public IList<IArchiveEntry> GetEntries()
        {
            return new List<IArchiveEntry>(archiveEntries);
        }

        private void SaveArchive(string path)
        {
            using (var transaction = new FileTransaction(path))
            {
                transaction.BeginTransaction();

                try
                {
                    // Disposal runs from the inside out: the zip writes its directory into the
                    // buffered stream, which then flushes to the file. leaveOpen stops the zip
                    // from closing the buffered stream, which its own using closes instead.
                    using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                    using (var bufferedStream = new BufferedStream(fileStream))
                    using (var zip = new ZipArchive(bufferedStream, ZipArchiveMode.Create, leaveOpen: true))
                    {
                        SaveVersionInfo(zip);
                        SaveContent(zip);
                        transaction.Commit();
                    }
                }
                catch (Exception exception)
                {
                    // Logs and rethrows, so the exception passes through the transaction's
                    // Dispose, which rolls the file back to its backup.
                    if (logger.IsErrorEnabled)
                    {
                        var message = string.Format(CultureInfo.InvariantCulture, "TaxArchive '{0}' could not be saved", path);
                        logger.Error(message, exception);
                    }

                    throw;
                }
            }
        }

        private string GetValidPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                // A missing path gets a random name such as 'a1b2c3d4.xyz', so every entry still
                // has a place under DATA.
                return Path.GetRandomFileName();
            }

            var valid = true;

            // 'docs/a.xml' passes. 'C:\a.xml' is rooted and 'docs/' has no file name, so both
            // throw TaxArchivException. An ArgumentException from Path, for example for invalid
            // characters, also counts as invalid.
            try
            {
                if (Path.IsPathRooted(path))
                {
                    valid = false;
                }

                if (string.IsNullOrEmpty(Path.GetFileName(path)))
                {
                    valid = false;
                }
            }
            catch (ArgumentException)
            {
                valid = false;
            }

            if (!valid)
            {
                logger.ErrorFormat(
                    "Cannot add tax archive entry, the path '{0}' is invalid, rooted or the filename is missing", path);
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTaxArchiveEntryPathInvalid, path);
                throw new TaxArchivException(message);
            }

            return path;
        }

        private void LoadContent(TaxArchiveVersionInfo archiveVersion, ICollection<ZipArchiveEntry> zipEntries)
        {
            IArchiveLogic archiveLogic = null;

            // Only archive version 1 has loading logic. Any other number throws
            // TaxArchivException, including the 0 that results when versioninfo.xml lacks that
            // element.
            if (archiveVersion.ArchiveVersion == 1)
            {
                archiveLogic = new ArchiveLogicV1();
            }

            if (archiveLogic == null)
            {
                logger.ErrorFormat("Tax archive file version '{0}' is not supported", archiveVersion.ArchiveVersion);
                var message = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTaxArchiveVersionNotSupported, archiveVersion.ArchiveVersion);
                throw new TaxArchivException(message);
            }

            archiveEntries.AddRange(archiveLogic.LoadArchive(zipEntries));
        }

        private void SaveContent(ZipArchive zip)
        {
            var archiveLogic = new ArchiveLogicV1();

            archiveLogic.SaveArchive(zip, archiveEntries);
        }

        private TaxArchiveVersionInfo ReadVersionInfo(Dictionary<string, ZipArchiveEntry> pathToEntry, out ZipArchiveEntry versionEntry)
        {
            // A zip without versioninfo.xml is an invalid tax archive, even when the zip itself is
            // well formed.
            if (!pathToEntry.TryGetValue(FILE_VERSIONINFO, out versionEntry))
            {
                logger.ErrorFormat("Invalid tax archive, version entry '{0}' is missing", FILE_VERSIONINFO);
                throw new TaxArchivException(Resources.ExceptionTextTaxArchiveContentFileMissing);
            }

            return versionEntry.DeserializeEntry<TaxArchiveVersionInfo>();
        }

        private void SaveVersionInfo(ZipArchive zip)
        {
            // BuildNumber records the Build part of this assembly's file version. ArchiveVersion
            // decides which logic Load will use for this file later.
            var version = new TaxArchiveVersionInfo()
            {
                ArchiveVersion = CURRENT_ARCHIVE_VERSION,
                BuildNumber = AssemblyHelper.GetFileVersion(GetType().Assembly).Build,
                ContentVersion = ContentVersion,
            };

            var versionInfoEntry = zip.CreateEntry(FILE_VERSIONINFO, COMPRESSION_LEVEL);
            versionInfoEntry.SerializeEntry(version);
        }
    }
}
