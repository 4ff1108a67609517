/*
 * Builds table cells for the repartition protocol that name an income domicile. Each cell shows
 * the localized country name when the domicile has a country, and otherwise the canton's string
 * form. Every builder makes a centred cell with FontStyleType.None, the flag true, null as the
 * fifth argument and a border on all four sides. The builders read no state except the class's
 * countryTypeLocalizer field and create a new cell on every call, so they can be called in any
 * order.
 */
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : LorroTia.SelneRel.Reporting.CodeGeneratedReports.ProtocolDocument
    {
        #region Methods

        /// <summary>
        /// <para>Gets the protocol cell containing the domicile country name or, without a country, the canton</para>
        /// </summary>
        private ProtocolCell CreateBorderedDomicileCell(IncomeDomicile domicile)
        {
            // The ternary picks the text. When DomicileData.Country is set, its Value goes through
            // countryTypeLocalizer; when Country is null, Canton.ToString() is used instead. A
            // null domicile or DomicileData throws before any cell is built.
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        /// <summary>
        /// Builds the same centred, normal-weight, thin-bordered cell as CreateBorderedDomicileCell, with
        /// identical text; changing the layout of one of these cells does not change the others.
        /// </summary>
        private ProtocolCell CreateDomicileLabelCell(IncomeDomicile domicile)
        {
            // The four border flags are OR-ed into one BorderStyleType value; leaving out a flag
            // leaves that side without a border.
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        /// <summary>
        /// Follows the same text rule as CreateBorderedDomicileCell. For example, a domicile whose
        /// Country is set gets the localizer's string for that country, while one with Country null
        /// shows its canton.
        /// </summary>
        private ProtocolCell CreateDomicileValueCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        private ProtocolCell CreateDomicileTextCell(IncomeDomicile domicile)
        {
            // Country.Value is read only after the null check on Country, so a domicile without a
            // country never reaches the localizer.
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        private ProtocolCell CreateDomicileInfoCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        /// <summary>
        /// Keeps no state, so calling it twice for the same domicile gives two separate cells with
        /// equal content.
        /// </summary>
        private ProtocolCell CreateDomicileNoteCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        private ProtocolCell CreateDomicileEntryCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        private ProtocolCell CreateDomicileSummaryCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        /// <summary>
        /// None of the builders calls a shared helper. To keep the cells alike, a change to
        /// alignment, text or borders must be made in each builder.
        /// </summary>
        private ProtocolCell CreateDomicileDetailCell(IncomeDomicile domicile)
        {
            return new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, domicile.DomicileData.Country != null ? countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value) : domicile.DomicileData.Canton.ToString(), null, BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom);
        }

        #endregion

        #region Constants

        /// <summary>
        /// The m suffix makes this an exact decimal value rather than a binary floating-point
        /// approximation.
        /// </summary>
        private const decimal defaultRate = 0.35m;

        #endregion
    }
}
