/*
 * Reads compressed SVG: it expands the input stream into memory, wraps the result as an SVG input
 * source and hands it to the output context's resources, returning what they produce. Any failure
 * along the way is swallowed and yields null.
 */
namespace Dalronia.Xml.Svg
{
	using System.IO;
	using Dalronia.IO;
	using Dalronia.Publisher.Input;
	using Dalronia.Publisher.Output;
	using Dalronia.Xml;

	/*
		Svgz input plug-in
	*/
	internal class SvgzInput : IStreamSource, IInputNode
	{
		#region Input plug-in

		public string Name
		{
			get
			{
				return "SVGZ";
			}
		}

		public bool IsVisible
		{
			get
			{
				return true;
			}
		}

		public string[] SupportedTypes
		{
			get
			{
				return extensions;
			}
		}

		public string[] Children
		{
			get
			{
				return mimeTypes;
			}
		}

		private static Stream Decompress(Stream input)
		{
			// The whole decompressed content is buffered in memory and rewound to the start so the
			// SVG reader sees it from the beginning; the wrapper is disposed even when copying
			// fails.
			Stream result = new MemoryStream();
			Stream reader = new Toolkit.Support.Compression.WrapperStream(input) { HeaderRead = false };
			try
			{
				CommonUtilities.WriteTo(reader, result);
			}
			finally
			{
				reader.Dispose();
			}
			result.Position = 0;
			return result;
		}

		public InputDocument Process(InputSource source, IOutputContext context, Log log, BoundingRect bounds)
		{
			InputSource svgSource = null;
			Stream stream = null;
			try
			{
				stream = Decompress(source.GetStream());
				// The id gets a "+z" suffix, so the expanded source carries an id different from
				// the compressed one.
				svgSource = InputSource.Create(stream, source.Location, "image/xml+svg", source.Parent, source.SourceId + "+z", true, source.Owner);
				svgSource.Extension = ".svg";
				return context.Resources.Resources.Append(svgSource, context, log, bounds);
			}
			catch
			{
				// On failure, the stream and source created here are disposed before null is
				// returned; on success neither is disposed here.
				if (stream != null)
					stream.Dispose();
				if (svgSource != null)
					svgSource.Dispose();
			}
			return null;
		}
		private readonly string[] extensions = new string[] { ".svgz" };
		private readonly string[] mimeTypes = new string[] { "image/svgz" };

		#endregion
	}
}
