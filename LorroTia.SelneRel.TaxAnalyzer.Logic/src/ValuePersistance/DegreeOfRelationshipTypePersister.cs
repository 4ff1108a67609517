/*
 * Keeps a degree of relationship as the VelbeVik EnmDegreeOfRelationship enum and converts strings
 * in and out through the shared BeneficiaryTypeConverter. If the conversion in SaveValue throws,
 * both the stored value and HasValue stay as they were.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance
{
    public class DegreeOfRelationshipTypePersister : ValuePersister
    {
        private EnmDegreeOfRelationship persistedValue;

        public override void SaveValue(string value)
        {
            persistedValue = BeneficiaryTypeConverter.Instance.Convert(value);
            HasValue = true;
        }

        public override string GetValue()
        {
            return BeneficiaryTypeConverter.Instance.Convert(persistedValue);
        }
    }
}
