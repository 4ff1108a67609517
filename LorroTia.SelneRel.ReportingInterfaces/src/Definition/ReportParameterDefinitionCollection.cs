using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    /// <summary>
    /// The custom parameters of a report definition.
    /// </summary>
    [Serializable]
    public class ReportParameterDefinitionCollection : Collection<CustomReportParameterDefinition>
    {
    }
}
