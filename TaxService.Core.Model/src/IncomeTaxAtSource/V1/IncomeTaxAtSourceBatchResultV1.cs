namespace TaxService.Core.Model.IncomeTaxAtSource.V1;


/// <summary>
///     Object used to represent the results of the calculation of the source tax in a batch request
/// </summary>
public class IncomeTaxAtSourceBatchResultV1 : BatchResponse<IncomeTaxAtSourceResultV1>
{
}
