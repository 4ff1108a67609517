using LorroTia.SelneRel.Modules.BarCodeImport.Logic;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// Non-generic SOLID interface for mapping scanned data to internal <see cref="Dossier"/> data structure.  
    /// Read barcode data via an <see cref="ITaxFileReader{T}"/> and call the <see cref="Read"/> method to get a <see cref="TaxReturnMapperResult"/>.
    /// </summary>
    public interface ITaxReturnMapper
    {
        TaxReturnMapperResult Read();
        string GetUserInfoText();
    }
}

/// <summary>
/// This class binds a typed converter to its parsed data so that the factory can return every
/// canton and year variant through the single non-generic interface.
/// </summary>
class TaxReturnMapper<T> : ITaxReturnMapper
{
    private readonly IMapper<T> taxReturnMapper;
    private readonly T dataStructure;

    public TaxReturnMapper(IMapper<T> taxReturnMapper, T dataStructure)
    {
        // Only the converter is checked. The data structure may legitimately be null when the
        // converter holds its own data.
        if (taxReturnMapper == null) {
            throw new System.ArgumentNullException(nameof(taxReturnMapper));
        }

        this.taxReturnMapper = taxReturnMapper;
        this.dataStructure = dataStructure;
    }

    public TaxReturnMapperResult Read()
    {
        // CreateDossier is called exactly once per Read.
        var dossier = taxReturnMapper.CreateDossier(dataStructure);

        // If a converter leaves the additional data unset, the dossier module is opened on start
        // by default. A value already set by the converter is kept.
        if (dossier.AdditionalDossierData == null) {
            dossier.AdditionalDossierData = new LorroTia.SelneRel.Modules.DataImport.DataModel.AdditionalDossierData {
                ModuleToLoadOnStart = ModuleType.Dossier
            };
        }

        // The notes are requested after CreateDossier, so a converter can base them on what it
        // found while building the dossier.
        string userInfoHtml = taxReturnMapper.GetUserInfoText();

        return new TaxReturnMapperResult(dossier, userInfoHtml);
    }

    public string GetUserInfoText()
    {
        return taxReturnMapper.GetUserInfoText();
    }
}
