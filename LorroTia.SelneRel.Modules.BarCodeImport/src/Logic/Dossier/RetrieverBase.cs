using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Dossier
{
    /// <summary>
    /// Base of the retrievers that build a dossier from one kind of barcode data (RetrieverVaudTax,
    /// RetrieverSchafFiskal): the dossier mapper of that data. Written from its callers.
    /// </summary>
    internal abstract class RetrieverBase<TBarCodeData> : IDossierMapper<TBarCodeData>
    {
        public ImportDossier Map(TBarCodeData source)
        {
            return GetDossier(source);
        }

        /// <summary>
        /// The retriever's label; the name of the barcode data it reads unless the retriever names it.
        /// </summary>
        public virtual string GetName()
        {
            return typeof(TBarCodeData).Name;
        }

        protected abstract ImportDossier GetDossier(TBarCodeData barCodeData);
    }
}
