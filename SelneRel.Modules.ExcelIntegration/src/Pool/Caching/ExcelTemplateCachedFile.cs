using LorroTia.EvriVia.UtilitiesStandard.Localization;
using System;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool.Caching
{
    /// <summary>
    /// Cached data for one template file, used to skip opening the template while the cache stays
    /// valid.
    /// </summary>
    [Serializable]
    public class ExcelTemplateCachedFile
    {
        #region cache

        public string FileName { get; set; }

        /// <summary>
        /// SHA1 hash of the excel template file.
        /// </summary>
        public string Checksum { get; set; }

        /// <summary>
        /// ModuleId of excel template.
        /// </summary>
        public Guid ModuleId { get; set; }

        #endregion//cache

        #region public properties

        /// <summary>
        /// Excel template could be loaded from its file.
        /// </summary>
        public bool IsValidExcelTemplate { get; set; }

        /// <summary>
        /// Id of excel template.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Version of excel template.
        /// </summary>
        public int? Version { get; set; }

        /// <summary>
        /// Title of excel template.
        /// </summary>
        public LocalizableString Title { get; set; }

        /// <summary>
        /// Description of excel template.
        /// </summary>
        public LocalizableString Description { get; set; }

        /// <summary>
        /// Is excel template obsolete?
        /// </summary>
        public bool IsObsolete { get; set; } 
        #endregion//public properties
    }
}
