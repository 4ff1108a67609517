/*
 * Maps sides to values the same way SideValues does, but as a struct: the axis side selects a, its
 * opposite selects b, and any other side throws ArgumentException. Assigning or passing a
 * SideFlags copies both values, so a write through the indexer on one copy does not reach another.
 */
using System;

namespace Dalronia.Cryptography
{
    internal struct SideFlags<T> {
        T a;
        T b;
        readonly Side axis;

        public SideFlags(T a, T b, Side axis) {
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
