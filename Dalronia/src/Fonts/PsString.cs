/*
 * Holds text as a font item of type String, with a flag marking data read from a stream as binary.
 */
namespace Dalronia.Fonts
{
	using System;
	using System.IO;

	internal sealed class PsString : ICloneableFontItem
	{
		private bool isBinary;
		private string text;
		
		/// <summary>
		/// Matches a PsName or a PsString with the same text; the hash also uses only the text, so
		/// it agrees with PsName's hash.
		/// </summary>
		public override bool Equals(object obj)
		{
			PsName name = obj as PsName;
			PsString str = obj as PsString;
			if (name == null && str == null) return false;
			if (name != null) return text.Equals(name.Value);
			return text.Equals(str.Value);
		}
		
		public override int GetHashCode()
		{
			return text.GetHashCode();
		}
		
		public PdfObjectType Type
		{
			get
			{
				return PdfObjectType.String;
			}
		}
		
		public bool IsBinary
		{
			get
			{
				return isBinary;
			}
		}
		
		public char this[int index]
		{
			get
			{
				return text[index];
			}
		}
		
		public PsString(string value)
		{
			text = value;
		}
		
		public PsString(string value, bool isBinary)
		{
			text = value;
			this.isBinary = isBinary;
		}
		
		/// <summary>
		/// Reads the whole stream from position 0 and marks the result binary.
		/// </summary>
		public PsString(Stream stream)
		{
			byte[] arr = new byte[stream.Length];
			stream.Position = 0;
			stream.Read(arr, 0, (int)stream.Length);
			text = CommonUtilities.BytesToString(arr);
			isBinary = true;
		}
		
		public ICloneableFontItem Clone()
		{
			return new PsString(text);
		}
		
		public PsString(byte[] value)
		{
			text = CommonUtilities.BytesToString(value);
		}
		
		public string Value
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
		
		public override string ToString()
		{
			return text;
		}
		
		/// <summary>
		/// Each character becomes one byte from its low 8 bits, the same mapping PsStream uses for
		/// strings.
		/// </summary>
		public byte[] GetBytes()
		{
			int lenght;
			byte[] bytes = new byte[lenght = text.Length];
			for (int i = 0; i < lenght; ++i)
			{
				bytes[i] = (byte)text[i];
			}
			return bytes;
		}
	}
}
