/*
 * Holds a signed distance tied to one side: positive points toward Side. Reading or combining
 * through the opposite side flips the sign, and a perpendicular side throws.
 */
namespace Dalronia.Formatting {
    using System;
    using Dalronia.Collections;
    using Dalronia.Xml;
  internal struct EdgeOffset {
        internal readonly Side Side;
        private double amount;
        public EdgeOffset(double amount, Side side) {
            this.amount = amount;
            this.Side = side;
        }
        /// <summary>
        /// Example: 5 toward a side reads as -5 from its opposite, and setting -5 through the
        /// opposite stores 5.
        /// </summary>
        public double this[Side side] {
            get {
                if (side == Side) {
                    return amount;
                }

                if (DockingHelper.IsOpposite(side, Side)) {
                    return -amount;
                }

                throw new InvalidOperationException();
            }

            set {
                if (side == Side) {
                    amount = value;
                }
                else if (DockingHelper.IsOpposite(side, Side)) {
                    amount = -value;
                }
                else {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// The result keeps the left side. Example: 5 toward a side plus 2 toward its opposite
        /// gives 3 toward that side.
        /// </summary>
        public static EdgeOffset operator +(EdgeOffset left, EdgeOffset right) {
            if (left.Side == right.Side) {
                return new EdgeOffset(left.amount + right.amount, left.Side);
            }

            if (DockingHelper.IsOpposite(left.Side, right.Side)) {
                return new EdgeOffset(left.amount - right.amount, left.Side);
            }

            throw new InvalidOperationException();
        }

        public static EdgeOffset operator *(EdgeOffset left, double factor) {
            return new EdgeOffset(left.amount * factor, left.Side);
        }
    }
}
