using System.Globalization;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Properties;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Extension
{
	/// <summary>
	/// Names a self-employed variant in the report's variant list and as the report's addressee.
	/// </summary>
	public static class VariantDescriptionGenerator
	{
		/// <summary>
		/// The person's name; a variant without a name is named by its calculation year.
		/// </summary>
		public static string GenerateDescription(BusinessObjects.OasiSelfEmployed variant)
		{
			return string.IsNullOrWhiteSpace(variant.Name)
				? string.Format(CultureInfo.CurrentCulture, Resources.VariantDescriptionWithoutName, variant.Year)
				: variant.Name;
		}
	}
}
