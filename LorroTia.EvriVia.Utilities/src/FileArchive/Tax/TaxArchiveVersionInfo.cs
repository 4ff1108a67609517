/*
 * The contents of versioninfo.xml. ArchiveVersion picks the loading logic, and ContentVersion
 * flows into TaxArchive.ContentVersion.
 */
using System;

namespace LorroTia.EvriVia.Utilities.FileArchive.Tax
{
    [Serializable]
    public class TaxArchiveVersionInfo
    {
        public int ArchiveVersion { get; set; }
        public int BuildNumber { get; set; }
        public int ContentVersion { get; set; }
    }
}
