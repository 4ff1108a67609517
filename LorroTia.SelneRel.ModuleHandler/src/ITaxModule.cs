using System;
using System.Collections.Generic;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.ModuleHandler
{
    /// <summary>
    /// A module of the program, loaded by the <see cref="TaxModuleManager"/>: its view, menu entries
    /// (added at startup), options pages, reports and Excel export data.
    /// </summary>
    public interface ITaxModule : ILicensedModule
    {
        string Description { get; }

        Version Version { get; }

        /// <summary>
        /// What the main window shows while the module is active; null for modules without view.
        /// </summary>
        object View { get; }

        /// <summary>
        /// Modules are initialized at startup in ascending order of this value.
        /// </summary>
        int LoadPriority { get; }

        bool CanBeSetAsStartupModule { get; }

        /// <summary>
        /// The category of the help videos that belong to the module.
        /// </summary>
        string VideoCategoryId { get; }

        void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler);

        void InitializeBeforeActivate();

        /// <summary>
        /// False keeps the program from closing.
        /// </summary>
        bool ApplicationIsClosing();

        /// <summary>
        /// Licensed parts the module brings along (such as Excel templates), listed with the modules.
        /// </summary>
        IEnumerable<ILicensedModule> GetLicensedModules();

        IEnumerable<IOptionsPage> GetSettingsPages();

        IReportResult ExecuteReport(ReportParameterContainer parameters, ReportDefinition definition);

        ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId);

        IList<ReportArchiveDescriptor> GetReportFiles();

        IList<IReportingLogicDescriptor> GetValidReportingLogics();

        string GetDefaultAddressee();

        ICollection<string> GetExcelExportKeywords();

        ICollection<ExportObject> GetExcelExportData();
    }
}
