/*
 * Persists a legal form as EnmLegalBodyType and uses LegalFormTypeConverter for string conversion
 * in both directions. The base PersistedValue string is never set, because the enum lives in its
 * own private field.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class LegalFormTypePersister : ValuePersister
    {
        private EnmLegalBodyType persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = LegalFormTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return LegalFormTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
