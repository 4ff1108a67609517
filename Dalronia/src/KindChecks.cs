/*
 * Reports whether a TextAlignment is Left, Right, Center or Justify; any other value, including an
 * undefined one, gives false.
 */
namespace Dalronia {
    using System;

    static class KindChecks {
        public static Boolean IsOpaqueKind(TextAlignment kind) {
            switch (kind) {
                case TextAlignment.Left:
                case TextAlignment.Right:
                case TextAlignment.Center:
                case TextAlignment.Justify: return true;
                default: return false;
            }
        }
    }
}
