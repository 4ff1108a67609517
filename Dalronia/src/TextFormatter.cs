/*
 * Turns a format string and one to four generically typed arguments into a string, using a fresh
 * TextBuilder for each call. Every arity has two twins: Format goes through TextBuilder.Append and
 * FormatCuriously through TextBuilder.AppendFormatted. Apart from that choice, both run the same
 * three steps. Arguments keep their generic types all the way into the builder, so this class
 * never converts them to object.
 */
namespace Dalronia {
	/// <summary>
	/// Специализированный строковый форматер без боксинга
	/// <example>
	/// Правильно: fmt.Append("{0} {1} {2}", a, b, c);
	/// неправильно fmt.Append(a + " " + b + " " + c);
	/// </example>
	/// </summary>
	internal static class TextFormatter {
		public static string Format<A>(string format, A arg0) {
			// A new builder per call keeps calls independent; nothing is cached or shared between
			// them.
			TextBuilder sf = new TextBuilder();
			sf.Append(format, arg0);
			return sf.ToString();
		}
		/// <summary>
		/// Same shape as Format, but it goes through TextBuilder.AppendFormatted instead of Append.
		/// </summary>
		public static string FormatCuriously<A>(string format, A arg0) {
			TextBuilder sf = new TextBuilder();
			sf.AppendFormatted(format, arg0);
			return sf.ToString();
		}
		/// <summary>
		/// The two-, three- and four-argument overloads follow the same pattern, with one more type
		/// parameter passed to the builder each time.
		/// </summary>
		public static string Format<A, B>(string format, A arg0, B arg1) {
			TextBuilder sf = new TextBuilder();
			sf.Append(format, arg0, arg1);
			return sf.ToString();
		}
		public static string FormatCuriously<A, B>(string format, A arg0, B arg1) {
			TextBuilder sf = new TextBuilder();
			sf.AppendFormatted(format, arg0, arg1);
			return sf.ToString();
		}
		public static string Format<A, B, C>(string format, A arg0, B arg1, C arg2) {
			TextBuilder sf = new TextBuilder();
			sf.Append(format, arg0, arg1, arg2);
			return sf.ToString();
		}
		public static string FormatCuriously<A, B, C>(string format, A arg0, B arg1, C arg2) {
			TextBuilder sf = new TextBuilder();
			sf.AppendFormatted(format, arg0, arg1, arg2);
			return sf.ToString();
		}
		public static string Format<A, B, C, D>(string format, A arg0, B arg1, C arg2, D arg3) {
			TextBuilder sf = new TextBuilder();
			sf.Append(format, arg0, arg1, arg2, arg3);
			return sf.ToString();
		}
		public static string FormatCuriously<A, B, C, D>(string format, A arg0, B arg1, C arg2, D arg3) {
			TextBuilder sf = new TextBuilder();
			sf.AppendFormatted(format, arg0, arg1, arg2, arg3);
			return sf.ToString();
		}
	}
}
