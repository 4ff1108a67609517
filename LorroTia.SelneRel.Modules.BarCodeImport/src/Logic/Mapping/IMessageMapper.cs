using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// Turns one eCH-0119 message of a canton and tax year into a dossier.
    /// </summary>
    /// <typeparam name="T">The message root of the eCH-0119 version.</typeparam>
    internal interface IMessageMapper<T>
    {
        Dossier MapDossier(T message);
    }
}
