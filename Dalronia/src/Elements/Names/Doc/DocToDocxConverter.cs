// Written from its caller (LegacyDocInput.Process): turns a binary Word 97-2003 document into the
// parts of a WordprocessingML package for Package.CreateFromParts. It reads the compound file
// (CompoundFileReader), finds the piece table through the file information block and takes the
// main text through Document.Formatting.PieceTable; the text goes over as paragraphs with their tabs
// and breaks. Character and paragraph formatting, tables as tables, and pictures are not carried.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using App.Packaging.CompoundFile;
using Document.Formatting;
using Document.Binary.IO;

namespace Dalronia.Elements.Names.Doc
{
	internal static class DocToDocxConverter
	{
		private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>Adds the package parts, keyed by part name without the leading slash, to parts.</summary>
		public static void Convert(Stream input, ref List<KeyValuePair<string, Stream>> parts)
		{
			CompoundFileReader file = new CompoundFileReader(input);
			byte[] word = file.ReadStream("WordDocument");
			// The file information block: its identifier, the flags (bit 9 picks the table stream,
			// bit 8 marks an encrypted file), the text length and where the piece table lies.
			if (word.Length < 0x1AA || BitConverter.ToUInt16(word, 0) != 0xA5EC)
				throw new InvalidDataException("Not a Word 97-2003 document.");
			ushort flags = BitConverter.ToUInt16(word, 0x0A);
			if ((flags & 0x0100) != 0)
				throw new InvalidDataException("The document is encrypted.");
			byte[] table = file.ReadStream((flags & 0x0200) != 0 ? "1Table" : "0Table");
			FileInformation fileInfo = new FileInformation();
			fileInfo.TextEnd = BitConverter.ToInt32(word, 0x40);
			int textLength = BitConverter.ToInt32(word, 0x4C);
			fileInfo.PieceTableOffset = BitConverter.ToUInt32(word, 0x1A2);
			fileInfo.PieceTableLength = BitConverter.ToUInt32(word, 0x1A6);

			PieceTable pieces = new PieceTable(fileInfo, new DataStream(new MemoryStream(table)));
			List<char> text = pieces.GetAllChars(new DataStream(new MemoryStream(word)));
			if (text.Count > textLength)
				text.RemoveRange(textLength, text.Count - textLength);

			parts.Add(new KeyValuePair<string, Stream>("[Content_Types].xml", new MemoryStream(Encoding.UTF8.GetBytes(
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
				"<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
				"<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
				"<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>"))));
			parts.Add(new KeyValuePair<string, Stream>("_rels/.rels", new MemoryStream(Encoding.UTF8.GetBytes(
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
				"<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>"))));
			parts.Add(new KeyValuePair<string, Stream>("word/document.xml", WriteDocument(text)));
		}

		/// <summary>
		/// Paragraph marks (13), cell and row ends (7) and page breaks (12) end a paragraph; 11 is a
		/// line break and 9 a tab. Field codes (between 19 and 20) are left out and field results
		/// kept; the other control characters mark objects and are dropped.
		/// </summary>
		private static Stream WriteDocument(List<char> text)
		{
			MemoryStream result = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter xml = XmlWriter.Create(result, settings))
			{
				xml.WriteStartElement("w", "document", WordNamespace);
				xml.WriteStartElement("w", "body", WordNamespace);
				StringBuilder run = new StringBuilder();
				xml.WriteStartElement("w", "p", WordNamespace);
				// Each entry is true while its field is still in its code part.
				Stack<bool> fields = new Stack<bool>();
				for (int i = 0; i < text.Count; i++)
				{
					char c = text[i];
					if (c == '\u0013')
					{
						fields.Push(true);
						continue;
					}
					if (c == '\u0014' || c == '\u0015')
					{
						if (fields.Count > 0)
						{
							fields.Pop();
							if (c == '\u0014')
								fields.Push(false);
						}
						continue;
					}
					if (fields.Count > 0 && fields.Peek())
						continue;
					switch (c)
					{
						case '\r':
						case '\u0007':
						case '\u000C':
							WriteRun(xml, run, null);
							if (c == '\u000C')
								WriteRun(xml, run, "page");
							xml.WriteEndElement();
							xml.WriteStartElement("w", "p", WordNamespace);
							break;
						case '\u000B':
							WriteRun(xml, run, "textWrapping");
							break;
						case '\t':
							WriteRun(xml, run, "tab");
							break;
						case '\u001E':
							run.Append('\u2011');
							break;
						case '\u001F':
							run.Append('\u00AD');
							break;
						default:
							if (c >= ' ' && c != '\uFFFE' && c != '\uFFFF')
								run.Append(c);
							break;
					}
				}
				WriteRun(xml, run, null);
				xml.WriteEndElement();
				xml.WriteEndElement();
				xml.WriteEndElement();
			}
			result.Position = 0;
			return result;
		}

		/// <summary>Writes the pending text as a run, followed by a tab or a break of the given type.</summary>
		private static void WriteRun(XmlWriter xml, StringBuilder text, string breakType)
		{
			if (text.Length == 0 && breakType == null)
				return;
			xml.WriteStartElement("w", "r", WordNamespace);
			if (text.Length > 0)
			{
				xml.WriteStartElement("w", "t", WordNamespace);
				xml.WriteAttributeString("xml", "space", null, "preserve");
				xml.WriteString(text.ToString());
				xml.WriteEndElement();
				text.Length = 0;
			}
			if (breakType == "tab")
				xml.WriteElementString("w", "tab", WordNamespace, null);
			else if (breakType != null)
			{
				xml.WriteStartElement("w", "br", WordNamespace);
				if (breakType == "page")
					xml.WriteAttributeString("w", "type", WordNamespace, breakType);
				xml.WriteEndElement();
			}
			xml.WriteEndElement();
		}
	}
}
