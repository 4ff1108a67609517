using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The kind of a debt in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum DebtType
    {
        Loan,
        PrivateCredit,
        LombardCredit,
        Misc,
        Mortgage
    }
}
