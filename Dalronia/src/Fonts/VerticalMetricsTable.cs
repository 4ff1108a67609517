using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     A class that represents a metrics table.
    /// </summary>
    class VerticalMetricsTable : MetricsTableBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VerticalMetricsTable"/> class.
        /// </summary>
        public VerticalMetricsTable(Stream stream, int metricsCount, int glyphCount) : base(stream, metricsCount, glyphCount)
        {
        }

        /// <summary>
        ///     Gets a height of a character from this table by specified ID.
        /// </summary>
        public int GetHeight(int glyphId)
        {
            return this.GetAdvanceWidth(glyphId);
        }

        #region Deserialized fields access.

        /// <summary>
        ///     Gets the advance widths of glyphs in a font.
        /// </summary>
        [SinceVersion]
        public List<int> GlyphOffsets
        {
            get { return this.advanceWidths; }
        }

        /// <summary>
        ///     Gets the side bearings of glyphs in a font.
        /// </summary>
        [SinceVersion]
        public List<int> GlyphSizes
        {
            get { return this.leftSideBearings; }
        }

        #endregion
    }
}
