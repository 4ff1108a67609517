/*
 * Connects an Excel add-in to its ribbon and workbook events, and hands the actual work to shared
 * singletons (ExcelHandler, VariantHandler, LanguageHandler and others). InitializeComponent
 * builds the ribbon and subscribes the event handlers, and AddinInitialized then gives the host
 * application to ExcelHandler before the language list is filled. When a template workbook opens,
 * WorkbookOpen sets it as ExcelHandler's active workbook, times InitializeTemplate for statistics
 * and clears the reference afterwards. FillValues and ReadValues let outside callers write and
 * read serialized named-range lists. FillValues also sets the openedBySelneRel flag, and
 * GetStatisticsEntryMessage reads it and clears it when the next template-open entry is logged.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    using ObroVik.MSO;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.Statistics.Client;
    using LorroTia.EvriVia.UtilitiesStandard;
    using LorroTia.SelneRel.ExcelLicensing;
    using LorroTia.SelneRel.Modules.ExcelLogic;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Help;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Properties;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface.ViewModel;
    using NetOffice.ExcelApi;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;

    /// <summary>
    ///   Add-in Express Add-in Module
    /// </summary>
    [ComVisible(true)]
    [Guid("75507D5A-49DA-4C51-8651-04630058BA18")]
    [ProgId("TaxAnalyzer.AddinModule")]
    public sealed class AddIn : OBDELIXAddinModule
    {
        /// <summary>
        /// One static logger shared by every instance and every handler in this class.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (AddIn));

        /// <summary>
        /// Event id passed to StatisticsManager.LogStatisticsDuration when WorkbookOpen times the
        /// initialization of a template.
        /// </summary>
        private const int OpenTemplateStatisticsEventId = 12000;

        /// <summary>
        /// Three states: null and false both log as "Excel", and true logs as "SelneRel".
        /// FillValues sets it to true and GetStatisticsEntryMessage sets it back to null, so only
        /// the next template-open entry is attributed to SelneRel.
        /// </summary>
        private bool? openedBySelneRel;

        /// <summary>
        /// Any exception during construction is logged and rethrown, so the host sees the add-in
        /// fail to load rather than getting a half-built module.
        /// </summary>
        public AddIn()
        {
            try
            {
                // Resolver and configuration are set up before the first log call and before any
                // designer code runs.
                AssemblyResolver.Instance.Initialize();
                ConfigurationHandler.Instance.Configure();

                Logger.Debug("AddIn Constructor called.");

                // Must run before InitializeComponent, because ApplyResources there reads
                // localized resources for the thread's current UI culture.
                LanguageHandler.Instance.ApplyCreatorLanguageToThread();

                // Required for designer support 
                InitializeComponent();

                Logger.Debug("AddIn Constructor finished.");
            }
            catch (Exception exc)
            {
                Logger.Error("XLLModule Constructor", exc);
                throw;
            }
        }

        /// <summary>
        /// Called from outside the add-in with a serialized List&lt;NamedRange&gt;. The freezeExcel
        /// argument is not read here: the fill always runs inside an ExcelFreezer. Marks the next
        /// template-open statistics entry as opened by SelneRel.
        /// </summary>
        public void FillValues(byte[] namedRangesSerialized, bool freezeExcel)
        {
            Logger.Debug("FillValues started");

            // Set before the fill starts, so it is already in place if any failure below is
            // rethrown.
            openedBySelneRel = true;

            // Variant handlers and SheetChanged are detached so that writing many cells does not
            // trigger per-change handling. The finally block reattaches them whether or not the
            // fill succeeds.
            foreach (var variant in VariantHandler.Instance.Variants)
            {
                variant.RemoveEventHandler();
            }
            obdelixExcelEvents.SheetChange -= SheetChanged;

            try
            {
                using (new ExcelFreezer())
                {
                    // The bytes must hold a serialized List<NamedRange>, the same shape that
                    // ReadValues produces.
                    var namedRanges = BinarySerializer.DeserializeBinary<List<NamedRange>>(namedRangesSerialized);
                    ExcelHandler.Instance.FillNamedRangesInWorkbook(namedRanges);
                    ExcelHandler.Instance.FillNamedRangesInWorksheets(namedRanges);
                }
            }
            catch (Exception exc)
            {
                Logger.Error("FillValues failed", exc);
                throw;
            }
            finally
            {
                // Runs after success and after failure. On failure the caught exception is still
                // rethrown once this block ends.
                using (new ExcelScreenUpdater())
                {
                    ExcelHandler.Instance.SwitchUserLanguage();

                    foreach (var variant in VariantHandler.Instance.Variants)
                    {
                        // Controls are reloaded before their event handlers are reattached, so the
                        // reload does not fire those handlers.
                        variant.ReloadControls(true);
                    }
                    foreach (var variant in VariantHandler.Instance.Variants)
                    {
                        variant.AddEventHandler();
                    }
                    // SheetChanged is attached only for the Recalc, so recalculated cells reach
                    // ExcelHandler.SheetChange. It is detached again around
                    // RaiseFakeLanguageChange. Counting one removal above, then add, remove, add
                    // here, the method ends with the same single subscription it started with.
                    obdelixExcelEvents.SheetChange += SheetChanged;

                    ExcelHandler.Instance.Recalc();

                    obdelixExcelEvents.SheetChange -= SheetChanged;

                    ExcelHandler.Instance.RaiseFakeLanguageChange();

                    obdelixExcelEvents.SheetChange += SheetChanged;
                }
            }

            Logger.Debug("FillValues finished");
        }

        /// <summary>
        /// Freezing is optional here, unlike FillValues. The freezer is disposed only if one was
        /// created, including when reading throws.
        /// </summary>
        public byte[] ReadValues(bool freezeExcel)
        {
            Logger.Debug("ReadValues started");

            ExcelFreezer excelFreezer = null;

            try
            {
                if (freezeExcel)
                {
                    excelFreezer = new ExcelFreezer();
                }

                var namedRangesWorkbook = ExcelHandler.Instance.ReadNamedRangesInWorkbook();
                var namedRangesWorksheet = ExcelHandler.Instance.ReadNamedRangesInWorksheets();

                // Union drops entries that compare equal under NamedRange's default equality, so a
                // range found at both workbook and worksheet level is returned once. The result
                // can be passed straight back to FillValues.
                return BinarySerializer.SerializeBinary(namedRangesWorkbook.Union(namedRangesWorksheet).ToList());
            }
            catch (Exception exc)
            {
                Logger.Error("ReadValues failed", exc);
                throw;
            }
            finally
            {
                if (excelFreezer != null)
                {
                    excelFreezer.Dispose();
                }
            }
        }

        public int AskUserWhereToSaveScenario()
        {
            // Returns the numeric WPF MessageBoxResult: Yes is 6, No is 7 and Cancel is 2.
            return (int) MessageBoxHelper.Show(Resources.SaveChangesQuestion, Resources.SaveChangesTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        #region Add-in Express automatic code

        // Required by Add-in Express - do not modify
        // the methods within this region

        public override IContainer GetContainer()
        {
            // Creates the container lazily on first request and returns the same one afterwards.
            return components ?? (components = new Container());
        }

        /// <summary>
        /// Called during COM registration and unregistration of the assembly; both calls pass the
        /// type through to the base module.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            OBDELIXAddinModule.OBDELIXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            OBDELIXAddinModule.OBDELIXUnregister(t);
        }

        /// <summary>
        /// Marks the error as handled before logging it and showing the dialog. If either of those
        /// throws, Handled is set back to false so the base module deals with the error itself.
        /// </summary>
        private void OnObroVikError(OBDELIXErrorEventArgs e)
        {
            try
            {
                e.Handled = true;
                ExceptionHelper.LogException(e.OBDELIXError, Logger, true);
                ExceptionHelper.ShowExceptionDialog(e.OBDELIXError);
            }
            catch
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Builds four ribbon groups on one tab, added in the order group1, group2, group4, group3,
        /// and subscribes every button, the drop-down and the workbook events. A button's Image is
        /// an index into its ImageList: for example, removeControlsButton uses Image 1 from
        /// imageList2, which is keyed "icon_taxanalyzer_remove_controls.png". The drop-down gets
        /// one item here, which FillLanguageComboBox clears and replaces. SheetChanged is
        /// subscribed here once, and FillValues toggles it later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddIn));
            this.obdelixExcelEvents = new ObroVik.MSO.OBDELIXExcelAppEvents(this.components);
            this.obdelixRibbonTab1 = new ObroVik.MSO.OBDELIXRibbonTab(this.components);
            this.obdelixRibbonGroup1 = new ObroVik.MSO.OBDELIXRibbonGroup(this.components);
            this.addIncomeAssetControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.imageList0 = new System.Windows.Forms.ImageList(this.components);
            this.addProvidenceCapitalControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.addRealestateGainControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.addInheritanceGiftControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.addProfitCapitalControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.removeControlsButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.obdelixRibbonGroup2 = new ObroVik.MSO.OBDELIXRibbonGroup(this.components);
            this.addFunctionButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.showHelpButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.obdelixRibbonGroup4 = new ObroVik.MSO.OBDELIXRibbonGroup(this.components);
            this.convertOldTemplateButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);
            this.obdelixRibbonGroup3 = new ObroVik.MSO.OBDELIXRibbonGroup(this.components);
            this.languageDropDown = new ObroVik.MSO.OBDELIXRibbonDropDown(this.components);
            this.obdelixRibbonItem1 = new ObroVik.MSO.OBDELIXRibbonItem(this.components);
            this.translateTemplateButton = new ObroVik.MSO.OBDELIXRibbonButton(this.components);

            this.obdelixExcelEvents.SheetChange += new ObroVik.MSO.OBDELIXExcelSheet_EventHandler(this.SheetChanged);
            this.obdelixExcelEvents.WorkbookOpen += new ObroVik.MSO.OBDELIXHostActiveObject_EventHandler(this.WorkbookOpen);
            this.obdelixExcelEvents.WorkbookActivate += new ObroVik.MSO.OBDELIXHostActiveObject_EventHandler(this.WorkbookActivate);
            this.obdelixExcelEvents.WorkbookBeforeSave += new ObroVik.MSO.OBDELIXHostBeforeSave_EventHandler(this.WorkbookBeforeSave);
            // 
            // obdelixRibbonTab1
            // 
            resources.ApplyResources(this.obdelixRibbonTab1, "obdelixRibbonTab1");
            this.obdelixRibbonTab1.Controls.Add(this.obdelixRibbonGroup1);
            this.obdelixRibbonTab1.Controls.Add(this.obdelixRibbonGroup2);
            this.obdelixRibbonTab1.Controls.Add(this.obdelixRibbonGroup4);
            this.obdelixRibbonTab1.Controls.Add(this.obdelixRibbonGroup3);
            this.obdelixRibbonTab1.Id = "obdelixRibbonTab_735e6a4d505f4428a6e5196c3895e54e";
            this.obdelixRibbonTab1.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            // 
            // obdelixRibbonGroup1
            // 
            resources.ApplyResources(this.obdelixRibbonGroup1, "obdelixRibbonGroup1");
            this.obdelixRibbonGroup1.Controls.Add(this.addIncomeAssetControlsButton);
            this.obdelixRibbonGroup1.Controls.Add(this.addProvidenceCapitalControlsButton);
            this.obdelixRibbonGroup1.Controls.Add(this.addRealestateGainControlsButton);
            this.obdelixRibbonGroup1.Controls.Add(this.addInheritanceGiftControlsButton);
            this.obdelixRibbonGroup1.Controls.Add(this.addProfitCapitalControlsButton);
            this.obdelixRibbonGroup1.Controls.Add(this.removeControlsButton);
            this.obdelixRibbonGroup1.Id = "obdelixRibbonGroup_3b3578ecbbee44f99e63fb401803d202";
            this.obdelixRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.obdelixRibbonGroup1.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            // 
            // addIncomeAssetControlsButton
            // 
            resources.ApplyResources(this.addIncomeAssetControlsButton, "addIncomeAssetControlsButton");
            this.addIncomeAssetControlsButton.Id = "obdelixRibbonButton_633a8ada6c484ea2b5c987cdf81e7f6e";
            this.addIncomeAssetControlsButton.Image = 0;
            this.addIncomeAssetControlsButton.ImageList = this.imageList0;
            this.addIncomeAssetControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addIncomeAssetControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addIncomeAssetControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addIncomeAssetControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddIncomeAssetControlsButtonClicked);
            // 
            // imageList0
            // 
            this.imageList0.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList0.ImageStream")));
            this.imageList0.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList0.Images.SetKeyName(0, "icon_taxanalyzer_add_income_asset_control.png");
            this.imageList0.Images.SetKeyName(1, "icon_taxanalyzer_add_inheritance_gift_controls.png");
            this.imageList0.Images.SetKeyName(2, "icon_taxanalyzer_add_profit_capital_control.png");
            this.imageList0.Images.SetKeyName(3, "icon_taxanalyzer_add_providence_capital_controls.png");
            this.imageList0.Images.SetKeyName(4, "icon_taxanalyzer_add_realestate_gain_controls.png");
            // 
            // addProvidenceCapitalControlsButton
            // 
            resources.ApplyResources(this.addProvidenceCapitalControlsButton, "addProvidenceCapitalControlsButton");
            this.addProvidenceCapitalControlsButton.Id = "obdelixRibbonButton_17129afe1b66471fb702e03a3f318189";
            this.addProvidenceCapitalControlsButton.Image = 3;
            this.addProvidenceCapitalControlsButton.ImageList = this.imageList0;
            this.addProvidenceCapitalControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addProvidenceCapitalControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addProvidenceCapitalControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addProvidenceCapitalControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddProvidenceCapitalControlsButtonClicked);
            // 
            // addRealestateGainControlsButton
            // 
            resources.ApplyResources(this.addRealestateGainControlsButton, "addRealestateGainControlsButton");
            this.addRealestateGainControlsButton.Id = "obdelixRibbonButton_2d195e80ad254057885358966d7530e4";
            this.addRealestateGainControlsButton.Image = 4;
            this.addRealestateGainControlsButton.ImageList = this.imageList0;
            this.addRealestateGainControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addRealestateGainControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addRealestateGainControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addRealestateGainControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddRealestateGainControlsButtonClicked);
            // 
            // addInheritanceGiftControlsButton
            // 
            resources.ApplyResources(this.addInheritanceGiftControlsButton, "addInheritanceGiftControlsButton");
            this.addInheritanceGiftControlsButton.Id = "obdelixRibbonButton_be2e2fac8ac34ee3b92725c58bc6d1d1";
            this.addInheritanceGiftControlsButton.Image = 1;
            this.addInheritanceGiftControlsButton.ImageList = this.imageList0;
            this.addInheritanceGiftControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addInheritanceGiftControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addInheritanceGiftControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addInheritanceGiftControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddInheritanceGiftControlsButtonClicked);
            // 
            // addProfitCapitalControlsButton
            // 
            resources.ApplyResources(this.addProfitCapitalControlsButton, "addProfitCapitalControlsButton");
            this.addProfitCapitalControlsButton.Id = "obdelixRibbonButton_a8f60f8c556142a0bbc6780052ac67eb";
            this.addProfitCapitalControlsButton.Image = 2;
            this.addProfitCapitalControlsButton.ImageList = this.imageList0;
            this.addProfitCapitalControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addProfitCapitalControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addProfitCapitalControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addProfitCapitalControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddProfitCapitalControlsButtonClicked);
            // 
            // removeControlsButton
            // 
            resources.ApplyResources(this.removeControlsButton, "removeControlsButton");
            this.removeControlsButton.Id = "obdelixRibbonButton_2b7e5fe8718d4af2b54ac43556c31386";
            this.removeControlsButton.Image = 1;
            this.removeControlsButton.ImageList = this.imageList2;
            this.removeControlsButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.removeControlsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.removeControlsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.removeControlsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.RemoveControlsButtonClicked);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "icon_taxanalyzer_insert_function.png");
            this.imageList2.Images.SetKeyName(1, "icon_taxanalyzer_remove_controls.png");
            this.imageList2.Images.SetKeyName(2, "icon_taxanalyzer_show_help.png");
            this.imageList2.Images.SetKeyName(3, "icon_taxanalyzer_convert_old_template.png");
            this.imageList2.Images.SetKeyName(4, "icon_taxanalyzer_translate_template.png");
            // 
            // obdelixRibbonGroup2
            // 
            resources.ApplyResources(this.obdelixRibbonGroup2, "obdelixRibbonGroup2");
            this.obdelixRibbonGroup2.Controls.Add(this.addFunctionButton);
            this.obdelixRibbonGroup2.Controls.Add(this.showHelpButton);
            this.obdelixRibbonGroup2.Id = "obdelixRibbonGroup_8c8c79af49b343f1b6a5720e8a5c829a";
            this.obdelixRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.obdelixRibbonGroup2.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            // 
            // addFunctionButton
            // 
            resources.ApplyResources(this.addFunctionButton, "addFunctionButton");
            this.addFunctionButton.Id = "obdelixRibbonButton_0da3b4f2634a46979b3d2bdc715039fd";
            this.addFunctionButton.Image = 0;
            this.addFunctionButton.ImageList = this.imageList2;
            this.addFunctionButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.addFunctionButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.addFunctionButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.addFunctionButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.AddFunctionClicked);
            // 
            // showHelpButton
            // 
            resources.ApplyResources(this.showHelpButton, "showHelpButton");
            this.showHelpButton.Id = "obdelixRibbonButton_e997c56f3ffd45ada554d77987f4e351";
            this.showHelpButton.Image = 2;
            this.showHelpButton.ImageList = this.imageList2;
            this.showHelpButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.showHelpButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.showHelpButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.showHelpButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.ShowHelpClicked);
            // 
            // obdelixRibbonGroup4
            // 
            this.obdelixRibbonGroup4.Controls.Add(this.convertOldTemplateButton);
            this.obdelixRibbonGroup4.Id = "obdelixRibbonGroup_481f203d02df4bd5a70f70b7473da91a";
            this.obdelixRibbonGroup4.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.obdelixRibbonGroup4.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            // 
            // convertOldTemplateButton
            // 
            resources.ApplyResources(this.convertOldTemplateButton, "convertOldTemplateButton");
            this.convertOldTemplateButton.Id = "obdelixRibbonButton_9441bc822b794ce5984a5c892993b6e3";
            this.convertOldTemplateButton.Image = 3;
            this.convertOldTemplateButton.ImageList = this.imageList2;
            this.convertOldTemplateButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.convertOldTemplateButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.convertOldTemplateButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.convertOldTemplateButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.ConvertOldTemplateClicked);
            // 
            // obdelixRibbonGroup3
            // 
            this.obdelixRibbonGroup3.Controls.Add(this.languageDropDown);
            this.obdelixRibbonGroup3.Controls.Add(this.translateTemplateButton);
            this.obdelixRibbonGroup3.Id = "obdelixRibbonGroup_b5deb510fb7d429baaadb5d062cfee2e";
            this.obdelixRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.obdelixRibbonGroup3.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            // 
            // languageDropDown
            // 
            resources.ApplyResources(this.languageDropDown, "languageDropDown");
            this.languageDropDown.Id = "obdelixRibbonDropDown_5e6aeed1552a402392ee6c0416f7c0ae";
            this.languageDropDown.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.languageDropDown.Items.Add(this.obdelixRibbonItem1);
            this.languageDropDown.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.languageDropDown.SelectedItemIndex = 0;
            this.languageDropDown.OnAction += new ObroVik.MSO.OBDELIXRibbonOnActionSelected_EventHandler(this.LanguageDropDownOnAction);
            // 
            // obdelixRibbonItem1
            // 
            resources.ApplyResources(this.obdelixRibbonItem1, "obdelixRibbonItem1");
            this.obdelixRibbonItem1.Id = "obdelixRibbonItem_fdb206d5808349638179c90b223514ca";
            this.obdelixRibbonItem1.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // translateTemplateButton
            // 
            resources.ApplyResources(this.translateTemplateButton, "translateTemplateButton");
            this.translateTemplateButton.Id = "obdelixRibbonButton_9f2858a0a82442cdb9d490a7f26d8271";
            this.translateTemplateButton.Image = 4;
            this.translateTemplateButton.ImageList = this.imageList2;
            this.translateTemplateButton.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.translateTemplateButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrExcelWorkbook;
            this.translateTemplateButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
            this.translateTemplateButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.TranslateTemplateButtonClicked);
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.DisplayAlerts = false;
            this.SupportedApps = ObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel;
            this.AddinInitialize += new ObroVik.MSO.OBDELIXEvents_EventHandler(this.AddinInitialized);
            this.AddinFinalize += this.OnAddinFinalize;

            this.OnError += this.OnObroVikError;
        }

        /// <summary>
        /// Kept as a field so FillValues can detach and reattach SheetChanged at run time.
        /// </summary>
        private OBDELIXExcelAppEvents obdelixExcelEvents;
        private ObroVik.MSO.OBDELIXRibbonTab obdelixRibbonTab1;
        private ObroVik.MSO.OBDELIXRibbonGroup obdelixRibbonGroup1;
        private ObroVik.MSO.OBDELIXRibbonButton addFunctionButton;
        private ObroVik.MSO.OBDELIXRibbonButton showHelpButton;
        private ObroVik.MSO.OBDELIXRibbonButton addIncomeAssetControlsButton;
        private ObroVik.MSO.OBDELIXRibbonButton addInheritanceGiftControlsButton;
        private ObroVik.MSO.OBDELIXRibbonButton addProfitCapitalControlsButton;
        private ObroVik.MSO.OBDELIXRibbonButton addProvidenceCapitalControlsButton;
        private ObroVik.MSO.OBDELIXRibbonButton addRealestateGainControlsButton;
        private ObroVik.MSO.OBDELIXRibbonButton removeControlsButton;
        private ObroVik.MSO.OBDELIXRibbonDropDown languageDropDown;
        private OBDELIXRibbonItem obdelixRibbonItem1;
        private OBDELIXRibbonGroup obdelixRibbonGroup2;
        private OBDELIXRibbonGroup obdelixRibbonGroup3;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ImageList imageList0;
        private IContainer components;
        private OBDELIXRibbonGroup obdelixRibbonGroup4;
        private OBDELIXRibbonButton convertOldTemplateButton;
        private OBDELIXRibbonButton translateTemplateButton;

        #endregion

        /// <summary>
        /// ExcelHandler gets the host application first, before the language list is filled.
        /// Exceptions are shown to the user and not rethrown, so Excel keeps running with the
        /// add-in loaded.
        /// </summary>
        private void AddinInitialized(object sender, EventArgs e)
        {
            try
            {
                Logger.Debug("AddinInitialized called111.");

                ExcelHandler.Instance.Initialize(HostApplication);
                FillLanguageComboBox();

                Logger.Debug("AddinInitialized finished.");
            }
            catch (Exception exc)
            {
                ExceptionHelper.LogException(exc, Logger, true);
                ExceptionHelper.ShowExceptionDialog(exc);
            }
        }

        /// <summary>
        /// Each opened workbook is wrapped in a NetOffice Workbook and made ExcelHandler's active
        /// workbook only for the duration of this handler. The finally block resets it to null even
        /// if initialization throws.
        /// </summary>
        private void WorkbookOpen(object sender, object hostObj)
        {
            Logger.Debug("WorkbookOpen called.");

            try
            {
                if (hostObj == null)
                {
                    Logger.Error("WorkbookOpened: hostObj is null");
                }

                using (var workbook = new Workbook(null, hostObj))
                {
                    ExcelHandler.Instance.ActiveWorkbook = workbook;

                    if (ExcelHandler.Instance.IsFiveTemplate())
                    {
                        // GetStatisticsEntryMessage runs before InitializeTemplate, while
                        // ActiveWorkbook still points to the opened workbook. The logged duration
                        // covers the template initialization only.
                        using (StatisticsManager.Instance.LogStatisticsDuration(OpenTemplateStatisticsEventId, GetStatisticsEntryMessage()))
                        {
                            InitializeTemplate();
                        }
                    }
                    else
                    {
                        // For workbooks that are not templates, only the shared freezer state is
                        // reset.
                        ExcelFreezerState.Instance.Reset();
                    }
                }

            }
            finally
            {
                ExcelHandler.Instance.ActiveWorkbook = null;
            }

            Logger.Debug("WorkbookOpen finished.");
        }

        /// <summary>
        /// Resets the shared freezer state on every activation before ExcelHandler switches to the
        /// newly active workbook.
        /// </summary>
        private void WorkbookActivate(object sender, object hostObj)
        {
            ExcelFreezerState.Instance.Reset();
            ExcelHandler.Instance.ActiveWorkbookChanged();
        }

        /// <summary>
        /// A workbook with variants has its settings saved. One with none, or a null list, has its
        /// workbook guid removed instead.
        /// </summary>
        private void WorkbookBeforeSave(object sender, OBDELIXHostBeforeSaveEventArgs e)
        {
            if ((VariantHandler.Instance.VariantsOfCurrentWorkbook != null) && (VariantHandler.Instance.VariantsOfCurrentWorkbook.Count > 0))
            {
                SettingHandler.SaveSettings(VariantHandler.Instance.VariantsOfCurrentWorkbook);
            }
            else
            {
                ExcelHandler.Instance.RemoveWorkbookGuid(ExcelHandler.Instance.ActiveWorkbook);
            }
        }

        /// <summary>
        /// Forwards only the changed range; the sheet argument is not used.
        /// </summary>
        private void SheetChanged(object sender, object sheet, object range)
        {
            ExcelHandler.Instance.SheetChange(range);
        }

        /// <summary>
        /// Each of the five add buttons calls AddVariant with its own VariantType.
        /// </summary>
        private void AddIncomeAssetControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            AddVariant(VariantType.IncomeAsset);
        }

        private void AddInheritanceGiftControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            AddVariant(VariantType.InheritanceGift);
        }

        private void AddProfitCapitalControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            AddVariant(VariantType.ProfitCapital);
        }

        private void AddProvidenceCapitalControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            AddVariant(VariantType.ProvidenceCapital);
        }

        private void AddRealestateGainControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            AddVariant(VariantType.RealestateGain);
        }

        /// <summary>
        /// Does nothing if the workbook has no variants. A dialog result of null or false cancels;
        /// only true removes the selected variant.
        /// </summary>
        private void RemoveControlsButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            if (VariantHandler.Instance.VariantsOfCurrentWorkbook.Count == 0)
            {
                return;
            }

            var chooseVariantViewModel = new ChooseVariantViewModel(VariantHandler.Instance.VariantsOfCurrentWorkbook);
            var chooseVariantWindow = new ChooseVariantWindow {DataContext = chooseVariantViewModel};
            var chooseVariantWindowResult = chooseVariantWindow.ShowDialog();
            if (!chooseVariantWindowResult.HasValue || !chooseVariantWindowResult.Value)
            {
                return;
            }

            VariantHandler.Instance.RemoveVariant(chooseVariantViewModel.SelectedVariant.Variant);
        }

        /// <summary>
        /// Uses the same protected-sheet check and message as AddVariant. SelectedVariant may be
        /// null, and InsertFunction then receives a null variant.
        /// </summary>
        private void AddFunctionClicked(object sender, IRibbonControl control, bool pressed)
        {
            if (ExcelHandler.Instance.IsActiveSheetProtected())
            {
                MessageBoxHelper.Show(Resources.WorksheetIsProtectedInsertFunctionText, Resources.WorksheetIsProtectedTitle, MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk);
                return;
            }

            var chooseFunctionViewModel = new ChooseFunctionViewModel(FunctionHandler.Instance.Functions, VariantHandler.Instance.VariantsOfCurrentWorkbook);
            var chooseFunctionWindow = new ChooseFunctionWindow {DataContext = chooseFunctionViewModel};
            var chooseFunctionWindowResult = chooseFunctionWindow.ShowDialog();
            if (!chooseFunctionWindowResult.HasValue || !chooseFunctionWindowResult.Value)
            {
                return;
            }

            InsertFunction(chooseFunctionViewModel.SelectedFunction.Function, chooseFunctionViewModel.SelectedVariant?.Variant);
        }

        /// <summary>
        /// Passes the help file path to Process.Start.
        /// </summary>
        private void ShowHelpClicked(object sender, IRibbonControl control, bool pressed)
        {
            Process.Start(HelpfileHelper.GetHelpfilePath());
        }

        /// <summary>
        /// selectedIndex indexes the Items list, and Tag holds the int LanguageType value that
        /// FillLanguageComboBox stored. The new language is stored, and the message asks the user
        /// to restart Excel.
        /// </summary>
        private void LanguageDropDownOnAction(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            LanguageHandler.Instance.CreatorLanguage = (LanguageType) languageDropDown.Items[selectedIndex].Tag;
            MessageBoxHelper.Show(Resources.LanguageChangedRestartExcel, AddinName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Runs the conversion only when the active workbook has no variants; otherwise the click
        /// does nothing.
        /// </summary>
        private void ConvertOldTemplateClicked(object sender, IRibbonControl control, bool pressed)
        {
            if (VariantHandler.Instance.VariantsOfCurrentWorkbook.Any())
            {
                return;
            }

            InitializeTemplate(true);
        }

        private void TranslateTemplateButtonClicked(object sender, IRibbonControl control, bool pressed)
        {
            TranslateFunctions();
        }

        /// <summary>
        /// Called when the add-in is finalized so that ExcelHandler can release its state.
        /// </summary>
        private void OnAddinFinalize(object sender, EventArgs e)
        {
            Logger.Debug("Excel is diposing");
            ExcelHandler.Instance.Deinitialize();
        }

        /// <summary>
        /// The key starts empty and the user is asked for another key for as long as that type and
        /// key pair already exists. For example, a second IncomeAsset click finds key "" taken and
        /// shows the dialog. Picking an unused key "A" ends the loop and adds ("IncomeAsset", "A").
        /// Picking a key that is taken shows the dialog again, and cancelling returns without
        /// adding anything.
        /// </summary>
        private void AddVariant(VariantType variantType)
        {
            if (ExcelHandler.Instance.IsActiveSheetProtected())
            {
                MessageBoxHelper.Show(Resources.WorksheetIsProtectedInsertFunctionText, Resources.WorksheetIsProtectedTitle, MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk);
                return;
            }

            var key = string.Empty;

            while (VariantHandler.Instance.VariantAlreadyAdded(variantType, key))
            {
                var chooseVariantKeyViewModel = new ChooseVariantKeyViewModel(variantType);
                var chooseVariantKeyWindow = new ChooseVariantKeyWindow {DataContext = chooseVariantKeyViewModel};
                var chooseVariantKeyWindowResult = chooseVariantKeyWindow.ShowDialog();
                if (!chooseVariantKeyWindowResult.HasValue || !chooseVariantKeyWindowResult.Value)
                {
                    return;
                }

                key = chooseVariantKeyViewModel.SelectedKey;
            }

            VariantHandler.Instance.AddVariant(variantType, key);
        }

        /// <summary>
        /// Replaces the drop-down items with one item per language, captioned with its localized
        /// description and tagged with its int value. The item whose tag matches the current
        /// CreatorLanguage becomes selected. If none matches, the selection is left unchanged.
        /// </summary>
        private void FillLanguageComboBox()
        {
            var languageTypeLocalizer = new LanguageTypeLocalizer();

            languageDropDown.Items.Clear();

            foreach (var languageType in LanguageHandler.GetAllLanguages())
            {
                var languageTypeLocalized = languageTypeLocalizer.GetLocalizedEnum(languageType);
                var languageDropDownItem = new OBDELIXRibbonItem {Id = languageTypeLocalized.Description, Caption = languageTypeLocalized.Description};
                languageDropDownItem.Tag = (int) languageTypeLocalized.Value;
                languageDropDown.Items.Add(languageDropDownItem);
            }

            for (var i = 0; i < languageDropDown.Items.Count; i++)
            {
                if (languageDropDown.Items[i].Tag == (int)LanguageHandler.Instance.CreatorLanguage)
                {
                    languageDropDown.SelectedItemIndex = i;
                }
            }
        }

        /// <summary>
        /// A null function inserts nothing. The second argument is true when the function has at
        /// least one parameter, but it is forced to false when the chosen variant is a Language
        /// variant. The full name is built from the variant, which may be null.
        /// </summary>
        private void InsertFunction(Function function, VariantBase variant)
        {
            if (function == null)
            {
                return;
            }

            var hasVarVariant = function.Parameters != null && function.Parameters.Any();
            
            if ((variant != null) && (variant.VariantType == VariantType.Language))
            {
                hasVarVariant = false;
            }

            ExcelHandler.Instance.InsertFunction(function.GetFullFunctionName(variant), hasVarVariant);
        }

        private void CheckForDataUpdates()
        {
            // Doing nothing at the moment
        }

        private void CheckForApplicationUpdates()
        {
            // Doing nothing at the moment
        }

        /// <summary>
        /// All sheet changes run inside one freezer. Migration runs when it is forced by the
        /// convert button or when the workbook already has a Language variant. Linked combo-box
        /// cells are updated in both cases.
        /// </summary>
        private void InitializeTemplate(bool forceMigrationOldTemplates = false)
        {
            using (new ExcelFreezer())
            {
                ExcelHandler.Instance.RemoveWorkbookGuid(ExcelHandler.Instance.ActiveWorkbook);
                VariantHandler.Instance.MapControls();

                if (forceMigrationOldTemplates || VariantHandler.Instance.VariantsOfCurrentWorkbook.Any(v => v.VariantType == VariantType.Language))
                {
                    ExcelHandler.Instance.AddNameToCell("tw_language", "tw_language");
                    ExcelHandler.Instance.ReplaceOldCellNames();
                    ExcelHandler.Instance.ReplaceOldLinks();
                }

                ExcelHandler.Instance.UpdateCombobxLinkedCellValues();
            }

            // An unlicensed template has the whole ribbon tab hidden and the user sees a modal
            // info window. Recalc runs in both cases, after the freezer is disposed.
            if (LicensingHelper.IsTemplateLicensed(false))
            {
                CheckForDataUpdates();
                CheckForApplicationUpdates();
            }
            else
            {
                obdelixRibbonTab1.Visible = false;
                var licensingInfoWindow = new LicensingInfoWindow();
                licensingInfoWindow.ShowDialog();
            }

            ExcelHandler.Instance.Recalc();
        }

        /// <summary>
        /// Blocks if any sheet is protected, not only the active sheet. Controls from every variant
        /// are translated first, then the functions.
        /// </summary>
        private void TranslateFunctions()
        {
            if (ExcelHandler.Instance.IsAnySheetProtected())
            {
                MessageBoxHelper.Show(Resources.WorksheetIsProtectedTranslateText, Resources.WorksheetIsProtectedTitle, MessageBoxButton.OK,
                                      MessageBoxImage.Asterisk);
                return;
            }

            var controlBase = new List<ControlBase>();
            foreach (var variant in VariantHandler.Instance.VariantsOfCurrentWorkbook)
            {
                controlBase.AddRange(variant.GetControls());
            }
            
            ControlTranslator.Translate(controlBase);

            FunctionTranslator.Translate();
        }

        /// <summary>
        /// Reads the flag and clears it in the same call. For example, after FillValues the next
        /// template "A.xlsx" with a license gets the licensed wording ending "by SelneRel". A later
        /// open without FillValues logs "by Excel". The wording depends only on whether the active
        /// workbook has a license available.
        /// </summary>
        private string GetStatisticsEntryMessage()
        {
            var openedBy = openedBySelneRel.HasValue && openedBySelneRel.Value ? "SelneRel" : "Excel";
            openedBySelneRel = null;

            if (TemplatePropertyHelper.IsLicenseAvailable(ExcelHandler.Instance.ActiveWorkbook))
            {
                return $"Open Brightline template '{ExcelHandler.Instance.ActiveWorkbook.Name}' by {openedBy}";
            }
            return $"Open customer template '{ExcelHandler.Instance.ActiveWorkbook.Name}' by {openedBy}";
        }
    }
}
