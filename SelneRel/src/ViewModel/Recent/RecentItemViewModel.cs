/*
 * Models one entry of a recent-files list: a path, a pin flag, names derived from the path, and
 * two commands that leave the actual work to listeners. The open command only raises
 * RecentItemClicked. The pin command flips IsPinned and then raises PinUnpinClicked, so handlers
 * already see the new state.
 */
using System;
using System.IO;
using System.Windows.Input;

using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.ViewModel.Recent
{
  public class RecentItemViewModel : ViewModelBase
  {
    private RelayCommand openRecentItemCommand;
    private RelayCommand pinUnpinItemCommand;

    public RecentItemViewModel(string filePath, bool isPinned = false)
    {
      FilePath = filePath;
      IsPinned = isPinned;
    }

    public bool IsPinned { get; set; }

    public string FilePath { get; private set; }

    /// <summary>
    /// Returns an empty string for a null or empty path instead of calling Path.GetFileName; for
    /// example, "C:\a\b.txt" gives "b.txt".
    /// </summary>
    public string FileName
    {
      get
      {
        string result = string.Empty;
        string filePath = FilePath;
        if (!string.IsNullOrEmpty(filePath))
        {
          result = Path.GetFileName(filePath);
        }
        return result;
      }
    }

    /// <summary>
    /// Same guard as FileName; for example, "C:\a\b.txt" gives "C:\a".
    /// </summary>
    public string DirectoryName
    {
      get
      {
        string result = string.Empty;
        string filePath = FilePath;
        if (!string.IsNullOrEmpty(filePath))
        {
          result = Path.GetDirectoryName(filePath);
        }
        return result;
      }
    }

    public event EventHandler<EventArgs> RecentItemClicked;

    public event EventHandler<EventArgs> PinUnpinClicked;

    public ICommand PinUnpinItemCommand
    {
      get
      {
        // The command is created on the first read and cached, so every binding gets the same
        // instance; its parameter is ignored.
        return this.pinUnpinItemCommand ?? (
                 this.pinUnpinItemCommand = new RelayCommand(param =>
                   PinUnpinItem(new EventArgs()), null)
               );
      }
    }

    private void PinUnpinItem(EventArgs eventArgs)
    {
      IsPinned = !IsPinned;
      PinUnpinClicked?.Invoke(this, eventArgs);
    }

    public ICommand OpenRecentItemCommand
    {
      get
      {
        return this.openRecentItemCommand ?? (
                 this.openRecentItemCommand = new RelayCommand(param => OpenRecentItem(new EventArgs()), null)
               );
      }
    }

    private void OpenRecentItem(EventArgs e)
    {
      RecentItemClicked?.Invoke(this, e);
    }
  }
}
