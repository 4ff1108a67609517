using System;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// Border settings per edge. Each getter falls back to Base when its own edge is null.
    /// </summary>
    internal class EdgeStyles
    {
        private BorderSpec _Top;
        private BorderSpec _Bottom;
        private BorderSpec _Left;
        private BorderSpec _Right;
        private BorderSpec _InsideHorizontal;
        private BorderSpec _InsideVertical;
        private BorderSpec _Base;
        private BorderSpec _Start;
        private BorderSpec _End;

        /// <summary>
        /// Base stays null here, so any null argument also reads back as null.
        /// </summary>
        public EdgeStyles(BorderSpec top, BorderSpec bottom, BorderSpec left, BorderSpec right, BorderSpec insideHorizontal, BorderSpec insideVertical, BorderSpec start, BorderSpec end)
        {
            _Top = top;
            _Bottom = bottom;
            _Left = left;
            _Right = right;
            _InsideHorizontal = insideHorizontal;
            _InsideVertical = insideVertical;
            _Start = start;
            _End = end;
        }

        public EdgeStyles()
        {
        }

        /// <summary>
        /// Top, bottom, left and right get their own Clone of border, so setting one of them leaves
        /// the others and Base unchanged. Start, End and both inside edges stay unset and return
        /// the Base instance itself. A null border throws.
        /// </summary>
        public EdgeStyles(BorderSpec border)
        {
            _Base = border;
            _Right = border.Clone();
            _Top = border.Clone();
            _Bottom = border.Clone();
            _Left = border.Clone();

            // Right and Bottom get InvertStyle set explicitly, while Top and Left keep whatever
            // Clone produced.
            if (border.InvertStyle)
            {
                _Right.InvertStyle = true;
                _Bottom.InvertStyle = true;
            }
        }

        /// <summary>
        /// Gets the start border.
        /// </summary>
        /// <value>The start.</value>
        public BorderSpec Start
        {
            get
            {
                return _Start ?? _Base;
            }
            set
            {
                _Start = value;
            }
        }

        /// <summary>
        /// Gets the end border.
        /// </summary>
        /// <value>The end.</value>
        public BorderSpec End
        {
            get
            {
                return _End ?? _Base;
            }
            set
            {
                _End = value;
            }
        }

        /// <summary>
        /// Gets the top border.
        /// </summary>
        /// <value>The top.</value>
        public BorderSpec Top
        {
            get
            {
                return _Top ?? _Base;
            }
            set
            {
                _Top = value;
            }
        }

        /// <summary>
        /// Gets the bottom border.
        /// </summary>
        /// <value>The bottom.</value>
        public BorderSpec Bottom
        {
            get
            {
                return _Bottom ?? _Base;
            }
            set
            {
                _Bottom = value;
            }
        }

        /// <summary>
        /// Gets the left border.
        /// </summary>
        /// <value>The left.</value>
        public BorderSpec Left
        {
            get
            {
                return _Left ?? _Base;
            }
            set
            {
                _Left = value;
            }
        }

        /// <summary>
        /// Gets the right border.
        /// </summary>
        /// <value>The right.</value>
        public BorderSpec Right
        {
            get
            {
                return _Right ?? _Base;
            }
            set
            {
                _Right = value;
            }
        }

        public BorderSpec InsideHorizontal
        {
            get
            {
                return _InsideHorizontal ?? _Base;
            }
            set
            {
                _InsideHorizontal = value;
            }
        }

        public BorderSpec InsideVertical
        {
            get
            {
                return _InsideVertical ?? _Base;
            }
            set
            {
                _InsideVertical = value;
            }
        }

        /// <summary>
        /// Changing Base changes what every edge with a null value returns.
        /// </summary>
        public BorderSpec Base
        {
            get
            {
                return _Base;
            }
            set
            {
                _Base = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:Dalronia.Documents.Theme.EdgeStyles"/> is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public bool Equals(EdgeStyles other)
        {
            // Compares the stored top, bottom, left, right, inside, start, end and base fields, not getter
            // results. An edge left null and an edge set to the same object as Base therefore
            // compare unequal.
            if (object.ReferenceEquals(null, other)) return false;
            if (object.ReferenceEquals(this, other)) return true;
            return object.Equals(other._Top, _Top) && object.Equals(other._Bottom, _Bottom) && object.Equals(other._Left, _Left) && object.Equals(other._Right, _Right) && object.Equals(other._InsideHorizontal, _InsideHorizontal) && object.Equals(other._InsideVertical, _InsideVertical) && object.Equals(other._Start, _Start) && object.Equals(other._End, _End) && object.Equals(other._Base, _Base);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj)) return false;
            if (object.ReferenceEquals(this, obj)) return true;
            // Requires the exact type, so an instance of a derived type is never equal.
            if (obj.GetType() != typeof(EdgeStyles)) return false;
            return Equals((EdgeStyles)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing. The fields
            // hashed match those compared in Equals, so equal objects hash alike.
            unchecked
            {
                int result = (_Top != null ? _Top.GetHashCode() : 0);
                result = (result * 397) ^ (_Bottom != null ? _Bottom.GetHashCode() : 0);
                result = (result * 397) ^ (_Left != null ? _Left.GetHashCode() : 0);
                result = (result * 397) ^ (_Right != null ? _Right.GetHashCode() : 0);
                result = (result * 397) ^ (_InsideHorizontal != null ? _InsideHorizontal.GetHashCode() : 0);
                result = (result * 397) ^ (_InsideVertical != null ? _InsideVertical.GetHashCode() : 0);
                result = (result * 397) ^ (_Start != null ? _Start.GetHashCode() : 0);
                result = (result * 397) ^ (_End != null ? _End.GetHashCode() : 0);
                result = (result * 397) ^ (_Base != null ? _Base.GetHashCode() : 0);
                return result;
            }
        }


        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(EdgeStyles left, EdgeStyles right)
        {
            // object.Equals treats two nulls as equal and a single null as unequal, and otherwise
            // calls Equals(object).
            return object.Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(EdgeStyles left, EdgeStyles right)
        {
            return !object.Equals(left, right);
        }
    }
}
