namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure
{
    /// <summary>
    /// The root of a ZH declaration (2022 onwards) as its parts read it (Logic/ZH/_2023/Declaration*.cs): the
    /// authority the declaration goes to, the one that handles real estate, and the owner's settlement. Written
    /// from those callers; nothing in the part fills it.
    /// </summary>
    public class sPC_2022
    {
        public TaxAuthorityType TaxAuthority { get; set; }

        public TaxAuthorityType DeclarationImmoTaxAuthority { get; set; }

        public sSettlement OwnerSettlement { get; set; }
    }

    /// <summary>
    /// A settlement of a ZH declaration: its number in the declaration XML.
    /// </summary>
    public class sSettlement
    {
        public string xmlNumber { get; set; }
    }

    /// <summary>
    /// The authority a ZH declaration part is filed with.
    /// </summary>
    public enum TaxAuthorityType
    {
        Canton,
        Municipality
    }
}
