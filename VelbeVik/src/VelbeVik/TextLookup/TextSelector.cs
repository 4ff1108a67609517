/*
 * Describes one selectable text: its type, year bounds, the id of the template to use, and an
 * optional ordered list of filter criteria. The constructor reads the attributes through
 * AttributeReader and builds each criterion via FilterCriterion.GetFilterCriterion.
 * AreFiltersSatisfied then matches a list of parameters to those criteria by position.
 */
using System;
using System.Collections.Generic;
using VelbeVik.TextLookup;
using System.Xml.Linq;
using System.Linq;
using LorroTia.EvriVia.Logging;
using System.Globalization;

namespace VelbeVik.TextLookup
{
    public class TextSelector
    {
        private static ILogger logger = LogManager.GetLogger(typeof(TextSelector));

        public EnmTextType TextType { get; private set; }

        public int YearFrom { get; private set; }

        public int YearTo { get; private set; }

        public string TextTemplateId { get; private set; }

        /// <summary>
        /// Null when the XML has no FilterCriteria element. The list order defines which parameter
        /// each criterion checks.
        /// </summary>
        public List<FilterCriterion> FilterCriteria { get; private set; }

        public TextSelector(
            XElement xTextSelector)
        {
            TextType =
                AttributeReader.GetRequiredEnum<EnmTextType>(xTextSelector, "TextType");

            YearFrom =
                AttributeReader.GetRequiredInt(xTextSelector, "YearFrom");

            YearTo =
                AttributeReader.GetRequiredInt(xTextSelector, "YearTo");

            TextTemplateId =
                AttributeReader.GetRequiredAttribute(xTextSelector, "TextTemplateId");

            XElement xFilterCriteria = xTextSelector.Element("FilterCriteria");
            if (xFilterCriteria != null)
            {
                FilterCriteria = 
                    new List<FilterCriterion>();
                foreach (XElement element in xFilterCriteria.Elements())
                {
                    // A criterion that fails to load is logged and skipped, so the list can be
                    // shorter than the XML's child count and later positions shift.
                    try
                    {
                        FilterCriterion filterCriterion = 
                            FilterCriterion.GetFilterCriterion(element);

                        FilterCriteria.Add(filterCriterion);
                    }
                    catch (Exception ex)
                    {
                        if (logger.IsErrorEnabled) logger.Error(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Cannot load fitler criterion '{0}'",
                                element), ex);
                    }
                }
            }
        }

        /// <summary>
        /// With no parameters, the result is true only when there are no criteria. A count mismatch
        /// returns false. Otherwise criterion i tests parameters[i], and all must pass. For
        /// example, criteria [Equal 5, Range 1..3] with parameters [5, 2] gives true, while [5, 4]
        /// gives false. Type mismatches thrown by Satisfy propagate.
        /// </summary>
        public bool AreFiltersSatisfied(List<object> parameters)
        {
            if (parameters == null ||
                !parameters.Any())
                return FilterCriteria == null || FilterCriteria.Count == 0;
            if (FilterCriteria == null || parameters.Count != FilterCriteria.Count)
                return false;

            return 
                !FilterCriteria.Where((c, i) => !c.Satisfy(parameters[i])).Any();
        }
    }
}
