using System;
using LorroTia.SelneRel.ReportingInterfaces.Engine;

namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    /// <summary>
    /// One file of a report archive (a layout, a transformation or a graphic template) with its content.
    /// </summary>
    [Serializable]
    public class ReportingFile
    {
        public string FileName { get; set; }

        public ReportingFileTypes ReportingFileType { get; set; }

        public byte[] Content { get; set; }
    }
}
