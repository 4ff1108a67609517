/*
 * Registers the non-gainful OASI calculator as a tax calculator module. On startup it adds a check
 * button to an OASI group on the shared tax calculator tools ribbon page, and it ticks or unticks
 * that button when the module is activated or deactivated. Its view is created lazily and held
 * only through a weak reference. The reporting methods find the one reporting logic whose id
 * matches, load every variant from the repository and hand them to that logic. The default
 * addressee and the exchange object come from the first variant. InitializeStartup must run before
 * activation, because the button it creates is used without a null check afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Exceptions;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.DataManager;

using DevExpressBarCheckItem = DevExpress.Xpf.Bars.BarCheckItem;
using DevExpressRibbonPage = DevExpress.Xpf.Ribbon.RibbonPage;
using DevExpressRibbonPageGroup = DevExpress.Xpf.Ribbon.RibbonPageGroup;
using BusinessObjects = LorroTia.SelneRel.BusinessObjects;
using CalculatorLogic = LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using Icons = LorroTia.SelneRel.Resources.Icons;
using OasiNonGainfulView = LorroTia.SelneRel.Modules.OasiNonGainful.View.View.OasiNonGainfulView;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View
{
	public class OasiNonGainfulCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
	{
		private const string VIDEO_CATEGORY = "OASING";

		private static readonly ILogger Logger =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set only in InitializeStartup, and dereferenced without a null check in
		/// OnAfterActivation and OnAfterDeactivation.
		/// </summary>
		private DevExpressBarCheckItem menuItem;

		public override string Title { get; } = Properties.Resources.ModuleTitle;

		public override string Description { get; } =
					Properties.Resources.ModuleDescription;

		public override Guid Id { get; } = new Guid("E3D0B27E-F04B-435E-AF4F-BD90D0E92FD4");

		public override object View => GetView();

		/// <summary>
		/// Starts empty and is filled by GetView, so the view can be garbage-collected when nothing
		/// else holds it.
		/// </summary>
		private readonly WeakReference<OasiNonGainfulView> taxCalculatorView =
			new WeakReference<OasiNonGainfulView>(null);

		public override string VideoCategoryId => VIDEO_CATEGORY;

		public override int LoadPriority
		{
			get
			{
				return 355;
			}
		}

		private ModuleMenuViewModel moduleMenuPageGroupViewModel;

		public override bool CanBeSetAsStartupModule
		{
			get
			{
				return true;
			}
		}

		public override void InitializeStartup(
				TaxModuleManager moduleManager,
				IUserInterfaceInteractionHandler menuHandler)
		{
			base.InitializeStartup(moduleManager, menuHandler);

			// Finds the tools ribbon page by caption and key, then the OASI group on that page;
			// OnAfterActivation selects the same page.
			DevExpressRibbonPageGroup ribbonPageGroup =
				RibbonMenuHelper.GetRibbonPageGroup(
					MenuHandler.GetRibbonPage(
						SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption,
						SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey),
					SharedMenu.SharedOasiCalculatorToolsRibbonGroupKey,
					SharedMenu.SharedOasiCalculatorToolsRibbonGroupCaption);

			moduleMenuPageGroupViewModel = new ModuleMenuViewModel
			{
				Module = this
			};
			// The button runs ActivateModuleCommand of a view model whose Module is this instance,
			// so clicking it activates this module.
			menuItem = DevExpressControlsHelper.CreateCheckBarButton(
				Icons.IconToolsOasiNonGainful,
				Icons.IconToolsOasiNonGainfulSmall,
				Properties.Resources.MenuButtonCaption,
				moduleMenuPageGroupViewModel.ActivateModuleCommand,
				null);

			ribbonPageGroup.ItemLinks.Add(menuItem);
		}

		public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
		{
			// Builds a new list with a single new logic on every call, so lookups compare ids, not
			// instances.
			return new List<IReportingLogicDescriptor>{
				new BusinessLogic.Reporting.OasiNonGainfulReportingLogic()
			};
		}

		public override IReportResult ExecuteReport(
			ReportParameterContainer parameters,
			ReportDefinition definition)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}
			if (definition == null)
			{
				throw new ArgumentNullException(nameof(definition));
			}

			// SingleOrDefault throws if two descriptors share the id; the as-cast gives null for a
			// logic not typed over a list of OasiNonGainful, which is handled the same as no
			// match.
			ReportingLogic<IList<BusinessObjects.OasiNonGainful>> reportingLogic =
				GetValidReportingLogics()
				.SingleOrDefault(log => log.ReportingLogicId == definition.LogicId)
				as ReportingLogic<IList<BusinessObjects.OasiNonGainful>>;

			if (reportingLogic == null)
			{
				Logger.ErrorFormat(
					"Invalid report with id {0}: cannot find processing logic for the selected report",
					definition.LogicId);
				throw new DataProcessorNotFoundException(
					"Invalid report: cannot find processing logic for the selected report");
			}

			// The report covers every variant, not a selection, and the parameters are processed
			// against the same list that BuildReport receives.
			IList<BusinessObjects.OasiNonGainful> oasiNonGainful =
				Repository.Instance.OasiNonGainfulCalculator.GetOasiNonGainfulVariants();


			ProcessReportParameters(parameters, oasiNonGainful);

			return reportingLogic.BuildReport(parameters, definition, oasiNonGainful);
		}

		public override ReportDefinition GetReportDefintion(
			Guid archiveId,
			Guid reportingLogicId)
		{
			// Same lookup and failure handling as in ExecuteReport, keyed by the given logic id.
			ReportingLogic<IList<BusinessObjects.OasiNonGainful>> reportingLogic =
				GetValidReportingLogics()
				.SingleOrDefault(log => log.ReportingLogicId == reportingLogicId)
				as ReportingLogic<IList<BusinessObjects.OasiNonGainful>>;

			if (reportingLogic == null)
			{
				Logger.ErrorFormat(
					"Invalid report with id {0}: cannot find processing logic for the selected report",
					reportingLogicId);
				throw new DataProcessorNotFoundException(
					"Invalid report: cannot find processing logic for the selected report");
			}

			IList<BusinessObjects.OasiNonGainful> oasiNonGainful =
				Repository.Instance.OasiNonGainfulCalculator.GetOasiNonGainfulVariants();

			return reportingLogic.GetReportDefinition(oasiNonGainful, archiveId);
		}

		public override IList<ReportArchiveDescriptor> GetReportFiles()
		{
			// Copied into a new list so the base result is not returned directly.
			var reportFiles = new List<ReportArchiveDescriptor>(base.GetReportFiles());

			var oasiVariants =
				Repository.Instance.OasiNonGainfulCalculator.GetOasiNonGainfulVariants();

			// The base archives are offered only if at least one variant passes validation; the
			// validation message is discarded, and an empty variant list also yields an empty
			// result.
			if (oasiVariants.Any(v => CalculatorLogic.OasiNonGainfulCalculator.IsValidDataStructure(v, out string message)))
			{
				return reportFiles;
			}
			return new List<ReportArchiveDescriptor>();
		}

		public override string GetDefaultAddressee()
		{
			var firstVariant = Repository.Instance.OasiNonGainfulCalculator
									.GetOasiNonGainfulVariants().FirstOrDefault();
			// No variants gives an empty string rather than null.
			if (firstVariant == null)
			{
				return string.Empty;
			}
			string defaultAddressee = firstVariant.Family == null
				? null
				: FamilyDescriptionGenerator.GenerateFamilyDescription(
						firstVariant.Family, true);

			// Falls back to NameLeading when there is no family or its description is blank, so
			// the result can still be null if NameLeading is null.
			if (string.IsNullOrWhiteSpace(defaultAddressee))
			{
				defaultAddressee = firstVariant.NameLeading;
			}
			return defaultAddressee;
		}

		public override void WriteExchangeObject()
		{
			var firstVariant = Repository.Instance.OasiNonGainfulCalculator
									.GetOasiNonGainfulVariants().FirstOrDefault();
			// Only the first variant is written; with no variants nothing happens.
			if (firstVariant != null)
			{
				ExchangeAndDefaultValues.Instance.WriteExchangeObject(firstVariant);
			}
		}

		protected override void OnAfterActivation()
		{
			base.OnAfterActivation();

			DevExpressRibbonPage oasiToolsPage =
				MenuHandler.GetRibbonPage(
					SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption,
					SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);

			// Selects the tools ribbon page only when it is not already selected.
			if (!oasiToolsPage.IsSelected)
			{
				oasiToolsPage.IsSelected = true;
			}

			menuItem.IsChecked = true;
		}

		protected override void OnAfterDeactivation()
		{
			base.OnAfterDeactivation();
			menuItem.IsChecked = false;
		}

		private OasiNonGainfulView GetView()
		{
			// TryGetTarget fails both on the first call and after the previous view was collected;
			// either way a fresh view, with a fresh view model, is created and stored.
			if (!taxCalculatorView.TryGetTarget(out OasiNonGainfulView result))
			{
				result = new OasiNonGainfulView();
				taxCalculatorView.SetTarget(result);
			}

			return result;
		}

		public ICollection<StartParams> GetAvailableStartParameters()
		{
			// Offers exactly one start parameter, the OASI page category.
			return new List<StartParams>{
				new StartParams{
						PageCategories = PageCategoryType.OasiCategory }
			};
		}
	}
}
