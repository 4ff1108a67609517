namespace LorroTia.EvriVia.Utilities
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Checks of user input against regular expressions.
	/// </summary>
	public class RegexUtilities
	{
		private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$", RegexOptions.Compiled);

		/// <summary>
		/// True for one local part, an @ and a domain with a dot; null or empty is not valid.
		/// </summary>
		public bool IsValidEmail(string email)
		{
			return !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email);
		}
	}
}
