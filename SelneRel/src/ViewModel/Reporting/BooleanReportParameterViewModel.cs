/*
 * A boolean custom report parameter. It reuses the simple-value parameter base for the given
 * definition and passes false as the base's second argument.
 */
using LorroTia.SelneRel.ReportingInterfaces.Definition;

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    internal class BooleanReportParameterViewModel:SimpleValueReportParameterViewModel<bool>
    {
        public BooleanReportParameterViewModel( CustomReportParameterDefinition parameter )
            : base( parameter, false )
        {
        }
    }
}
