using System;
using System.Collections.Generic;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

namespace LorroTia.SelneRel.Reporting.Definition
{
	/// <summary>
	/// The files of one report that the engine renders with.
	/// </summary>
	public class ReportingArchive
	{
		public List<ReportingFile> ReportingFiles { get; } = new List<ReportingFile>();
	}

	/// <summary>
	/// The cached list of report archive headers.
	/// </summary>
	[Serializable]
	public class ReportArchiveHeadersList : List<ReportArchiveDescriptor>
	{
	}
}
