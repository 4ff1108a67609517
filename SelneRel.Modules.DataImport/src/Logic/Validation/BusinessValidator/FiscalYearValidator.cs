/*
 * Lazily created single instance that accepts a year only if it is among the individual fiscal
 * years read once from DomicileLogic.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator;

using System.Collections.Generic;
using System.Linq;
using global::SelneRel.Modules.Utilities.Calculation;

public class FiscalYearValidator
{
    private static FiscalYearValidator instance = null;

    private readonly List<int> availableYears;

    private FiscalYearValidator()
    {
        // ToList keeps the years as read at first use, and every later check uses that list.
        this.availableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
    }

    public static FiscalYearValidator Instance => instance ??= new FiscalYearValidator();

    public bool Validate(int value)
    {
        return this.availableYears.Contains(value);
    }
}
