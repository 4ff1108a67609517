/*
 * Top of the serialized template cache: one entry per distinct template root directory, plus the
 * local time the cache was built; the pool checks these entries against disk before using them.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool.Caching
{
    [Serializable]
    public class ExcelTemplatesCache
    {
        #region constructor

        public ExcelTemplatesCache()
        {
            this.RootFolders = new Collection<ExcelTemplateCachedRootFolder>();
        }

        #endregion//constructor

        public Collection<ExcelTemplateCachedRootFolder> RootFolders { get; set; }

        /// <summary>
        /// Date and time of cache creation.
        /// </summary>
        public DateTime CreationDate { get; set; } 
    }
}
