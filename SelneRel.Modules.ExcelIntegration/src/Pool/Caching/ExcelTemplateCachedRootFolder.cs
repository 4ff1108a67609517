using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool.Caching
{
    /// <summary>
    /// One configured template root, holding its top-level templates and its category subfolders.
    /// </summary>
    [Serializable]
    public class ExcelTemplateCachedRootFolder
    {
        #region constructor

        public ExcelTemplateCachedRootFolder()
        {
            this.Directories = new Collection<ExcelTemplateCachedDirectory>();
            this.TemplatesInRoot = new Collection<ExcelTemplateCachedFile>();
        }

        #endregion//constructor

        /// <summary>
        /// Template root path.
        /// </summary>
        public string TemplatesRootPath { get; set; }

        /// <summary>
        /// Category folders in root folder.
        /// </summary>
        public Collection<ExcelTemplateCachedDirectory> Directories { get; set; }

        /// <summary>
        /// Templates in root folder of templates.
        /// </summary>
        public Collection<ExcelTemplateCachedFile> TemplatesInRoot { get; set; } 
    }
}
