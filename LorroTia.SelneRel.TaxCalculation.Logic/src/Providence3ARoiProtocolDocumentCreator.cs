/*
 * Builds the XML for a single-variant protocol document. The constructor stores a variant, its
 * calculated result and the report parameters, and CreateXmlString passes all three to a new
 * Providence3ARoiSingleVariantProtocolDocument and returns its XML.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi.Reporting;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

internal class Providence3ARoiProtocolDocumentCreator : IProtocolDocumentCreator
{
    private readonly Providence3ARoiVariant _providence3ARoiVariant;
    private readonly Providence3ARoiVariantResult _providence3ARoiVariantResult;
    private readonly ReportParameterContainer _reportParameterContainer;

    public Providence3ARoiProtocolDocumentCreator(
        Providence3ARoiVariant providence3ARoiVariant,
        Providence3ARoiVariantResult providence3ARoiVariantResult,
        ReportParameterContainer reportParameterContainer)
    {
        _providence3ARoiVariant = providence3ARoiVariant;
        _providence3ARoiVariantResult = providence3ARoiVariantResult;
        _reportParameterContainer = reportParameterContainer;
    }

    /// <summary>
    /// A new document object is built on every call, so each call makes the XML again from the
    /// stored fields and nothing is cached between calls.
    /// </summary>
    public string CreateXmlString()
    {
        return new Providence3ARoiSingleVariantProtocolDocument(
            _providence3ARoiVariant,
            _providence3ARoiVariantResult,
            _reportParameterContainer).CreateXmlString();
    }
}
