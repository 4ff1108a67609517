/*
 * Defines seven PDF output conformance profiles (PDF/A-1a, PDF/A-1b, PDF/X-1a 2001 and 2003,
 * PDF/X-3 2002 and 2003, PDF/X-4), each a subclass of PdfConformanceBase. Each one answers with
 * fixed values which features the writer may use: transparency, encryption, marked content, output
 * intent, optional content, compressed streams and RGB colors. Each also reports a version label.
 * Both constructors of every class only forward either configuration options or an ICC profile to
 * the base, so any state they rely on lives there. ConvertColor is the only method with logic: it
 * branches on the incoming color's space kind and either returns the color unchanged or hands it
 * to a base-class helper, and the PDF/X-3 and PDF/X-4 classes also branch on the inherited
 * ColorSpace setting.
 */
using System;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Configuration;

namespace Dalronia.PDF
{
    /// <summary>
    /// Provides PDF/A-1a conformance implementation.
    /// </summary>
    internal class PdfA1aConformance : PdfConformanceBase
    {
        /// <summary>
        /// Both constructors only pass their argument to the base class; whether options or a
        /// profile is given changes only how the base is set up.
        /// </summary>
        public PdfA1aConformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfA1aConformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFA_1a; }
        }


        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
        }

        public override bool MarkInfo
        {
            get { return true; }
        }

        public override bool RequiresOutputIntent
        {
            get { return false; }
        }

        /// <summary>
        /// Optional content, compressed streams and RGB colors are all permitted at this level,
        /// unlike the PDF/X-1a and PDF/X-3 classes below.
        /// </summary>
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

        /// <summary>
        /// Only DeviceRGB input is rewritten, through the base helper AdoptColorToStandardPDFA1a;
        /// every other kind, CalRgb and IccBased included, is returned as the same value that was
        /// passed in. For example, an RGB fill goes through the helper while a DeviceCMYK fill
        /// passes straight through.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            if (colors.ColorSpace.Type == ColorSpaceKind.DeviceRGB)
                return AdoptColorToStandardPDFA1a(colors);
            return colors;
        }

        /// <summary>
        /// No version text is given here, whereas each PDF/X class returns its level name.
        /// </summary>
        public override string Version
        {
            get { return ""; }
        }
    }

    /// <summary>
    /// PDF/A-1b profile: same flags as PdfA1aConformance except MarkInfo, which is false here.
    /// </summary>
    internal class PdfA1bConformance : PdfConformanceBase
    {
        public PdfA1bConformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfA1bConformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFA_1b; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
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

        /// <summary>
        /// This calls the same A-1a helper as PdfA1aConformance, so DeviceRGB input is converted
        /// identically at both PDF/A levels.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            if (colors.ColorSpace.Type == ColorSpaceKind.DeviceRGB)
                return AdoptColorToStandardPDFA1a(colors);
            return colors;
        }

        public override string Version
        {
            get { return ""; }
        }
    }

    /// <summary>
    /// PDF/X-1a:2001 profile and the only class in this file whose RequiresOutputIntent is true;
    /// optional content, compressed streams and RGB colors are all refused.
    /// </summary>
    internal class PdfX1a2001Conformance : PdfConformanceBase
    {
        public PdfX1a2001Conformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfX1a2001Conformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFX_1a_2001; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
        }

        public override bool MarkInfo
        {
            get { return false; }
        }

        public override bool RequiresOutputIntent
        {
            get { return true; }
        }

        public override bool AllowsOptionalContent()
        {
            return false;
        }

        public override bool AllowsCompressedStreams()
        {
            return false;
        }

        public override bool AllowsRgbColors()
        {
            return false;
        }

        /// <summary>
        /// Only RGB-like kinds (DeviceRGB, CalRgb, IccBased) go through AdoptColorToStandardPDFX.
        /// Lab, CMYK, gray, pattern, separation, indexed and any unlisted kind come back unchanged,
        /// so the separate case groups differ in name only.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            switch (colors.ColorSpace.Type)
            {
                case ColorSpaceKind.Lab2:
                    return colors;
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.IccBased:
                    return AdoptColorToStandardPDFX(colors);
                case ColorSpaceKind.DeviceCMYK:
                    return colors;
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.CalGray2:
                case ColorSpaceKind.Pattern:
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                    return colors;
                default:
                    return colors;
            }
        }

        public override string Version
        {
            get { return "PDF/X-1a:2001"; }
        }
    }

    /// <summary>
    /// Flags match PdfX1a2001Conformance except that RequiresOutputIntent is false; this is also
    /// the only class here that overrides UsesOutputIntentProfile.
    /// </summary>
    internal class PdfX1a2003Conformance : PdfConformanceBase
    {
        public PdfX1a2003Conformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfX1a2003Conformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFX_1a_2003; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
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
            return false;
        }

        public override bool AllowsCompressedStreams()
        {
            return false;
        }

        /// <summary>
        /// Returns false, so the base is told not to use an output intent profile for this level.
        /// </summary>
        public override bool UsesOutputIntentProfile()
        {
            return false;
        }

        public override bool AllowsRgbColors()
        {
            return false;
        }

        /// <summary>
        /// Routing is the same as in the 2001 variant: RGB-like kinds go through
        /// AdoptColorToStandardPDFX and all others are returned as passed.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            switch (colors.ColorSpace.Type)
            {
                case ColorSpaceKind.Lab2:
                    return colors;
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.IccBased:
                    return AdoptColorToStandardPDFX(colors);
                case ColorSpaceKind.DeviceCMYK:
                    return colors;
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.CalGray2:
                case ColorSpaceKind.Pattern:
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                    return colors;
                default:
                    return colors;
            }
        }

        public override string Version
        {
            get { return "PDF/X-1a:2003"; }
        }
    }

    /// <summary>
    /// The PDF/X-3 profiles share their flags with PDF/X-1a:2003 (no transparency, encryption,
    /// optional content, compressed streams or RGB), but their color handling depends on the
    /// inherited ColorSpace setting.
    /// </summary>
    internal class PdfX32002Conformance : PdfConformanceBase
    {
        public PdfX32002Conformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfX32002Conformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFX_3_2002; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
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
            return false;
        }

        public override bool AllowsCompressedStreams()
        {
            return false;
        }

        public override bool AllowsRgbColors()
        {
            return false;
        }

        /// <summary>
        /// The inherited ColorSpace value picks the path. When it equals "CMYK", gray, CMYK and Lab
        /// colors pass unchanged and RGB-like colors are retagged as sRGB. Otherwise, the first
        /// group goes through AdoptColorToStandardPDFX3 and RGB-like colors pass unchanged.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            switch (colors.ColorSpace.Type)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.DeviceCMYK:
                case ColorSpaceKind.Lab2:
                    // Equals is called on ColorSpace as an instance, so ColorSpace must be
                    // non-null whenever a gray, CMYK, Lab or RGB-like color arrives.
                    if (ColorSpace.Equals("CMYK"))
                        return colors;
                    else
                        return PdfConformanceBase.AdoptColorToStandardPDFX3(colors);
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.IccBased:

                    // No numeric conversion happens here: a new ColorValue is built from the same
                    // Components with only the space swapped to SRgbColorSpace.Instance. For
                    // example, DeviceRGB components 1, 0.5, 0 come back as sRGB 1, 0.5, 0.
                    if (ColorSpace.Equals("CMYK"))
                        return new ColorValue(SRgbColorSpace.Instance, colors.Components);
                    else
                        return colors;
                // Calibrated gray, pattern, separation and indexed colors are returned untouched
                // whatever ColorSpace holds, and ColorSpace is never read for them.
                case ColorSpaceKind.CalGray2:
                case ColorSpaceKind.Pattern:
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                    return colors;
                default:
                    return colors;
            }
        }

        public override string Version
        {
            get { return "PDF/X-3:2002"; }
        }
    }


    /// <summary>
    /// Flags and color routing are identical to PdfX32002Conformance; only Conformance and Version
    /// differ.
    /// </summary>
    internal class PdfX32003Conformance : PdfConformanceBase
    {
        public PdfX32003Conformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfX32003Conformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFX_3_2003; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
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
            return false;
        }

        public override bool AllowsCompressedStreams()
        {
            return false;
        }

        public override bool AllowsRgbColors()
        {
            return false;
        }

        public override string Version
        {
            get { return "PDF/X-3:2003"; }
        }

        /// <summary>
        /// The same ColorSpace-driven split as the 2002 variant. Given "CMYK", a DeviceGray color
        /// returns as is; under any other setting it goes through AdoptColorToStandardPDFX3.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            switch (colors.ColorSpace.Type)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.DeviceCMYK:
                case ColorSpaceKind.Lab2:
                    if (ColorSpace.Equals("CMYK"))
                        return colors;
                    else
                        return PdfConformanceBase.AdoptColorToStandardPDFX3(colors);
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.IccBased:
                    if (ColorSpace.Equals("CMYK"))
                        return new ColorValue(SRgbColorSpace.Instance, colors.Components);
                    else
                        return colors;
                case ColorSpaceKind.CalGray2:
                case ColorSpaceKind.Pattern:
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                    return colors;
                default:
                    return colors;
            }
        }
    }


    /// <summary>
    /// The PDF/X-4 profile differs from the PDF/X-3 classes by permitting optional content and RGB
    /// colors; compressed streams stay disallowed and transparency is reported as not allowed.
    /// </summary>
    internal class PdfX4Conformance : PdfConformanceBase
    {
        public PdfX4Conformance(ConformanceOptions options)
            : base(options)
        {
        }

        public PdfX4Conformance(IccStore.IccProfile profile)
            : base(profile)
        {
        }

        public override PDFConformance Conformance
        {
            get { return PDFConformance.PDFX_4; }
        }

        public override bool MarkInfo
        {
            get { return false; }
        }

        public override bool AllowsTransparency
        {
            get { return false; }
        }

        public override bool RequiresOutputIntent
        {
            get { return false; }
        }

        public override bool AllowsEncryption
        {
            get { return false; }
        }

        public override bool AllowsOptionalContent()
        {
            return true;
        }

        public override bool AllowsCompressedStreams()
        {
            return false;
        }

        public override bool AllowsRgbColors()
        {
            return true;
        }

        public override string Version
        {
            get { return "PDF/X-4"; }
        }

        /// <summary>
        /// Same routing as the PDF/X-3 classes, but calibrated gray, pattern, separation and
        /// indexed kinds have no labels of their own. They reach default and are returned
        /// unchanged, which gives the same result as the explicit cases elsewhere.
        /// </summary>
        public override ColorValue ConvertColor(ColorValue colors)
        {
            switch (colors.ColorSpace.Type)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.DeviceCMYK:
                case ColorSpaceKind.Lab2:
                    if (ColorSpace.Equals("CMYK"))
                        return colors;
                    else
                        return PdfConformanceBase.AdoptColorToStandardPDFX3(colors);
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.IccBased:
                    // With "CMYK" set, RGB-like colors keep their components and are only retagged
                    // as sRGB, just as in PDF/X-3; under any other setting they pass through
                    // unchanged.
                    if (ColorSpace.Equals("CMYK"))
                        return new ColorValue(SRgbColorSpace.Instance, colors.Components);
                    else
                        return colors;
                default:
                    return colors;
            }
        }
    }
}
