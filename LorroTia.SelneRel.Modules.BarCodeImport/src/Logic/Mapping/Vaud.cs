using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using File = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax.File;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Vaud (VaudTax file): mapped by the Vaud mapper, with the notes for the canton.
    /// </summary>
    internal class Vaud : IMapper<File>
    {
        public Dossier CreateDossier(File dataStructure)
        {
            return new Cantons.VD._2023.Mapper().Map(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoVD;
        }
    }
}
