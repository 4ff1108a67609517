/*
 * Turns one form-control node into a StringSourceAttribute in four steps: construct a FormControl,
 * load its SVG image, size its hit area, then build the attribute. The order matters because
 * BuildAttribute reads the parsed image and the hit area that the earlier steps set.
 */
namespace Dalronia.Xml.Forms.Controls
{
    using Dalronia.IO;
    using Dalronia.Publisher;
    using Dalronia.Xml.Alignment.Attributes2;
    using System;

    internal static class ControlBuilder
    {
        public static StringSourceAttribute BuildControl(IXmlNode node, InputFormatRegistry registry, InputSource source, Log log, InputSession session)
        {
            FormControl n = new FormControl(node);
            // Element 0xaac with type 4 produces no attribute, so the caller gets null and no
            // image is loaded.
            if ((n.Element == 0xaac) && (n.Type == 4))
            {
                return null;
            }
            n.LoadImage(registry, log);
            n.ResolveHitArea(registry);
            return n.BuildAttribute(session, log, source, registry);
        }
    }
}
