/*
 * Holds the element, attribute and part names used when writing package markup such as the content
 * types list and relationship parts. It also holds names of document parts and of elements and
 * attributes found in document content.
 */
namespace App.Packaging.Writing {
    using System;

    internal class OpenXmlNames {
        public const string TargetAttribute = "Target";
        public const string OverrideElement = "Override";
        public const string PartNameAttribute = "PartName";
        public const string ContentType = "ContentType";
        /// <summary>
        /// Types is the root element of the content types part. The constant Type names the
        /// attribute on a Relationship element.
        /// </summary>
        public const string Types = "Types";
        public const string ExtensionAttribute = "Extension";
        public const string RelationshipElement = "Relationship";
        public const string RelationshipsElement = "Relationships";
        public const string IdAttribute = "Id";
        public const string Type = "Type";
        /// <summary>
        /// These lower-case values name document parts such as fonts, styles and numbering, rather
        /// than package markup.
        /// </summary>
        public const string Fonts = "fonts";
        public const string EndnotesPart = "endnotes";
        public const string FooterPart = "ftr";
        public const string HeaderPart = "hdr";
        public const string FootnotesPart = "footnotes";
        public const string NumberingPart = "numbering";
        public const string WebSettingsPart = "webSettings";
        public const string StylesPart = "styles";
        public const string Document = "document";
        public const string Default = "Default";
        /// <summary>
        /// binData, imagedata, shape, fill, styles and rFonts are element names in document
        /// content, not in the package structure.
        /// </summary>
        public const string BinaryDataElement = "binData";
        public const string NameAttribute = "name";
        public const string ImageDataElement = "imagedata";
        public const string ShapeElement = "shape";
        public const string FillElement = "fill";
        public const string StylesElement = "styles";
        public const string RunFontsElement = "rFonts";
    }
}
