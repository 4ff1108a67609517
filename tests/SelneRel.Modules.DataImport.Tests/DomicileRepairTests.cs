using System.Collections.Generic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels;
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

    [Fact]
    public void ADomicileWithACantonListsEachOfItsMunicipalitiesOnce()
    {
        var domicile = new DM.IncomeDomicile { DomicileData = new DM.DomicileData { Canton = DM.CantonType.ZH, Municipality = "Winterthur" } };

        var item = new ExpertErrorsItemViewModel("Muster", new DM.IncomeVariant { Year = 2024 }, domicile, new List<string>(), new List<string>());

        Assert.Equal(DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(BO.CantonType.ZH, 2024), item.AvailableMunicipalities);
    }
}
