/*
 * Adapts a provision-analysis protocol document, built from a provision variant, its result, a
 * report definition and report parameters, to the IProtocolDocumentCreator interface. The document
 * is built once in the constructor, and both the XML string and the graphic data are read from
 * that same instance.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    class ProvisionAnalysisOasiProtocolDocumentCreator : IProtocolDocumentCreator
    {
        /// <summary>
        /// Created once per creator, so repeated calls work on one document rather than rebuilding
        /// it.
        /// </summary>
        private readonly ProvisionAnalysisOasiProtocolDocument document;

        public ProvisionAnalysisOasiProtocolDocumentCreator(ProvisionVariant variant, ProvisionVariantResult result, ReportDefinition report, ReportParameterContainer parameter)
        {
            this.document = new ProvisionAnalysisOasiProtocolDocument(variant, result, report, parameter);
        }

        public string CreateXmlString()
        {
            return this.document.CreateXmlString();
        }

        public IList<ReportGraphicData> GetGraphcisData()
        {
            return this.document.GraphicDatas;
        }
    }
}
