using LorroTia.SelneRel.Modules.DataImport.DataModel;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// A canton's mapper of one form version: turns the message read from the barcodes into a dossier.
    /// </summary>
    /// <typeparam name="T">The message root of the form version.</typeparam>
    internal interface MapperBase<T>
    {
        ImportDossier Map(T message);

        /// <summary>
        /// The name of the form version the mapper reads.
        /// </summary>
        string GetIdentifier();
    }

    /// <summary>
    /// The mapper of a form version that has no name of its own (Vaud).
    /// </summary>
    internal interface BaseMapper<T>
    {
        ImportDossier Map(T data);
    }

    /// <summary>
    /// The Zurich mapper of 2017: the message into a dossier, and the name of its form version.
    /// </summary>
    internal interface ICantonMapping<T>
    {
        ImportDossier Map(T message);

        string GetXsl();
    }
}

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// The Zurich importer of 2016: the message into a dossier, and a sample of its barcode text.
    /// </summary>
    internal interface BarCodeImportInterface<T>
    {
        ImportDossier ImportBarCode(T message);

        string GetSampleCode();
    }

    /// <summary>
    /// The Zurich converter of 2015: the message into a dossier, and the converter's name.
    /// </summary>
    internal interface SelneRelDataStructureConverter<T>
    {
        ImportDossier ConvertToDataStructure(T message);

        string GetDisplayName();
    }
}

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// A factory that builds the dossier of a form version from its source, and the name of the form
    /// version (its watermark).
    /// </summary>
    internal interface DossierFactoryBase<in TSource>
    {
        ImportDossier Create(TSource source);

        string GetWatermark();
    }
}
