/*
 * Fills the inherited Names table with English ordinal words keyed by their numbers.
 */
using Dalronia.Collections;

namespace Dalronia.Publisher
{
  internal class OrdinalNameTable : OrdinalWordTable
	{
    protected override void FillNames()
		{
      // Every number from 1 to 20 has its own entry, because these words are irregular.
      Names.Add(1, "first");
      Names.Add(2, "second");
      Names.Add(3, "third");
      Names.Add(4, "fourth");
      Names.Add(5, "fifth");
      Names.Add(6, "sixth");
      Names.Add(7, "seventh");
      Names.Add(8, "eighth");
      Names.Add(9, "ninth");
      Names.Add(10, "tenth");
      Names.Add(11, "eleventh");
      Names.Add(12, "twelfth");
      Names.Add(13, "thirteenth");
      Names.Add(14, "fourteenth");
      Names.Add(15, "fifteenth");
      Names.Add(16, "sixteenth");
      Names.Add(17, "seventeenth");
      Names.Add(18, "eighteenth");
      Names.Add(19, "nineteenth");
      Names.Add(20, "twentieth");
      // Above twenty only the round tens are listed, followed by 100, 1000, one million and one
      // billion; 1000000000 still fits in an int key.
      Names.Add(30, "thirtieth");
      Names.Add(40, "fortieth");
      Names.Add(50, "fiftieth");
      Names.Add(60, "sixtieth");
      Names.Add(70, "seventieth");
      Names.Add(80, "eightieth");
      Names.Add(90, "ninetieth");
      Names.Add(100, "hundredth");
      Names.Add(1000, "thousandth");
      Names.Add(1000000, "millionth");
      Names.Add(1000000000, "billionth");
    }
  }
}
