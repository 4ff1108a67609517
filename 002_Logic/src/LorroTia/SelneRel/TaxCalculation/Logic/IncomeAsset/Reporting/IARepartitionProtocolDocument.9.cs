using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
    }
}
