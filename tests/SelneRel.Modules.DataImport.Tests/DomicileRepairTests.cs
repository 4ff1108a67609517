using LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator;
using global::SelneRel.Modules.Utilities.Calculation;
using Xunit;
using BO = LorroTia.SelneRel.BusinessObjects;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;

/// <summary>
/// How the import repairs a faulty domicile and offers it to the user.
/// </summary>
public class DomicileRepairTests
{
    [Fact]
    public void AForeignMainDomicileKeepsItsCantonAndGetsThatCantonsPrincipalCity()
    {
        var domicile = new DM.IncomeDomicile { IsMainTaxDomicile = true, DomicileData = new DM.DomicileData { IsForeignCountry = true, Canton = DM.CantonType.ZH } };

        Assert.False(CountryValidator.Instance.Validate(domicile, 2024, true, out _));

        Assert.Equal(DM.CantonType.ZH, domicile.DomicileData.Canton);
        Assert.Equal(DomicileLogic.Instance.GetPrincipalCity(BO.CantonType.ZH, 2024), domicile.DomicileData.Municipality);
    }

}
