/*
 * A read-only view model over a report archive descriptor, which must be non-null at construction.
 * It passes the archive id through directly and resolves the report name to display text through
 * LanguageHelper.
 */
using System;

using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ReportingInterfaces.Caching;

namespace LorroTia.SelneRel.ViewModel.Reporting
{
  public class ReportArchiveDescriptorViewModel : ViewModelBase
  {
    private readonly ReportArchiveDescriptor reportArchiveDescriptor;

    public ReportArchiveDescriptorViewModel(ReportArchiveDescriptor reportArchiveDescriptor)
    {
      if (reportArchiveDescriptor == null)
      {
        throw new ArgumentNullException(nameof(reportArchiveDescriptor));
      }
      this.reportArchiveDescriptor = reportArchiveDescriptor;
    }

    public string ReportName
    {
      get { return LanguageHelper.GetText(this.reportArchiveDescriptor.ReportName); }
    }

    public Guid ArchiveId
    {
      get { return this.reportArchiveDescriptor.ArchiveId; }
    }

    /// <summary>
    /// Exposes the descriptor's ProcessingLogicId under the name ReportingLogicId.
    /// </summary>
    public Guid ReportingLogicId
    {
      get { return this.reportArchiveDescriptor.ProcessingLogicId; }
    }
  }
}
