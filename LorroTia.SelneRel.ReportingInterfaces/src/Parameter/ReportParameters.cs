using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.ReportingInterfaces.Parameter
{
    /// <summary>
    /// What the user chose for one report run: the general settings and the custom parameter values.
    /// </summary>
    [Serializable]
    public class ReportParameterContainer
    {
        public Guid ReportId { get; set; }

        public GeneralReportParameters GeneralParameters { get; set; }

        public List<CustomReportParameterValue> CustomParameters { get; set; } = new List<CustomReportParameterValue>();
    }

    [Serializable]
    public class CustomReportParameterValue
    {
        public string ParameterKey { get; set; }

        public object ParameterValue { get; set; }

        public LorroTia.SelneRel.ReportingInterfaces.Definition.ReportParameterProcessingStepType ProcessingStep { get; set; }
    }

    /// <summary>
    /// The settings every report shares: titles, addressee, language (a culture name such as
    /// "de-CH"), footer, remarks, disclaimer and what to show.
    /// </summary>
    [Serializable]
    public class GeneralReportParameters
    {
        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Addressee { get; set; }

        public DateTime CreationDate { get; set; }

        public string Language { get; set; }

        public string Initials { get; set; }

        public string VersionInfo { get; set; }

        public string ProtocolFooter { get; set; }

        public string RemarksTitle { get; set; }

        public string RemarksText { get; set; }

        public bool WithDisclaimer { get; set; }

        public string DisclaimerText { get; set; }

        public string FooterDisclaimer { get; set; }

        public int FooterHeight { get; set; }

        public bool ShowGraphics { get; set; }

        public bool PrepareGraphicFromData { get; set; }

        public bool ShowCalculationDetails { get; set; }

        public bool ShowCompanyLogo { get; set; }

        public bool ShowPageNumbers { get; set; }

        public bool Landscape { get; set; }

        public string LogoFileName { get; set; }

        public string ProtocolLayoutFileName { get; set; }

        public string GraphicsLayoutFileName { get; set; }
    }
}
