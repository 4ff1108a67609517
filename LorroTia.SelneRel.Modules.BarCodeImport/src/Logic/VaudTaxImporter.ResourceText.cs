/*
 * Adds to the importer class a method that returns a text value stored in the module's resources.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using File = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax.File;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<File>
    {
        public string __n689eb917eb0b146d1063f216()
        {
            // The value is looked up in Resources on every call, not kept in this class.
            return Resources.bcy;
        }
    }
}
