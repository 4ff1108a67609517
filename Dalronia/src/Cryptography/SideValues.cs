/*
 * Holds one value for the axis side and one for the side opposite it, both reached through the
 * indexer. For example, with axis Left, this[Left] reads or writes a, this[Right] reads or writes
 * b, and this[Top] throws ArgumentException.
 */
using System;

namespace Dalronia.Cryptography {
    internal class SideValues<T> {
        T a;
        T b;
        readonly Side axis;

        public SideValues(T a, T b, Side axis) {
            this.a = a;
            this.b = b;
            this.axis = axis;
        }

        public T this[Side side] {
            get {
                if (side == axis)
                    return a;
                else if (DockingHelper.IsOpposite(side, axis))
                    return b;
                else
                    throw new ArgumentException("Invalid side.");
            }
            set {
                if (side == axis)
                    a = value;
                else if (DockingHelper.IsOpposite(side, axis))
                    b = value;
                else
                    throw new ArgumentException("Invalid side.");
            }
        }
    }
}
