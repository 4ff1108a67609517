namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The module the program opens after an import in the import file; the members are written by name.
    /// </summary>
    public enum ModuleType
    {
        None,
        Dossier,
        IncomeAssetModule,
        ProvisionAnalysisModule
    }
}
