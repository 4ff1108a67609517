/*
 * Gives the debugger a flat view of a dictionary. The Items getter copies every pair into a new
 * array sized to Count, and RootHidden makes the debugger list those pairs directly instead of
 * under an Items node.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    #region Dictionary Debug view

    internal sealed class DictionaryDebugView<TKey, TValue>
    {
        private IDictionary<TKey, TValue> dictionary;

        public DictionaryDebugView(IDictionary<TKey, TValue> dictionary)
        {
            this.dictionary = dictionary;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public KeyValuePair<TKey, TValue>[] Items
        {
            get {
                KeyValuePair<TKey, TValue>[] result =
                    new KeyValuePair<TKey, TValue>[dictionary.Count];
                dictionary.CopyTo(result, 0);
                return result;
            }
        }
    }

    #endregion    
}
