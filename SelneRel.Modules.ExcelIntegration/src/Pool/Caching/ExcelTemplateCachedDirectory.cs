/*
 * Serializable record of one category subfolder inside a template root, as stored in the template
 * cache: the subfolder path and one cached entry per template file found directly in it.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool.Caching
{
    [Serializable]
    public class ExcelTemplateCachedDirectory
    {
        #region constructor

        public ExcelTemplateCachedDirectory()
        {
            // Starts empty rather than null, so entries can be appended straight after
            // construction.
            this.Templates = new Collection<ExcelTemplateCachedFile>();
        }

        #endregion//constructor

        #region public properties

        /// <summary>
        /// Name of folder containing templates.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// All templates in folder.
        /// </summary>
        public Collection<ExcelTemplateCachedFile> Templates { get; set; } 
        #endregion//public properties
    }
}
