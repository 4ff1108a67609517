using System.Globalization;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Converts the name field.
/// </summary>
internal static class EnterpriseNameHelper
{
	/// <summary>
	/// Number inserted into the default enterprise description.
	/// </summary>
	private const int MaximumValueShares = 1;

	/// <summary>
	/// Check if company name is empty and fill name with enterprise N.
	/// </summary>
	/// <param name="enterprise">Container of the company.</param>
	/// <param name="name">Name of the container.</param>
	/// <returns>
	/// Converted company name.
	/// </returns>
	internal static string ResolveEnterpriseName(Enterprise enterprise, string name)
	{
		// An explicit name wins even when the enterprise has its own name; only null or empty
		// falls through.
		if (!string.IsNullOrEmpty(name))
		{
			return name;
		}

		string descriptionText;

		if (enterprise != null && !string.IsNullOrEmpty(enterprise.Name))
		{
			descriptionText = enterprise.Name;
		}
		else
		{
			// Used when the enterprise is null or unnamed; the resource text is filled in with the
			// constant 1.
			descriptionText = string.Format(
				CultureInfo.CurrentCulture,
				Resources.TaxPayerEnterpriseDescriptionText,
				MaximumValueShares);
		}

		return descriptionText;
	}
}
