/*
 * Loads language-specific text templates from XML. Each child of the collection element becomes a
 * template keyed by its templateId attribute. Each child of a template holds the text for one
 * language, taken from its lang attribute. The indexer first finds the template by id, then asks
 * that template for the text in the requested language.
 */
using System;
using System.Collections.Generic;
using VelbeVik.TextLookup;
using System.Xml.Linq;
using System.Linq;

class LocalizedTemplate
{
    private class LocalizedText
    {
        public EnmLanguage Language { get; private set; }
        public string Text { get; private set; }

        public LocalizedText(XElement xml)
        {
            Language = AttributeReader.GetRequiredEnum<EnmLanguage>(xml, "lang");
            // Casting the element to string yields its concatenated inner text, including text
            // inside nested elements.
            Text = (string)xml;
        }
    }

    private readonly string templateId;
    public string TemplateId
    {
        get { return templateId; }
    }

    private readonly List<LocalizedText> parts;
    
    public LocalizedTemplate(
        XElement xml)
    {
        templateId = (string)xml.Attribute("templateId");

        parts = new List<LocalizedText>();
        foreach (XElement element in xml.Elements())
        {
            LocalizedText text = new LocalizedText(element);
            parts.Add(text);
        }
    }

    public string GetText(EnmLanguage language)
    {
        // Only the first entry for a language counts, so later duplicates are ignored. A missing
        // language yields null.
        var text =
            parts
                .FirstOrDefault((t) => t.Language == language);

        if (text == null)
            return null;
        return
            text.Text;
    }
}

class TemplateCollection
{
    private readonly List<LocalizedTemplate> documents;

    public TemplateCollection(
        XElement xml)
    {
        documents = new List<LocalizedTemplate>();

        // A null root gives an empty collection, so every lookup returns an empty string.
        if (xml != null)
        {
            foreach (XElement element in xml.Elements())
            {
                LocalizedTemplate document = new LocalizedTemplate(element);
                documents.Add(document);
            }
        }
    }

    public string this[string templateId, EnmLanguage language]
    {
        get 
        {
            var document =
                documents
                    .FirstOrDefault((d) => d.TemplateId == templateId);

            // An unknown id yields an empty string. A known id that lacks the requested language
            // still yields null from GetText.
            if (document == null)
                return string.Empty;

            return
                document.GetText(language);
        }
    }
}
