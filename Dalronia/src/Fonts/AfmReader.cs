/*
 * Reads AFM metrics text from a byte stream as words, whole lines, numbers, booleans and bracketed
 * arrays. Every read method shares a one-byte lookahead (pendingByte with hasPending). A read
 * starts from the pending byte, and a token read ends by skipping spaces and line breaks, so the
 * next token's first byte is pending again. AtNewLine tells whether that skip crossed a line feed.
 * For "C 32 ; WX 250" the calls are ReadRawToken "C", ReadInt 32, ReadSemicolon, ReadRawToken
 * "WX", ReadDouble 250.
 */
namespace Dalronia.Fonts
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;

	internal class AfmReader
	{
		private Stream stream;
		private bool atEnd = false;
		private bool atNewLine = false;
		private int pendingByte = 0;
		private bool hasPending = false;
		/// <summary>
		/// Fixes the decimal separator to '.' so ReadDouble does not depend on the current culture.
		/// </summary>
		private NumberFormatInfo numberFormat = new NumberFormatInfo();
		private StringBuilder buffer = new StringBuilder();

		public AfmReader(Stream stream)
		{
			this.stream = stream;
			numberFormat.NumberDecimalSeparator = ".";
			SkipWhitespace();
		}

		/// <summary>
		/// Word mode stops at a space, tab, CR or LF, while line mode keeps spaces and tabs and
		/// stops only at CR or LF. The stopping byte goes back into the lookahead before whitespace
		/// is skipped, and an empty result at end of input sets AtEnd.
		/// </summary>
		private string ReadToken(bool wholeLine)
		{
			buffer = new StringBuilder();
			int ch = 0;
			if (hasPending)
			{
				ch = pendingByte;
				hasPending = false;
			}
			else
			{
				ch = stream.ReadByte();
			}
			if (wholeLine)
			{
				// Line reads stop at CR or LF.
				while (ch != -1 && ch != '\r' && ch != '\n')
				{
					buffer.Append((char)ch);
					ch = stream.ReadByte();
				}
			}
			else
			{
				while (ch != -1 && ch != '\r' && ch != '\n' && ch != 32 && ch != '\t')
				{
					buffer.Append((char)ch);
					ch = stream.ReadByte();
				}
			}
			if (ch == -1 && buffer.Length == 0)
			{
				atEnd = true;
			}
			pendingByte = ch;
			hasPending = true;
			SkipWhitespace();
			return buffer.ToString();
		}

		/// <summary>
		/// Skips spaces, CR and LF but not tabs, leaving the first other byte (or -1) pending;
		/// AtNewLine is reset first, so it describes only this skip.
		/// </summary>
		private void SkipWhitespace()
		{
			atNewLine = false;
			int ch = 0;
			if (hasPending)
			{
				ch = pendingByte;
				hasPending = false;
			}
			else
			{
				ch = stream.ReadByte();
			}
			while (ch != -1 && (ch == ' ' || ch == '\r' || ch == '\n'))
			{
				if (ch == '\n')
					atNewLine = true;
				ch = stream.ReadByte();
			}
			if (ch == -1)
			{
				atEnd = true;
			}
			hasPending = true;
			pendingByte = ch;
		}

		public void ReadSemicolon()
		{
			int ch;
			if (hasPending)
			{
				ch = pendingByte;
				hasPending = false;
			}
			else
			{
				ch = stream.ReadByte();
			}
			if (ch != ';')
			{
				throw new Exception("Incorrect AFM File");
			}
			SkipWhitespace();
		}

		public string ReadString()
		{
			return ReadToken(true);
		}

		public string ReadRawToken()
		{
			return ReadToken(false);
		}

		/// <summary>
		/// A token starting with '&lt;' is read as hex with its first and last characters dropped,
		/// so "&lt;1F&gt;" gives 31; an empty token gives 0.
		/// </summary>
		public int ReadInt()
		{
			string ss = ReadToken(false);
			if (ss != "")
			{
				if (ss[0] != '<')
					return int.Parse(ss);
				else
					return int.Parse(ss.Substring(1, ss.Length - 2), NumberStyles.HexNumber);
			}
			return 0;
		}

		public double ReadDouble()
		{
			string token = ReadToken(false);
			if (token != "")
			{
				return double.Parse(token, numberFormat);
			}
			return 0;
		}

		public bool ReadBool()
		{
			var bs = ReadToken(false).ToLower();
			if (bs == "true")
				return true;
			if (bs == "false")
				return false;
			throw new Exception("Incorrect AFM File");
		}

		public List<string> ReadArray()
		{
			List<string> arr = new List<string>();
			string token;
			int b;
			// The '[' must be the pending byte, so "[1 2 ]" yields "1" and "2"; the closing "]"
			// must stand alone.
			if (hasPending)
			{
				b = pendingByte;
				hasPending = false;
			}
			else
			{
				b = this.stream.ReadByte();
			}
			if (b != '[')
			{
				throw new Exception("Incorrect Array");
			}
			// The array must close with a standalone "]" token; end of input here is an error.
			while ((token = this.ReadToken(false)) != "]")
			{
				if (token == "" && atEnd)
				{
					throw new Exception("Incorrect Array");
				}
				arr.Add(token);
			}
			return arr;
		}
		public List<double> ReadDoubleArray()
		{
			List<double> arr = new List<double>();
			List<string> tmparr = ReadArray();
			for (int i = 0; i < tmparr.Count; i++)
			{
				arr.Add(double.Parse(tmparr[i], numberFormat));
			}
			return arr;
		}
		public bool AtEnd
		{
			get
			{
				return atEnd;
			}
		}
		public bool AtNewLine
		{
			get
			{
				return atNewLine;
			}
		}
	}
}
