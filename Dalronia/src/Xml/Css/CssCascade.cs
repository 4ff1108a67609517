using System.Collections.Generic;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// Applies a document's style sheet and its elements' style attributes to the element tree.
    /// Each element takes the declarations of the rules that match it for the given media, in
    /// the sheet's order (specificity, then position), then those of its own style attribute;
    /// !important declarations (a rule's BeforeSet) come after all normal ones (AfterSet), so they
    /// win. Rules aimed at ::before and ::after go to the element as an IRenderSink, which builds
    /// those parts and its list counters when generated content is asked for.
    /// </summary>
    internal class CssCascade
    {
        private readonly StyleSheet sheet;
        private readonly AttributeDefinition styleAttribute;
        private readonly CssParser parser;

        public CssCascade(StyleSheet sheet, AttributeDefinition styleAttribute, CssParser parser)
        {
            this.sheet = sheet;
            this.styleAttribute = styleAttribute;
            this.parser = parser;
            if (sheet != null)
                sheet.SortRules();
        }

        public void ApplyStylesRecursive(IXmlNode node, PrintFlags media, bool generatedContent)
        {
            if (node == null)
                return;

            var rules = new List<SelectorEntry>();
            var pseudoRules = new List<SelectorEntry>();
            if (sheet != null)
                Collect(sheet, node, media, rules, pseudoRules);

            var inline = styleAttribute != null ? node.Attributes[styleAttribute] as PositionedAttribute : null;
            StyleSheet inlineSheet = inline != null ? parser.ParseInlineStyle(inline, node.Info) : null;
            if (inlineSheet != null)
                Collect(inlineSheet, node, PrintFlags.All, rules, pseudoRules);

            foreach (var rule in rules)
                Apply(node, rule.AfterSet);
            foreach (var rule in rules)
                Apply(node, rule.BeforeSet);

            // Parts added for ::before and ::after are styled by their rules, not cascaded again.
            var children = new List<IXmlNode>(node.Children3);
            var sink = node as IRenderSink;
            if (generatedContent && sink != null)
            {
                sink.AddChildNodes(pseudoRules, parser.nameTable);
                sink.ApplyCounters();
            }

            foreach (var child in children)
                ApplyStylesRecursive(child, media, generatedContent);
        }

        private static void Collect(StyleSheet styles, IXmlNode node, PrintFlags media, List<SelectorEntry> rules, List<SelectorEntry> pseudoRules)
        {
            for (int i = 0; i < styles.RuleCount; i++)
            {
                SelectorEntry rule = styles[i];
                if (!rule.Selector.Matches(node, media))
                    continue;
                if ((rule.Selector.Targets & MatchFlags.None) != 0)
                    rules.Add(rule);
                else
                    pseudoRules.Add(rule);
            }
        }

        private static void Apply(IXmlNode node, Dalronia.Xml.Collections.AttributeCollection2 declarations)
        {
            if (declarations == null)
                return;
            foreach (var declaration in declarations)
                node.Attributes[declaration.Key] = declaration.Value;
        }
    }
}
