/*
 * Supplies the library-wide default text encoding, building a new UTF-8 instance on each property
 * read.
 */
namespace LorroTia.EvriVia.Utilities
{
	using System.Text;
	using System.Diagnostics.CodeAnalysis;

	public static class Constants
	{
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DefaultEncoding must be UTF8 by definition")]
		public static Encoding DefaultEncoding
		{
			get
			{
				// The parameterless UTF8Encoding writes no byte-order mark.
				return new UTF8Encoding();
			}
		}
	}
}
