/*
 * Fills a provision analysis report's parameters with choices and defaults, then builds the report
 * data from a list of variant and conversion-rate pairs. PrepareReportParameter stores the report
 * definition in a static field and fills the module-prepared parameters (layout, title image,
 * variant, person selection). BuildDataContainer then stores the parameter container and
 * calculates the first variant's result. BuildVariantContainer passes the variant, the result,
 * that stored definition and those parameters to the document creator, which yields XML and
 * graphic data. PrepareReportParameter must therefore run first; until then the definition given
 * to the creator is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    internal class ProvisionAnalysisDataProcessor : IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>, IReportDataProcessorDescriptor
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ProvisionAnalysisDataProcessor));

        /// <summary>
        /// Parameter keys are matched ordinally, so case must agree exactly with each parameter's
        /// ParameterKey.
        /// </summary>
        private const string PARAM_VARIANT_SELECTOR = "Variant";
        private const string PARAM_LAYOUT_SELECTOR = "Layout";
        private const string PARAM_TITLE_IMAGE_SELECTOR = "TitleImage";
        private const string PARAM_INTRODUCTION_TEMPLATE_SELECTOR = "IntroductionTemplateSelector";
        private const string PARAM_INTRODUCTION_TEXT = "IntroductionText";
        private const string PARAM_SALUTATION = "Salutation";
        private const string PARAM_PERSON_SELECTION = "PersonSelection";

        private readonly PersonSelectionTypeLocalizer personSelectionTypeLocalizer;

        /// <summary>
        /// Static, so every instance shares the definition from the most recent
        /// PrepareReportParameter call, and BuildVariantContainer reads whatever was stored last.
        /// </summary>
        private static ReportDefinition definition;

        /// <summary>
        /// A fixed identifier, identical for every instance of this processor.
        /// </summary>
        public Guid DataProcessorId { get; } = new Guid("{48FADB0B-6D0F-4D3D-9795-344E2F8AD852}");

        public ProvisionAnalysisDataProcessor()
        {
            this.personSelectionTypeLocalizer = new PersonSelectionTypeLocalizer();
        }

        public string DataProcessorName => Resources.ProvisionAnalysisDataProcessorName;

        /// <summary>
        /// Salutation, IntroductionTemplateSelector, IntroductionText and ColorPalette are listed
        /// as valid, but PrepareReportParameter has no branch for them and leaves them as they are.
        /// </summary>
        public virtual IList<string> GetValidModulePreparedParameterKeys()
        {
            return new List<string> { PARAM_VARIANT_SELECTOR, PARAM_LAYOUT_SELECTOR, PARAM_TITLE_IMAGE_SELECTOR, PARAM_INTRODUCTION_TEMPLATE_SELECTOR, PARAM_INTRODUCTION_TEXT, "ColorPalette", PARAM_SALUTATION,  PARAM_PERSON_SELECTION  };
        }

        public void PrepareReportParameter(ReportDefinition reportDefinition, IList<ProvisionVariantAndPensionConversionRates> provisionVariantAndPensionConversionRates)
        {
            // The definition is stored and flagged before the list is checked, so both happen even
            // when the list argument is null and the method throws.
            definition = reportDefinition ?? throw new ArgumentNullException(nameof(reportDefinition));
            // Marked here as well, so a later prepare of another report cannot leave this one
            // unmarked when the document is built with the shared definition.
            reportDefinition.OmitFirstTransformation = true;

            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException(nameof(provisionVariantAndPensionConversionRates));
            }

            // Only module-prepared parameters are visited; each branch ends with continue, and a
            // key that matches no branch is left unchanged.
            foreach (
                CustomReportParameterDefinition reportParameter in
                reportDefinition.ReportParameter.Where(par => par.PreparingType == ReportParameterPreparingType.ModulePrepared)
                )
            {

                // Lists every layout under its localized name; the default replaces CurrentValue
                // only when one exists, otherwise the previous value stays.
                if (reportParameter.ParameterKey.Equals(PARAM_LAYOUT_SELECTOR, StringComparison.Ordinal))
                {
                    IList<ReportLayoutItem> reportLayouts = ReportLayoutManager.Instance.GetReportLayouts();

                    ReportLayoutItem defaultReportLayout = ReportLayoutManager.Instance.GetDefaultReportLayout();

                    Collection<KeyValuePair<string, object>> tmpLayouts = new Collection<KeyValuePair<string, object>>();
                    foreach (ReportLayoutItem template in reportLayouts)
                    {
                        tmpLayouts.Add(new KeyValuePair<string, object>(LanguageHelper.GetText(template.LocalizedName), template));
                    }
                    reportParameter.AvailableListObjects.Clear();
                    reportParameter.AvailableListObjects.AddRange(tmpLayouts);

                    if (defaultReportLayout != null)
                    {
                        reportParameter.CurrentValue = defaultReportLayout;
                    }

                    continue;
                }

                if (reportParameter.ParameterKey.Equals(PARAM_TITLE_IMAGE_SELECTOR, StringComparison.Ordinal))
                {
                    ICollection<string> images = ReportTitleImageManager.Instance.GetImageFiles(null);
                    // A path whose file does not exist stays in the list but gets an empty display
                    // name; names and paths keep the same order, which BuildHierarchyList relies
                    // on to pair them by index.
                    IEnumerable<string> names = images.Select(image => !File.Exists(image) ? string.Empty : Path.GetFileName(image));
                    List<KeyValuePair<string, object>> tmpImages =
                        BuildHierarchyList(new List<string>(names), new List<string>(images)).ToList();

                    string filenameDefaultImage = ReportTitleImageManager.Instance.DefaultImageFilename;
                    // Matches the default file name case-insensitively against display names, so a
                    // default "Title.png" finds "title.png"; when nothing matches, the default
                    // pair has a null Value, which the next check detects.
                    KeyValuePair<string, object> reportTitleImage = tmpImages.FirstOrDefault(image => string.Equals(image.Key, filenameDefaultImage, StringComparison.OrdinalIgnoreCase));
                    if (reportTitleImage.Value == null)
                    {
                        // Falls back to the first image; with no images at all the current value
                        // becomes null.
                        reportTitleImage = tmpImages.FirstOrDefault();
                    }

                    reportParameter.AvailableListObjects.Clear();
                    reportParameter.AvailableListObjects.AddRange(tmpImages);
                    reportParameter.CurrentValue = reportTitleImage.Value;

                    continue;
                }

                if (reportParameter.ParameterKey.Equals(PARAM_VARIANT_SELECTOR, StringComparison.Ordinal))
                {
                    // One entry per input item, shown by the variant description, with the
                    // generated salutation as the stored value.
                    IEnumerable<ProvisionVariant> variants = provisionVariantAndPensionConversionRates.Select(p => p.Variant);

                    Collection<KeyValuePair<string, object>> tmpVariants = new Collection<KeyValuePair<string, object>>();
                    foreach (ProvisionVariant variant in variants)
                    {
                        tmpVariants.Add(new KeyValuePair<string, object>(variant.Description, SalutationGenerator.GenerateSalutation(variant)));
                    }

                    reportParameter.AvailableListObjects.Clear();
                    reportParameter.AvailableListObjects.AddRange(tmpVariants);
                    // The cast relies on AvailableListObjects being a List at runtime; with an
                    // empty input list FirstOrDefault returns a default pair, so CurrentValue
                    // becomes null.
                    reportParameter.CurrentValue = ((List<KeyValuePair<string, object>>)reportParameter.AvailableListObjects).FirstOrDefault().Value;
                    continue;
                }

                if (reportParameter.ParameterKey.Equals(PARAM_PERSON_SELECTION, StringComparison.Ordinal))
                {
                    // Single requires exactly one input item and throws InvalidOperationException
                    // for zero or several.
                    ProvisionVariant provisionVariant = provisionVariantAndPensionConversionRates.Select(p => p.Variant).Single();
                    IList<EnumLocalized<PersonSelectionType>> personSelectionPossibilities = personSelectionTypeLocalizer.GetLocalizedEnumList();

                    Collection<KeyValuePair<string, object>> tmpPersons = new Collection<KeyValuePair<string, object>>();

                    // Leading goes in first; when a second person is required, Second is inserted
                    // at 0 and Both at 2, giving Second, Leading, Both, so Second becomes the
                    // default, otherwise Leading does.
                    EnumLocalized<PersonSelectionType> claimant = personSelectionPossibilities.Single(item => item.Value == PersonSelectionType.Leading);
                    tmpPersons.Insert(0, new KeyValuePair<string, object>(claimant.Description, claimant));

                    // Whether the extra choices appear is decided by the calculator from the
                    // variant family's partnership.
                    if (ProvisionAnalysisCalculator.IsSecondPersonRequired(provisionVariant.Family.Partnership))
                    {
                        EnumLocalized<PersonSelectionType> secondPerson = personSelectionPossibilities.Single(item => item.Value == PersonSelectionType.Second);
                        tmpPersons.Insert(0, new KeyValuePair<string, object>(secondPerson.Description, secondPerson));

                        EnumLocalized<PersonSelectionType> both = personSelectionPossibilities.Single(item => item.Value == PersonSelectionType.Both);
                        tmpPersons.Insert(2, new KeyValuePair<string, object>(both.Description, both));
                    }

                    reportParameter.AvailableListObjects.Clear();
                    reportParameter.AvailableListObjects.AddRange(tmpPersons);
                    reportParameter.CurrentValue = ((List<KeyValuePair<string, object>>)reportParameter.AvailableListObjects).FirstOrDefault().Value;

                    continue;
                }
            }
        }

        /// <summary>
        /// Only the first item is used; an empty list gives null, and GetVariantResult then throws
        /// ArgumentNullException.
        /// </summary>
        public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<ProvisionVariantAndPensionConversionRates> provisionVariantAndPensionConversionRates)
        {
            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException(nameof(provisionVariantAndPensionConversionRates));
            }

            // Must be stored before BuildVariantContainer, which passes this property to the
            // document creator.
            this.ReportParameter = parameter ?? throw new ArgumentNullException(nameof(parameter));

            ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRate = provisionVariantAndPensionConversionRates.FirstOrDefault();
            ReportDataContainer dataContainer = this.BuildVariantContainer(provisionVariantAndPensionConversionRate);

            // Cleared only after the container is built; the container already carries the
            // creator's graphic data.
            parameter.GeneralParameters.PrepareGraphicFromData = false;

            return dataContainer;
        }

        /// <summary>
        /// Null until BuildDataContainer sets it; it then holds the parameters of the last build.
        /// </summary>
        public ReportParameterContainer ReportParameter { get; private set; }

        /// <summary>
        /// Delegates the calculation for a single variant to ProvisionAnalysisCalculator and logs
        /// the variant id first.
        /// </summary>
        protected ProvisionVariantResult GetVariantResult(ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRates)
        {
            if (provisionVariantAndPensionConversionRates == null)
            {
                throw new ArgumentNullException(nameof(provisionVariantAndPensionConversionRates));
            }

            Logger.DebugFormat("calculate result for variant {0} with id {1}", provisionVariantAndPensionConversionRates.Variant.Id, provisionVariantAndPensionConversionRates.Variant.Id);
            ProvisionVariantResult result = ProvisionAnalysisCalculator.Calculate(provisionVariantAndPensionConversionRates);

            return result;
        }

        /// <summary>
        /// Pairs each data string with the tag at the same index, using data itself when no tags
        /// are given; for data "a.png" and tags "img/a.png" the entry has key "a.png" and a
        /// hierarchy object named "a.png" with flag false and tag "img/a.png".
        /// </summary>
        protected IEnumerable<KeyValuePair<string, object>> BuildHierarchyList(IList<string> data, IList<string> tags = null)
        {
            Logger.DebugFormat("Build the hierarchical tree for {0} variants", data.Count);
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            List<KeyValuePair<string, object>> resultList = new List<KeyValuePair<string, object>>();
            if (tags == null)
            {
                tags = data;
            }

            // The index advances with each data item, so a tags list shorter than data runs out
            // and throws.
            int i = 0;
            foreach (string variant in data)
            {
                ReportParameterHierarchyObject set = new ReportParameterHierarchyObject(variant, false, tags[i++]);
                resultList.Add(new KeyValuePair<string, object>(variant, set));
            }

            return resultList;
        }

        /// <summary>
        /// Combines the calculated result with the variant, the shared static definition and the
        /// stored parameters; the creator's XML becomes ReportData, and its graphic data is
        /// appended to the container.
        /// </summary>
        private ReportDataContainer BuildVariantContainer(ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRates)
        {
            ProvisionVariantResult result = this.GetVariantResult(provisionVariantAndPensionConversionRates);

            ProvisionAnalysisProtocolDocumentCreator creator = new ProvisionAnalysisProtocolDocumentCreator(provisionVariantAndPensionConversionRates.Variant, result, definition, this.ReportParameter);

            string dataXml = creator.CreateXmlString();
            IList<ReportGraphicData> graphicData = creator.GetGraphcisData();

            ReportDataContainer dataContainer = new ReportDataContainer { ReportData = dataXml };
            dataContainer.GraphicData.AddRange(graphicData);

            return dataContainer;
        }
    }
}
