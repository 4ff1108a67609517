namespace LorroTia.SelneRel.Reporting.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.ReportingInterfaces.Definition;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;

    /// <summary>
    /// What the report screen submits for a definition when the user keeps its defaults: 046's
    /// ReportViewModel with its parameter view models and MainReportingViewModel's container, done
    /// here on the definition alone because those view models are WPF objects.
    /// </summary>
    internal static class ScreenChoices
    {
        /// <summary>
        /// MainReportingViewModel.SetDescriptionsByLanguageCode, run when a report is chosen: the
        /// title and subtitle in the screen's language, the description in the UI's.
        /// </summary>
        public static (string Title, string Subtitle, string Description) Descriptions(ReportDefinition definition, string language)
        {
            return (definition.ReportTitle.GetText(language), definition.ReportSubtitle.GetText(language), definition.ReportDescription.GetText());
        }

        public static ReportParameterContainer Defaults(ReportDefinition definition, GeneralReportParameters general)
        {
            // The screen submits the title and subtitle it shows; a test's own stands for one the
            // user typed over them.
            var (title, subtitle, _) = Descriptions(definition, general.Language);
            general.Title = general.Title ?? title;
            general.Subtitle = general.Subtitle ?? subtitle;
            // The layout, graphic style and logo lists (046 ReportSettings) hold the files shipped
            // in the Reports folder beside the program and take the defaults its settings name.
            var reports = Path.Combine(AssemblyHelper.GetAssemblyPath(typeof(ScreenChoices).Assembly), "Reports");
            general.ProtocolLayoutFileName = general.ProtocolLayoutFileName ?? Directory.GetFiles(Path.Combine(reports, "Layouts"), "ProtocolStyles.xslt").Single();
            general.GraphicsLayoutFileName = general.GraphicsLayoutFileName ?? Directory.GetFiles(Path.Combine(reports, "GraphicsLayouts"), "GraphicsStyles.xslt").Single();
            general.LogoFileName = general.LogoFileName ?? Directory.GetFiles(Path.Combine(reports, "Images"), "*.png").First();
            var shown = new List<(CustomReportParameterDefinition Definition, object Value)>();
            var hidden = new List<CustomReportParameterDefinition>();
            foreach (var parameter in definition.ReportParameter.OrderBy(p => p.Sequence).Where(p => p.ParameterType != ReportParameterType.Computed))
            {
                switch (parameter.DisplayType)
                {
                    case ReportParameterDisplayType.NotDisplayed:
                        hidden.Add(parameter);
                        break;
                    case ReportParameterDisplayType.Text:
                        shown.Add((parameter, Text(parameter.CurrentValue, general.Language)));
                        break;
                    case ReportParameterDisplayType.Integer:
                    case ReportParameterDisplayType.Boolean:
                        shown.Add((parameter, parameter.CurrentValue));
                        break;
                    case ReportParameterDisplayType.Selector:
                        // A normal parameter without a value takes the first choice.
                        shown.Add((parameter, parameter.CurrentValue ?? (parameter.ParameterType == ReportParameterType.Normal
                            ? parameter.AvailableListObjects.Select(o => o.Value).FirstOrDefault() : null)));
                        break;
                    case ReportParameterDisplayType.Hierarchy:
                        // A required parameter without a value takes the first selectable node.
                        var node = Nodes(parameter.AvailableListObjects.Select(o => o.Value).OfType<ReportParameterHierarchyObject>())
                            .FirstOrDefault(n => n.IsSelectable && (parameter.CurrentValue == null
                                ? parameter.ParameterType == ReportParameterType.Required
                                : Equals(n.Tag, (parameter.CurrentValue as ReportParameterHierarchyObject)?.Tag ?? parameter.CurrentValue)));
                        shown.Add((parameter, node));
                        break;
                    default:
                        throw new NotImplementedException("Invalid parameter type which is not supported");
                }
            }

            // Children of a hierarchy choose from its node's values, text children of a selection
            // take its value unless they hold text.
            for (var i = 0; i < shown.Count; i++)
            {
                var parent = shown.FirstOrDefault(p => p.Definition.ParameterKey == shown[i].Definition.ParentParameterKey);
                if (parent.Definition == null) continue;
                if (parent.Value is ReportParameterHierarchyObject node)
                    shown[i] = (shown[i].Definition, node.DependantValues.Select(v => v.Value).FirstOrDefault());
                else if (shown[i].Definition.DisplayType == ReportParameterDisplayType.Text && string.IsNullOrWhiteSpace((string)shown[i].Value))
                    shown[i] = (shown[i].Definition, Text(parent.Value, general.Language));
            }

            var container = new ReportParameterContainer { ReportId = definition.ReportId, GeneralParameters = general };
            foreach (var (parameter, value) in shown)
            {
                var submitted = value is ReportParameterHierarchyObject n ? n.Tag : value;
                if (parameter.IsRequired && submitted == null)
                    throw new InvalidOperationException($"The screen refuses the report: parameter '{parameter.ParameterKey}' has no value.");
                container.CustomParameters.Add(new CustomReportParameterValue { ParameterKey = parameter.ParameterKey, ParameterValue = submitted, ProcessingStep = parameter.ProcessingStep });
            }

            container.CustomParameters.AddRange(hidden.Select(p => new CustomReportParameterValue { ParameterKey = p.ParameterKey, ParameterValue = p.CurrentValue, ProcessingStep = p.ProcessingStep }));
            return container;
        }

        private static string Text(object value, string language)
        {
            return value is LocalizableString text ? LanguageHelper.GetText(text, language) : (string)value ?? string.Empty;
        }

        private static IEnumerable<ReportParameterHierarchyObject> Nodes(IEnumerable<ReportParameterHierarchyObject> roots)
        {
            return roots.SelectMany(r => new[] { r }.Concat(Nodes(r.Children)));
        }
    }

    /// <summary>
    /// The report archives and the PDF text for tests that build reports as the program does.
    /// </summary>
    internal static class ReportPdf
    {
        /// <summary>
        /// The report pool keeps its list in the user's local application data and reads the
        /// Reports folder beside the program, which is the test host's when xunit runs without an
        /// app domain: the archives the build put beside the tests are copied there.
        /// </summary>
        public static void UseBuiltArchives(Type test)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var built = Path.Combine(AssemblyHelper.GetAssemblyPath(test.Assembly), "Reports");
            var reports = Path.Combine(AssemblyHelper.GetStartupPath(), "Reports");
            if (built == reports) return;
            Directory.CreateDirectory(reports);
            foreach (var archive in Directory.GetFiles(built, "*.trpt")) File.Copy(archive, Path.Combine(reports, Path.GetFileName(archive)), true);
        }

        /// <summary>
        /// The words of each page line by line (by baseline), each line from left to right.
        /// </summary>
        public static string Text(byte[] pdf)
        {
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords()
                    .OrderByDescending(w => Math.Round(w.Letters[0].StartBaseLine.Y)).ThenBy(w => w.BoundingBox.Left).Select(w => w.Text))));
            }
        }
    }
}
