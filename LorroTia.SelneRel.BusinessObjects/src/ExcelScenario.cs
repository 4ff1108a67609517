using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Excel scenario.
    /// </summary>
    [System.Serializable]
    public class ExcelScenario : IBusinessObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExcelScenario()
        {
            // Values starts empty so cells can be added at once. CreationDate and ModificationDate
            // are not set and stay DateTime.MinValue until a caller assigns them.
            // ExcelTemplateVersion stays null, which is distinct from version 0.
            this.Values = new Collection<ExcelValue>();
        }

        /// <summary>
        /// Unique identification number.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the dossier.
        /// </summary>
        public int DossierId { get; set; }

        /// <summary>
        /// Title of the scenario.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Creation date.
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Modification date.
        /// </summary>
        public DateTime ModificationDate { get; set; }

        /// <summary>
        /// Excel template identifier.
        /// </summary>
        public string ExcelTemplateId { get; set; }

        /// <summary>
        /// Associated excel values.
        /// </summary>
        public Collection<ExcelValue> Values { get; set; }

        /// <summary>
        /// Excel template version.
        /// </summary>
        public int? ExcelTemplateVersion { get; set; }
    }
}
