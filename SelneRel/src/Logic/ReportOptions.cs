/*
 * Holds serializable report settings: folders and default names for styles, graphics and logos,
 * plus a list of footer lines, each flagged as default or not. The constructor starts Footers as
 * an empty list, so a new instance has no null list, though the setter can still replace it.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Logic
{
    [Serializable]
    [DataModelClass]
    public class ReportOptions
    {
        public ReportOptions()
        {
            Footers = new Collection<ReportFooter>();
        }

        public string CustomStylesFolder { get; set; }

        public string CustomGraphicsStyleFolder { get; set; }

        public string DefaultProtocolStyle { get; set; }

        public string DefaultGraphicStyle { get; set; }

        public string DefaultLogoFile { get; set; }

        public string CustomLogoFolder { get; set; }

        public Collection<ReportFooter> Footers { get; set; }
    }

    [Serializable]
    [DataModelClass]
    public class ReportFooter
    {
        /// <summary>
        /// The attribute marks the footer text for export under the key "text".
        /// </summary>
        [ExportableValue("text")]
        public string FooterLine { get; set; }

        /// <summary>
        /// Nothing here limits how many footers can be flagged as default.
        /// </summary>
        public bool IsDefault { get; set; }
    }
}
