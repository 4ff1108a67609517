/*
 * Abstract base for report generators that build a Protocol object model and serialize it to an
 * XML string. CreateXmlString first fills the name, format, header and layout parameters from
 * virtual getters. It then runs the subclass's CreateProtocolDocumentContent inside a
 * TemporaryLanguageSwitcher for the report language, and finally serializes. Subclasses change
 * layout by overriding getters such as page size, orientation and margins. Derived values like the
 * main table width are recomputed from those getters each time they are read. Remarks and
 * disclaimer helpers append ready-made blocks to the shared Protocol, and any failure is logged
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Interface;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.PrintMeasurements;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports
{
  public abstract class ProtocolDocument : IProtocolDocumentCreator
  {
    #region Life Cycle Management
    /// <summary>
    /// One logger shared by every subclass, used only to record failures in CreateXmlString.
    /// </summary>
    static readonly ILogger Logger = LogManager.GetLogger(typeof(ProtocolDocument));

    /// <summary>
    /// Protocol is created here, so every later call from initialization and subclass content
    /// writes into this one instance.
    /// </summary>
    protected ProtocolDocument(GeneralReportParameters generalReportParameters)
    {
      GeneralReportParameters = generalReportParameters;
      Protocol = new Protocol();
    }
    #endregion Life Cycle Management

    #region IProtocolDocumentCreator
    public string CreateXmlString()
    {
      try
      {
        // Header and parameter setup runs before the using block, so only content creation happens
        // inside the language switch.
        InitializeProtocolDocument();
        // The switcher is disposed at the end of the block even when content creation throws,
        // before the exception reaches the catch.
        using (new TemporaryLanguageSwitcher(GetReportCultureInfo(GeneralReportParameters.Language)))
        {
          CreateProtocolDocumentContent();
        }

        // Serialization runs after the switcher is disposed and captures everything added to
        // Protocol up to this point.
        return Serializer.Serialize(Protocol);
      }
      catch (Exception exception)
      {
        Logger.Error("Could not create protocol",exception);
        // A bare throw keeps the original stack trace, and callers still receive the failure after
        // it is logged.
        throw;
      }
    }
    #endregion IProtocolDocumentCreator

    #region Properties

    public GeneralReportParameters GeneralReportParameters{ get; private set; }

    protected Protocol Protocol { get; private set; }
    #endregion Properties

    #region Protected Methods
    /// <summary>
    /// Defaults to portrait for every page size. The page size is passed in so an override can
    /// choose orientation per size.
    /// </summary>
    public virtual bool GetIsLandscape(PageSizeType pageSize)
    {
      return false;
    }

    protected virtual PageSizeType GetPageSize()
    {
      return PageSizeType.A4;
    }

    /// <summary>
    /// Subtracts both margins from the paper width of the current page size and orientation.
    /// GetTdWidth and the Maintablewidth parameter both build on this value.
    /// </summary>
    protected virtual decimal GetMainTableWidth()
    {
      PaperSizeMeasurement paperSizeMeasurement = GetPaperSizeMeasurement();
      decimal leftMargin = GetMarginLeft();
      decimal rightMargin = GetMarginRight();
      decimal totalMargin = leftMargin + rightMargin;
      decimal returnValue = paperSizeMeasurement.Width - totalMargin;

      // The cast truncates toward zero. For A4 portrait, 210.0 - (16.5 + 10) = 183.5, which is
      // returned as 183. For a page size missing from the paper table, the width is 0 and the
      // result is -26.
      return (int)returnValue;
    }

    protected virtual decimal GetMarginTop()
    {
      return 15;
    }

    /// <summary>
    /// The left margin feeds both the Leftmargin parameter and the main table width. The right
    /// margin only affects the width, since no right margin parameter is written.
    /// </summary>
    protected virtual decimal GetMarginLeft()
    {
      return 16.5M;
    }

    protected virtual decimal GetMarginRight()
    {
      return 10;
    }

    protected virtual decimal GetPadding()
    {
      return 1.0M;
    }

    protected virtual decimal GetVerticalSpace()
    {
      return 5;
    }

    protected virtual decimal GetFooterOnePosition()
    {
      return 25;
    }

    protected virtual decimal GetFooterDelta()
    {
      return 30;
    }

    protected virtual int GetPageOneWithoutPageCount()
    {
      return 0;
    }

    protected virtual bool GetUseTitlePage()
    {
      return false;
    }

    protected virtual int GetSpaceBeforePageBreakPage()
    {
      return 1;
    }

    protected virtual int GetSpaceBeforePageBreakValue()
    {
      return 0;
    }

    protected virtual int GetLogoHeight()
    {
      return 30;
    }
    protected virtual int GetLogoWidth()
    {
      return 50;
    }
    /// <summary>
    /// Main table width less logo width, cast to int. With the defaults on A4 portrait this is 183
    /// - 50 = 133, so overriding either getter changes it too.
    /// </summary>
    protected virtual int GetTdWidth()
    {
      return (int) (GetMainTableWidth() - GetLogoWidth());
    }

    protected virtual string GetTitle()
    {
      return GeneralReportParameters.Title;
    }

    protected virtual string GetSubtitle()
    {
      return GeneralReportParameters.Subtitle;
    }

    protected virtual string GetPerson()
    {
      return GeneralReportParameters.Addressee;
    }

    protected virtual DateTime GetCreationDate()
    {
      return GeneralReportParameters.CreationDate;
    }

    protected virtual string GetConsultant()
    {
      return GeneralReportParameters.ProtocolFooter;
    }

    protected virtual string GetVersionInfo()
    {
      return GeneralReportParameters.VersionInfo;
    }

    protected virtual string GetInitials()
    {
      return GeneralReportParameters.Initials;
    }

    protected virtual ProtocolNameType GetProtocolName()
    {
      return ProtocolNameType.Default;
    }

    protected virtual ProtocolFormatType GetProtocolFormat()
    {
      return ProtocolFormatType.None;
    }

    /// <summary>
    /// A fixed 180 regardless of page size. It is written as the parameters container table width,
    /// whose id is set to 1.
    /// </summary>
    protected virtual decimal GetParametersContainerTableWidth()
    {
      return 180;
    }

    /// <summary>
    /// Appends a long-list block whose single row holds a nested partial table with one
    /// left-aligned column. That table gets a table-head row with the remarks title and then a
    /// neutral row with the remarks text. The text row is added even when the text is empty.
    /// </summary>
    protected virtual void CreateRemarksBlock(string blockName)
    {
      string remarksTitle = GeneralReportParameters.RemarksTitle;
      string remarksText = GeneralReportParameters.RemarksText;

      if (string.IsNullOrWhiteSpace(remarksTitle))
      {
        remarksTitle = Resources.ProtocolRemarkDefaultTitle;
      }

      // The chain adds the block to Protocol, a row to the block and a table to that row, and
      // keeps only the innermost table for the rows below.
      ProtocolBlockTableRowColumnTable table = Protocol.AddBlock(blockName, TableStyleType.LongList).AddRow().AddTable(TableStyleType.Partial, true);

      table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);

      var rowValues = new List<ProtocolCell>
      {
        new ProtocolCell(
          ContentAlignmentType.Left, FontStyleType.None, true, remarksTitle, null, BorderStyleType.None)
      };

      table.AddRow(
        rowValues, true, RowStyleType.TableHead);

      table.AddRowWithCustomCellStyle(false, RowStyleType.Neutral, ContentAlignmentType.Left, FontStyleType.None, BorderStyleType.None, remarksText);
    }

    protected virtual void CreateDisclaimerBlock(string blockName)
    {
      string disclaimerText = GeneralReportParameters.DisclaimerText;
      if (string.IsNullOrWhiteSpace(disclaimerText))
      {
        disclaimerText = Resources.DisclaimerText;
      }

      ProtocolBlock block = Protocol.AddBlock(blockName, TableStyleType.Main);
      // Any rows already in the block's table are removed first, so the block holds only the two
      // rows added below.
      block.Table.Rows.Clear();
      // A row with no text and no alignment comes before the disclaimer text row.
      block.AddRow(false, false, false, null, null);
      block.AddRow(true, false, false, disclaimerText, "left");
    }

    /// <summary>
    /// Subclasses add their blocks here. It runs after the header and parameters are set and inside
    /// the language switch, and whatever it adds to Protocol is what gets serialized.
    /// </summary>
    protected abstract void CreateProtocolDocumentContent();
    #endregion Protected Methods

    #region Private Methods
    /// <summary>
    /// Each value comes from a virtual getter and is written straight into Protocol, so overrides
    /// take effect here without changing this method.
    /// </summary>
    private void InitializeProtocolDocument()
    {
      ProtocolNameType protocolName = GetProtocolName();
      Protocol.Name = ProtocolNameTypeHelper.GetProtocolNameString(protocolName);
      ProtocolFormatType protocolFormat = GetProtocolFormat();
      Protocol.Format.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(protocolFormat);
      Protocol.Parameters.Container.Tablewidth.Id=1;
      decimal parametersContainerTableWidth = GetParametersContainerTableWidth();
      Protocol.Parameters.Container.Tablewidth.Value = ProtocolHelper.GetMeasurementString(parametersContainerTableWidth);
      
      InitializeProtocolHeaderInformation();
      InitializeParametersGlobal();
      InitializeParametersHeaderInformation();
    }

    /// <summary>
    /// Gets the <see cref="CultureInfo"/> from the string language
    /// </summary>
    /// <param name="language"><see cref="string"/> Language, Name from CultureInfo e.g.: "de-CH" for Switzerland</param>
    /// <returns>the <see cref="CultureInfo"/> by language, if not found the current CultureInfo</returns>
    private CultureInfo GetReportCultureInfo(string language)
    {
      CultureInfo reportCulture = Thread.CurrentThread.CurrentUICulture;
      string parameterLanguag = language;
      // Names are compared with ordinal equality, so "de-CH" matches but "de-ch" does not. A
      // non-matching or null language falls back to the thread's current UI culture.
      CultureInfo languageCultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(culture => culture.Name == parameterLanguag);
      return languageCultureInfo ?? reportCulture;
    }

    /// <summary>
    /// Recomputed on every call from GetPageSize and GetIsLandscape, so InitializeParametersGlobal
    /// and GetMainTableWidth always use the same overrides.
    /// </summary>
    private PaperSizeMeasurement GetPaperSizeMeasurement()
    {
      PageSizeType pageSize = GetPageSize();
      bool isLandscape = GetIsLandscape(pageSize);
      PaperSizeMeasurement paperSizeMeasurement = PapersizeHelper.Instance.GetPaperSizeMeasurementByPageSizeAndOrientation(pageSize, isLandscape);

      return paperSizeMeasurement;
    }

    private void InitializeParametersGlobal()
    {
      PaperSizeMeasurement paperSizeMeasurement = GetPaperSizeMeasurement();
      // Lefttablewidth receives the full paper width, not the main table width. A4 portrait gives
      // "210.0mm".
      Protocol.Parameters.Global.Lefttablewidth = ProtocolHelper.GetMeasurementString(paperSizeMeasurement.Width);
      decimal mainTableWidth = GetMainTableWidth();
      // With the defaults this is "183mm", with no fraction, because the int cast in
      // GetMainTableWidth drops the decimal's scale.
      Protocol.Parameters.Global.Maintablewidth = ProtocolHelper.GetMeasurementString(mainTableWidth);
      decimal marginTop = GetMarginTop();
      Protocol.Parameters.Global.Topmargin = ProtocolHelper.GetMeasurementString(marginTop);
      decimal marginLeft = GetMarginLeft();
      Protocol.Parameters.Global.Leftmargin = ProtocolHelper.GetMeasurementString(marginLeft);
      decimal padding = GetPadding();
      Protocol.Parameters.Global.Padding = ProtocolHelper.GetMeasurementString(padding);
      decimal verticalSpace = GetVerticalSpace();
      Protocol.Parameters.Global.Vspace = ProtocolHelper.GetMeasurementString(verticalSpace);
      decimal footerOnePosition = GetFooterOnePosition();
      Protocol.Parameters.Global.Footer1Pos = ProtocolHelper.GetMeasurementString(footerOnePosition);
      decimal footerDelta = GetFooterDelta();
      Protocol.Parameters.Global.FooterDelta = ProtocolHelper.GetMeasurementString(footerDelta);
      Protocol.Parameters.Global.Spacebeforepagebreak.Page = GetSpaceBeforePageBreakPage();
      Protocol.Parameters.Global.Spacebeforepagebreak.Value = GetSpaceBeforePageBreakValue();
      Protocol.Parameters.Global.Seite1OhneSeitenzahl = GetPageOneWithoutPageCount();
      Protocol.Parameters.Global.UseTitlePage = GetUseTitlePage();
    }

    private void InitializeParametersHeaderInformation()
    {
      // The int is widened to decimal for formatting, giving "133mm" with the defaults on A4
      // portrait.
      int tdwidth = GetTdWidth();
      Protocol.Parameters.Header.Tdwidth = ProtocolHelper.GetMeasurementString(tdwidth);
      int logoheight = GetLogoHeight();
      Protocol.Parameters.Header.Logoheight = ProtocolHelper.GetMeasurementString(logoheight);
      int logowidth = GetLogoWidth();
      Protocol.Parameters.Header.Logowidth = ProtocolHelper.GetMeasurementString(logowidth);
    }

    /// <summary>
    /// Copies each header field from its getter, which by default reads GeneralReportParameters.
    /// Consultant is filled from GetConsultant and Kuerzel from GetInitials.
    /// </summary>
    private void InitializeProtocolHeaderInformation()
    {
      string title = GetTitle();
      Protocol.ProtocolHeader.Title = title;
      string subtitle = GetSubtitle();
      Protocol.ProtocolHeader.Subtitle = subtitle;
      string person = GetPerson();
      Protocol.ProtocolHeader.Person = person;
      DateTime date = GetCreationDate();
      Protocol.ProtocolHeader.Date = date;
      string consultant = GetConsultant();
      Protocol.ProtocolHeader.Consultant = consultant;
      string versionInfo = GetVersionInfo();
      Protocol.ProtocolHeader.Version = versionInfo;
      string initials = GetInitials();
      Protocol.ProtocolHeader.Kuerzel = initials;
    }
    #endregion Private Methods
  }
}
