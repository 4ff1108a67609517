using System;
using System.Collections.Generic;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.ReportingInterfaces.Logic
{
    public interface IReportingLogicDescriptor
    {
        Guid ReportingLogicId { get; }

        string ReportingLogicName { get; }

        IList<IReportDataProcessorDescriptor> GetAvailableDataProcessorDescriptors();
    }

    public interface IReportDataProcessorDescriptor
    {
        Guid DataProcessorId { get; }

        string DataProcessorName { get; }
    }

    /// <summary>
    /// Builds the data of one kind of report from the module's data of type T.
    /// </summary>
    public interface IReportDataProcessor<in T> : IReportDataProcessorDescriptor
    {
        /// <summary>
        /// T is contravariant, so a processor written for a base data type also serves any type
        /// derived from it.
        /// </summary>
        ReportDataContainer BuildDataContainer(ReportParameterContainer reportParameterContainer, T data);

        /// <summary>
        /// Returns nothing, so its changes to the definition stay in the instance the caller
        /// passed.
        /// </summary>
        void PrepareReportParameter(ReportDefinition reportDefinition, T data);

        IList<string> GetValidModulePreparedParameterKeys();
    }
}
