/*
 * Integer report parameter that passes int to the generic simple-value base, which supplies all of
 * its behaviour.
 */
namespace LorroTia.SelneRel.ViewModel.Reporting
{
	using LorroTia.SelneRel.ReportingInterfaces.Definition;

	internal class IntegerReportParameterViewModel : SimpleValueReportParameterViewModel<int>
	{
		#region Constructors

		public IntegerReportParameterViewModel() {}

		public IntegerReportParameterViewModel(
			CustomReportParameterDefinition parameter)
			: base(parameter, false)
		{
		}

		#endregion
	}
}
