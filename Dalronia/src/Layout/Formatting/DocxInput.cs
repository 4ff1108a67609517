/*
 * Reads a .docx package into an InputDocument. The stream overload opens the package and passes it
 * to the package overload. That overload resolves alternate chunks, finds the part targeted by the
 * office-document relationship, and drives a ContentFormatter through Finish, WriteOutput and Run
 * in that order. Failures come back as null rather than as exceptions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Dalronia.IO;
using Dalronia.OpenXml.Docx.Formatting;
using Dalronia.Packaging;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Layout.Formatting
{
	internal class DocxInput : IStreamSource, IInputNode
	{
		private readonly CoreSchemaLoader format;
		private readonly InputFormatRegistry application;
		private readonly string[] _fileExtension = new string[1] { ".docx" };
		private readonly string[] _contentTypes = new string[1] { "application/vnd.openxmlformats-officedocument.wordprocessingml.document" };

		#region Constructors

		public DocxInput(InputFormatRegistry application, CoreSchemaLoader format)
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
			try
			{
				// This catch also covers the package overload, so malformed data or I/O errors in
				// either step return null.
				return Process(Package.Open(source.GetStream(), false, format, application.ItemTable, source.Owner, application, format.CoreTypes), source, output, log, bounds);
			}
			catch (Toolkit.Support.IO2.MalformedDataException)
			{
				return null;
			}
			catch (IOException)
			{
				return null;
			}
		}

		public InputDocument Process(Package streams, InputSource source, IOutputContext output, Log log, BoundingRect bounds)
		{
			streams = AltChunkFlattener.ResolveAltChunks(streams, format, log);
			// The flag is set before the main part is looked up, so it stays set even when no
			// document part is found.
			ContentOptions.HasReadDocx = true;
			PackagePart hs = null;
			// Only the first office-document relationship is used.
			foreach (KeyValuePair<string, PackageRelationship> ms in streams.Relationships)
			{
				if (ms.Value.Type == RelationshipType.OfficeDocument)
				{
					hs = ms.Value.GetTargetPart();
					break;
				}
			}
			if (hs == null)
				return null;

			InputDocument result;
			try
			{
				ContentFormatter formatter = new ContentFormatter(source, application, output, hs, bounds);
				formatter.Finish();
				formatter.WriteOutput(output.Resources, output.Resources.Annotations);
				formatter.Run();
				result = formatter;
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		public string Name
		{
			get { return "WordDocX"; }
		}

		public bool IsVisible
		{
			get { return false; }
		}

		#endregion
		#endregion
	}
}
