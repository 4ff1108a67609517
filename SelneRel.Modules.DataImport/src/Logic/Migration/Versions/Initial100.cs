namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration.Versions
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// Dossiers without a version have the default version 100.
    /// The version number is stored directly in the XML file.
    /// </summary>
    [MigrationStep(100)]
    internal class Initial100 : IMigrationStep
    {
        /// <summary>
        /// Does nothing; it only gives unversioned dossiers a baseline of 100.
        /// </summary>
        public void Migrate(Dossier dossier)
        {
        }
    }
}
