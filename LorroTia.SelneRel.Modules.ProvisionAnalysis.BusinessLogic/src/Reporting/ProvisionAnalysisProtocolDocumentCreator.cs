/*
 * Adapts a ProvisionAnalysisProtocolDocument to the IProtocolDocumentCreator contract. The
 * constructor builds one document from the variant, its result, the report definition and the
 * parameters, and both interface methods forward to that same instance.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.BusinessObjects.Provision;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    internal class ProvisionAnalysisProtocolDocumentCreator : IProtocolDocumentCreator
    {
        /// <summary>
        /// Created once per creator and never replaced, so the XML and the graphic data always come
        /// from the same document.
        /// </summary>
        private readonly ProvisionAnalysisProtocolDocument document;

        public ProvisionAnalysisProtocolDocumentCreator(ProvisionVariant variant,
                                                 ProvisionVariantResult result,
                                                 ReportDefinition report,
                                                 ReportParameterContainer parameter)
        {
            // All four inputs are passed through unchanged, and this creator does no checking of
            // its own.
            document = new ProvisionAnalysisProtocolDocument(variant, result, report, parameter);
        }

        #region IProtocolDocumentCreator Members

        public string CreateXmlString()
        {
            return document.CreateXmlString();
        }

        public IList<ReportGraphicData> GetGraphcisData()
        {
            return document.GraphicData;
        }

        #endregion
    }
}
