/*
 * Supplies the font data of an embedded font family on demand. GetSourceUri follows the stored
 * relationship id from the package part to the font's target part, runs that part's content
 * through FontEmbedKeyCodec into a new in-memory stream, keyed by a Guid parsed from guidString,
 * and wraps the stream in a URI using the package's stream options.
 */
using System;
using System.IO;
using Dalronia.Fonts;
using Dalronia.Packaging;

namespace Dalronia.Publishing.Formatting.Fonts
{
    internal class EmbeddedFontProvider : EmbeddedFontFamily
    {
        private string guidString;
        private string relationshipId;
        private PackagePart part;
        private EmbeddedFontStyle fontStyle;
        public EmbeddedFontProvider(string name,  string guidString, string relationshipId, EmbeddedFontStyle fontStyle, PackagePart part) : base(name)
        {
            this.guidString = guidString;
            this.fontStyle = fontStyle;
            this.relationshipId = relationshipId;
            this.part = part;
        }
        /// <summary>
        /// Each call builds a new stream, and new Guid throws FormatException when guidString is
        /// not a valid GUID.
        /// </summary>
        public override URI GetSourceUri()
        {
          
            Stream d = new MemoryStream();
            FontEmbedKeyCodec.DeobfuscateFontStreamAlt(part.Relationships[relationshipId].GetTargetPart().Content, d, new Guid(guidString));
            return new URI(part.ParentPackage.StreamOptions, null, false, d);

        }

    }
}
