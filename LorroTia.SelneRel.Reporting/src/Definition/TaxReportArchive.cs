using System;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.Utilities.FileArchive;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

namespace LorroTia.SelneRel.Reporting.Definition
{
	/// <summary>
	/// A report archive of the reports folder: a tax archive whose entry "header" holds the
	/// binary-serialized <see cref="ReportDefinition"/>, layout files included.
	/// </summary>
	public class TaxReportArchive
	{
		public const string DefaultExtension = ".trpt";

		public const string HeaderEntryPath = "header";

		public TaxReportArchive(string path)
		{
			var archive = ArchiveManager.LoadArchive(path, ArchiveType.Tax);
			var headerEntry = archive.GetEntries().FirstOrDefault(e => string.Equals(e.Path, HeaderEntryPath, StringComparison.Ordinal))
				?? throw new InvalidDataException($"Report archive '{path}' has no header.");
			Header = ArchiveHelper.ConvertToObject<ReportDefinition>(headerEntry.GetContent());
		}

		public ReportDefinition Header { get; }

		/// <summary>
		/// Writes a report archive holding the given definition.
		/// </summary>
		public static void Save(ReportDefinition header, string path)
		{
			var archive = ArchiveManager.CreateArchive(ArchiveType.Tax);
			archive.AddEntry(ArchiveHelper.ConvertToByteArray(header), HeaderEntryPath);
			archive.Save(path, true);
		}
	}
}
