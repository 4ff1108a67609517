/*
 * Represents one input resource (a local file, a web response, inline base64 data or a
 * caller-supplied stream) as a stream plus its absolute base URI, content type and an identity
 * string used for equality. Static factories resolve a location against the parent source's URI,
 * or against the current directory when there is no parent, then open it and build the instance.
 * Web bodies are read on a worker thread by the UriResolver, and the first call to GetStream or
 * ContentType waits for that work and adopts its result. Sources made from a parent share the
 * parent's ImageLoader, which only the root source disposes, and a source closes its stream on
 * dispose only when OwnsStream is set.
 */
using System;
using System.Xml;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Xsl;

using Dalronia.Publisher.Logs;

namespace Dalronia.IO
{
	internal sealed class InputSource : IDisposable
	{
		public bool IsResolved;
		Stream                 _stream;

		private readonly UriResolver _cache;
		public bool OwnsStream;

		private readonly InputSource _parent;

		private readonly Uri _baseUri;
		private bool _hasExtension;
		private string _contentType;

		/// <summary>
		/// Non-null while a web body is still being read on the thread pool; _stream stays null
		/// until GetStream or ContentType consumes this result.
		/// </summary>
		private IAsyncResult _asyncResult;
		private readonly string _id;
		private object _tag;
		private ImageLoader _sharedState;
		private bool _isMarked;
		private string _extension;
		public event UriResolveHandler ResolveRequested;
		bool _disposed;

		internal InputSource(Stream stream, Uri baseUri, string contentType, InputSource parent, string id, bool takesOwnership, bool hasExtension, UriResolver cache)
		{
			_stream = stream;
			_contentType = contentType;
			_parent = parent;
			OwnsStream = takesOwnership;
			_cache = cache;
			_hasExtension = hasExtension;
			// A root source starts a new ImageLoader; children reuse the parent's, so the whole
			// tree shares one instance.
			_sharedState = (parent == null ? new ImageLoader() : parent._sharedState);
			_asyncResult = null;
			_baseUri = baseUri;

			if(string.IsNullOrEmpty(id))
				_id = _baseUri.AbsoluteUri.ToLower();
			else
				_id = string.Format("{0}#{1}", _baseUri.AbsoluteUri.ToLower(), id);
		}

		/// <summary>
		/// Used for web sources whose body is still downloading: there is no stream yet, ownership
		/// is taken in advance, and the URI is required because the identity is built from it.
		/// </summary>
		internal InputSource(InputSource parent, Uri baseUri, IAsyncResult asyncResult, UriResolver cache)
		{
			if(baseUri == null) throw new ArgumentNullException("baseUri");

			_baseUri = baseUri;

			_sharedState = (parent == null ? new ImageLoader() : parent._sharedState);

			_id = baseUri.AbsoluteUri.ToLower();
			_parent = parent;
			_asyncResult = asyncResult;
			_cache = cache;
			OwnsStream = true;
			_hasExtension = false;
		}

		/// <summary>
		/// Resolves baseUri against the parent, rejects file URIs and performs the request
		/// synchronously; only copying the response body is handed to the resolver's thread-pool
		/// work item.
		/// </summary>
		public static InputSource CreateFromWebUri(string baseUri, string contentType, InputSource parent, UriResolver cache)
		{
			if(string.IsNullOrEmpty(baseUri))
				throw new ArgumentException("baseUri can't be null or empty.");

			if(cache == null)
				throw new ArgumentNullException("cache");

			Uri uri = ResolveUri(baseUri, parent);

			if (uri.IsFile)
				throw new InvalidOperationException("baseUri represent local file.");

			WebRequest webRequest = WebRequest.Create(uri);

			WebResponse webResponse = webRequest.GetResponse();

			IAsyncResult asyncResult = cache.BeginCreateSource(null, null, uri, contentType, parent, webResponse);

			return new InputSource(parent, uri, asyncResult, cache);
		}

		/// <summary>
		/// Opens the resolved local path read-only; the new source owns the file stream and has
		/// HasExtension set, so Extension is taken from the path.
		/// </summary>
		public static InputSource CreateFromFile(string filename, InputSource parent, UriResolver cache)
		{
			if(string.IsNullOrEmpty(filename))
				throw new ArgumentException("baseUri can't be null or empty.");

			Uri uri = ResolveUri(filename, parent);

			if (!uri.IsFile)
				throw new InvalidOperationException("baseUri doesn't represent local file.");

			FileStream file = new FileStream(uri.LocalPath, FileMode.Open, FileAccess.Read);
			return new InputSource(file, uri, string.Empty, parent, string.Empty, true, true, cache);
		}

		/// <summary>
		/// Accepts either a "data:" URI with a base64 marker or bare base64 text. For
		/// "data:image/png;base64,AAAA", "base64" is found at index 15 and the ';' before it ends
		/// the type span at 14, so the content type is "image/png" (used only when none was
		/// passed). Removing the first 22 characters, through the comma after the marker, leaves
		/// "AAAA" to decode.
		/// </summary>
		public static InputSource CreateFromData(string data, string contentType, string id, InputSource parent, UriResolver cache)
		{
			if(data.StartsWith("data:"))
			{
				if(parent == null)
					throw new ArgumentNullException("parent");

				int n = data.IndexOf("base64");
				if(n > 0)
				{
					int len = n;
					if (data[n - 1] == ';')
						len--;
					if (string.IsNullOrEmpty(contentType))
						contentType = data.Substring(5, len - 5).ToLower();
					MemoryStream stream = new MemoryStream(Convert.FromBase64String(data.Remove(0, n + 7)));
					// The id passed on is the parent's URI text followed by id, so the constructor
					// stores the lower-cased parent URI, "#", then this string; the source itself
					// keeps the parent's base URI.
					string myId = string.Format("{0}{1}", parent._baseUri, id);
					return new InputSource(stream, parent._baseUri, contentType, parent, myId, true, false, cache);
				}
			}

			// A "data:" string without "base64" after its first character also lands here; its ':'
			// is not base64, so decoding fails and the caller gets the ArgumentException below.
			try
			{
				MemoryStream stream = new MemoryStream(Convert.FromBase64String(data));
				string myId = string.Format("{0}{1}", parent._baseUri, id);
				return new InputSource(stream, parent._baseUri, contentType, parent, myId, true, false, cache);
			}
			catch(Exception)
			{
				throw new ArgumentException("data doesn't represent base64.");
			}
		}

		/// <summary>
		/// The parent's ResolveRequested handlers get the first chance, and a hit returns that
		/// existing source rewound to position 0 rather than a new one. Otherwise a file URI is
		/// opened directly and anything else is requested over the web, with the body read
		/// asynchronously.
		/// </summary>
		public static InputSource CreateFromLocation(string baseUri, string contentType, InputSource parent, UriResolver cache)
		{
			InputSource src;

			if(parent != null && parent.TryResolve(baseUri, parent, out src))
			{
				src.ResetPosition();

				return src;
			}

			Uri uri = ResolveUri(baseUri, parent);

			if (uri.IsFile)
			{
				FileStream file = new FileStream(uri.LocalPath, FileMode.Open, FileAccess.Read);
				return new InputSource(file, uri, string.Empty, parent, string.Empty, true, true, cache);
			}

			WebRequest webRequest = WebRequest.Create(uri);

			WebResponse webResponse = webRequest.GetResponse();

			IAsyncResult asyncResult = cache.BeginCreateSource(null, null, uri, contentType, parent, webResponse);

			return new InputSource(parent, uri, asyncResult, cache);
		}

		/// <summary>
		/// Wraps Create and turns the listed I/O, web and argument exceptions into a warning that
		/// carries the message and the input string, then returns null; any other exception type
		/// propagates. Null also comes back for "wordml:" input, without a warning.
		/// </summary>
		public static InputSource CreateOrLog(string data, string contentType, InputSource parent, string id, UriResolver cache, Log log)
		{
			InputSource src = null;

			try
			{
				src = Create(data, contentType, parent, id, cache);
			}
			catch (FileNotFoundException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (DirectoryNotFoundException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (NotSupportedException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (UnauthorizedAccessException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (WebException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (ArgumentException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}
			catch (FormatException ex)
			{
				log.Warning(APLogWarningType.Unknown, ex.Message, data);
			}

			return src;
		}

		/// <summary>
		/// Dispatches on the scheme prefix. Inline "data:" needs a non-empty id, since data sources
		/// all take the parent's URI and the id is what tells them apart. "wordml:" yields null,
		/// and everything else goes through the resolver's overridable CreateSource.
		/// </summary>
		public static InputSource Create(string uri, string contentType, InputSource parent, string id, UriResolver cache)
		{
			if(uri.StartsWith("data:"))
			{
				if (string.IsNullOrEmpty(id))
					throw new ArgumentException("id");

				return CreateFromData(uri, contentType, id, parent, cache);
			}

			if(uri.StartsWith("wordml:"))
				return null;

			return cache.CreateSource(uri, contentType, parent);
		}

		public static InputSource Create(Stream stream, string baseUri, string contentType, InputSource parent, string id, bool takesOwnership, UriResolver cache)
		{
			// Without an id, a counter-based one is made: UnnamedCount 10 gives "#unknown-00A" and
			// moves the counter to 11, so unnamed streams under one URI still get distinct
			// identities.
			if (string.IsNullOrEmpty(id))
				id = string.Format("#unknown-{0:X3}", cache.UnnamedCount++);

			Uri uri = ResolveUri(baseUri, parent);
			return new InputSource(stream, uri, contentType, parent, id, takesOwnership, false, cache);
		}

		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		public static Uri ResolveUri(string uri, InputSource parent)
		{
			Uri parentUri;
			if (parent == null) 
				parentUri = new Uri(Path.Combine(Directory.GetCurrentDirectory(), "temp"));
			else 
				parentUri = parent._baseUri;
			return new Uri(parentUri, uri);
		}

		/// <summary>
		/// Same rule with the base given as a string; a null or empty base falls back to the
		/// current directory.
		/// </summary>
		public static Uri ResolveUri(string uri, string parentUri)
		{
			Uri parentUriS;
			if (string.IsNullOrEmpty(parentUri)) 
				parentUriS = new Uri(Path.Combine(Directory.GetCurrentDirectory(), "temp"));
			else 
				parentUriS = new Uri(parentUri);
			return new Uri(parentUriS, uri);
		}

		/// <summary>
		/// Blocks on a pending web fetch, rethrows any exception from that work, and adopts the
		/// stream and content type of the source the worker built; later calls just return the
		/// stored stream, which may be null.
		/// </summary>
		public Stream GetStream()
		{
			if (_asyncResult != null)
			{
				InputSource src = _cache.EndCreateSource(_asyncResult);
				_stream = src._stream;
				_contentType = src.ContentType;
				_asyncResult = null;
			}
			return _stream;
		}

		/// <summary>
		/// A non-seekable stream is copied into memory in 2048-byte chunks; the original is
		/// disposed only if owned, and the copy is always owned. In every case the stream ends at
		/// position 0.
		/// </summary>
		public void EnsureSeekable()
		{
			if (GetStream() == null)
				return;

			if (!_stream.CanSeek)
			{
				MemoryStream mem = new MemoryStream();
				byte[] data = new byte[2048];
				int read;
				while ((read = _stream.Read(data, 0, data.Length)) != 0)
					mem.Write(data, 0, read);
				if (OwnsStream)
					_stream.Dispose();
				_stream = mem;
				OwnsStream = true;
			}
			_stream.Position = 0;
		}

		public UriResolver Owner
		{
			get
			{
				return _cache;
			}
		}

		public InputSource Parent
		{
			get
			{
				return _parent;
			}
		}

		/// <summary>
		/// Local files report an OS path, anything else the absolute URI text.
		/// </summary>
		public string Location
		{
			get
			{
				if (_baseUri.IsFile)
					return _baseUri.LocalPath;

				return _baseUri.AbsoluteUri;
			}
		}

		/// <summary>
		/// Like GetStream, reading this first completes any pending fetch, so the header-derived
		/// type becomes visible only after the download finishes.
		/// </summary>
		public string ContentType
		{
			get
			{
				if (_asyncResult != null)
				{
					InputSource src = _cache.EndCreateSource(_asyncResult);
					_stream = src._stream;
					_contentType = src.ContentType;
					_asyncResult = null;
				}
				return _contentType;
			}
			set
			{
				_contentType = value;
			}
		}

		public bool HasExtension
		{
			get
			{
				return _hasExtension;
			}
		}

		/// <summary>
		/// An explicitly set value wins; otherwise the extension comes from the URI with its dot,
		/// such as ".png". Web, data and plain stream sources are created without the flag and
		/// return empty until a value is set.
		/// </summary>
		public string Extension
		{
			get
			{
				if(!HasExtension)
					return string.Empty;

				string ext = _extension;
				if (ext == null)
				{
                    if (!Path.HasExtension(_baseUri.AbsoluteUri))
                        return string.Empty;
					ext = Path.GetExtension(_baseUri.AbsoluteUri);
				}
				return ext;
			}
			set
			{
				_hasExtension = true;
				_extension = value;
			}
		}

		public string SourceId
		{
			get
			{
				return _id;
			}
		}

		public ImageLoader SharedState
		{
			get
			{
				return _sharedState;
			}
			set
			{
				_sharedState = value;
			}
		}

		public bool IsMarked
		{
			get
			{
				return _isMarked;
			}
			set
			{
				_isMarked = value;
			}
		}

		/// <summary>
		/// Used when an existing source is handed out again, so the next reader starts at the
		/// beginning; non-seekable streams are left where they are.
		/// </summary>
		internal void ResetPosition()
		{
			if(_stream != null && _stream.CanSeek)
				_stream.Position = 0L;
		}

		/// <summary>
		/// With several handlers attached, the return value and out value are those of the last
		/// handler invoked, as with any multicast delegate.
		/// </summary>
		public bool TryResolve(string uri, InputSource parent, out InputSource result)
		{
			UriResolveHandler handler = ResolveRequested;
			if (handler != null)
				return handler(uri, parent, out result);

			result = null;
			return false;
		}

		/// <summary>
		/// Compiles the stylesheet source with document() and script enabled and DTDs allowed, runs
		/// it over this source's XML, and replaces this stream with the UTF-8 result held in
		/// memory. Each reader closes its input only when that source owns it, and the writer
		/// leaves the memory stream open so it can be rewound and kept.
		/// </summary>
		public void ApplyXSLT(InputSource xslt, Log aLog)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			XsltSettings settings = new XsltSettings(true, true);
			XmlResolver resolver = new XmlSecureResolver(new XmlUrlResolver(), Assembly.GetExecutingAssembly().Evidence);
			XmlReader reader = null;
			try
			{
				XmlReaderSettings xr = new XmlReaderSettings { 
					ProhibitDtd = false, 
					CloseInput = xslt.OwnsStream,
					XmlResolver = null
				};
				reader = XmlReader.Create(xslt.GetStream(), xr, xslt._baseUri.OriginalString);
				transform.Load(reader, settings, resolver);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}

			MemoryStream mem;
			XmlWriter writer = null;
			reader = null;
			try
			{
				XmlReaderSettings xr = new XmlReaderSettings();
				xr.ProhibitDtd = false;
				xr.CloseInput = OwnsStream;
				xr.XmlResolver = null;
				reader = XmlReader.Create(GetStream(), xr, _baseUri.OriginalString);
				mem = new MemoryStream();
				XmlWriterSettings xw = new XmlWriterSettings { 
					CloseOutput = false, 
					Encoding = Encoding.UTF8,
					ConformanceLevel = ConformanceLevel.Auto
				};
				writer = XmlWriter.Create(mem, xw);
				XsltArgumentList arguments = new XsltArgumentList();
				transform.Transform(reader, arguments, writer, resolver);
				writer.Flush();
				mem.Position = 0;
			}
			finally
			{
				if (reader != null)
					reader.Close();
				if (writer != null)
					writer.Close();
			}
			// If the previous stream was owned, its reader has already closed it; the new one is
			// always owned.
			_stream = mem;
			OwnsStream = true;
		}

		/// <summary>
		/// Only a root source disposes the shared ImageLoader, because its children hold the same
		/// instance.
		/// </summary>
		public void Dispose()
		{
			if (_sharedState != null && _parent == null)
			{
				_sharedState.Dispose();
				_sharedState = null;
			}
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void Close()
		{
			Dispose();
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
				// Calling GetStream here waits for any pending download, so the fetched stream is
				// closed too.
				if (disposing && OwnsStream && GetStream() != null)
				{
					_stream.Close();
					_stream = null;
				}
			}
		}

		/// <summary>
		/// Equality compares SourceId strings, not streams or object references.
		/// </summary>
		public override bool Equals(object obj)
		{
			InputSource u = obj as InputSource;
			return (u != null) && (_id.Equals(u._id));
		}

		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode(_id);
		}
	}
}
