/*
 * Generic pair holding a start and an end, with no check that they are ordered.
 */
using System;

namespace VelbeVik.BusinessLogic
{
    public struct Range<T>
    {
        public Range(T start, T end)
        {
            Start = start;
            End = end;
        }

        public T Start { get; private set; }

        public T End { get; private set; }

        /// <summary>
        /// Because Range is a struct, calling this on a copy leaves the original unchanged.
        /// </summary>
        public void SetStartValue(T start)
        {
            this.Start = start;
        }

        public void SetEndValue(T end)
        {
            this.End = end;
        }
    }
}
