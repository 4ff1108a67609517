namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// Brings a dossier of the version before its <see cref="MigrationStepAttribute"/> version up to that version.
    /// </summary>
    internal interface IMigrationStep
    {
        void Migrate(Dossier dossier);
    }
}
