/*
 * Holds a gender as EnmGender and converts it through GenderTypeConverter in both directions.
 * GetValue converts the field as it stands, which before any SaveValue is the enum's default
 * value, not the base class's empty string.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class GenderTypePersister : ValuePersister
    {
        private EnmGender persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = GenderTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return GenderTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
