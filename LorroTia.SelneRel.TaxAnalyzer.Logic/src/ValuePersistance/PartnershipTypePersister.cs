/*
 * Keeps a partnership as EnmPartnership, converting it with PartnershipTypeConverter on save and
 * on read. SaveValue overwrites any earlier value, so only the latest string counts.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class PartnershipTypePersister : ValuePersister
    {
        private EnmPartnership persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = PartnershipTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return PartnershipTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
