/*
 * Adapts IARepartitionProtocolDocument to IProtocolDocumentCreator: the constructor stores the
 * income variant, its result, the report definition and the parameters, and CreateXmlString builds
 * a document from them and returns its XML.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting;

internal class RepartitionDocumentCreator : IProtocolDocumentCreator
{
    private readonly IncomeVariant _incomeVariant;
    private readonly IncomeVariantResult _incomeVariantResult;
    private readonly ReportDefinition _reportDefinition;
    private readonly ReportParameterContainer _reportParameterContainer;

    public RepartitionDocumentCreator(IncomeVariant incomeVariant, 
                                      IncomeVariantResult incomeVariantResult, 
                                      ReportDefinition reportDefinition, 
                                      ReportParameterContainer reportParameterContainer)
    {
        _incomeVariant = incomeVariant;
        _incomeVariantResult = incomeVariantResult;
        _reportDefinition = reportDefinition;
        _reportParameterContainer = reportParameterContainer;
    }

    /// <summary>
    /// A new document is built on each call, so repeated calls redo the whole layout and no
    /// document state carries over from one call to the next.
    /// </summary>
    public string CreateXmlString()
    {
        return new IARepartitionProtocolDocument(_incomeVariant, _incomeVariantResult,
                                                 _reportDefinition, _reportParameterContainer).CreateXmlString();
    }
}
