/*
 * Stores a denomination as EnmDenomination. DenominationTypeConverter parses the string on save
 * and turns the enum back into a string on read. HasValue is set only after the conversion
 * returns.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class DenominationTypePersister : ValuePersister
    {
        private EnmDenomination persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = DenominationTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return DenominationTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
