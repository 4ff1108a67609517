/*
 * Saves one string value, reports whether one exists, returns it.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public interface IValuePersister
    {
        bool HasPersistedValue();
        void SaveValue(string value);
        string GetValue();
    }
}
