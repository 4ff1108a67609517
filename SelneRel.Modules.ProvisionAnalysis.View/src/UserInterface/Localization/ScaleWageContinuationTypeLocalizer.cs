/*
 * Localizes scale wage continuation types for display: the three named continuation variants get
 * resource strings, and NoContinuation shows as blank text.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

	public class ScaleWageContinuationTypeLocalizer : EnumLocalizer<ScaleWageContinuationType>
	{
		protected override string GetLocalizedEnumString(ScaleWageContinuationType value)
		{
			switch (value)
			{
				case ScaleWageContinuationType.NoContinuation:
					// NoContinuation gives an empty string, unlike unlisted values, which give
					// null.
					return string.Empty;
					
				case ScaleWageContinuationType.ContinuationZurich:
					return Resources.ScaleWageContinuationTypeZuercher;
					
				case ScaleWageContinuationType.ContinuationBern:
					return Resources.ScaleWageContinuationTypeBerner;
					
				case ScaleWageContinuationType.ContinuationBasel:
					return Resources.ScaleWageContinuationTypeBasler;
				// A value outside the four listed members gives null instead of throwing.
				default:
					return null;
			}
		}
	}
}
