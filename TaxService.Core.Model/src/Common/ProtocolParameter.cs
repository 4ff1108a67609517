namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Report appearance. LogoSvg takes precedence over LogoBase64, which takes precedence over
    /// LogoLink.
    /// </summary>
    public class ProtocolParameter
    {
        /// <summary>
        /// Language in ISO 639-1, default: de
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Freetext for the footer. default: empty
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// Link for the logo. default: empty
        /// </summary>
        public string LogoLink { get; set; }

        /// <summary>
        /// SVG XML for the logo. highest priority. for professional users. default empty
        /// </summary>
        public string LogoSvg { get; set; }

        /// <summary>
        /// Base64 coded picture. second highest priority, default: empty
        /// </summary>
        public string LogoBase64 { get; set; }

        /// <summary>
        /// mime-type for base64 logo, default: image/svg+xml
        /// </summary>
        public string LogoBase64MimeType { get; set; }

        /// <summary>
        /// Width of the logo, default: 100
        /// </summary>
        public int LogoWidth { get; set; }
    }
}
