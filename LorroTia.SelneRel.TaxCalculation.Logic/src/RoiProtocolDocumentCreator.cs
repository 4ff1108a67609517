/*
 * Turns ROI variant results, a report definition and report parameters into a protocol XML string.
 * The constructor only stores the three inputs. Each CreateXmlString call builds a fresh
 * RoiProtocolDocument from them and returns its output, so nothing is cached between calls.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;

internal class RoiProtocolDocumentCreator : IProtocolDocumentCreator
{
    #region Initialization

    public RoiProtocolDocumentCreator(Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> result,
        ReportDefinition reportDefinition, ReportParameterContainer parameter)
    {
        this.results = result;
        this.reportDefinition = reportDefinition;
        this.reportParameter = parameter;
    }
    #endregion
    #region Public Methods

    #region IProtocolDocumentCreator implementation...

    public string CreateXmlString()
    {
        // Because the document is built at call time from the stored dictionary, entries added to
        // or removed from that dictionary after construction show up in the next XML string.
        RoiProtocolDocument xmlString = new RoiProtocolDocument(this.results, this.reportDefinition, 
                                                            this.reportParameter);

        return xmlString.CreateXmlString();
    }

    #endregion

    #endregion
    #region Private Fields

    private readonly ReportDefinition reportDefinition;
    private readonly ReportParameterContainer reportParameter;
    private readonly Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> results;

    #endregion
}
