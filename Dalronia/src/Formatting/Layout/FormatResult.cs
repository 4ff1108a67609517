using System;

namespace Dalronia.Formatting.Layout
{
    /// <summary>
    /// Outcome of laying out a range of content: how the range ended, plus Placed when the area
    /// produced output that the caller keeps.
    /// </summary>
    [Flags]
    internal enum FormatResult
    {
        None = 0,
        /// <summary>The whole range was laid out.</summary>
        Completed = 1,
        /// <summary>The content did not fit; the rest goes to the next column or page.</summary>
        Overflow = 2,
        /// <summary>The caller must lay the range out again from its best break: the content did not
        /// fit (the table returns it for Overflow, the line when its tracker NeedsRelayout), so the
        /// same outcome as Overflow.</summary>
        Retry = Overflow,
        /// <summary>A break ended the range early; the rest is left for the next pass.</summary>
        ForcedBreak = 8,
        /// <summary>The range was laid out but a tracker asked for a new layout of it: the same
        /// outcome as Retry, which the callers return on the same condition (NeedsRelayout).</summary>
        Relayout = Retry,
        /// <summary>Spreadsheet content, which the caller lays out with workbook rules.</summary>
        ExcelStyle = 32,
        /// <summary>The area produced output.</summary>
        Placed = 64,
        /// <summary>The range stopped part way and is taken up again where it stopped.</summary>
        Continued = 128,
        /// <summary>Any early end of a range, on which a flow stops placing its children.</summary>
        Interrupted = Overflow | Retry | ForcedBreak | Continued,
        /// <summary>The measured range may be broken across columns or pages.</summary>
        CanBreak = 256,
        /// <summary>The measured range must not be broken.</summary>
        NoBreak = 512,
        /// <summary>Laying out the range waits until the content after it is measured.</summary>
        Deferred = 1024,
        /// <summary>Any outcome that ends a measuring loop.</summary>
        Stop = Completed | Overflow | Retry | ForcedBreak | Relayout,
    }
}
