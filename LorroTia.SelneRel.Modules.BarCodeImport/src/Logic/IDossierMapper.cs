/*
 * Contract for turning a source of type TSource into an import Dossier and reporting a name; the
 * in modifier lets a mapper for a base type serve derived sources.
 */
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    #region Using Directives

    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    #endregion Using Directives

    internal interface IDossierMapper<in TSource>
    {
        ImportDossier Map(TSource source);

        string GetName();
    }
}
