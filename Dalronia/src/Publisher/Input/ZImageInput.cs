/*
 * Handles .wmz and .emz input by decompressing it into memory and passing the result back through
 * output.Resources.Resources.Append as a new input source with the matching uncompressed type. The
 * new source keeps the original location, parent and owner, and its id gains a +z suffix. Process
 * turns any failure into a null result, and IsVisible is false.
 */
namespace Dalronia.Publisher.Input
{
    using System;
    using System.IO;

    internal class ZImageInput : IStreamSource, IInputNode
    {
        private readonly string[] extensions = { ".wmz", ".emz" };
        private readonly string[] mimeTypes = { "image/wmz", "image/emz" };

        /// <summary>
        /// Copies the whole decompressed stream into a MemoryStream and rewinds it to position 0,
        /// so the next reader starts at the beginning. Only the wrapper is disposed here; the
        /// caller owns the returned copy.
        /// </summary>
        private static Stream Decompress(Stream compressed)
        {
            Stream copy = new MemoryStream();
            using (Stream stream = new Toolkit.Support.Compression.WrapperStream(compressed) { HeaderRead = false })
            {
                CommonUtilities.WriteTo(stream, copy);
            }
            copy.Position = 0L;
            return copy;
        }

        public InputDocument Process(Dalronia.IO.InputSource source, Publisher.Output.IOutputContext output, Log log, BoundingRect options)
        {
            Dalronia.IO.InputSource sourceDoc = null;
            Stream stream = null;
            try
            {
                stream = Decompress(source.GetStream());
                string contentType = null;
                string extension = null;
                // Lowercases before matching, so image/WMZ becomes image/wmf. Any other or empty
                // type leaves contentType null.
                if (!string.IsNullOrEmpty(source.ContentType))
                {
                    switch (source.ContentType.ToLower())
                    {
                        case "image/wmz":
                            contentType = "image/wmf";
                            break;

                        case "image/emz":
                            contentType = "image/emf";
                            break;
                    }
                }
                // Lowercases the extension in the same way, so .EMZ becomes .emf. An unknown
                // extension leaves extension null, and the check below then keeps the new source's
                // default extension.
                if (!string.IsNullOrEmpty(source.Extension))
                {
                    switch (source.Extension.ToLower())
                    {
                        case ".wmz":
                            extension = ".wmf";
                            break;

                        case ".emz":
                            extension = ".emf";
                            break;
                    }
                }
                // new Uri throws if Location is null or not an absolute URI, and the catch below
                // handles that exception like any other failure.
                sourceDoc = new Dalronia.IO.InputSource(stream, new Uri(source.Location), contentType, source.Parent, source.SourceId + "+z", true, false, source.Owner);
                if (!string.IsNullOrEmpty(extension))
                {
                    sourceDoc.Extension = extension;
                }
                return output.Resources.Resources.Append(sourceDoc, output, log, options);
            }
            catch
            {
                // Every exception is swallowed here. Both streams are disposed and Process falls
                // through to return null, so callers get null instead of an error.
                if (stream != null)
                {
                    stream.Dispose();
                }
                if (sourceDoc != null)
                {
                    sourceDoc.Dispose();
                }
            }
            return null;
        }

        public string Name
        {
            get
            {
                return "ZImage";
            }
        }

        /// <summary>
        /// Hidden, so it is not listed alongside visible inputs such as WmfInput.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return false;
            }
        }

        public string[] SupportedTypes
        {
            get
            {
                return this.extensions;
            }
        }

        public string[] Children
        {
            get
            {
                return this.mimeTypes;
            }
        }
    }
}
