/*
 * Drives the side bar. It loads videos from the YouTube provider into allVideoItems, then rebuilds
 * the bound VideoItemVms list. Outside the webinar tab the list is grouped under header rows for
 * the active module's category, the basic category and the rest; the webinar tab shows webinars
 * only. Selecting a video opens it, and changing the category tab or the active tax module
 * rebuilds the list. Loading continues on TaskScheduler.FromCurrentSynchronizationContext, so
 * LoadVideos needs a current synchronization context, normally the UI thread. Commands forward to
 * the main window's feedback command, WPF help, the video channel and a language-specific info
 * mail link; the expanded state is persisted in user settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Five.Services.Knowledge.Core.Model.V1;
using Five.Services.Knowledge.Core.Model.V1.Link;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.Logic.SideBar;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.Events;
using Settings = LorroTia.SelneRel.Properties.Settings;

namespace LorroTia.SelneRel.ViewModel.SideBar;

using Resources = LorroTia.SelneRel.Properties.Resources;

/// <summary>
///     The side bar view model
/// </summary>
public class SideBarViewModel:ViewModelBase
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(SideBarViewModel));

    /// <summary>
    /// Master list of all loaded videos, sorted new first and then by descending view count.
    /// VideoItemVms is always rebuilt from it, so switching tab or module never refetches.
    /// </summary>
    private readonly List<VideoBaseItemViewModel> allVideoItems = new();
    private readonly MainWindowViewModel mainWindowViewModel;
    /// <summary>
    /// Category tag, compared case-insensitively, that puts a video into the basic group.
    /// </summary>
    private const  string VIDEO_CATEGORY_BASIC = "BASIC";
    /// <summary>
    /// Tag, compared case-insensitively, that marks a webinar. Webinars are the only entries on the
    /// webinar tab and are kept out of the other group.
    /// </summary>
    private const string WEBINAR_CATEGORY = "WEBINAR";
    /// <summary>
    /// Format of the knowledge-service link key; {0} receives the active language's short name.
    /// </summary>
    private const string INFO_MAIL_KEY_PATTERN = "Infomail_{0}";
    private bool isLoading;
    private bool hasNewVideos;
    private int newItemsCount;
    private VideoItemViewModel selectedVideo;
    private VideoCategoryViewModel selectedVideoCategory;
    private bool isExpanded;
    private bool hasVideoLoadingError;
    private ICommand feedbackCommand;
    private ICommand helpCommand;
    private ICommand openChannelCommand;
    private ICommand expandCommand;
    private ICommand refreshVideoCommand;
    private ICommand infoMailCommand;


    /// <summary>
    ///     Initializes a new instance of the <see cref="SideBarViewModel" /> class.
    /// </summary>
    public SideBarViewModel( MainWindowViewModel mainWindowViewModel )
    {
        this.mainWindowViewModel = mainWindowViewModel;

        Initialize();
    }

    public bool IsSelneRelPortalEnabled => SelneRelSettings.Instance.IncludeHelpCenter;

    public bool IncludeSendFeedback => SelneRelSettings.Instance.IncludeSendFeedback;

    /// <summary>
    /// Bound list of header rows interleaved with video rows, replaced wholesale by
    /// ReArangeVideosByRelatedTopic.
    /// </summary>
    public ObservableCollection<VideoBaseItemViewModel> VideoItemVms { get; set; }

    public ObservableCollection<VideoCategoryViewModel> VideoCategoryVms { get; set; }

    public bool IsLoading
    {
        get { return isLoading; }
        set
        {
            isLoading = value;
            RaisePropertyChanged( nameof( IsLoading ) );
        }
    }

    public bool HasNewVideos
    {
        get { return hasNewVideos; }
        set
        {
            hasNewVideos = value;
            RaisePropertyChanged( nameof( HasNewVideos ) );
        }
    }
    
    public int NewItemsCount
    {
        get { return newItemsCount; }
        set
        {
            newItemsCount = value;
            RaisePropertyChanged( nameof( NewItemsCount ) );
        }
    }

    /// <summary>
    /// A non-null assignment opens the video at once (and marks it watched), so selection acts like
    /// a click; assigning null only clears the selection.
    /// </summary>
    public VideoItemViewModel SelectedVideo
    {
        get
        {
            return selectedVideo;
        }
        set
        {
            selectedVideo = value;
            if ( selectedVideo != null )
            {
                selectedVideo.OpenVideo();
            }

            RaisePropertyChanged( nameof( SelectedVideo ) );
        }
    }

    public VideoCategoryViewModel SelectedVideoCategory
    {
        get => selectedVideoCategory;
        set
        {
            selectedVideoCategory = value;
            // Deselects every other tab so at most one shows as selected. VideoCategoryVms must
            // already exist, which Initialize ensures before the first assignment.
            foreach ( VideoCategoryViewModel item in VideoCategoryVms.Where( i => i != value ) )
            {
                item.IsSelected = false;
            }

            if ( selectedVideoCategory != null )
            {
                selectedVideoCategory.IsSelected = true;
                // Rebuilds the list for the new tab: the webinar category gets the webinar-only
                // view, any other tab the module-grouped view. Assigning null skips the rebuild.
                ReArangeVideosByRelatedTopic( onlyWebinaire: value.VideoCategory == VideoCategoryType.Webinaire );
            }

            RaisePropertyChanged("SelectedVideoCategory");
        }
    }

    public bool IsExpanded
    {
        get { return isExpanded; }
        set
        {
            isExpanded = value;
            RaisePropertyChanged(nameof(IsExpanded));
            // Skips the write when the stored value already matches, so restoring the state in
            // Initialize does not save settings again.
            if ( Settings.Default.IsHelpCenterOpen == value )
            {
                return;
            }

            Settings.Default.IsHelpCenterOpen = this.isExpanded;
            Settings.Default.Save();
        }
    }

    public bool HasVideoLoadingError
    {
        get { return hasVideoLoadingError; }
        set
        {
            hasVideoLoadingError = value;
            RaisePropertyChanged(nameof(HasVideoLoadingError));
        }
    }

    #region SENDFEEDBACK COMMAND

    /// <summary>
    /// Created on first access and reused afterwards; executing it delegates to the main window's
    /// feedback command.
    /// </summary>
    public ICommand FeedbackCommand => feedbackCommand ??
                                       ( feedbackCommand = new RelayCommand( param => SendFeedBack(), null ) );

    private void SendFeedBack()
    {
        mainWindowViewModel.SendFeedbackCommand.Execute( null );
    }

    #endregion

    #region HELP COMMAND

    public ICommand HelpCommand => helpCommand ?? ( helpCommand = new RelayCommand( param => ShowHelp(), null ) );

    private void ShowHelp()
    {
        ApplicationCommands.Help.Execute( null, null );
    }

    #endregion

    #region OPENCHANNEL COMMAND

    public ICommand OpenChannelCommand => openChannelCommand ??
                                          ( openChannelCommand = new RelayCommand( param => OpenChannel(), null ) );

    private void OpenChannel()
    {
        // Opens the channel URL reported by the video provider singleton.
        VideoHelper.OpenChannel( YoutubeVideoProvider.Instance.GetChannelUrl() );
    }

    #endregion

    #region EXPAND COMMAND

    /// <summary>
    /// Toggles IsExpanded, which also persists the new state.
    /// </summary>
    public ICommand ExpandCommand => expandCommand ?? ( expandCommand = new RelayCommand( param => ExpandSiedBar(), null ) );

    private void ExpandSiedBar()
    {
        IsExpanded = !IsExpanded;
    }

    #endregion

    #region REFRESH VIDEOS COMMAND

    public ICommand RefreshVideoCommand => refreshVideoCommand ??
                                           ( refreshVideoCommand = new RelayCommand( param => RefreshVideos(), null ) );

    private void RefreshVideos()
    {
        LoadVideos();
    }

    #endregion

    #region InfoMail COMMAND

    public ICommand InfoMailCommand => infoMailCommand ??
                                           ( infoMailCommand = new RelayCommand( async param => await OpenInfoMailAsync(), null ) );

    private async Task OpenInfoMailAsync()
    {
        // With a language short name of "de", the key becomes "Infomail_de".
        string infoMailKey = string.Format( INFO_MAIL_KEY_PATTERN, ActiveLanguageConfiguration.GetActiveLanguage().ShortName );
        await OpenKnowledgeApiUrlAsync( infoMailKey );
    }

    #endregion

    /// <summary>
    /// Order matters here. VideoCategoryVms must be filled before SelectedVideoCategory is set,
    /// because its setter iterates them.
    /// </summary>
    private void Initialize()
    {
        VideoItemVms = new ObservableCollection<VideoBaseItemViewModel>();
        VideoCategoryVms = new ObservableCollection<VideoCategoryViewModel>
        {
            new( VideoCategoryType.Videos, Resources.Videos ), 
            new(VideoCategoryType.Webinaire, Resources.Webinar)
        };
        // Selects the videos tab before loading, so the load completion builds the module-grouped
        // view. At this point the list is still empty.
        SelectedVideoCategory = VideoCategoryVms.FirstOrDefault();
        // Starts the asynchronous fetch; the list is filled later on the captured context.
        LoadVideos();

        // Restores the saved expanded state; the setter sees an equal value and does not save.
        IsExpanded = Settings.Default.IsHelpCenterOpen;
        TaxModuleManager.Instance.AfterActivateModule += OnAfterActivateModule;
    }

    /// <summary>
    /// Rebuilds the view of the selected category for the newly active module.
    /// </summary>
    private void OnAfterActivateModule( object sender, TaxModuleEventArgs e )
    {
        // Uses the module carried by the event rather than querying the manager, and keeps the
        // current tab's webinar mode.
        ReArangeVideosByRelatedTopic( e.Module, SelectedVideoCategory?.VideoCategory == VideoCategoryType.Webinaire );
    }

    /// <summary>
    /// Clears the visible list, flags loading and fetches asynchronously. The first continuation
    /// runs only when the fetch succeeds. The second is chained to the first, so it runs when the
    /// fetch faults or is cancelled (the first is then cancelled too) or when the success handler
    /// throws. Either way, IsLoading ends false.
    /// </summary>
    private void LoadVideos()
    {
        HasVideoLoadingError = false;
        IsLoading = true;
        VideoItemVms.Clear();
        YoutubeVideoProvider.Instance.GetVideosAsync()
                            .ContinueWith( task =>
                             {
                                 allVideoItems.Clear();
                                 // Sort example: new A with 10 views, old B with 500 and new C
                                 // with 50 give C, A, B. A null view count sorts after every value
                                 // in this descending order.
                                 allVideoItems.AddRange( task.Result.Select( video => new VideoItemViewModel( video ) )
                                                             .OrderByDescending( item => item.IsNew )
                                                             .ThenByDescending( item => item.ViewCount ));

                                 IsLoading = false;
                                 // Counts wrappers published within 30 days of their creation;
                                 // three recent videos give NewItemsCount 3 and HasNewVideos true.
                                 NewItemsCount = allVideoItems.OfType<VideoItemViewModel>().Count( item => item.IsNew );
                                 HasNewVideos = NewItemsCount > 0;
                                 ReArangeVideosByRelatedTopic( onlyWebinaire: SelectedVideoCategory?.VideoCategory == VideoCategoryType.Webinaire );
                             }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext() )
                            .ContinueWith( t =>
                             {
                                 // Error path: shows the error state and stops the loading
                                 // indicator, leaving the list empty.
                                 HasVideoLoadingError = true;
                                 IsLoading = false;
                             }, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion,
                                 TaskScheduler.FromCurrentSynchronizationContext() );
    }

    /// <summary>
    /// Rebuilds VideoItemVms for the given module, defaulting to the manager's active one. With no
    /// module at all it returns before clearing, so the list keeps its current content.
    /// </summary>
    private void ReArangeVideosByRelatedTopic( ITaxModule module = null, bool onlyWebinaire = false )
    {
        if ( module == null )
        {
            module = TaxModuleManager.Instance.ActiveModule;
        }

        if ( module == null )
        {
            return;
        }

        this.VideoItemVms.Clear();
        List<VideoItemViewModel> videoItems = this.allVideoItems.OfType<VideoItemViewModel>().ToList();
        // Webinars are computed first because both views use them: the webinar tab lists them, and
        // the other view excludes them.
        List<VideoItemViewModel> webinaireVideoItems = videoItems.Where( item =>
                                                                         item.Categories is not null &&
                                                                         item.Categories.Any( category =>
                                                                             string.Equals( WEBINAR_CATEGORY, category, StringComparison.InvariantCultureIgnoreCase ) ) )
                                                                 .ToList();
        if ( onlyWebinaire )
        {
            // With no webinars the list stays empty after the Clear above; the tab then shows
            // nothing, not even a header.
            if ( !webinaireVideoItems.Any() )
            {
                return;
            }
            
            VideoItemVms.Add( new CategoryItemViewModel(Resources.AllWebinars) );
            VideoItemVms.AddRange( webinaireVideoItems );
            
            return;
        }
        
        // Videos tagged with this module's category id form the contextual group shown first.
        string moduleVideoCategory = module.VideoCategoryId;

        List<VideoItemViewModel> contextualVideoItems = videoItems.Where( item =>
                                                                         item.Categories is not null &&
                                                                         item.Categories.Any( category =>
                                                                             string.Equals( moduleVideoCategory, category, StringComparison.InvariantCultureIgnoreCase ) ) )
                                                                 .ToList();
        // A video tagged with both the module's category and BASIC appears in both groups.
        List<VideoItemViewModel> basicVideoItems = videoItems.Where( item =>
                                                               item.Categories is not null &&
                                                               item.Categories.Any( category =>
                                                                   string.Equals( VIDEO_CATEGORY_BASIC, category, StringComparison.InvariantCultureIgnoreCase ) ) )
                                                       .ToList();
        // Collects videos in none of the three groups. A webinar therefore shows outside the
        // webinar tab only if it also carries the module or basic tag.
        List<VideoItemViewModel> otherVideoItems = videoItems.Where( item =>
                                                           !contextualVideoItems.Contains( item ) && !basicVideoItems.Contains( item ) &&
                                                           !webinaireVideoItems.Contains( item ))
                                                   .ToList();
        if ( contextualVideoItems.Any() )
        {
            // The header uses the module's title, which requires the module to also implement
            // ILicensedModule; otherwise the cast throws.
            VideoItemVms.Add( new CategoryItemViewModel( ((ILicensedModule) module).Title ) );
            VideoItemVms.AddRange( contextualVideoItems );
        }

        if ( basicVideoItems.Any() )
        {
            VideoItemVms.Add( new CategoryItemViewModel( Resources.SideBarItemCategoryBasic ) );
            VideoItemVms.AddRange( basicVideoItems );
        }

        if ( otherVideoItems.Any() )
        {
            // The other header is added only when an earlier group was shown. If only ungrouped
            // videos exist, they are listed without any header.
            if ( VideoItemVms.Any() )
            {
                VideoItemVms.Add( new CategoryItemViewModel( Resources.SideBarItemCategoryOther ) );
            }
            
            VideoItemVms.AddRange( otherVideoItems );
        }
    }

    /// <summary>
    /// Resolves the key through the knowledge service and opens the result via Process.Start. A
    /// null or non-absolute URL is turned into a FormatException so it takes the same path as a
    /// network failure: logged, then a connection-error warning box.
    /// </summary>
    private async Task OpenKnowledgeApiUrlAsync( string urlKey )
    {
        try
        {
            string helpCenterUrl = await GetKnowledgeApiUrlAsync( urlKey );
            if ( !Uri.IsWellFormedUriString( helpCenterUrl, UriKind.Absolute ) )
            {
                throw new FormatException( $"invalid knowledge api response url for key: {urlKey}." );
            }

            Process.Start( helpCenterUrl );
        }
        catch ( Exception ex )
        {
            Logger.Error( $"error while opening url for key {urlKey}", ex );
            MessageBoxTaxHelper.Show( Resources.ConnectionErrorTitle, Resources.ConnectionErrorMessage, MessageBoxButton.OK, MessageBoxImage.Warning );
        }
    }

     /// <summary>
     ///     Gets the knowledge api url
     /// </summary>
     /// <param name="linkKey"> The url key.</param>
     /// <returns> The content for the given <paramref name="linkKey" />.</returns>
     private async Task<string?> GetKnowledgeApiUrlAsync( string linkKey )
     {
         // Any status other than Success, or a response without a link, yields null, which the
         // caller rejects as malformed.
         LinkResponse response = await KnowledgeServiceInstance.Default.GetLinkAsync( linkKey );
         return response.StatusCode == StatusCode.Success ? response.Link?.Url : null;
     }
}
