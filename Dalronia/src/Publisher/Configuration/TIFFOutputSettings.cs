/*
 * Declares the TIFF output settings group, whose one property, compression, is stored as a string
 * and exposed as a GDI+ EncoderValue. ToCompressionName and ParseCompression map five encoder
 * values to and from their names. The Compression setter can therefore only store one of the names
 * offered as standard values. Properties and PropertyDescriptors hand the base class the same
 * one-element array.
 */
namespace Dalronia.Publisher.Configuration
{
    using System;
    using System.Drawing.Imaging;

    public class TIFFOutputSettings : Settings
    {
        /// <summary>
        /// The default is the name of CompressionNone, "None". StandardValues lists the same five
        /// names that ParseCompression accepts, so any choice from that list reads back without an
        /// exception.
        /// </summary>
        private static readonly Settings.StringSettingsProperty compression = new Settings.StringSettingsProperty(
            "compression",
            0,
            ToCompressionName(EncoderValue.CompressionNone)) { DisplayName = "Compression", Description = "Compression", Category = "TIFF output options", StandardValues = new string[] { ToCompressionName(EncoderValue.CompressionNone), ToCompressionName(EncoderValue.CompressionLZW), ToCompressionName(EncoderValue.CompressionRle), ToCompressionName(EncoderValue.CompressionCCITT3), ToCompressionName(EncoderValue.CompressionCCITT4) } };
        private static readonly Settings.SettingsProperty[] properties = new Settings.SettingsProperty[] { compression };

        /// <summary>
        /// Both constructors register the group under the key "tiff-output".
        /// </summary>
        internal TIFFOutputSettings() : base("tiff-output")
        {
        }

        internal TIFFOutputSettings(Settings settings) : base("tiff-output", settings)
        {
        }

        /// <summary>
        /// Gives the name of one of the five TIFF compression encoder values; any other
        /// EncoderValue ends in ArgumentOutOfRangeException.
        /// </summary>
        internal static string ToCompressionName(EncoderValue value)
        {
            switch (value)
            {
                case EncoderValue.CompressionNone:
                    return "None";

                case EncoderValue.CompressionLZW:
                    return "LZW";

                case EncoderValue.CompressionRle:
                    return "Rle";

                case EncoderValue.CompressionCCITT3:
                    return "CCITT3";

                case EncoderValue.CompressionCCITT4:
                    return "CCITT4";
            }
            throw new ArgumentOutOfRangeException("compression");
        }

        /// <summary>
        /// This is the inverse of ToCompressionName. The comparison is exact and case-sensitive, so
        /// "lzw" or " LZW" throws ArgumentOutOfRangeException.
        /// </summary>
        internal static EncoderValue ParseCompression(string encoderName)
        {
            if (encoderName == "None")
            {
                return EncoderValue.CompressionNone;
            }
            if (encoderName == "LZW")
            {
                return EncoderValue.CompressionLZW;
            }
            if (encoderName == "Rle")
            {
                return EncoderValue.CompressionRle;
            }
            if (encoderName == "CCITT3")
            {
                return EncoderValue.CompressionCCITT3;
            }
            if (encoderName != "CCITT4")
            {
                throw new ArgumentOutOfRangeException("");
            }
            return EncoderValue.CompressionCCITT4;
        }

        /// <summary>
        /// The getter parses the stored string on every read, so a stored value outside the five
        /// names makes it throw. The setter goes through ToCompressionName and rejects unsupported
        /// encoder values before storing.
        /// </summary>
        public EncoderValue Compression
        {
            get
            {
                return ParseCompression(compression.GetValue(this));
            }
            set
            {
                compression.SetValue(this, ToCompressionName(value));
            }
        }

        internal override Settings.SettingsProperty[] Properties
        {
            get
            {
                return properties;
            }
        }

        internal override Settings.SettingsProperty[] PropertyDescriptors
        {
            get
            {
                return properties;
            }
        }
    }
}
