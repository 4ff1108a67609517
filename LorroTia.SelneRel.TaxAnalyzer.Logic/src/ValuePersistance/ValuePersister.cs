/*
 * Holds one raw string and a flag that any save sets; subclasses override both methods to store a
 * typed value instead. Before any save GetValue returns an empty string, and after SaveValue(null)
 * it returns null.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class ValuePersister : IValuePersister
    {
        protected bool HasValue { get; set; }
        public bool HasPersistedValue()
        {
            return HasValue;
        }

        protected string PersistedValue { get; set; }
        public virtual void SaveValue(string value)
        {
            PersistedValue = value;
            HasValue = true;
        }

        public virtual string GetValue()
        {
            if (!HasValue)
                return string.Empty;
            return PersistedValue;
        }
    }
}
