/*
 * Holds an ordered list of font items with an executable flag, as a PostScript array. It converts
 * to and from a six-element transformation matrix and to an int array. Clone copies the list but
 * shares the item objects.
 */
namespace Dalronia.Fonts
{
	using System;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;

	internal sealed class PsArray : ICloneableFontItem
	{
		private bool executable;

		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.Array;
			}
		}

		internal int[] ToIntArray()
		{
			int[] arr = new int[items.Count];
			for (int i = 0; i < items.Count; ++i)
			{
				// Every item must implement INumericObject or the cast throws.
				arr[i] = ((INumericObject)items[i]).AsInt;
			}
			return arr;
		}

		/// <summary>
		/// Needs exactly six numeric items, taken in Matrix constructor order m11, m12, m21, m22,
		/// dx, dy; any other count throws.
		/// </summary>
		internal Matrix ToMatrix()
		{
			if (items.Count != 6) throw new Exception("Error : PSArray::ToCTM()");
			Matrix matrix = new Matrix((float)((INumericObject)items[0]).AsDouble, (float)((INumericObject)items[1]).AsDouble, (float)((INumericObject)items[2]).AsDouble,
				(float)((INumericObject)items[3]).AsDouble, (float)((INumericObject)items[4]).AsDouble, (float)((INumericObject)items[5]).AsDouble);
			return matrix;
		}

		internal static PsArray FromMatrix(Matrix matrix)
		{
			// Starts with six PsNull slots so the indexer can assign each position.
			PsArray array = new PsArray(6, false);
			array[0] = new PsReal(matrix.Elements[0]);
			array[1] = new PsReal(matrix.Elements[1]);
			array[2] = new PsReal(matrix.Elements[2]);
			array[3] = new PsReal(matrix.Elements[3]);
			array[4] = new PsReal(matrix.Elements[4]);
			array[5] = new PsReal(matrix.Elements[5]);
			return array;
		}

		public bool IsExecutable
		{
			get
			{
				return executable;
			}
			set
			{
				executable = value;
			}
		}
		
		private List<ICloneableFontItem> items = new List<ICloneableFontItem>();

		public PsArray(int count, bool isExecutable)
		{
			executable = isExecutable;
			// Padding with the shared PsNull lets indexed assignment work for positions 0 to count
			// - 1.
			for (int i = 0; i < count; ++i)
			{
				items.Add(PsNull.Instance);
			}
		}

		public PsArray(bool isExecutable)
		{
			executable = isExecutable;
		}

		private PsArray(List<ICloneableFontItem> source, bool isExecutable)
		{
			items = new List<ICloneableFontItem>(source);
			executable = isExecutable;
		}

		public ICloneableFontItem Clone()
		{
			return new PsArray(items, executable);
		}

		/// <summary>
		/// Reading past the end returns null where GetItem would throw; writing needs an existing
		/// slot.
		/// </summary>
		public ICloneableFontItem this[int index]
		{
			get
			{
				if (index >= items.Count) return null;
				return items[index];
			}
			set
			{
				items[index] = value;
			}
		}

		// COUNT
		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		// CLEAR
		public void Clear()
		{
			items.Clear();
		}

		// ADD
		public void Add(ICloneableFontItem item)
		{
			items.Add(item);
		}


		public void Insert(int position, ICloneableFontItem item)
		{
			items.Insert(position, item);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public ICloneableFontItem GetItem(int index)
		{
			return items[index];
		}
	}
}
