/*
 * Declares a private delegate that takes a table cell, an index, a cell grid and an offset vector,
 * and returns nothing.
 */
using Dalronia.Formatting.Contents;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        private delegate void ContentPainter(TableCollection.TableCell cell, int index, CellGrid grid, Vector2D offset);
    }
}
