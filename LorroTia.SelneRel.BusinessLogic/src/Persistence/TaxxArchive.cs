using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Utilities.FileArchive;

namespace LorroTia.SelneRel.BusinessLogic.Persistence
{
    /// <summary>
    /// DataArchive for import / export to zip files.
    /// </summary>
    public class TaxxArchive
    {
        /// <summary>
        /// version of contents.
        /// </summary>
        private const Int32 CURRENT_VERSION = 1;

        /// <summary>
        /// Holds the entries in the order they were added or read; Save writes them in this order
        /// and Load replaces the whole list.
        /// </summary>
        private readonly List<DataObject> dataList = new List<DataObject>();

        /// <summary>
        /// Loads the archive.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>new instance.</returns>
        public static TaxxArchive LoadArchive(String path)
        {
            // A new instance is filled from the file, so an existing archive is never partly
            // overwritten by a failed load.
            TaxxArchive result = new TaxxArchive();
            result.Load(path);
            return result;
        }

        /// <summary>
        /// Saves the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Save(String path)
        {
            IArchive archive = ArchiveManager.CreateArchive(ArchiveType.Tax);
            // The archive is stamped with CURRENT_VERSION, while each entry keeps the version it
            // carries in its own DataObject.
            archive.ContentVersion = TaxxArchive.CURRENT_VERSION;
            foreach (DataObject dataObject in this.dataList)
            {
                // Each DataObject becomes one entry under its FileName, with its Key and Version
                // copied onto it, so Load can rebuild the same fields.
                IArchiveEntry entry = archive.AddEntry(dataObject.Data, dataObject.FileName);
                entry.Key = dataObject.Key;
                entry.Version = dataObject.Version;
            }
            archive.Save(path, true);
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public IList<DataObject> Data
        {
            get
            {
                // The live list is returned, so callers add or remove entries here before calling
                // Save.
                return this.dataList;
            }
        }

        /// <summary>
        /// Loads the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        private void Load(String path)
        {
            // Cleared first so that loading into an instance replaces its entries instead of
            // appending to them.
            this.dataList.Clear();

            // load all entries
            IArchive archive = ArchiveManager.LoadArchive(path);
            IEnumerable<IArchiveEntry> entries = archive.GetEntries();

            foreach (IArchiveEntry entry in entries)
            {
                DataObject dataObject = new DataObject
                {
                    Data = entry.GetContent(),
                    FileName = entry.Path,
                    Key = entry.Key,
                    Version = entry.Version
                };
                this.dataList.Add(dataObject);
            }
        }
    }
}
