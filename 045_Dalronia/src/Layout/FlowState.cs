// Written from its caller (ArticleLayout, which starts its flow at 0): where a layout's flow stands.
namespace Dalronia.Layout
{
    /// <summary>The position reached in a layout's flow of content.</summary>
    internal class FlowState
    {
        public FlowState(int position)
        {
            Position = position;
        }

        public int Position { get; set; }
    }
}
