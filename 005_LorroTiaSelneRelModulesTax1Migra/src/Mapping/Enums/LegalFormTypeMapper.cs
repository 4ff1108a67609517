using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class LegalFormTypeMapper
    {
        /// <summary>
        /// Codes 1 to 8 map one to one. Every other number, including 0 and negative values, falls
        /// to the long catch-all member, so bad input is never rejected here.
        /// </summary>
        public static LegalFormType Map(int legalForm)
        {
            switch (legalForm)
            {
                case 1:
                    return LegalFormType.ParatischeLandeskirche;
                case 2:
                    return LegalFormType.Stiftung;
                case 3:
                    return LegalFormType.Verein;
                case 4:
                    return LegalFormType.AnstaltAnderOeffentlRechtlicheKperschaft;
                case 5:
                    return LegalFormType.KirchGemeGoeGem;
                case 6:
                    return LegalFormType.Staat;
                case 7:
                    return LegalFormType.TeilDerStaatlOrganisation;
                case 8:
                    return LegalFormType.Bistum;
                default:
                    return LegalFormType.BistumArt56BuchstChealtR54AbsGgemaess51AbsIR41AltR52AbsIR118GenOertlKorporKircheGemEinrichtung;
            }
        }
    }
}
