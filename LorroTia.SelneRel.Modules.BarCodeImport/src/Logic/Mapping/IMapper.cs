using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// Turns the data read from the barcodes of one canton and form version into a dossier.
    /// </summary>
    /// <typeparam name="T">The data structure read from the barcodes.</typeparam>
    public interface IMapper<T>
    {
        /// <summary>
        /// Creates the dossier; the data structure may be null for mappers that hold their own data.
        /// </summary>
        Dossier CreateDossier(T dataStructure);

        /// <summary>
        /// Notes for the user about the import, as HTML, or null.
        /// </summary>
        string GetUserInfoText();
    }
}
