/*
 * The root of content.xml, listing the entry records that ArchiveLogicV1 writes on save and reads
 * back on load.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax.TaxArchiveLogicV1
{
    [Serializable]
    public class TaxArchiveContentInfo
    {
        public int Version { get; set; }

        public Collection<TaxArchiveContentEntryInfo> Entries { get; set; }
    }
}
