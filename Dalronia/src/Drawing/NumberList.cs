using System;

namespace Dalronia.Drawing
{
	/// <summary>
	/// Fixed-length list of doubles that is parsed from text, printed space-separated and compared
	/// element by element. Constructors copy their input, and a null input yields a one-element
	/// list holding 0 rather than an empty list.
	/// </summary>
	class NumberList : IEquatable<NumberList>
	{
		private double[] values;

		public NumberList(double[] values)
		{
			if (values == null)
			{
				this.values = new double[1];
			}
			else
			{
				this.values = new double[values.Length];
				values.CopyTo(this.values, 0);
			}
		}
		/// <summary>
		/// Copies values and appends v, so {1, 2} with v = 3 gives 1 2 3; with null values the list
		/// is just {0} and v is not stored.
		/// </summary>
		public NumberList(double[] values, double v)
		{
			if (values == null)
			{
				this.values = new double[1];
			}
			else
			{
				this.values = new double[values.Length+1];
				values.CopyTo(this.values, 0);
				this.values[this.values.Length - 1] = v;
			}
		}

		public NumberList()
		{
			this.values = new double[1];
		}
		/// <summary>
		/// Returns the internal array itself, so writing through it changes this list.
		/// </summary>
		public double[] Values
		{
			get
			{
				return this.values;
			}
		}
		public override string ToString()
		{
			TextBuilder sb = new TextBuilder();
			for (int i = 0; i < values.Length; ++i)
			{
				sb.Append(values[i]);
				if (i != values.Length - 1)
				{
					sb.Append(' ');
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// Reads doubles until TryParseDouble fails and succeeds only if pos has reached the end of
		/// input; on failure result is the default one-zero list. An input of length 0 passes the
		/// end check while pos is still 0 and gives an empty list.
		/// </summary>
		public static bool TryParse(string input, out NumberList result)
		{
			result = new NumberList();
			NumberReader parser = (NumberReader)input;
			int pos = 0;
			System.Collections.Generic.List<double> sl = new System.Collections.Generic.List<double>();
			double v;
			while (parser.TryParseDouble(ref pos, out v))
			{
				sl.Add(v);
			}
			if (pos != input.Length)
			{
				return false;
			}
			result = new NumberList(sl.ToArray());
			return true;

		}
		/// <summary>
		/// other must be non-null. Because elements are compared with !=, a NaN element never
		/// matches, so a list containing NaN is unequal even to itself.
		/// </summary>
		public bool Equals(NumberList other)
		{
			if (this.values.Length != other.values.Length)
			{
				return false;
			}
			for (int i = 0; i < this.values.Length; ++i)
			{
				if (this.values[i] != other.values[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
