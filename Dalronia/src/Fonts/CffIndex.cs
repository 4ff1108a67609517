/*
 * Ordered list of streams, one for each CFF INDEX element.
 */
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    internal class CffIndex : List<Stream>
    {
        public CffIndex() { }
    }
}
