/*
 * Wraps a single enumerator so that it can be looped over more than once. Each GetEnumerator call
 * resets that same enumerator and returns it, so two loops running at once share one position. The
 * wrapped enumerator must support Reset.
 */
using System.Collections;
using System.Collections.Generic;


namespace Dalronia.Collections
{
    internal struct ResettableEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerator<T> enumerator;

        public ResettableEnumerable(IEnumerator<T> enumerator)
        {
            this.enumerator = enumerator;
        }

        #region IEnumerable<T Members

        public IEnumerator<T> GetEnumerator()
        {
            enumerator.Reset();
            return enumerator;
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
