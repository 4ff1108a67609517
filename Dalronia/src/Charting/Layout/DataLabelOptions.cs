/*
 * Reads a data-label element into eight read-only flags, one per label part. The setters are
 * private and only FromNode assigns them, so instances are built through FromNode.
 */
using Dalronia.Publishing;
namespace Dalronia.Charting.Layout
{
    internal class DataLabelOptions
    {
        public bool ShowValue { get; private set; }
        public bool ShowCategoryName { get; private set; }
        public bool ShowSeriesName { get; private set; }
        public bool ShowBubbleSize { get; private set; }
        public bool ShowLegendKey { get; private set; }
        public bool ShowPercentage { get; private set; }
        public bool ShowLeaderLines { get; private set; }

        public bool ShowLabel { get; private set; }

        public static DataLabelOptions FromNode( DocumentElement2 node )
        {
            // A missing element gives null rather than an options object, so callers must handle a
            // null result.
            if( node == null )
            {
                return null;
            }

            // Each flag is looked up by its own child id and passed to ChartUtil.IsOn with true as
            // the second argument. How an absent child is treated is decided inside IsOn.
            DataLabelOptions result = new DataLabelOptions()
            {
                ShowValue = ChartUtil.IsOn( node.FindChild( 318771933 ), true ),
                ShowCategoryName = ChartUtil.IsOn( node.FindChild( 318771970 ), true ),
                ShowSeriesName = ChartUtil.IsOn( node.FindChild( 318771889 ), true ),
                ShowBubbleSize = ChartUtil.IsOn( node.FindChild( 318771959 ), true ),
                ShowLegendKey = ChartUtil.IsOn( node.FindChild( 318771947 ), true ),
                ShowPercentage = ChartUtil.IsOn( node.FindChild( 318771885 ), true ),
                ShowLeaderLines = ChartUtil.IsOn( node.FindChild( 318771932 ), true ),
                ShowLabel = ChartUtil.IsOn( node.FindChild( 318768570 ), true )
            };

            return result;
        }
    }
}
