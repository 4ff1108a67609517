/*
 * Supplies the report engine with data for a report on one LOB plan chosen from a list of
 * provision variants. Preparing the parameters fills the plan selection parameter with a tree that
 * runs from variant to person provision to LOB plan, and stores the report definition in a static
 * field. Building the data reads the chosen plan id and finds the variant and provision that hold
 * it. It then runs the provision analysis calculation for that variant and passes the plan, its
 * result, the stored definition and the parameters to a document creator, which returns the report
 * XML and graphic data. PrepareReportParameter must run before BuildDataContainer. Because the
 * definition is static and shared by every instance, the most recent prepare decides which
 * definition a build uses.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.EvriVia.Logging;
    using LorroTia.SelneRel.BusinessObjects.Helper;
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
    using LorroTia.SelneRel.Reporting;
    using LorroTia.SelneRel.ReportingInterfaces.Definition;
    using LorroTia.SelneRel.ReportingInterfaces.Engine;
    using LorroTia.SelneRel.ReportingInterfaces.Logic;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;

    internal class ProvisionAnalysisLobDataProcessor : IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>, IReportDataProcessorDescriptor
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProvisionAnalysisLobDataProcessor));

        /// <summary>
        /// Key that BuildDataContainer uses to read the selected plan id from the custom
        /// parameters, with an exact, case-sensitive match. PrepareReportParameter looks for
        /// "LobPlan" ignoring case, so both name the same parameter only when the key is spelled
        /// "Lobplan" in the custom parameters.
        /// </summary>
        private const string PARAM_LOBPLAN_SELECTOR = "Lobplan";

        /// <summary>
        /// Static, so all instances share it. It is set only by PrepareReportParameter and read
        /// when the document creator is built, so a build with no prior prepare passes null on.
        /// </summary>
        private static ReportDefinition definition;

        public string DataProcessorName
        {
            get
            {
                return Properties.Resources.ProvisionAnalysisLobDataProcessorName;
            }
        }

        /// <summary>
        /// Only the selection key is listed. The method is virtual, so derived processors can add
        /// more keys.
        /// </summary>
        public virtual IList<string> GetValidModulePreparedParameterKeys()
        {
            var list = new List<string>();
            list.Add(PARAM_LOBPLAN_SELECTOR);

            return list;
        }

        public void PrepareReportParameter(ReportDefinition reportDefinition, IList<ProvisionVariantAndPensionConversionRates> provisionVariantAndPensionConversionRates)
        {
            // The definition is stored before the rate list is checked, so a call with a null list
            // still replaces the shared definition.
            definition = reportDefinition ?? throw new ArgumentNullException("reportDefinition");
            // Marked here as well, so a later prepare of another report cannot leave this one
            // unmarked when the document is built with the shared definition.
            reportDefinition.OmitFirstTransformation = true;

            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException("provisionVariantAndPensionConversionRates");
            }

            // SingleOrDefault throws if two parameters have keys that differ only by case. If no
            // such parameter exists, the hierarchy is not built at all.
            var variantSelectionParameter = reportDefinition.ReportParameter.SingleOrDefault(p => string.Equals(p.ParameterKey, "LobPlan", StringComparison.OrdinalIgnoreCase));
            if (variantSelectionParameter != null)
            {
                List<KeyValuePair<string, object>> hierarchyList = BuildHierarchyList(provisionVariantAndPensionConversionRates).ToList();
                // With no variant that has any LOB plan, the selector is switched to a plain
                // drop-down and its value is cleared, so no stale plan id stays selected.
                if (!hierarchyList.Any())
                {
                    variantSelectionParameter.DisplayType = ReportParameterDisplayType.ComboBoxDropDownList;
                    variantSelectionParameter.CurrentValue = null;
                }
                else
                {
                    // Entries are appended to whatever AvailableListObjects already holds, so
                    // preparing the same definition twice lists each variant twice.
                    hierarchyList.ForEach(v => variantSelectionParameter.AvailableListObjects.Add(v));
                }
            }
        }

        public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<ProvisionVariantAndPensionConversionRates> provisionVariantAndPensionConversionRates)
        {
            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException("provisionVariantAndPensionConversionRates");
            }

            ReportParameter = parameter ?? throw new ArgumentNullException("parameter");

            // First throws when no custom parameter has this key. The cast below throws unless the
            // value is a boxed int, so a null selection fails here.
            var lobPlanSelectionParameter = ReportParameter.CustomParameters
                                                          .Where(p => p.ParameterKey == PARAM_LOBPLAN_SELECTOR)
                                                          .ToList()
                                                          .First();

            var selectedLobPlanId = (int)lobPlanSelectionParameter.ParameterValue;
            ProvisionVariantAndPensionConversionRates selectedVariantAndPercentageInfo = null;
            Provision selectedProvision = null;

            // The selected id is looked up in the leading person's plans first and only then in
            // the second person's, so an id present in both resolves to the leading provision.
            // FirstOrDefault skips variants without a match, so a plan held by a later variant
            // is found in both lookups.
            var lobPlan = provisionVariantAndPensionConversionRates
                .Where(d => d.Variant.ProvisionLeading.LobDetails?.LobPlans != null)
                .Select(p => p.Variant.ProvisionLeading.LobDetails.LobPlans
                    .SingleOrDefault(lp => lp.Id == selectedLobPlanId))
                .FirstOrDefault(lp => lp != null);
            if (lobPlan == null)
            {
                lobPlan = provisionVariantAndPensionConversionRates
                    .Where(d => d.Variant.ProvisionSecond?.LobDetails?.LobPlans != null)
                    .Select(p => p.Variant.ProvisionSecond.LobDetails.LobPlans
                        .SingleOrDefault(lp => lp.Id == selectedLobPlanId))
                    .FirstOrDefault(lp => lp != null);
            }

            // The owning variant is found in the leading plans first. SingleOrDefault throws if
            // more than one variant holds the id among its leading plans. Example: A holds 5 and 7
            // as leading and 9 as second, and B holds 9 as leading. Selecting 9 gives B's plan
            // from the first lookup and B as the variant here.
            if (lobPlan != null)
            {
                selectedVariantAndPercentageInfo = provisionVariantAndPensionConversionRates
                   .SingleOrDefault(d => d.Variant.ProvisionLeading.LobDetails?.LobPlans != null &&
                       d.Variant.ProvisionLeading.LobDetails.LobPlans.Any(o => o.Id == selectedLobPlanId));
            }

            // Reached when the plan sits only in a second person's plans, or when no plan matched.
            // In the example, if only A's second provision held 9, both leading searches miss and
            // this search returns A.
            if (selectedVariantAndPercentageInfo == null)
            {
                selectedVariantAndPercentageInfo = provisionVariantAndPensionConversionRates
                   .SingleOrDefault(d => d.Variant.ProvisionSecond?.LobDetails?.LobPlans != null &&
                        d.Variant.ProvisionSecond.LobDetails.LobPlans.Any(o => o.Id == selectedLobPlanId));
            }

            // Leading wins when the variant's leading plans contain the id. Otherwise the second
            // provision is taken, which in the A example gives A.ProvisionSecond.
            if (selectedVariantAndPercentageInfo != null)
            {
                selectedProvision = selectedVariantAndPercentageInfo.Variant.ProvisionLeading.LobDetails?.LobPlans?
                    .Any(i => i.Id == selectedLobPlanId) == true
                        ? selectedVariantAndPercentageInfo.Variant.ProvisionLeading
                        : selectedVariantAndPercentageInfo.Variant.ProvisionSecond;
            }

            var retval = BuildVariantContainer(selectedVariantAndPercentageInfo, selectedProvision, lobPlan);
            // The flag is cleared only after the container already holds the graphic data returned
            // by the document creator.
            parameter.GeneralParameters.PrepareGraphicFromData = false;

            return retval;
        }

        /// <summary>
        /// Set by BuildDataContainer and passed to the document creator, so it reflects the most
        /// recent build.
        /// </summary>
        public ReportParameterContainer ReportParameter { get; private set; }

        /// <summary>
        /// Gets the variant result.
        /// </summary>
        /// <param name="provisionVariantAndPensionConversionRates">The provision variant and variant rate.</param>
        protected ProvisionVariantResult GetVariantResult(ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRates)
        {
            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException("provisionVariantAndPensionConversionRates");
            }

            Logger.DebugFormat("calculate result for variant {0} with id {1}",
                                   provisionVariantAndPensionConversionRates.Variant.Id,
                                   provisionVariantAndPensionConversionRates.Variant.Id);

            // The calculation runs again for each build. No result is cached between calls.
            return ProvisionAnalysisCalculator.Calculate(provisionVariantAndPensionConversionRates);
        }

        /// <summary>
        /// Builds the variant container.
        /// </summary>
        /// <param name="provisionVariantAndPensionConversionRates">The provision variant and percentage information.</param>
        /// <param name="provision">The provision.</param> 
        /// <param name="lobPlan">The lob plan.</param>
        private ReportDataContainer BuildVariantContainer(ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRates, Provision provision, LobPlan lobPlan)
        {
            var provisionVariantResult = GetVariantResult(provisionVariantAndPensionConversionRates);

            // The result that belongs to the chosen provision is picked by id. Any id other than
            // the leading result's selects the second result.
            var selectedProvisionVariantResult = provisionVariantResult.ProvisionLeadingResult.Id == provision.Id ?
                provisionVariantResult.ProvisionLeadingResult :
                provisionVariantResult.ProvisionSecondResult;

            // Single throws when the chosen provision's result has no plan result with the plan's
            // id, or has more than one.
            var selectedLobPlanVariantResult = selectedProvisionVariantResult.LobDetailResult.LobPlanResults
                .Single(i => i.Id == lobPlan.Id);

            var builder = new ProvisionAnalysisLobProtocolDocumentCreator(provisionVariantAndPensionConversionRates.Variant, provision, lobPlan, selectedLobPlanVariantResult, definition, ReportParameter);
            var xmlString = builder.CreateXmlString();
            // The XML is created before the graphic data is read, so that order is kept here.
            IList<ReportGraphicData> reportGraphicDatas = builder.GetGraphcisData();

            var container = new ReportDataContainer { ReportData = xmlString };
            container.GraphicData.AddRange(reportGraphicDatas);

            return container;
        }

        /// <summary>
        /// Builds one top-level entry per variant, keyed by the variant description. Each entry is
        /// a tree of that variant's person provisions and their LOB plans.
        /// </summary>
        private List<KeyValuePair<string, object>> BuildHierarchyList(
            IList<ProvisionVariantAndPensionConversionRates> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);

            // The node ids mix variant, provision and LOB plan ids in one tree. BuildDataContainer
            // treats the selected value as a LOB plan id.
            var variants = data.Select(p => p.Variant);
            var kvpListAvailableObject = new List<KeyValuePair<string, object>>();
            foreach (var variant in variants)
            {
                var variantHierarchyObject = new ReportParameterHierarchyObject(variant.Description, false, variant.Id);
                var variantProvisionList = GetProvisionItems(variant).ToList();

                // Variants whose provisions have no LOB plans are left out, so the list can be
                // shorter than the number of variants logged above.
                if (!variantProvisionList.Any())
                {
                    continue;
                }
                variantHierarchyObject.Children.AddRange(variantProvisionList);

                kvpListAvailableObject.Add(new KeyValuePair<string, object>(variant.Description, variantHierarchyObject));
            }

            return kvpListAvailableObject;
        }

        /// <summary>
        /// Gets the provision items.
        /// </summary>
        private static Collection<ReportParameterHierarchyObject> GetProvisionItems(ProvisionVariant variant)
        {
            // The leading person comes before the second, and each person's node carries the
            // provision id. A provision with no LOB plans is left out rather than shown as an
            // empty node.
            var hierarchyObjects = new Collection<ReportParameterHierarchyObject>();

            if (variant.ProvisionLeading != null)
            {
                var leadingProvisionHierarchyObject =
                    new ReportParameterHierarchyObject(PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false), false, variant.ProvisionLeading.Id);

                var lobPlanItems = GetLobplanItems(variant.ProvisionLeading).ToList();
                if (lobPlanItems.Any())
                {
                    leadingProvisionHierarchyObject.Children.AddRange(lobPlanItems);

                    hierarchyObjects.Add(leadingProvisionHierarchyObject);
                }
            }

            if (variant.ProvisionSecond != null)
            {
                var secondProvisionHierarchyObject =
                    new ReportParameterHierarchyObject(PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false), false, variant.ProvisionSecond.Id);

                var lobPlanItems = GetLobplanItems(variant.ProvisionSecond).ToList();
                if (lobPlanItems.Any())
                {
                    secondProvisionHierarchyObject.Children.AddRange(lobPlanItems);

                    hierarchyObjects.Add(secondProvisionHierarchyObject);
                }
            }

            return hierarchyObjects;
        }

        /// <summary>
        /// Gets the lobplan items.
        /// </summary>
        private static Collection<ReportParameterHierarchyObject> GetLobplanItems(Provision provision)
        {
            // An empty collection is returned when the provision has no LOB details or no plan
            // list. Plans are listed in their stored order.
            var hierarchyObjects = new Collection<ReportParameterHierarchyObject>();

            var lobPlans = provision.LobDetails?.LobPlans;
            if (lobPlans != null)
            {
                foreach (var lobPlan in lobPlans)
                {
                    // Only LOB plan leaves pass true as the second argument. Variant and provision
                    // nodes pass false.
                    hierarchyObjects.Add(new ReportParameterHierarchyObject(LobPlanDescriptionGenerator.GenerateDescription(lobPlan), true, lobPlan.Id));
                }
            }

            return hierarchyObjects;
        }

        /// <summary>
        /// The fixed GUID stays the same for every instance and every run.
        /// </summary>
        public Guid DataProcessorId { get; } = new Guid("{8F36C3D4-8811-4060-85FE-EBF1B27A813C}");
    }
}
