using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.ModuleHandler.BasicModule
{
    /// <summary>
    /// Base of the modules: a module is licensed when the licence lists its id, has no view,
    /// options, reports or export data unless it says so, and hears of its own activation and
    /// deactivation once it is initialized.
    /// </summary>
    public abstract class BasicTaxModule : ITaxModule
    {
        public abstract string Title { get; }

        public abstract Guid Id { get; }

        public abstract string Description { get; }

        public virtual Version Version => GetType().Assembly.GetName().Version;

        public virtual object View => null;

        public virtual int LoadPriority => 0;

        public virtual bool CanBeSetAsStartupModule => false;

        public virtual bool IsBuiltIn => false;

        public virtual string VideoCategoryId => null;

        public virtual bool IsModuleLicensed => Controller.IsModuleLicensed(Id);

        /// <summary>
        /// Set by <see cref="InitializeStartup"/>.
        /// </summary>
        protected TaxModuleManager ModuleManager { get; private set; }

        /// <summary>
        /// Set by <see cref="InitializeStartup"/>.
        /// </summary>
        protected IUserInterfaceInteractionHandler MenuHandler { get; private set; }

        public virtual void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            ModuleManager = moduleManager ?? throw new ArgumentNullException(nameof(moduleManager));
            MenuHandler = menuHandler ?? throw new ArgumentNullException(nameof(menuHandler));

            moduleManager.AfterActivateModule += (sender, e) =>
            {
                if (e.Module == this)
                    OnAfterActivation();
            };
            moduleManager.AfterDeactivateModule += (sender, e) =>
            {
                if (e.Module == this)
                    OnAfterDeactivation();
            };
        }

        public virtual void InitializeBeforeActivate()
        {
        }

        /// <summary>
        /// Makes this the active module; false when the active module refused to be deactivated or
        /// the activation was cancelled.
        /// </summary>
        public bool Activate()
        {
            return ModuleManager.ActivateModule(this);
        }

        protected virtual void OnAfterActivation()
        {
        }

        protected virtual void OnAfterDeactivation()
        {
        }

        public virtual bool ApplicationIsClosing()
        {
            return true;
        }

        public virtual IEnumerable<ILicensedModule> GetLicensedModules()
        {
            return new List<ILicensedModule>();
        }

        public virtual IEnumerable<IOptionsPage> GetSettingsPages()
        {
            return new List<IOptionsPage>();
        }

        public virtual string GetDefaultAddressee()
        {
            return string.Empty;
        }

        public virtual ICollection<string> GetExcelExportKeywords()
        {
            return new List<string>();
        }

        public virtual ICollection<ExportObject> GetExcelExportData()
        {
            return new List<ExportObject>();
        }

        #region reporting

        public virtual IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            return new List<IReportingLogicDescriptor>();
        }

        /// <summary>
        /// The module's report archives whose reporting logic is one of the module's valid logics.
        /// </summary>
        public virtual IList<ReportArchiveDescriptor> GetReportFiles()
        {
            var logicIds = GetValidReportingLogics().Select(logic => logic.ReportingLogicId).ToList();
            if (logicIds.Count == 0)
                return new List<ReportArchiveDescriptor>();

            return ReportManager.GetReportFilesList(Id).Where(report => logicIds.Contains(report.ProcessingLogicId)).ToList();
        }

        public virtual ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            return null;
        }

        public virtual IReportResult ExecuteReport(ReportParameterContainer parameters, ReportDefinition definition)
        {
            return null;
        }

        /// <summary>
        /// Gives the module-prepared parameters of the definition their choices and value from the
        /// module (<see cref="GetModulePreparedReportParameterValueList{TVariant}"/>, then
        /// <see cref="GetModulePreparedReportParameterValue{TVariant}"/>).
        /// </summary>
        protected void PrepareReportParameters<TVariant>(ReportDefinition definition, IList<TVariant> variants)
        {
            if (definition == null)
                return;

            foreach (var parameter in definition.ReportParameter.Where(p => p.PreparingType == ReportParameterPreparingType.ModulePrepared))
            {
                var list = GetModulePreparedReportParameterValueList(definition, parameter, variants);
                if (!ReferenceEquals(list, parameter.AvailableListObjects))
                    parameter.AvailableListObjects = new List<KeyValuePair<string, object>>(list ?? Enumerable.Empty<KeyValuePair<string, object>>());

                parameter.CurrentValue = GetModulePreparedReportParameterValue(definition, parameter, variants);
            }
        }

        /// <summary>
        /// Brings the values of the module-prepared parameters chosen for the report up to date with
        /// the module's current state before the report is built.
        /// </summary>
        protected void ProcessReportParameters<TVariant>(ReportParameterContainer parameters, IList<TVariant> variants)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            var definition = ReportManager.GetReportDefintion(parameters.ReportId);
            if (definition == null)
                return;

            foreach (var parameter in definition.ReportParameter.Where(p => p.PreparingType == ReportParameterPreparingType.ModulePrepared))
            {
                foreach (var value in parameters.CustomParameters.Where(v => v.ParameterKey == parameter.ParameterKey))
                {
                    // A copy carrying the chosen value, so the module's default answer keeps it and
                    // the shared definition stays as it is.
                    var chosen = new CustomReportParameterDefinition
                    {
                        ParameterKey = parameter.ParameterKey,
                        ParameterType = parameter.ParameterType,
                        DisplayType = parameter.DisplayType,
                        PreparingType = parameter.PreparingType,
                        ProcessingStep = parameter.ProcessingStep,
                        CurrentValue = value.ParameterValue
                    };
                    value.ParameterValue = GetModulePreparedReportParameterValue(definition, chosen, variants);
                }
            }
        }

        /// <summary>
        /// The value of a module-prepared parameter; by default the one it has.
        /// </summary>
        protected virtual object GetModulePreparedReportParameterValue<TVariant>(ReportDefinition reportDefinition, CustomReportParameterDefinition parameter, IList<TVariant> variants)
        {
            return parameter.CurrentValue;
        }

        /// <summary>
        /// The choices of a module-prepared parameter; by default the ones it has.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<string, object>> GetModulePreparedReportParameterValueList<TVariant>(ReportDefinition reportDefinition, CustomReportParameterDefinition parameter, IList<TVariant> variants)
        {
            return parameter.AvailableListObjects;
        }

        #endregion
    }
}
