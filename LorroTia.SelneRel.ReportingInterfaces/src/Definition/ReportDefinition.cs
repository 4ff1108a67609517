using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    /// <summary>
    /// The header of a report archive: which module, reporting logic and data processor build the
    /// report, its localized names, its parameters and the layout files it carries. Cloned by a
    /// binary round trip, so everything it holds is serializable.
    /// </summary>
    [Serializable]
    public class ReportDefinition
    {
        public Guid ReportId { get; set; }

        public Guid ModuleId { get; set; }

        public Guid LogicId { get; set; }

        public Guid DataProcessorId { get; set; }

        public LocalizableString ReportName { get; set; }

        public LocalizableString ReportTitle { get; set; }

        public LocalizableString ReportSubtitle { get; set; }

        public LocalizableString ReportDescription { get; set; }

        public ReportParameterDefinitionCollection ReportParameter { get; set; } = new ReportParameterDefinitionCollection();

        public List<ReportingFile> ReportingFiles { get; set; } = new List<ReportingFile>();

        public bool OmitFirstTransformation { get; set; }

        public bool? IsDetailedReport { get; set; }

        public bool? HasGraphics { get; set; }

        public bool? HasCalculationDetails { get; set; }

        public int Sequence { get; set; }
    }
}
