/*
 * Stores the second-pillar choice as EnmWithSecondPillar, converted from and to a string by
 * WithSecondPillarTypeConverter. Each successful save sets HasValue, so HasPersistedValue reports
 * true afterwards.
 */
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class WithSecondPillarTypePersister : ValuePersister
    {
        private EnmWithSecondPillar persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = WithSecondPillarTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return WithSecondPillarTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
