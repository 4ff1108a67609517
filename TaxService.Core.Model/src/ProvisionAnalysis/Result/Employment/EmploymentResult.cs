/*
 * Result for one employment; with no members it serializes as an empty object.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Result.Employment
{
    public class EmploymentResult
    {
    }
}
