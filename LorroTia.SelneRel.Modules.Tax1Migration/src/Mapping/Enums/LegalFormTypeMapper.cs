/*
 * Maps a numeric legal-form code to LegalFormType; only codes 2 and 3 get a specific type,
 * everything else becomes OtherLegalEntity.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class LegalFormTypeMapper
    {
        public static LegalFormType Map(int legalForm)
        {
            // The method never throws: 1 and 4 to 8 are listed explicitly yet give the same result
            // as the default, which also catches 0, negatives and unknown codes such as 9.
            switch (legalForm)
            {
                case 1:
                    return LegalFormType.OtherLegalEntity;
                case 2:
                    return LegalFormType.Foundation;
                case 3:
                    return LegalFormType.Association;
                case 4:
                    return LegalFormType.OtherLegalEntity;
                case 5:
                    return LegalFormType.OtherLegalEntity;
                case 6:
                    return LegalFormType.OtherLegalEntity;
                case 7:
                    return LegalFormType.OtherLegalEntity;
                case 8:
                    return LegalFormType.OtherLegalEntity;
                default:
                    return LegalFormType.OtherLegalEntity;
            }
        }
    }
}
