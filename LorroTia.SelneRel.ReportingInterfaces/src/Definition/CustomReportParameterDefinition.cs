using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    /// <summary>
    /// A parameter of a report that the user or the module fills in before the report is built.
    /// </summary>
    [Serializable]
    public class CustomReportParameterDefinition
    {
        public string ParameterKey { get; set; }

        public string ParentParameterKey { get; set; }

        public LocalizableString Title { get; set; }

        public LocalizableString Description { get; set; }

        public int Sequence { get; set; }

        public bool IsRequired { get; set; }

        public bool IsReadOnlyOnDisplay { get; set; }

        public ReportParameterType ParameterType { get; set; }

        public ReportParameterDisplayType DisplayType { get; set; }

        public ReportParameterPreparingType PreparingType { get; set; }

        public ReportParameterProcessingStepType ProcessingStep { get; set; }

        public object CurrentValue { get; set; }

        /// <summary>
        /// Filled by the module before the report dialog shows; not part of the stored header.
        /// </summary>
        [XmlIgnore]
        public IList<KeyValuePair<string, object>> AvailableListObjects { get; set; } = new List<KeyValuePair<string, object>>();
    }
}
