/*
 * Reads a legacy binary word-processing document. Its stream is converted into a list of named
 * part streams, a Package is built from them, and the first Document part is formatted. A
 * conversion failure of any kind returns null. A MalformedDataException during formatting is
 * logged through EndStageWithError and returns null, while other exceptions from that stage
 * propagate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dalronia.IO;
using Dalronia.Packaging;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Layout.Formatting
{
	internal class LegacyDocInput : IStreamSource, IInputNode
	{
		private readonly CoreSchemaLoader format;
		private readonly InputFormatRegistry application;
		private readonly string[] _fileExtension = new string[1] { ".doc" };
		private readonly string[] _contentTypes = new string[1] { "application/msword" };

		#region Constructors

		public LegacyDocInput(InputFormatRegistry application, CoreSchemaLoader format)
		{
			this.application = application;
			this.format = format;
		}

		#endregion

		#region Properties

		#region Properties INPUT

		public string[] SupportedTypes
		{
			get { return _fileExtension; }
		}

		public string[] Children
		{
			get { return _contentTypes; }
		}

		#endregion

		#endregion

		#region Methods

		#region Methods INPUT SOURCE

		public InputDocument Process(InputSource source, IOutputContext output, Log log, BoundingRect bounds)
		{
			Package package;

			try
			{
				List<KeyValuePair<string, Stream>> pictures = new List<KeyValuePair<string, Stream>>();
				// The converter fills the list passed by reference, and that list becomes the
				// package's parts.
				Dalronia.Elements.Names.Doc.DocToDocxConverter.Convert(source.GetStream(), ref pictures);
				package = Package.CreateFromParts(pictures, format, application.ItemTable, source.Owner, application);
			}
			catch (Exception)
			{
				return null;
			}

			try
			{
				return Process(package, source, output, log, bounds);
			}
			catch (Toolkit.Support.IO2.MalformedDataException e)
			{
				log.EndStageWithError(e, 0);
				return null;
			}
		}

		public InputDocument Process(Package package, InputSource source, IOutputContext output, Log log, BoundingRect bounds)
		{
			PackagePart hs = null;
			ContentType type;

			// Each entry's value is a PackagePart; the first part of type Document is used, and
			// without one null is returned.
			foreach (DictionaryEntry ms in package)
			{
				type = ((PackagePart)ms.Value).Type;
				if (type == ContentType.Document)
				{
					hs = (PackagePart)ms.Value;
					break;
				}
			}
			if (hs == null)
				return null;

			ContentFormatter formatter = new ContentFormatter(source, application, output, hs, bounds);
			formatter.Finish();
			// The formatter is finished and run with no WriteOutput step on this path.
			formatter.Run();
			return formatter;
		}

		public string Name
		{
			get { return "Word2003Doc"; }
		}

		public bool IsVisible
		{
			get { return false; }
		}

		#endregion

		#endregion
	}
}
