/*
 * Adapts a LOB protocol document to the protocol document creator interface. The constructor
 * builds one document from the variant, provision, LOB plan, optional plan result, report
 * definition and parameters, and both methods then read from that same instance.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

#nullable enable

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;

// ======================================================================
// Protocol document creator for LOB reports
// ======================================================================

internal class
    ProvisionAnalysisLobProtocolDocumentCreator : IProtocolDocumentCreator
{
    /// <summary>
    /// Built once in the constructor and never replaced, so the XML and the graphic data come from
    /// the same document.
    /// </summary>
    private readonly ProvisionAnalysisLobProtocolDocument
        document;

    /// <summary>
    /// The variant and the LOB plan result may be null; all six arguments go unchanged to the
    /// document's constructor.
    /// </summary>
    public ProvisionAnalysisLobProtocolDocumentCreator(
        ProvisionVariant? variant, Provision provision,
        LobPlan lobPlan, LobPlanResult? lobPlanResult,
        LorroTia.SelneRel.ReportingInterfaces.Definition
            .ReportDefinition report,
        LorroTia.SelneRel.ReportingInterfaces.Parameter
            .ReportParameterContainer
            parameter)
    {
        document = new ProvisionAnalysisLobProtocolDocument(
            variant, provision, lobPlan, lobPlanResult,
            report, parameter);
    }

    public string CreateXmlString()
    {
        return document.CreateXmlString();
    }

    /// <summary>
    /// Returns the document's own graphic list rather than a copy.
    /// </summary>
    public IList<ReportGraphicData> GetGraphcisData()
    {
        return document.GraphicDatas;
    }
}
