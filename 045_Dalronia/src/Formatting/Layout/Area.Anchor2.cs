namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        /// <summary>
        /// Three-way alignment along an axis: start, middle or finish.
        /// </summary>
        public enum Anchor2
        {
            Start,
            Middle,
            Finish,
        }
    }
}
