/*
 * Turns URI strings into InputSource objects, and supplies read, write and listing helpers that
 * prefer caller hooks over the file system. CreateSource tries, in order, the parent's resolve
 * handlers, the OnGetUriStream hook, a local file (retrying with percent escapes decoded) and
 * finally a web request. For web requests the response is obtained synchronously, but its body is
 * copied on a thread-pool thread. AsyncSourceResult carries the request data there and brings the
 * result or exception back, and InputSource waits on it through EndCreateSource.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Xml.Xsl;
using System.Threading;

using Dalronia.Publisher.Logs;

using System.Xml.Schema;

namespace Dalronia.IO
{
	internal class UriResolver
	{
		public delegate bool GetUriStreamHandler(string fullUri, out Stream stream);
		private readonly bool _synchronized;
		internal int UnnamedCount;
		private GetUriStreamHandler _onGetUriStream;

		public delegate bool GetDirFilesHandler(string dirName, out string[] files);
		private GetDirFilesHandler _onGetDirFiles;

		public UriResolver(bool isSynchronized)
		{
			_synchronized = isSynchronized;
		}

		public bool Synchronized
		{
			get
			{
				return _synchronized;
			}
		}

		/// <summary>
		/// The stream hook receives the absolute URI, and when it returns true its stream is owned
		/// by the new source.
		/// </summary>
		public virtual InputSource CreateSource(string uri, string contentType, InputSource parent)
		{
			InputSource src;
			if (parent != null && parent.TryResolve(uri, parent, out src))
			{
				src.ResetPosition();
				return src;
			}

			Uri uriX = InputSource.ResolveUri(uri, parent);

			Stream stream;
			if(_onGetUriStream != null && _onGetUriStream(uriX.AbsoluteUri, out stream))
			{
				return new InputSource(stream, uriX, contentType, parent, null, true, true, this);
			}

			if (uriX.IsFile)
			{
				FileStream file;
				if (File.Exists(uriX.LocalPath))
				{
					file = new FileStream(uriX.LocalPath, FileMode.Open, FileAccess.Read);
				} else
				{
					// A missing path without '%' fails at once. With one, escapes left in the path
					// are decoded and the decoded file is opened, while the source keeps the
					// original URI and the error message shows the undecoded path.
					if(uriX.LocalPath.IndexOf('%') == -1)
					{
						throw new FileNotFoundException(string.Format("Could not find file '{0}'.", uriX.LocalPath));
					}

					string path = UnescapeLocalPath(uriX.LocalPath);
					if(!File.Exists(path))
					{
						throw new FileNotFoundException(string.Format("Could not find file '{0}'.", uriX.LocalPath));
					}
					file = new FileStream(path, FileMode.Open, FileAccess.Read);
				}
				return new InputSource(file, uriX, contentType, parent, null, true, true, this);
			}
			else
			{
				WebRequest webRequest = WebRequest.Create(uriX.AbsoluteUri);

				WebResponse webResponse = webRequest.GetResponse();

				IAsyncResult asyncResult = BeginCreateSource(null, null, uriX, contentType, parent, webResponse);

				return new InputSource(parent, uriX, asyncResult, this);
			}
		}

		/// <summary>
		/// Each "%" followed by two hex digits becomes the single char with that value, so
		/// "a%41%zz" gives "aA%zz"; invalid or truncated escapes stay literal. Bytes are not
		/// combined, so a multi-byte UTF-8 escape becomes several chars.
		/// </summary>
		internal static string UnescapeLocalPath(string path)
		{
			if(path.IndexOf('%') == -1)
			{
				return path;
			}

			StringBuilder builder = new StringBuilder(path.Length);

			for(int i = 0; i < path.Length; i++)
			{
				if(path[i] == '%')
				{
					if(i + 2 < path.Length)
					{
						int value =  SafeFromHex(path[i + 1], path[i + 2]);
						if(value != -1)
						{
							builder.Append((char)value);
							i += 2;
							continue;
						}
					}
				} 

				builder.Append(path[i]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Combines the two digits as high*16+low, so '4','1' gives 65; the result is -1 if either
		/// is not hex.
		/// </summary>
		private static int SafeFromHex(char left, char right)
		{
			int hight = SafeFromHexNibble(left);
			int low = SafeFromHexNibble(right);

			if(hight == -1 || low == -1)
			{
				return -1;
			}

			return (hight << 4) + low;
		}

		/// <summary>
		/// Returns 0 to 15 for a hex digit of either case ('c' and 'C' both give 12) and -1 for
		/// anything else.
		/// </summary>
		private static int SafeFromHexNibble(char n)
		{
			switch(n)
			{
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					return n - '0';
				case 'a':
				case 'b':
				case 'c':
				case 'd':
				case 'e':
				case 'f':
					return 10 + n - 'a';
				case 'A':
				case 'B':
				case 'C':
				case 'D':
				case 'E':
				case 'F':
					return 10 + n - 'A';
			}
			return -1;
		}

		/// <summary>
		/// Without a given content type, the header's value up to any ';' is used, so "text/html;
		/// charset=utf-8" yields "text/html". The whole body is copied into memory in 512-byte
		/// chunks, the response is closed, and the new source owns the rewound copy.
		/// </summary>
		public InputSource CreateFromResponse(Uri uri, string contentType, InputSource parent, WebResponse webResponse)
		{
			Stream stream;

			if (string.IsNullOrEmpty(contentType))
			{
				int n = webResponse.ContentType.IndexOf(';');
				if (n == -1)
					contentType = webResponse.ContentType;
				else
					contentType = webResponse.ContentType.Substring(0, n);
			}

			// A positive ContentLength presizes the buffer; an unknown length (-1) or zero starts
			// at capacity 1 and grows.
			if (webResponse.ContentLength > 0L)
			{
				Stream source = webResponse.GetResponseStream();
				stream = new MemoryStream((int)webResponse.ContentLength);
				byte[] buf = new byte[512];
				int cnt;
				while ((cnt = source.Read(buf, 0, buf.Length)) != 0)
				{
					stream.Write(buf, 0, cnt);
				}
				source.Close();
			}
			else
			{
				Stream source = webResponse.GetResponseStream();
				stream = new MemoryStream(Math.Max(1, (int)webResponse.ContentLength));
				byte[] buf = new byte[512];
				int cnt;
				while ((cnt = source.Read(buf, 0, buf.Length)) != 0)
				{
					stream.Write(buf, 0, cnt);
				} 
				source.Close();
			}
			webResponse.Close();

			stream.Position = 0L;
				
			return new InputSource(stream, uri, contentType, parent, String.Empty, true, false, this);
		}

		/// <summary>
		/// Blocks until the worker has finished and rethrows its exception; a result not created by
		/// BeginCreateSource fails the cast.
		/// </summary>
		public InputSource EndCreateSource(IAsyncResult asyncResult)
		{
			AsyncSourceResult iaResult = (AsyncSourceResult)asyncResult;

			return iaResult.WaitForResult();
		}

		/// <summary>
		/// Returns at once; the response body is read in CreateStreamFromResponseCallback on a pool
		/// thread.
		/// </summary>
		public IAsyncResult BeginCreateSource(
			AsyncCallback callback, object asyncState, 
			Uri uri, string contentType, InputSource parent, WebResponse webResponse)
		{
			AsyncSourceResult iaResult = 
				new AsyncSourceResult(callback, asyncState, uri, contentType, parent, webResponse);

			ThreadPool.QueueUserWorkItem(new WaitCallback(CreateStreamFromResponseCallback), iaResult);

			return iaResult;
		}

		/// <summary>
		/// Any exception is stored in the result instead of escaping on the pool thread, so it
		/// surfaces in the thread calling EndCreateSource. Both paths pass false, so
		/// CompletedSynchronously stays false.
		/// </summary>
		private void CreateStreamFromResponseCallback(object data)
		{
			AsyncSourceResult iaResult = (AsyncSourceResult)data;

			try
			{
				InputSource src = this.CreateFromResponse(iaResult.Uri, iaResult.ContentType, iaResult.Parent, iaResult.Response);
				iaResult.SetResult(src, null, false);
			} catch (Exception ex)
			{
				iaResult.SetResult(null, ex, false);
			}
		}

		/// <summary>
		/// A caller stream has no file time, so the current time is used for it and when no path is
		/// given.
		/// </summary>
		protected internal DateTime GetLastWriteTime(string path, Stream stream)
		{
			if (stream != null)
				return DateTime.Now;

			if (!string.IsNullOrEmpty(path))
				return File.GetLastWriteTime(path);

			return DateTime.Now;
		}

		protected internal bool CanReadSource(string path, Stream stream)
		{
			if (stream != null)
				return stream.CanRead;

			return !string.IsNullOrEmpty(path) && File.Exists(path);
		}

		/// <summary>
		/// Any non-empty path counts as writable; the file system is not checked.
		/// </summary>
		protected internal bool CanWriteSource(string path, Stream stream)
		{
			if (stream != null)
				return stream.CanWrite;

			if (!string.IsNullOrEmpty(path))
				return true;

			return false;
		}

		/// <summary>
		/// A caller stream is returned as it is; otherwise File.Create creates the file or
		/// truncates an existing one.
		/// </summary>
		protected internal Stream OpenWrite(string path, Stream stream)
		{
			if (stream != null)
				return stream;

			if (!String.IsNullOrEmpty(path))
				return File.Create(path);

			return null;
		}

		public event GetUriStreamHandler OnGetUriStream
		{
			add { _onGetUriStream += value; }
			remove { _onGetUriStream -= value; }
		}

		/// <summary>
		/// A caller stream is rewound first, which requires it to be seekable; then the hook is
		/// tried, then the file system.
		/// </summary>
		protected internal Stream OpenRead(string path, Stream stream)
		{
			if (stream != null)
			{
				stream.Seek(0L, SeekOrigin.Begin);
				return stream;
			}

			if(_onGetUriStream != null && _onGetUriStream(path, out stream))
			{
				return stream;
			}

			if (!string.IsNullOrEmpty(path))
				return File.OpenRead(path);

			return null;
		}

		public virtual URI Create(string uri)
		{
			return new URI(this, uri, true, null);
		}

		public URI Create(Stream stream)
		{
			return new URI(this, null, false, stream);
		}

		public event GetDirFilesHandler OnGetDirFiles
		{
			add { _onGetDirFiles += value; }
			remove { _onGetDirFiles -= value; }
		}

		/// <summary>
		/// The hook can replace the directory listing; otherwise Directory.GetFiles lists only the
		/// top level. Each name goes through the virtual Create, so overrides apply to listed files
		/// too.
		/// </summary>
		public virtual URI[] GetFiles(string path)
		{
			string[] fileList;
			if (_onGetDirFiles == null || !_onGetDirFiles(path, out fileList))
			{
				fileList = Directory.GetFiles(path);
			}

			List<URI> uriList = new List<URI>();

			foreach (string item in fileList)
				uriList.Add(Create(item));

			return uriList.ToArray();
		}

		/// <summary>
		/// One-shot IAsyncResult: _state moves once from Pending to Success or Failure, and the
		/// wait handle is created only when someone asks for it.
		/// </summary>
		private class AsyncSourceResult : IAsyncResult
		{
			private const int Pending = 0;
			private const int Success = 1;
			private const int Failure = 2;

			private readonly AsyncCallback _callback;
			private readonly object _asyncState;

			private ManualResetEvent _manualResetEvent;
			private int _state;
			private System.Exception _exception;
			private InputSource _source;

			readonly Uri _uri;
			readonly string _contentType;
			readonly InputSource _parent;
			readonly WebResponse _webResponse;

			public AsyncSourceResult(
				AsyncCallback callback, object asyncState, System.Uri uri,
				string contentType, InputSource parent, WebResponse webResponse)
			{
				_callback = callback;
				_asyncState = asyncState;

				_uri = uri;
				_contentType = contentType;
				_parent = parent;
				_webResponse = webResponse;

				_source = null;
				_exception = null;
			}

			/// <summary>
			/// The Interlocked exchange makes a second call throw. The event is signalled after the
			/// state changes, so a waiter that created it earlier wakes up and one created later
			/// starts signalled.
			/// </summary>
			public void SetResult(InputSource src, System.Exception exception, bool success)
			{
				_source = src;
				_exception = exception;

				int previousState = Interlocked.Exchange(ref _state, success ? Success : Failure);

				if (previousState != Pending)
					throw new InvalidOperationException("You can set a result only once");

				ManualResetEvent mre = _manualResetEvent;
				if (mre != null)
				{
					try
					{
						mre.Set();
					}
					catch (ObjectDisposedException)
					{
						// The waiter has already been released and closed the handle.
					}
				}

				if (_callback != null)
					_callback(this);
			}

			/// <summary>
			/// After waiting, the event is closed and the field cleared, which is why SetResult
			/// tolerates ObjectDisposedException from a handle it read just before.
			/// </summary>
			public InputSource WaitForResult()
			{
				if (!IsCompleted)
				{
					AsyncWaitHandle.WaitOne();
					AsyncWaitHandle.Close();
					_manualResetEvent = null;
				}

				if (_exception != null)
					throw _exception;

				return _source;
			}

			public System.Uri Uri
			{
				get
				{
					return _uri;
				}
			}


			public string ContentType
			{
				get
				{
					return _contentType;
				}
			}

			public InputSource Parent
			{
				get
				{
					return _parent;
				}
			}

			public System.Net.WebResponse Response
			{
				get
				{
					return _webResponse;
				}
			}

			public bool IsCompleted
			{
				get
				{
					return Thread.VolatileRead(ref _state) != Pending;
				}
			}

			public WaitHandle AsyncWaitHandle
			{
				get
				{
					// Two threads may race to create the event; CompareExchange keeps the first
					// one and the loser closes its own. If the work finished between reading the
					// state and publishing the event, the event is set here so the waiter does not
					// hang.
					if (_manualResetEvent == null)
					{
						bool done = IsCompleted;
						ManualResetEvent mre = new ManualResetEvent(done);
						if (Interlocked.CompareExchange(ref _manualResetEvent, mre, null) != null)
						{
							mre.Close();
						}
						else
						{
							if (!done && IsCompleted)
								_manualResetEvent.Set();
						}
					}

					return _manualResetEvent;
				}
			}

			public object AsyncState
			{
				get
				{
					return _asyncState;
				}
			}

			public bool CompletedSynchronously
			{
				get
				{
					return Thread.VolatileRead(ref _state) == Success;
				}
			}
		}
	}
}
