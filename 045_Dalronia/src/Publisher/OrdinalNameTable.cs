using Dalronia.Collections;

namespace Dalronia.Publisher
{
  /// <summary>
  /// Maps numbers to English ordinal words. Only 1 to 20, the tens and the powers of a thousand are
  /// listed, so other numbers have to be made up from these parts.
  /// </summary>
  internal class OrdinalNameTable : Dalronia.Fonts.NameTable2
	{
    protected override void FillOrdinals()
		{
      _TagNumbers.Add(1, "first");
      _TagNumbers.Add(2, "second");
      _TagNumbers.Add(3, "third");
      _TagNumbers.Add(4, "fourth");
      _TagNumbers.Add(5, "fifth");
      _TagNumbers.Add(6, "sixth");
      _TagNumbers.Add(7, "seventh");
      _TagNumbers.Add(8, "eighth");
      _TagNumbers.Add(9, "ninth");
      _TagNumbers.Add(10, "tenth");
      _TagNumbers.Add(11, "eleventh");
      _TagNumbers.Add(12, "twelfth");
      _TagNumbers.Add(13, "thirteenth");
      _TagNumbers.Add(14, "fourteenth");
      _TagNumbers.Add(15, "fifteenth");
      _TagNumbers.Add(16, "sixteenth");
      _TagNumbers.Add(17, "seventeenth");
      _TagNumbers.Add(18, "eighteenth");
      _TagNumbers.Add(19, "nineteenth");
      _TagNumbers.Add(20, "twentieth");
      _TagNumbers.Add(30, "thirtieth");
      _TagNumbers.Add(40, "fortieth");
      _TagNumbers.Add(50, "fiftieth");
      _TagNumbers.Add(60, "sixtieth");
      _TagNumbers.Add(70, "seventieth");
      _TagNumbers.Add(80, "eightieth");
      _TagNumbers.Add(90, "ninetieth");
      _TagNumbers.Add(100, "hundredth");
      _TagNumbers.Add(1000, "thousandth");
      _TagNumbers.Add(1000000, "millionth");
      _TagNumbers.Add(1000000000, "billionth");
    }
  }
}
