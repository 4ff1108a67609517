/*
 * Maps each CFF dictionary operator key to its operand list.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Fonts
{
    internal class CffDictionary : Dictionary<CffConstants.DictKey, List<Double>>
    {
        public CffDictionary() { }
    }
}
