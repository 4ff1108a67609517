/*
 * Loads Excel templates from an "ExcelTemplates" folder next to the App assembly and from
 * configured custom folders, then builds a ribbon page with four groups: new documents from
 * templates grouped by category, saved scenarios, data transfer and maintenance. Loading happens
 * once, guarded by a lock and a flag. It runs either on the background task started by
 * InitializeStartup or synchronously from GetLicensedModules, whichever gets there first. After
 * the background load, a continuation on the UI context builds the ribbon and subscribes to
 * repository events, so the saved-scenario popup is rebuilt whenever scenarios are loaded or
 * changed. When the application closes, the module asks the session manager to close all Excel
 * sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.Session;
using LorroTia.SelneRel.Modules.ExcelIntegration.Settings;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Registration;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;

namespace LorroTia.SelneRel.Modules.ExcelIntegration
{
    /// <summary>
    /// The module reports itself as built-in with load priority 500 and returns no view. It
    /// contributes its UI through ribbon groups added after the templates have loaded.
    /// </summary>
    public class ExcelModule : BasicTaxModule
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExcelModule));

        /// <summary>
        /// Serializes LoadTemplates between the startup background task and a GetLicensedModules
        /// call on another thread. The second caller waits until the first load finishes and then
        /// sees templatesLoaded already set.
        /// </summary>
        private readonly object templatesLoadingLock = new object();
        private readonly Guid moduleId = new Guid("BFBC0961-BCCD-4B1B-B45C-26083580D433");
        private PopupMenu menuButtonOpenExcelScenarioPopup;
        /// <summary>
        /// Set before ExcelTemplatePool.Initialize runs, so if that call throws, later
        /// LoadTemplates calls return at once and do not retry.
        /// </summary>
        private bool templatesLoaded;
        /// <summary>
        /// Filled lazily on the first GetCustomTemplatesFolders call and then kept. Settings
        /// changes made after that are not picked up by this module instance.
        /// </summary>
        private List<string> customTemplatesFolders;

        private const int MODULE_PRIORITY = 500;
        private const string TEXTBLOCKFACTORY = "textBlockFactory";
        private const string EXCEL_TEMPLATE_SUBFOLDER = "ExcelTemplates";
        /// <summary>
        /// Sort key for templates without a category. Example: categories with Sequence 10 and 2000
        /// plus uncategorized templates are ordered 10, uncategorized (1000), 2000.
        /// </summary>
        private const int DEFAULT_EXCEL_TEMPLATE_CATEGORY_PRIORITY = 1000;
        /// <summary>
        /// Passed with the page caption to MenuHandler.GetRibbonPage to obtain the page that
        /// receives the four groups.
        /// </summary>
        internal const string RIBBON_PAGE_KEY = "ExcelRibbonPage";

        /// <summary>
        /// Built once by GetStaticStringTextBlockDataTemplate and shared by every static text item
        /// in the saved-scenario popup.
        /// </summary>
        private DataTemplate staticStringTextBlockTemplate;

        public override string Title => Properties.Resources.ModuleTitle;

        public override string Description => Properties.Resources.ModuleDescription;

        public override Guid Id => moduleId;

        public override object View => null;

        public override bool IsBuiltIn => true;

        public override int LoadPriority
        {
            get { return MODULE_PRIORITY; }
        }

        /// <summary>
        /// Calls LoadTemplates synchronously so that FactoryTemplates is filled even if the startup
        /// task has not finished. The lock makes this call wait for a load already in progress.
        /// Each factory template becomes one LicensedModule carrying its id, license flag and
        /// title.
        /// </summary>
        public override IEnumerable<ILicensedModule> GetLicensedModules()
        {
            var modules = new List<ILicensedModule>();
            LoadTemplates(GetCustomTemplatesFolders());

            ExcelTemplatePool.Instance.FactoryTemplates.ForEach(t => modules.Add(new LicensedModule()
            {
                Id = t.ModuleId,
                IsModuleLicensed = t.IsLicensed,
                Title = t.Title
            }));

            return modules;
        }

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);

            // A thread-pool thread does not take the UI thread's UI culture, so it is captured
            // here and applied inside the task. Culture-dependent work during loading then matches
            // the UI.
            var mainThreadCulture = Thread.CurrentThread.CurrentUICulture;
            // The folder list is read from settings on the calling thread before the task starts,
            // and the same cached list is later used by GetLicensedModules.
            var customTemplates = GetCustomTemplatesFolders();
            // TaskScheduler.FromCurrentSynchronizationContext requires a synchronization context
            // on the calling thread. This method therefore has to be called from the UI thread for
            // the continuation to run there.
            Task.Factory.StartNew(() => LoadTemplatesInBackground(mainThreadCulture, customTemplates))
                .ContinueWith(InitializeAfterTemplatesLoaded, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs on the UI thread because the continuation is scheduled on the captured
        /// synchronization context. Ribbon controls may only be created and changed there. A fault
        /// in the background load is logged and rethrown on the dispatcher, and no ribbon groups are added.
        /// </summary>
        private void InitializeAfterTemplatesLoaded(Task t)
        {
            if (t.Exception != null)
            {
                Logger.Error("Loading Excel templates failed", t.Exception);
                var exception = new AsyncOperationException(t.Exception);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { throw exception; }));
                return;
            }

            var page = MenuHandler.GetRibbonPage(Properties.Resources.RibbonPageCaption, RIBBON_PAGE_KEY);

            var ribbonPageGroup = CreateNewRibbonPageGroup();
            // Inserting at fixed indices 0 to 3 places these four groups, in this order, ahead of
            // any groups the page already holds.
            page.Groups.Insert(0, ribbonPageGroup);

            var ribbonPageGroupSavedScenarios = CreateSavedRibbonPageGroup();
            page.Groups.Insert(1, ribbonPageGroupSavedScenarios);

            var ribbonPageGroupTransferData = CreateTransferDataRibbonPageGroup();
            page.Groups.Insert(2, ribbonPageGroupTransferData);

            var ribbonPageGroupMaintenance = CreateMaintenanceRibbonPageGroup();
            page.Groups.Insert(3, ribbonPageGroupMaintenance);

            // Both events share one handler, and the subscription happens only after the
            // saved-scenario popup exists. Each event therefore rebuilds a real menu.
            Repository.Instance.RepositoryLoaded += InstanceRepositoryLoaded;
            Repository.Instance.ExcelScenarios.RepositoryChanged += InstanceRepositoryLoaded;
        }

        private void LoadTemplatesInBackground(System.Globalization.CultureInfo currentUiCulture, IList<string> customFolders)
        {
            // The culture is set on the pool thread and not restored afterwards.
            Thread.CurrentThread.CurrentUICulture = currentUiCulture;
            LoadTemplates(customFolders);
        }

        private void LoadTemplates(IList<string> customFolders)
        {
            lock (templatesLoadingLock)
            {
                if (templatesLoaded)
                {
                    return;
                }

                templatesLoaded = true;

                var templateFolders = new List<string>();
                // The default folder always comes first in the list handed to
                // ExcelTemplatePool.Initialize, with custom folders appended after it in settings
                // order.
                string defaultTemplateFolder = Path.Combine(AssemblyHelper.GetAssemblyPath(typeof(App).Assembly), EXCEL_TEMPLATE_SUBFOLDER);
                templateFolders.Add(defaultTemplateFolder);

                // A null or empty custom list leaves only the default folder.
                if (customFolders != null && customFolders.Count > 0)
                {
                    templateFolders.AddRange(customFolders);
                }

                ExcelTemplatePool.Instance.Initialize(templateFolders);
            }
        }

        /// <summary>
        /// A JPEG path wins if it is set and the file exists. Otherwise the XAML text is parsed. A
        /// parse result that is not an ImageSource becomes null through "as". A parse exception is
        /// logged and also gives null. Callers treat null as "keep the default category icons".
        /// </summary>
        private static ImageSource ReadImageSource(Category category)
        {
            ImageSource categoryImage = null;
            if (!string.IsNullOrEmpty(category.ImagePathJpeg) && File.Exists(category.ImagePathJpeg))
            {
                categoryImage = new BitmapImage(new Uri(category.ImagePathJpeg));
            }
            else if (!string.IsNullOrEmpty(category.ImageXamlContent))
            {
                try
                {
                    categoryImage = XamlReader.Parse(category.ImageXamlContent) as ImageSource;
                }
                catch (Exception ex)
                {
                    if (Logger.IsErrorEnabled)
                    {
                        // The message, which includes the full XAML text, is formatted only when
                        // error logging is enabled.
                        string msg = string.Format(CultureInfo.InvariantCulture, "Cannot parse category image '{0}'", category.ImageXamlContent);
                        Logger.Error(msg, ex);
                    }

                    categoryImage = null;
                }
            }

            return categoryImage;
        }

        public override bool ApplicationIsClosing()
        {
            // Returns whatever the session manager reports for closing all sessions; the module
            // adds no logic of its own.
            return ExcelSessionManager.Instance.CloseAllSessions();
        }

        #region Event handling

        private void InstanceRepositoryLoaded(object sender, EventArgs e)
        {
            RefreshSavedScenarioButtonEntries();
        }

        #endregion Event handling

        #region Commandes

        private ICommand manageSavedScenariosCommand;

        public ICommand ManageSavedScenariosCommand
        {
            // Created on first access and then reused, so every binding to this property gets the
            // same command instance. The other two command properties follow the same pattern.
            get { return manageSavedScenariosCommand ?? (manageSavedScenariosCommand = new RelayCommand(ManageSavedScenarios)); }
        }

        private void ManageSavedScenarios(object o)
        {
            ManageScenariosWindow window = new ManageScenariosWindow();
            window.DataContext = new ManageScenariosWindowViewModel();
            window.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the window closes. The popup is rebuilt afterwards so the
            // menu reflects changes made in the dialog.
            window.ShowDialog();
            RefreshSavedScenarioButtonEntries();
        }

        private ICommand updateActiveExcelCommand;

        public ICommand UpdateActiveExcelCommand
        {
            get { return updateActiveExcelCommand ?? (updateActiveExcelCommand = new RelayCommand(UpdateActiveExcel)); }
        }

        private void UpdateActiveExcel(object o)
        {
            ExcelFunctions.UpdateExcelValues();
        }

        private ICommand registerTaxAnalyzerCommand;

        public ICommand RegisterTaxAnalyzerCommand
        { 
            get { return registerTaxAnalyzerCommand ?? (registerTaxAnalyzerCommand = new RelayCommand(RegisterTaxAnalyzer)); }
        }

        private void RegisterTaxAnalyzer(object o)
        {
            // Register runs only when Unregister returns true. If Unregister returns false,
            // nothing further happens and no message is shown. Both outcome messages use the
            // Information icon.
            if (Registrator.Unregister())
            {
                if (Registrator.Register())
                {
                    DXMessageBox.Show(Application.Current.MainWindow, Properties.Resources.RegisterTaxAnalyzerSucceded, Properties.Resources.RegisterTaxAnalyzerWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    DXMessageBox.Show(Application.Current.MainWindow, Properties.Resources.RegisterTaxAnalyzerFailed, Properties.Resources.RegisterTaxAnalyzerWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        #endregion Commandes

        #region RibbonPageGroups

        private RibbonPageGroup CreateNewRibbonPageGroup()
        {
            var ribbonPageGroup = new RibbonPageGroup { Caption = Properties.Resources.RibbonGroupNewCaption };

            foreach (var item in CreateNewGroupMenuEntries())
            {
                ribbonPageGroup.ItemLinks.Add(item);
            }

            return ribbonPageGroup;
        }

        private List<BarItem> CreateNewGroupMenuEntries()
        {
            var items = new List<BarItem>();
            // Obsolete templates are dropped. The rest are grouped by Category, and templates
            // without a category form one group with a null key. Groups are sorted by Sequence, or
            // 1000 when the category is null. OrderBy is stable, so groups with equal keys keep
            // the order in which they were first seen.
            var templatesPerCategory = ExcelTemplatePool.Instance.LicensedLoadedTemplates.Where(p => !p.IsObsolete).GroupBy(p => p.Category).Select(g => new { Category = g.Key, Templates = g.ToList() }).OrderBy(p => p.Category == null ? DEFAULT_EXCEL_TEMPLATE_CATEGORY_PRIORITY : p.Category.Sequence);

            foreach (var templatesPerCategorie in templatesPerCategory)
            {
                PopupMenu popup;

                // Each group becomes a split button. Its popup is returned through the out
                // parameter and filled with one button per template in the inner loop.
                BarSplitButtonItem categoryButton = CreateCategoryButton(templatesPerCategorie.Category, out popup);
                var toolTip = new SuperTip();

                // For the uncategorized group, Category is null, so the tooltip header and text
                // are null. The button itself still shows the CustomTemplatesCategory caption.
                var header = new SuperTipHeaderItem { Content = templatesPerCategorie.Category?.Name, ContentTemplate = CreateToolTipTemplate(true) };
                var info = new SuperTipItem { Content = templatesPerCategorie.Category?.Description, ContentTemplate = CreateToolTipTemplate(false) };
                toolTip.Items.Add(header);
                toolTip.Items.Add(info);
                categoryButton.SuperTip = toolTip;

                items.Add(categoryButton);

                foreach (ExcelTemplate template in templatesPerCategorie.Templates)
                {
                    // Each template gets its own view model, whose OpenTemplateCommand is bound to
                    // the menu button.
                    var templateViewModel = new ExcelTemplateViewModel(template);
                    var button = DevExpressControlsHelper.CreateMenuButton(null, null, template.Title, templateViewModel.OpenTemplateCommand);
                    // The screen tip is enabled only for a non-empty description, although the
                    // SuperTip object is assigned in every case.
                    button.ShowScreenTip = !string.IsNullOrEmpty(template.Description);

                    toolTip = new SuperTip();
                    info = new SuperTipItem { Content = template.Description, ContentTemplate = CreateToolTipTemplate(false) };
                    toolTip.Items.Add(info);
                    button.SuperTip = toolTip;

                    popup.ItemLinks.Add(button);
                }
            }

            return items;
        }

        /// <summary>
        /// With a null category the button keeps the default caption and icons, and no hint. A
        /// category image that loads replaces both the large and small icon with the same image.
        /// The new popup is handed back so the caller can add the template buttons.
        /// </summary>
        private static BarSplitButtonItem CreateCategoryButton(Category category, out PopupMenu popup)
        {
            string name = Properties.Resources.CustomTemplatesCategory;
            string info = null;
            ImageSource largeImage = Icons.IconExcelDefaultCategory;
            ImageSource smallImage = Icons.IconExcelDefaultCategorySmall;

            if (category != null)
            {
                name = category.Name;
                ImageSource categoryImage = ReadImageSource(category);
                if (categoryImage != null)
                {
                    largeImage = categoryImage;
                    smallImage = categoryImage;
                }
                info = category.Description;
            }

            var categoryButton = (BarSplitButtonItem)DevExpressControlsHelper.CreateMenuButton(largeImage, smallImage, name, true);
            categoryButton.ShowScreenTip = !string.IsNullOrEmpty(info);
            categoryButton.Hint = info;
            popup = new PopupMenu();
            categoryButton.PopupControl = popup;
            return categoryButton;
        }

        private RibbonPageGroup CreateSavedRibbonPageGroup()
        {
            var ribbonPageGroup = new RibbonPageGroup { Caption = Properties.Resources.RibbonGroupSavedCaption };

            var manageExcelScenariosButton = (BarSplitButtonItem)DevExpressControlsHelper.CreateMenuButton(Icons.IconExcelOpenScenario, Icons.IconExcelOpenScenarioSmall, Properties.Resources.MenuButtonOpenScenario, true);
            // Kept in a field so RefreshSavedScenarioButtonEntries can rebuild this popup later
            // from the repository events and the manage command.
            menuButtonOpenExcelScenarioPopup = new PopupMenu();
            manageExcelScenariosButton.PopupControl = menuButtonOpenExcelScenarioPopup;
            ribbonPageGroup.ItemLinks.Add(manageExcelScenariosButton);

            // This call must follow the field assignment above. Otherwise the refresh finds a null
            // popup and returns without adding entries.
            RefreshSavedScenarioButtonEntries();

            var createNewExcelButton = DevExpressControlsHelper.CreateMenuButton(Icons.IconExcelManageScenarios, Icons.IconExcelManageScenariosSmall, Properties.Resources.MenuButtonManageScenarios, false);

            // This button opens the manage-scenarios dialog through ManageSavedScenariosCommand.
            createNewExcelButton.Command = ManageSavedScenariosCommand;

            ribbonPageGroup.ItemLinks.Add(createNewExcelButton);

            return ribbonPageGroup;
        }

        private void RefreshSavedScenarioButtonEntries()
        {
            // Nothing to rebuild until CreateSavedRibbonPageGroup has created the popup.
            if (menuButtonOpenExcelScenarioPopup == null)
            {
                return;
            }

            // The popup is cleared and fully rebuilt on every call instead of being updated item
            // by item.
            menuButtonOpenExcelScenarioPopup.ItemLinks.Clear();

            foreach (var item in CreateSavedGroupMenuEntries())
            {
                menuButtonOpenExcelScenarioPopup.ItemLinks.Add(item);
            }
        }

        private List<BarItem> CreateSavedGroupMenuEntries()
        {
            var items = new List<BarItem>();
            // Only scenarios whose template is found in the pool end up in the dictionary. Others
            // are dropped with a warning in GetScenariosPerTemplate.
            var templatesPerScenario = GetScenariosPerTemplate(Repository.Instance.ExcelScenarios.GetExcelScenarios());

            // Templates are ordered by their category's Sequence, with 1000 for no category. Each
            // template is shown as a bold header item carrying the template title and its category
            // image, followed by one button per scenario in repository order.
            foreach (var template in templatesPerScenario.Keys.OrderBy(p => p.Category == null ? DEFAULT_EXCEL_TEMPLATE_CATEGORY_PRIORITY : p.Category.Sequence))
            {
                ImageSource categoryImageLarge = Icons.IconExcelDefaultCategory;
                ImageSource categoryImageSmall = Icons.IconExcelDefaultCategorySmall;
                if (template.Category != null)
                {
                    ImageSource categoryImage = ReadImageSource(template.Category);
                    if (categoryImage != null)
                    {
                        categoryImageLarge = categoryImage;
                        categoryImageSmall = categoryImage;
                    }
                }

                var categoryItem = CreateStaticTextBarItem(template.Title, categoryImageLarge, categoryImageSmall);
                items.Add(categoryItem);

                List<BusinessObjects.ExcelScenario> scenariosPerTemplate;
                // The keys come from this same dictionary, so the lookup always succeeds.
                if (templatesPerScenario.TryGetValue(template, out scenariosPerTemplate))
                {
                    foreach (var savedScenario in scenariosPerTemplate)
                    {
                        var excelScenarioViewModel = new ExcelScenarioViewModel(savedScenario, template);
                        var button = DevExpressControlsHelper.CreateMenuButton(null, null, savedScenario.Title, excelScenarioViewModel.OpenScenarioCommand);
                        button.ShowScreenTip = !string.IsNullOrEmpty(savedScenario.Comment);
                        button.Hint = savedScenario.Comment;

                        items.Add(button);
                    }
                }
            }

            // With no saved scenarios, or none whose template is known, the popup shows a single
            // "no saved scenario" text item instead of staying empty.
            if (items.Count == 0)
            {
                var noScenariosItem = CreateStaticTextBarItem(Properties.Resources.MenuEntryNoSavedScenario);
                items.Add(noScenariosItem);
            }

            return items;
        }

        /// <summary>
        /// Groups scenarios by the template found through its ExcelTemplateId. Example: scenarios
        /// s1 and s2 for template A, plus s3 with an unknown id, give {A: [s1, s2]} and one warning
        /// for s3. An empty input list gives an empty dictionary.
        /// </summary>
        private static Dictionary<ExcelTemplate, List<BusinessObjects.ExcelScenario>> GetScenariosPerTemplate(IList<BusinessObjects.ExcelScenario> savedScenarios)
        {
            var result = new Dictionary<ExcelTemplate, List<BusinessObjects.ExcelScenario>>();
            foreach (var savedScenario in savedScenarios)
            {
                var template = ExcelTemplatePool.Instance.GetTemplateById(savedScenario.ExcelTemplateId);
                if (template != null)
                {
                    List<BusinessObjects.ExcelScenario> entries;
                    if (!result.TryGetValue(template, out entries))
                    {
                        entries = new List<BusinessObjects.ExcelScenario>();
                        result.Add(template, entries);
                    }

                    entries.Add(savedScenario);
                }
                else
                {
                    Logger.WarnFormat("Cannot find template with id '{0}' which is used in scenario '{1} ({2})'", savedScenario.ExcelTemplateId, savedScenario.Title, savedScenario.Id);
                }
            }

            return result;
        }

        private RibbonPageGroup CreateTransferDataRibbonPageGroup()
        {
            var ribbonPageGroup = new RibbonPageGroup { Caption = Properties.Resources.RibbonGroupTransferCaption };

            foreach (var item in CreateTransferDataGroupMenuEntries())
            {
                ribbonPageGroup.ItemLinks.Add(item);
            }

            return ribbonPageGroup;
        }

        private List<BarItem> CreateTransferDataGroupMenuEntries()
        {
            var result = new List<BarItem>();
            BarItem updateExcel = DevExpressControlsHelper.CreateMenuButton(Icons.IconExcelUpdate, Icons.IconExcelUpdateSmall, Properties.Resources.MenuButtonUpdateExcel, false);
            updateExcel.Command = UpdateActiveExcelCommand;
            result.Add(updateExcel);
            return result;
        }

        private RibbonPageGroup CreateMaintenanceRibbonPageGroup()
        {
            var ribbonPageGroup = new RibbonPageGroup { Caption = Properties.Resources.RibbonGroupMaintenance };

            foreach (var item in CreateMaintenanceGroupMenuEntries())
            {
                ribbonPageGroup.ItemLinks.Add(item);
            }

            return ribbonPageGroup;
        }

        private List<BarItem> CreateMaintenanceGroupMenuEntries()
        {
            var result = new List<BarItem>();
            // The same icon is passed for both the large and the small glyph.
            BarItem registerTaxAnalyzer = DevExpressControlsHelper.CreateMenuButton(Icons.IconExcelRegisterTaxAnalyzer, Icons.IconExcelRegisterTaxAnalyzer, Properties.Resources.MenuButtonRegisterTaxAnalyzer, false);
            registerTaxAnalyzer.Command = RegisterTaxAnalyzerCommand;
            result.Add(registerTaxAnalyzer);
            return result;
        }

        #endregion RibbonPageGroups

        #region Helper methods

        private BarStaticItem CreateStaticTextBarItem(string text, ImageSource largeGlyph = null, ImageSource glyph = null)
        {
            var item = new BarStaticItem
            {
                Content = text,
                ContentTemplate = GetStaticStringTextBlockDataTemplate(),
                LargeGlyph = largeGlyph,
                Glyph = glyph
            };
            return item;
        }

        /// <summary>
        /// Built on first use and then reused. The TextBlock's Text is bound to the templated
        /// parent's Content, so each item shows its Content string in ExtraBold.
        /// </summary>
        private DataTemplate GetStaticStringTextBlockDataTemplate()
        {
            if (staticStringTextBlockTemplate == null)
            {
                staticStringTextBlockTemplate = new DataTemplate()
                {
                    DataType = typeof(string)
                };

                var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock))
                {
                    Name = TEXTBLOCKFACTORY
                };

                textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding()
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Path = new PropertyPath(PropertyHelper<ContentControl>.GetPropertyName(p => p.Content))
                });

                textBlockFactory.SetValue(TextBlock.FontWeightProperty, FontWeights.ExtraBold);

                staticStringTextBlockTemplate.VisualTree = textBlockFactory;
            }

            return staticStringTextBlockTemplate;
        }

        /// <summary>
        /// Unlike the static-text template, a new template is built on each call. Text is white in
        /// every case, and bold only for tooltip headers.
        /// </summary>
        private DataTemplate CreateToolTipTemplate(bool forHeader)
        {
            var textBlockTemplate = new DataTemplate()
            {
                DataType = typeof(string)
            };

            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock))
            {
                Name = TEXTBLOCKFACTORY
            };

            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                Path = new PropertyPath(PropertyHelper<ContentControl>.GetPropertyName(p => p.Content))
            });

            if (forHeader)
            {
                textBlockFactory.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            }

            textBlockFactory.SetValue(TextBlock.ForegroundProperty, Brushes.White);

            textBlockTemplate.VisualTree = textBlockFactory;

            return textBlockTemplate;
        }

        /// <summary>
        /// Read-only directories come first, then the user-editable ones, and each source is
        /// skipped when null. Cast&lt;string&gt; throws InvalidCastException if the editable
        /// collection holds a non-string element.
        /// </summary>
        private List<string> GetCustomTemplatesFolders()
        {
            if (customTemplatesFolders == null)
            {
                customTemplatesFolders = new List<string>();
                if (ExcelSettingsHandler.Instance.CustomExcelTemplateDirectoriesReadOnly != null)
                {
                    customTemplatesFolders.AddRange(ExcelSettingsHandler.Instance.CustomExcelTemplateDirectoriesReadOnly);
                }

                if (ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories != null)
                {
                    customTemplatesFolders.AddRange(ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories.Cast<string>());
                }
            }

            return customTemplatesFolders;
        }

        #endregion Helper methods
    }
}
