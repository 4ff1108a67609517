/*
 * Creates or opens archives by type, and only the tax type is handled. LoadArchive reads a tax
 * archive from a path, treating a missing type as tax, and CreateArchive returns an empty one. Any
 * other type is logged and raises NotImplementedException.
 */
using System;
using LorroTia.EvriVia.Utilities.FileArchive.Tax;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Utilities.FileArchive
{
    public class ArchiveManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ArchiveManager));
        
        public static IArchive LoadArchive(string path, ArchiveType? archiveType = null)
        {
            if (!archiveType.HasValue || archiveType.Value == ArchiveType.Tax)
            {
                var archive = new TaxArchive();
                archive.Load(path);
                return archive;
            }

            Logger.ErrorFormat("Archive type '{0}' is not supported", archiveType);
            throw new NotImplementedException();
        }

        public static IArchive CreateArchive(ArchiveType archiveType)
        {
            if (archiveType == ArchiveType.Tax)
            {
                return new TaxArchive();
            }
            
            Logger.ErrorFormat("Archive type '{0}' is not supported", archiveType);
            throw new NotImplementedException();
        }
    }
}
