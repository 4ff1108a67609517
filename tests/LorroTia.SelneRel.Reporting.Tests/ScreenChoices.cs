namespace LorroTia.SelneRel.Reporting.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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
        public static ReportParameterContainer Defaults(ReportDefinition definition, GeneralReportParameters general)
        {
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
}
