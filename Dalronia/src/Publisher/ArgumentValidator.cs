/*
 * Static checks that the public Publisher classes run before passing arguments on. Each check
 * throws a standard argument exception on the first rule an input breaks and returns nothing
 * otherwise. Most checks test for null, and some then test the content through CommonUtilities or
 * through a whitelist switch over an enum. The destination check also reads the engine's license:
 * it decodes the license key and asks the engine whether one of the private feature constants is
 * enabled. Its result therefore depends on engine state and not on the argument alone.
 */
namespace Dalronia.Publisher
{
    using System;
    using System.IO;
    using System.Xml;

    internal static class ArgumentValidator
    {
        /// <summary>
        /// Feature identifiers that ValidateDestinationFormatAvailable passes to
        /// APEngine.IsFeatureAvailable; several output formats share one identifier there.
        /// </summary>
        private const int PdfFeature = 5;
        private const int GdiPlusFeature = 10;
        private const int XpsFeature = 7;
        private const int TiffFeature = 8;
        private const int SvgFeature = 13;
        private const int AltFeature = 14;

        /// <summary>
        /// Rejects null and the empty string, and any other text passes, including whitespace only.
        /// APLog.StartStage calls this before InnerLog.StartStage.
        /// </summary>
        public static void ValidateStage(string stage)
        {
            if (stage == null)
            {
                throw new ArgumentException("stage");
            }
            if (stage.Length == 0)
            {
                throw new ArgumentException("Empty stage string", "stage");
            }
        }

        public static void ValidateWeight(double weight)
        {
            // The comparisons are negated so that NaN, for which every comparison is false, is
            // rejected along with out-of-range values. The bounds are inclusive: 0.0 and 1.0 pass,
            // while 1.01 and -0.1 throw.
            if (!(weight >= 0) || !(weight <= 1))
            {
                throw new ArgumentOutOfRangeException("weight", weight,
                    "Invalid weight - must be number between 0.0 and 1.0.");
            }
        }

        public static void ValidateLog(APLog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
        }

        public static void ValidateXmlReader(XmlReader xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }
        }

        public static void ValidateConfig(APConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
        }

        public static void ValidateSource(APSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // APSource's Dispose sets IsDisposed, and Close also reaches Dispose, so a closed
            // source fails here even though its reference is still non-null.
            if (source.IsDisposed)
            {
                throw new ObjectDisposedException("source", "APSource instance is disposed.");
            }
        }

        public static void ValidateStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
        }

        public static void ValidateBaseUri(string baseURI)
        {
            if (baseURI == null)
            {
                throw new ArgumentNullException("baseURI");
            }
            // The null test comes first, so IsValidUri is only reached with a non-null string.
            if (!CommonUtilities.IsValidUri(baseURI))
            {
                throw new ArgumentException("Specified uri is not valid path or URI.",
                    "baseURI");
            }
        }

        public static void ValidateUri(string uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!CommonUtilities.IsValidUri(uri))
            {
                throw new ArgumentException("Specified uri is not valid path or URI.",
                    "uri");
            }
        }

        public static void ValidatePath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (!CommonUtilities.IsValidPath(path))
            {
                throw new ArgumentException("Specified path is not valid.", "path");
            }
        }

        public static void ValidateSourceFormat(APSourceFormat format)
        {
            // Whitelist of accepted source formats, and Unknown is accepted. Any other value, such
            // as an integer cast to APSourceFormat that matches no listed member, reaches default
            // and throws.
            switch (format)
            {
                case APSourceFormat.XSLT:
                case APSourceFormat.FO:
                case APSourceFormat.SVG:
                case APSourceFormat.SVGZ:
                case APSourceFormat.XHTML:
                case APSourceFormat.Word2003Xml:
                case APSourceFormat.WordXml:
                case APSourceFormat.WordDocX:
                case APSourceFormat.MHT:
                case APSourceFormat.Unknown:
                    break;

                default:
                    throw new ArgumentException("Format is invalid.", "format");
            }
        }

        public static void ValidateDestinationFormatDefined(APDestinationFormat format)
        {
            // When the format is still Unknown, this throws an InvalidOperationException with no
            // message rather than an argument exception.
            if (format == APDestinationFormat.Unknown)
            {
                throw new InvalidOperationException();
            }
        }

        public static void ValidateDestinationFormatAvailable(APDestinationFormat format, APEngine engine)
        {
            // Every case decodes engine.license.Key again through LicenseHost.DecodeFeatures and
            // passes the result, with one feature constant, to engine.IsFeatureAvailable. A false
            // result throws an ArgumentException that names the format group.
            switch (format)
            {
                case APDestinationFormat.PDF:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        PdfFeature))
                    {
                        throw new ArgumentException("PDF output is not available for the current " +
                            "product edition.", "format");
                    }
                    break;

                // All GDI+ raster and metafile outputs share GdiPlusFeature, so one license check
                // enables or disables the whole group.
                case APDestinationFormat.GDIPlus:
                case APDestinationFormat.BMP:
                case APDestinationFormat.EMF:
                case APDestinationFormat.GIF:
                case APDestinationFormat.JPEG:
                case APDestinationFormat.PNG:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        GdiPlusFeature))
                    {
                        throw new ArgumentException("GDI+ output is not available for the current" +
                            " product edition.", "format");
                    }
                    break;

                // PS is checked against the same XpsFeature identifier as XPS, and its error
                // message names XPS.
                case APDestinationFormat.XPS:
                case APDestinationFormat.PS:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        XpsFeature))
                    {
                        throw new ArgumentException("XPS output is not available for the current " +
                            "product edition.", "format");
                    }
                    break;
                case APDestinationFormat.TIFF:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        TiffFeature))
                    {
                        throw new ArgumentException("TIFF output is not available for the current " +
                            "product edition.", "format");
                    }
                    break;
                case APDestinationFormat.SVG:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        SvgFeature))
                    {
                        throw new ArgumentException("SVG output is not available for the current " +
                            "product edition.", "format");
                    }
                    break;
                case APDestinationFormat.ALT:
                    if (!engine.IsFeatureAvailable(LicenseHost.DecodeFeatures(engine.license.Key),
                        AltFeature))
                    {
                        throw new ArgumentException("ALT output is not available for the current " +
                            "product edition.", "format");
                    }
                    break;

                // Unknown and any other unlisted value land here, so this method rejects Unknown
                // by itself, with an ArgumentException rather than the InvalidOperationException
                // of ValidateDestinationFormatDefined.
                default:
                    throw new ArgumentException("Format is invalid.", "format");
            }
        }
    }
}
