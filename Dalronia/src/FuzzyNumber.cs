/*
 * Holds a range of min, Middle and max that can be shifted by QuadSpan.Data amounts, narrowed
 * against other bounds with Middle kept inside, and queried for a value or a membership grade. NaN
 * in a part means it is unset: GetLength and Contains ignore NaN bounds and Combine overwrites
 * them. Builder fills the parts from several sources by priority and Create emits an ordered copy.
 */
namespace Dalronia
{
    internal class FuzzyNumber
    {
        public double min;
        public double Middle;
        public double max;

        public FuzzyNumber(double value)
        {
            min = Middle = max = value;
        }

        public FuzzyNumber(double min, double middle, double max)
        {
            this.min = min;
            this.Middle = middle;
            this.max = max;
        }

        /// <summary>
        /// Maps value onto -1..1 piecewise linearly: -1 at or below min, 0 at middle, 1 at or above
        /// max. With 0, 10, 20, a value of 5 gives -0.5 and 15 gives 0.5. The earlier tests make
        /// each division reachable only when its width is positive.
        /// </summary>
        public static double Membership(double value, double min, double middle, double max)
        {
            if (value <= min)
            {
                return -1d;
            }
            if (value <= middle)
            {
                return -1d + (value - min) / (middle - min);
            }
            if (value <= max)
            {
                return (value - middle) / (max - middle);
            }
            return 1d;
        }

        public void Add(QuadSpan.Data data)
        {
            min += data.min;
            Middle += data.mid;
            max += data.max;
        }

        public void AddLinked(QuadSpan.Data data)
        {
            min += data.min;
            Middle += data.mid;
            max += data.max;
            // Links equal to null or to the shared FuzzyValue.EmptyData instance add nothing.
            if (data.leftLink != null && !ReferenceEquals(data.leftLink, FuzzyValue.EmptyData))
            {
                min += data.leftLink.Min;
                Middle += data.leftLink.Mid;
                max += data.leftLink.Max;
            }
            if (data.rightLink != null && !ReferenceEquals(data.rightLink, FuzzyValue.EmptyData))
            {
                min += data.rightLink.Min;
                Middle += data.rightLink.Mid;
                max += data.rightLink.Max;
            }
        }

        public void Clamp()
        {
            if (Middle < min)
            {
                Middle = min;
            }
            // If min exceeds max, this second test wins: min 5, max 3, Middle 4 ends as 3.
            if (Middle > max)
            {
                Middle = max;
            }
        }

        /// <summary>
        /// Middle when set; otherwise value pulled into whichever of min and max are set.
        /// </summary>
        public double GetLength(double value)
        {
            if (!double.IsNaN(Middle))
            {
                return Middle;
            }
            if (!double.IsNaN(min) && value < min)
            {
                return min;
            }
            if (!double.IsNaN(max) && value > max)
            {
                return max;
            }
            return value;
        }

        public bool IsNaN
        {
            get
            {
                return double.IsNaN(Middle) && double.IsNaN(min) && double.IsNaN(max);
            }
        }

        public void Combine(double lower, double upper)
        {
            // Only tightens: min rises to lower and max falls to upper, a NaN bound takes the new
            // value, and a NaN argument leaves a set bound unchanged.
            if (double.IsNaN(min) || lower > min)
            {
                min = lower;
            }
            if (double.IsNaN(max) || upper < max)
            {
                max = upper;
            }
            Clamp();
        }

        public void Combine(FuzzyNumber other)
        {
            Combine(other.min, other.max);
            Clamp();
            // The second call feeds back the narrowed bounds, so both numbers end with the same
            // min and max.
            other.Combine(min, max);
            other.Clamp();
        }

        public bool Contains(double value)
        {
            // Written with negations so a NaN min or max does not reject the value; a NaN Middle
            // always does.
            return !(value < min) && !(value > max) && value <= Middle;
        }

        public class Builder : FuzzyNumber
        {
            private int minPriority;
            private int middlePriority;
            private int maxPriority;

            public Builder(double value) : base(value)
            {
            }

            public FuzzyNumber Create()
            {
                // Pushes the outer bounds out to Middle rather than moving Middle: min 7, Middle
                // 5, max 9 becomes 5, 5, 9.
                if (min > Middle)
                {
                    min = Middle;
                }
                if (max < Middle)
                {
                    max = Middle;
                }
                return new FuzzyNumber(min, Middle, max);
            }

            /// <summary>
            /// Priorities start at 0 and an equal priority overwrites, so among equal ranks the
            /// last call wins; each flagged part is checked on its own.
            /// </summary>
            public void Set(double value, int priority, bool setMin, bool setMiddle, bool setMax)
            {
                if (setMin && priority >= minPriority)
                {
                    min = value;
                    minPriority = priority;
                }
                if (setMiddle && priority >= middlePriority)
                {
                    Middle = value;
                    middlePriority = priority;
                }
                if (setMax && priority >= maxPriority)
                {
                    max = value;
                    maxPriority = priority;
                }
            }
        }
    }
}
