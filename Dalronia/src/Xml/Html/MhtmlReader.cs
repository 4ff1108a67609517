// Written from its caller (MhtInputHandler): reads a MIME (MHTML, .mht) web archive. The first part,
// or the one the "start" parameter names, becomes the source that is formatted; the other parts are
// served to it by their Content-Location or Content-ID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dalronia.IO;

namespace Dalronia.Xml.Html
{
    internal class MhtmlReader
    {
        /// <summary>Reads the archive; null when it holds no part.</summary>
        public InputSource ReadPart(InputSource source)
        {
            string text;
            Stream stream = source.GetStream();
            // Code page 28591 (ISO-8859-1) turns each byte into one char and back, so the raw
            // bytes survive until CreatePart and DecodeQuotedPrintable turn them into bytes again.
            // The stream is left open for its owner.
            using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding(28591), false, 4096, true))
                text = reader.ReadToEnd();

            int pos = 0;
            Dictionary<string, string> headers = ReadHeaders(text, ref pos);
            string contentType;
            headers.TryGetValue("content-type", out contentType);
            string boundary = GetParameter(contentType, "boundary");
            string start = GetParameter(contentType, "start");

            List<InputSource> parts = new List<InputSource>();
            Dictionary<string, InputSource> byName = new Dictionary<string, InputSource>(StringComparer.OrdinalIgnoreCase);
            InputSource root = null;
            if (boundary == null)
            {
                // Without a boundary, the whole body after the headers is the single part.
                root = CreatePart(source, headers, text.Substring(pos), byName);
                parts.Add(root);
            }
            else
            {
                string delimiter = "--" + boundary;
                int next = text.IndexOf(delimiter, pos, StringComparison.Ordinal);
                while (next >= 0)
                {
                    int bodyStart = next + delimiter.Length;
                    // A delimiter followed by "--" is the closing one, and nothing after it is
                    // read.
                    if (string.CompareOrdinal(text, bodyStart, "--", 0, 2) == 0)
                        break;
                    // Only a delimiter at the start of a line ends the part. The line break before
                    // it belongs to the delimiter, so partEnd drops a preceding CR as well.
                    int end = text.IndexOf("\n" + delimiter, bodyStart, StringComparison.Ordinal);
                    int partEnd = end < 0 ? text.Length : (end > 0 && text[end - 1] == '\r' ? end - 1 : end);
                    int partPos = bodyStart;
                    SkipLineEnd(text, ref partPos);
                    string part = text.Substring(partPos, Math.Max(0, partEnd - partPos));
                    int headerEnd = 0;
                    Dictionary<string, string> partHeaders = ReadHeaders(part, ref headerEnd);
                    InputSource created = CreatePart(source, partHeaders, part.Substring(headerEnd), byName);
                    parts.Add(created);
                    string id;
                    // Both sides are only trimmed, so angle brackets must match as written.
                    if (start != null && partHeaders.TryGetValue("content-id", out id) && id.Trim() == start.Trim())
                        root = created;
                    // end + 1 lands on the next delimiter itself, so the next round starts there
                    // without another search.
                    next = end < 0 ? -1 : end + 1;
                }
            }
            if (parts.Count == 0)
                return null;
            if (root == null)
                root = parts[0];
            foreach (InputSource part in parts)
            {
                // Every part resolves through the one shared map, so a part may refer to any
                // other, including later ones. An unknown URI yields false.
                part.ResolveRequested += delegate(string uri, InputSource parent, out InputSource result)
                {
                    return byName.TryGetValue(uri, out result);
                };
            }
            return root;
        }

        private static InputSource CreatePart(InputSource archive, Dictionary<string, string> headers, string body, Dictionary<string, InputSource> byName)
        {
            string contentType, encoding, location, id;
            headers.TryGetValue("content-type", out contentType);
            headers.TryGetValue("content-transfer-encoding", out encoding);
            headers.TryGetValue("content-location", out location);
            headers.TryGetValue("content-id", out id);
            // A missing type defaults to text/plain, and parameters such as charset are dropped.
            string mediaType = contentType == null ? "text/plain" : contentType.Split(';')[0].Trim().ToLowerInvariant();

            byte[] data;
            switch ((encoding ?? "").Trim().ToLowerInvariant())
            {
                case "base64":
                    // Line breaks are removed first, and malformed base64 makes Convert throw
                    // FormatException.
                    data = Convert.FromBase64String(body.Replace("\r", "").Replace("\n", "").Trim());
                    break;
                case "quoted-printable":
                    data = DecodeQuotedPrintable(body);
                    break;
                default:
                    data = Encoding.GetEncoding(28591).GetBytes(body);
                    break;
            }

            // A part without Content-Location resolves relative URIs against the archive's own
            // location.
            string baseUri = string.IsNullOrEmpty(location) ? archive.Location : location.Trim();
            InputSource part = InputSource.Create(new MemoryStream(data), baseUri, mediaType, archive, null, true, archive.Owner);
            if (!string.IsNullOrEmpty(location))
                byName[location.Trim()] = part;
            // The key matches a cid: reference, so "<a@b>" is stored as "cid:a@b". A later part
            // with the same key replaces an earlier one.
            if (!string.IsNullOrEmpty(id))
                byName["cid:" + id.Trim().Trim('<', '>')] = part;
            return part;
        }

        /// <summary>Reads header lines (folded lines joined) up to the empty line; names are lower case.</summary>
        private static Dictionary<string, string> ReadHeaders(string text, ref int pos)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string last = null;
            while (pos < text.Length)
            {
                int end = text.IndexOf('\n', pos);
                if (end < 0)
                    end = text.Length;
                string line = text.Substring(pos, end - pos).TrimEnd('\r');
                // Moves past the newline, capped at the end of the text so a last line without one
                // still finishes.
                pos = Math.Min(text.Length, end + 1);
                if (line.Length == 0)
                    break;
                if ((line[0] == ' ' || line[0] == '\t') && last != null)
                {
                    headers[last] += " " + line.Trim();
                    continue;
                }
                int colon = line.IndexOf(':');
                // Lines with no name before a colon are skipped, and a repeated header keeps its
                // last value.
                if (colon <= 0)
                    continue;
                last = line.Substring(0, colon).Trim().ToLowerInvariant();
                headers[last] = line.Substring(colon + 1).Trim();
            }
            return headers;
        }

        private static string GetParameter(string header, string name)
        {
            if (header == null)
                return null;
            foreach (string piece in header.Split(';'))
            {
                int eq = piece.IndexOf('=');
                if (eq > 0 && string.Equals(piece.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return piece.Substring(eq + 1).Trim().Trim('"');
            }
            return null;
        }

        private static void SkipLineEnd(string text, ref int pos)
        {
            while (pos < text.Length && text[pos] != '\n')
                pos++;
            if (pos < text.Length)
                pos++;
        }

        private static byte[] DecodeQuotedPrintable(string body)
        {
            MemoryStream result = new MemoryStream();
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                // An '=' before a line break is a soft break and is removed together with its
                // CR/LF. An '=' with two hex digits becomes one byte, e.g. "=3D" gives 0x3D. Any
                // other '=' is kept as it is.
                if (c == '=' && i + 1 < body.Length)
                {
                    if (body[i + 1] == '\n' || body[i + 1] == '\r')
                    {
                        i++;
                        if (body[i] == '\r' && i + 1 < body.Length && body[i + 1] == '\n')
                            i++;
                        continue;
                    }
                    if (i + 2 < body.Length && Uri.IsHexDigit(body[i + 1]) && Uri.IsHexDigit(body[i + 2]))
                    {
                        result.WriteByte(Convert.ToByte(body.Substring(i + 1, 2), 16));
                        i += 2;
                        continue;
                    }
                }
                result.WriteByte((byte)c);
            }
            return result.ToArray();
        }
    }
}
