using LorroTia.SelneRel.Modules.DataImport.DataModel;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Reads the message of one barcode format into a dossier.
    /// </summary>
    /// <typeparam name="T">The message root of the format.</typeparam>
    internal abstract class BarCodeReaderBase<T>
    {
        public abstract ImportDossier GetDossier(T message);

        /// <summary>
        /// Names the barcode format the reader reads.
        /// </summary>
        public abstract string GetStampType();
    }
}
