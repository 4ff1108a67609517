namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation
{
    using System.Collections.ObjectModel;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// Checks, and may correct, a dossier before it is imported.
    /// </summary>
    public interface IDossierValidator
    {
        /// <summary>
        /// Returns false when the import must not go ahead.
        /// </summary>
        bool Validate(Dossier importDossier, Collection<TechnicalWarning> technicalWarnings, string additionalUserInfoHtml);
    }
}
