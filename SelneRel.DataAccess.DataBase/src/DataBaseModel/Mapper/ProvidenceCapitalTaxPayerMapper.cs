/*
 * Translates tax payer records between the business object and the database entity, with one
 * Perform overload per direction. Enum fields on the business side become int columns on the
 * entity and back, while nullable enums keep null as null, so an unset denomination or gender
 * survives a round trip. Both overloads throw ArgumentNullException on a null source or target and
 * then write onto the supplied target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvidenceCapitalTaxPayerMapper : Mapper<ProvidenceCapitalTaxPayer, ProvidenceCapitalTaxPayerEntity>
    {
        protected override void Perform(ProvidenceCapitalTaxPayerEntity source, ProvidenceCapitalTaxPayer target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Description = source.Description;
            // AssignedPersons is a non-nullable int on the entity. Casting it to the enum accepts
            // any number, including values that no member defines.
            target.AssignedPersons = (AssignedPersonsType)source.AssignedPersons;
            // For example, a null DenominationLeadingValue maps to a null DenominationLeading,
            // while 2 becomes the enum member whose underlying value is 2. The same pattern
            // repeats for the next three fields.
            target.DenominationLeading = source.DenominationLeadingValue.HasValue ? (DenominationType?)source.DenominationLeadingValue.Value : null;
            target.DenominationSecond = source.DenominationSecondValue.HasValue ? (DenominationType?)source.DenominationSecondValue.Value : null;
            target.GenderLeading = source.GenderLeadingValue.HasValue ? (GenderType?)source.GenderLeadingValue.Value : null;
            target.GenderSecond = source.GenderSecondValue.HasValue ? (GenderType?)source.GenderSecondValue.Value : null;
            target.ProvidencecapitalVariantId = source.ProvidencecapitalVariantId;
        }
        protected override void Perform(ProvidenceCapitalTaxPayer source, ProvidenceCapitalTaxPayerEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.Description = source.Description;
            target.AssignedPersons = (int)source.AssignedPersons;
            target.DenominationLeadingValue = source.DenominationLeading.HasValue ? (int?)source.DenominationLeading.Value : null;
            target.DenominationSecondValue = source.DenominationSecond.HasValue ? (int?)source.DenominationSecond.Value : null;
            target.GenderLeadingValue = source.GenderLeading.HasValue ? (int?)source.GenderLeading.Value : null;
            target.GenderSecondValue = source.GenderSecond.HasValue ? (int?)source.GenderSecond.Value : null;
            target.ProvidencecapitalVariantId = source.ProvidencecapitalVariantId;
        }
    }
}
