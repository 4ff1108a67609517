/*
 * Builds the third-party child care deduction for one child. The child's responsibility is
 * converted to a decimal share and combined with the birth date and care costs. The tax wrapper
 * then evaluates it for the child's order and canton.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using VelbeVik;
using VelbeVik.Interface.BusinessObjects;

internal class ThirdPartyChildCareCalculator
{
    public DetailThirdPartyChildCareResult CalculateThirdPartyChildCare(ChildParameterBase<IncomeDetailThirdPartyChildCare> taxableIncomeDataIntern)
    {
        decimal responsibilityPart = LorroTia.SelneRel.BusinessObjects.Converter.ChildrenResponsibilityConverter.Convert(taxableIncomeDataIntern.Responsibility);
        ThirdPartyCareChild thirdPartyCareChild = new ThirdPartyCareChild
        {
            DateOfBirth = taxableIncomeDataIntern.BirthDate,
            ThirdPartyCareCosts = taxableIncomeDataIntern.ChildAmount,
            ResponsibilityPart = responsibilityPart
        };

        DetailThirdPartyChildCareResult result = TaxWrapper.Instance.DeductionThirdPartyCareChild(taxableIncomeDataIntern.ChildOrder, taxableIncomeDataIntern.Canton, thirdPartyCareChild);
        // Copies the detail and child ids onto the wrapper's result so the caller can match it to
        // its input.
        result.Id = taxableIncomeDataIntern.ChildDetail.Id;
        result.ChildId = taxableIncomeDataIntern.ChildDetail.ChildId;
        return result;
    }
}
