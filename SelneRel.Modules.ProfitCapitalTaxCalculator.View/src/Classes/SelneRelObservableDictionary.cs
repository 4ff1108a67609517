using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Classes
{
    /// <summary>
    /// A dictionary the view binds to by key (Path=Dictionary[Key]): setting a value tells the
    /// bindings to read the values again.
    /// </summary>
    public class SelneRelObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INotifyPropertyChanged
    {
        /// <summary>
        /// "Item[]" is the name WPF bindings watch for indexer changes; one event makes every key
        /// binding read its value again.
        /// </summary>
        private const string INDEXER_NAME = "Item[]";

        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            // A missing key throws KeyNotFoundException; a binding to an absent key gets no value.
            get => values[key];
            set
            {
                // An equal value raises nothing, so setting the same value again does not refresh
                // bindings.
                if (values.TryGetValue(key, out var current) && EqualityComparer<TValue>.Default.Equals(current, value))
                    return;

                values[key] = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(INDEXER_NAME));
            }
        }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws here, before the event is raised.
            values.Add(key, value);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(INDEXER_NAME));
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
