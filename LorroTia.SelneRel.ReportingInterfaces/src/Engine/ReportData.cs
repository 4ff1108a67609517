using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.ReportingInterfaces.Engine
{
    /// <summary>
    /// What a data processor hands to the report engine: the protocol XML and the graphics as SVG.
    /// </summary>
    public class ReportDataContainer
    {
        public string ReportData { get; set; }

        public List<ReportGraphicData> GraphicData { get; set; } = new List<ReportGraphicData>();
    }

    public class ReportGraphicData
    {
        public string Id { get; set; }

        public string GraphicsData { get; set; }
    }

    /// <summary>
    /// A finished report: its file type and content.
    /// </summary>
    public interface IReportResult
    {
        ReportType ReportType { get; }

        byte[] Report { get; }
    }

    public enum ReportType
    {
        Pdf
    }

    public enum ReportingFileTypes
    {
        Layout,
        Transformation,
        Graphic
    }
}
