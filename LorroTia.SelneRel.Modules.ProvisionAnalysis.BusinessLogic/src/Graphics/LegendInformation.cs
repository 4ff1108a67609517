/*
 * Holds the legend for a chart: the name of the leading person and of the second person, each with
 * its own list of legend entries.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class LegendInformation
    {
        public string PersonLeadingName { get; set; }

        public string PersonSecondName { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add entries without creating the
        /// lists first.
        /// </summary>
        public List<LegendEntry> PersonLeadingLegendEntries { get; set; } = new List<LegendEntry>();

        public List<LegendEntry> PersonSecondLegendEntries { get; set; } = new List<LegendEntry>();

        /// <summary>
        /// Lets callers write var (leading, second) = info, or use the four-part form below. Both
        /// forms hand out the same list instances, not copies.
        /// </summary>
        public void Deconstruct(out List<LegendEntry> leadingPersonLegendEntries, out List<LegendEntry> secondPersonLegendEntries)
        {
            leadingPersonLegendEntries = PersonLeadingLegendEntries;
            secondPersonLegendEntries = PersonSecondLegendEntries;
        }

        public void Deconstruct(out string personLeadingName, out List<LegendEntry> leadingPersonLegendEntries, out string personSecondName, out List<LegendEntry> secondPersonLegendEntries)
        {
            personLeadingName = PersonLeadingName;
            leadingPersonLegendEntries = PersonLeadingLegendEntries;
            personSecondName = PersonSecondName;
            secondPersonLegendEntries = PersonSecondLegendEntries;
        }
    }
}
