namespace TaxService.Core.Model.IncomeTaxAtSource.V1;

/// <summary>
///     All values to calculate how much tax at source employees should pay in a batch request
/// </summary>
public class IncomeTaxAtSourceParamsV1Batch : BatchRequest<IncomeTaxAtSourceParamsV1>
{
}
