namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Dossier
{
    /// <summary>
    /// The ids of the VaudTax fields RetrieverVaudTax reads into the family. No file of the part names these ids:
    /// they are made up.
    /// </summary>
    internal partial class RetrieverVaudTax
    {
        private const string IdFamilyStatus = "3214";
        private const string IdMunicipalityName = "3241";
        private const string IdMunicipalityCode = "3242";
    }
}
