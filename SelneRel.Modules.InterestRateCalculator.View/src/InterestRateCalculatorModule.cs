using System;
using System.Linq;
using System.Reflection;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Reporting;
using LorroTia.SelneRel.Modules.InterestRateCalculator.View.Enums;
using LorroTia.SelneRel.Modules.InterestRateCalculator.View.Properties;
using LorroTia.SelneRel.Modules.InterestRateCalculator.View.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Resources;
using SelneRel.Modules.Utilities.Reporting;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View {
    /// <summary>
    ///   SelneRel Interest Rate Calculator module.
    /// </summary>
    public class InterestRateCalculatorModule : BasicTaxModule {
        #region Constants and Fields
        /// <summary>
        ///   Module Identifier.
        /// </summary>
        private readonly Guid moduleId = new Guid("6426C40E-5330-44E2-AFE0-E8CC2C55800F");
        /// <summary>
        ///   Module Presentation logic.
        /// </summary>
        private readonly InterestRateCalculatorViewModel viewModel = new InterestRateCalculatorViewModel();
        /// <summary>
        ///   Module priority.
        /// </summary>
        private const int MODULE_PRIORITY = 300;
        /// <summary>
        /// Views cache.
        /// </summary>
        private InterestRateCalculatorView view;
        /// <summary>
        /// Menu Item used to invoke the module.
        /// </summary>
        private BarCheckItem menuItem;
        #endregion
        #region Public Properties and Indexers
        /// <summary>
        /// Gets module title.
        /// </summary>
        public override string Title => Properties.Resources.ModuleTitle;
        /// <summary>
        /// Gets module description that is used by module loader.
        /// </summary>
        public override string Description => Properties.Resources.ModuleDescription;
        /// <summary>
        /// Gets Id that identifies module.
        /// </summary>
        /// <value>The module id GUID.</value>
        public override Guid Id => moduleId;
        /// <summary>
        /// Gets module main view.
        /// </summary>
        public override object View {
            get {
                // The view is built once and cached; later reads reuse the same instance bound to
                // the same view model, so entered values survive switching modules.
                if (view == null) {
                    view = new InterestRateCalculatorView(viewModel);
                }
                // The tab is reactivated on every read, not only on first creation, so showing the
                // view again restores the calculator tools tab even if it was deactivated
                // meanwhile.
                ActivateRibbonPageTab();//need to readd in case the tab was deactivated
                return view;
            }
        }
        /// <summary>
        /// Gets a value indicating whether module can be set as a startup module.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can be set as a startup module; otherwise, <c>false</c>.
        /// </value>
        public override bool CanBeSetAsStartupModule => true;
        /// <summary>
        /// Gets module loading priority.
        /// </summary>
        /// <value>The load priority number.</value>
        public override int LoadPriority => MODULE_PRIORITY;
        #endregion
        #region Public Methods
        /// <summary>
        /// Executes the report.
        /// </summary>
        /// <param name="reportDataContainer">The report data container.</param>
        /// <param name="definition">The report definition.</param>
        /// <returns>Report execution result.</returns>
        public override IReportResult ExecuteReport(ReportParameterContainer reportDataContainer, ReportDefinition definition) {
            if (reportDataContainer == null) {
                throw new ArgumentNullException(nameof(reportDataContainer));
            }
            if (definition == null) {
                throw new ArgumentNullException(nameof(definition));
            }
            InterestRateCalculatorReportingLogic logic = new InterestRateCalculatorReportingLogic();
            // The report reads the live model of the shared view model, so it reflects whatever is
            // currently entered in the calculator.
            var model = viewModel.Model;
            return logic.BuildReport(reportDataContainer, definition, model);
        }
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler) {
            base.InitializeStartup(moduleManager, menuHandler);
            // The group is added to the shared tax calculator tools page, which other calculator
            // modules also use, rather than to a page of its own.
            var page = MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);
            var entry = CreateMenuEntry();
            // Adding the group also sets menuItem, which the activation handlers rely on; they
            // must not run before this startup step.
            page.Groups.Add(entry);
        }
        /// <summary>
        ///   Retrieves the report defintion for the specified archive across all available reporting methods for this module
        /// </summary>
        /// <param name="archiveId"> The archive id. </param>
        /// <param name="reportingLogicId"> The reporting logic id </param>
        /// <returns> The report definition stub for the specified archive. </returns>
        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId) {
            // The cast yields null both when no logic matches the id and when the match is not a
            // reporting logic over the calculator model; both cases end in the exception below.
            // SingleOrDefault throws if two logics share the id.
            var logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as Reporting.ReportingLogic<IInterestRateCalculatorModel>;
            if (logic == null) {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }
            var inputData = viewModel.Model;
            var definition = logic.GetReportDefinition(inputData, archiveId);
            // Passing null data is enough here because the choices for this module depend only on
            // the parameter key, not on the data.
            PrepareReportParameters<string>(definition, null);
            return definition;
        }
        public override System.Collections.Generic.IList<IReportingLogicDescriptor> GetValidReportingLogics() {
            return new System.Collections.Generic.List<IReportingLogicDescriptor>() { new InterestRateCalculatorReportingLogic() };
        }
        protected override void OnAfterActivation() {
            base.OnAfterActivation();
            // Keeps the ribbon button checked state in step with the module being active.
            menuItem.IsChecked = true;
        }
        protected override void OnAfterDeactivation() {
            base.OnAfterDeactivation();
            menuItem.IsChecked = false;
        }
        #endregion
        #region Methods
        protected override System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> GetModulePreparedReportParameterValueList<TVariant>(
            ReportDefinition reportDefinition,
            CustomReportParameterDefinition reportParameter,
            System.Collections.Generic.IList<TVariant> data) {
            // The definition and data are ignored; choices are taken from the parameter key alone.
            return PrepareEnumerationsList(reportParameter);
        }
        #endregion
        #region Helpers
        private void ActivateRibbonPageTab() {
            MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);
        }

        private RibbonPageGroup CreateMenuEntry() {
            // A separate menu item view model carries the activation command; it is not the
            // calculator view model held in the field.
            var viewModel = new ModuleMenuItemViewModel
            {
                Module = this
            };

            // The created button is kept in a field so activation and deactivation can toggle its
            // check state later.
            menuItem = DevExpressControlsHelper.CreateCheckBarButton(Icons.IconInterestRate, Icons.IconInterestRateSmall, Properties.Resources.MenuButtonCaption, viewModel.ActivateModuleCommand);
            return DevExpressControlsHelper.CreatePageGroup(
                new System.Collections.ObjectModel.Collection<DevExpress.Xpf.Bars.BarItem>(){menuItem},
                Properties.Resources.MenuPageGroupCaption
            );
        }
        #endregion
        #region Lokal Methods

        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> PrepareEnumerationsList(CustomReportParameterDefinition reportParameter) {
            var list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>();

            // Keys other than "Duration" and "PeriodicPayments" fall through and yield an empty
            // list, so such parameters get no choices.
            switch (reportParameter.ParameterKey) {
                case "Duration":
                    list.AddRange(new ReportingParameterLocalizer<Duration>(new DurationEnumLocalizer()).GetLocalizedList());
                    break;

                case "PeriodicPayments":
                    list.AddRange(new ReportingParameterLocalizer<PeriodicPayments>(new PeriodicPaymentEnumLocalizer()).GetLocalizedList());
                    // Only this parameter is preset, to the payment frequency currently selected
                    // in the view model; the duration parameter keeps whatever value it already
                    // had.
                    reportParameter.CurrentValue = viewModel.SelectedPeriodicPayment;
                    break;
            }

            return list;
        }
        #endregion
    }
}
