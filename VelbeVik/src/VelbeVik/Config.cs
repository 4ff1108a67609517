/*
 * Shared constant file names and file name format templates.
 */
namespace VelbeVik
{
    public static class Config
    {
        public const string DATA_SUBFOLDER = "XRC";
        public const string STEUERDATEN_FILE = "Steuerdaten.xrc";
        public const string PLZDATEN_FILE = "PLZdaten.xrc";
        public const string TEXTTEMPLATES_FILE = "TextTemplates.xrc";
        public const string AES_KEY = "common.xrc";
        /// <summary>
        /// The {0:0000} format pads a number to four digits, so 7 gives Qst0007.qstx.
        /// </summary>
        public const string QSTDATEN_FILE_TEMPLATE = "Qst{0:0000}.qstx";
        public const string VSLDATEN_FILE_TEMPLATE = "QstVsl{0:0000}.qstx";
    }
}
