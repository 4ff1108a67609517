/*
 * One record in content.xml: the caller's relative Path, the zip entry name FullPath under DATA,
 * plus Version and Key.
 */
using System;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax.TaxArchiveLogicV1
{
    [Serializable]
    public class TaxArchiveContentEntryInfo
    {
        public string Path { get; set; }

        public string FullPath { get; set; }

        public int Version { get; set; }

        public string Key { get; set; }
    }
}
