using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting
{
	/// <summary>
	/// Builds the protocol XML of one self-employed variant and its result with the report's general parameters.
	/// </summary>
	internal class OasiSelfEmployedProtocolDocumentCreator : IProtocolDocumentCreator
	{
		private readonly OasiSelfEmployedProtocolDocument document;

		public OasiSelfEmployedProtocolDocumentCreator(BusinessObjects.OasiSelfEmployed variant, OasiSelfEmployedResult variantResult, ReportParameterContainer parameter)
		{
			this.document = new OasiSelfEmployedProtocolDocument(parameter.GeneralParameters, variant, variantResult);
		}

		public string CreateXmlString()
		{
			return this.document.CreateXmlString();
		}
	}
}
