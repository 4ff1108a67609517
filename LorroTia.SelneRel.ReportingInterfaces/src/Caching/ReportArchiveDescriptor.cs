using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.ReportingInterfaces.Caching
{
    /// <summary>
    /// The cached header of one report archive found in the reports folder.
    /// </summary>
    [Serializable]
    public class ReportArchiveDescriptor
    {
        /// <summary>
        /// A plain serializable record with no checks: Guids left unset stay Guid.Empty, and unset
        /// strings and localizable names stay null.
        /// </summary>
        public string ArchivePath { get; set; }

        public Guid ArchiveId { get; set; }

        public Guid ModuleId { get; set; }

        public Guid ProcessingLogicId { get; set; }

        public LocalizableString ReportName { get; set; }

        public LocalizableString ReportDescription { get; set; }

        public string Checksum { get; set; }

        public DateTime LastScanned { get; set; }

        public int Sequence { get; set; }

        public bool IsDetailedReport { get; set; }
    }
}
