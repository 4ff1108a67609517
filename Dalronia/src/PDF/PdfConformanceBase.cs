// Written from its subclasses (PDFStandardA.cs) and its caller (PdfDocumentWriter): what a PDF
// standard (PDF/A-1, PDF/X) allows, how colours are brought into it, and the output intent it writes.
using System.IO;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Configuration;

namespace Dalronia.PDF
{
    internal abstract class PdfConformanceBase
    {
        /// <summary>The ICC profile file of the output intent, when one was given.</summary>
        protected readonly ConformanceOptions Options;
        /// <summary>The registered characterisation of the output intent, when one was named.</summary>
        protected readonly IccStore.IccProfile Profile;

        protected PdfConformanceBase()
        {
        }

        protected PdfConformanceBase(ConformanceOptions options)
        {
            Options = options;
        }

        protected PdfConformanceBase(IccStore.IccProfile profile)
        {
            Profile = profile;
        }

        public abstract PDFConformance Conformance { get; }
        public abstract bool AllowsTransparency { get; }
        public abstract bool AllowsEncryption { get; }
        public abstract bool MarkInfo { get; }
        public abstract bool RequiresOutputIntent { get; }
        public abstract bool AllowsOptionalContent();
        public abstract bool AllowsCompressedStreams();
        public abstract bool AllowsRgbColors();
        public abstract ColorValue ConvertColor(ColorValue colors);
        /// <summary>The /GTS_PDFXVersion text; empty for PDF/A.</summary>
        public abstract string Version { get; }

        /// <summary>Whether the output intent carries the ICC profile itself (/DestOutputProfile).</summary>
        public virtual bool UsesOutputIntentProfile()
        {
            return Options != null;
        }

        /// <summary>
        /// The colour space of the output intent: the ICC profile's ("CMYK", "RGB", "GRAY"); a
        /// registered printing condition is taken as CMYK.
        /// </summary>
        public string ColorSpace
        {
            get { return Options != null ? Options.ColorSpace : "CMYK"; }
        }

        private bool IsPdfA
        {
            get { return Conformance == PDFConformance.PDFA_1a || Conformance == PDFConformance.PDFA_1b; }
        }

        /// <summary>Writes the output intent object that the catalog's /OutputIntents refers to.</summary>
        public virtual void Save(PdfContentWriter writer)
        {
            bool embedProfile = UsesOutputIntentProfile() && Options != null && Options.Stream != null;
            writer.BeginObject("/OutputIntents");
            writer.BeginDictionary();
            PdfContentWriter.DictionaryWriter intent = writer.CurrentDictionary;
            intent.AddRawEntry("/Type", "/OutputIntent");
            intent.AddRawEntry("/S", IsPdfA ? "/GTS_PDFA1" : "/GTS_PDFX");
            string identifier = Profile != null ? Profile.Id : Options != null ? Options.Description : "Custom";
            intent.AddString("/OutputConditionIdentifier", identifier ?? "Custom");
            if (Profile != null)
            {
                intent.AddString("/RegistryName", "http://www.color.org");
                intent.AddString("/Info", Profile.Name ?? identifier);
            }
            else if (Options != null)
                intent.AddString("/Info", Options.Description ?? identifier);
            if (embedProfile)
                intent.AddReference("/DestOutputProfile", Options);
            intent.Close();
            writer.EndObject();

            if (embedProfile)
            {
                MemoryStream data = new MemoryStream();
                Options.Stream.Position = 0;
                Options.Stream.CopyTo(data);
                writer.BeginObject(Options);
                writer.BeginDictionary();
                writer.CurrentDictionary.AddNumber("/N", ColorSpace == "CMYK" ? 4 : ColorSpace == "GRAY" ? 1 : 3);
                writer.CurrentDictionary.AddNumber("/Length", data.Length);
                writer.CurrentDictionary.Close();
                writer.ContentStream.Open();
                writer.FlushBuffer();
                data.Position = 0;
                writer.Write(data);
                writer.ContentStream.Close();
                writer.EndObject();
            }
        }

        /// <summary>PDF/A-1: device RGB is kept under an RGB output intent and turned into CMYK under a CMYK one.</summary>
        protected ColorValue AdoptColorToStandardPDFA1a(ColorValue colors)
        {
            if (ColorSpace == "CMYK")
                return ToCmyk(colors);
            return colors;
        }

        /// <summary>PDF/X-1a: every RGB colour is turned into device CMYK.</summary>
        protected ColorValue AdoptColorToStandardPDFX(ColorValue colors)
        {
            return ToCmyk(colors);
        }

        /// <summary>PDF/X-3 under a non-CMYK output intent: colours are given as device RGB.</summary>
        public static ColorValue AdoptColorToStandardPDFX3(ColorValue colors)
        {
            ColorValue rgb = colors.ColorSpace.ToRgb(colors);
            return DeviceRGB.Instance.FromRgb(rgb);
        }

        private static ColorValue ToCmyk(ColorValue colors)
        {
            ColorValue rgb = colors.ColorSpace.ToRgb(colors);
            return DeviceCMYK.Instance.FromRgb(rgb);
        }
    }

    /// <summary>No standard: everything is allowed and colours stay as they are.</summary>
    internal class NoConformance : PdfConformanceBase
    {
        public override PDFConformance Conformance
        {
            get { return PDFConformance.Default; }
        }

        public override bool AllowsTransparency
        {
            get { return true; }
        }

        public override bool AllowsEncryption
        {
            get { return true; }
        }

        public override bool MarkInfo
        {
            get { return false; }
        }

        public override bool RequiresOutputIntent
        {
            get { return false; }
        }

        public override bool AllowsOptionalContent()
        {
            return true;
        }

        public override bool AllowsCompressedStreams()
        {
            return true;
        }

        public override bool AllowsRgbColors()
        {
            return true;
        }

        public override ColorValue ConvertColor(ColorValue colors)
        {
            return colors;
        }

        public override string Version
        {
            get { return ""; }
        }
    }
}
