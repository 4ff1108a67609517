/*
 * Builds one repartition block of an income and asset protocol as a table with one column per
 * income domicile, framed by a leading total column and a trailing federal total column.
 * BuildRepartitionBlock adds the block, defines its columns, writes a header row and then adds one
 * row each for location, municipality and tariff canton. A row for recovery of losses incurred
 * abroad follows only when a domicile result sets that flag. Rows leave the total and federal
 * columns empty, so only the per-domicile cells carry values.
 */
using LorroTia.EvriVia.Utilities;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// The column count depends on incomeDomiciles, while the header cells and the tariff and
        /// recovery rows are built from domicileResults. They line up only when both lists have the
        /// same length and order. For example, two domiciles give 3 + 2 + 1 = 6 columns.
        /// </summary>
        private void BuildRepartitionBlock(string blockTitle, SelneRel.BusinessObjects.CantonType targetCanton, List<SelneRel.BusinessObjects.IncomeDomicile> incomeDomiciles, List<IncomeDomicileResult> domicileResults, IncomeTaxPayerResult taxPayerResult, int protocolNumber)
        {
            List<ProtocolCell> protocolHeaderCells;
            ProtocolBlockTableRowColumnTable block;

            // The block is created with a single row that holds a nested partial table, and all
            // later columns and rows go into that inner table.
            block = this.Protocol.AddBlock(blockTitle, TableStyleType.LongList)
                                 .AddRow()
                                 .AddTable(TableStyleType.Partial, true);

            // The first two columns hold the row label area: the protocol number in the header and
            // a text description on the data rows.
            block.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            block.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            block.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            foreach (SelneRel.BusinessObjects.IncomeDomicile incomeDomicile in incomeDomiciles)
            {
                // The column of each domicile in the target canton is bold, so that canton stands
                // out among the others.
                block.AddColumn(ContentAlignmentType.Center, incomeDomicile.DomicileData.Canton == targetCanton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            }
            // This trailing column receives the federal total header, and each data row passes
            // null for it.
            block.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            protocolHeaderCells = new List<ProtocolCell>{new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, protocolNumber)),
                                                         new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionDomicileDataDomicile),
                                                         new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn)};
            // Each header cell shows the localized repartition domicile type of its result.
            protocolHeaderCells.AddRange(domicileResults.Select(domicileResult => new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, new RepartitionDomicileTypeLocalizer().GetLocalizedString(domicileResult.DetailResult.RepartitionAssets.DomicileType))));
            protocolHeaderCells.Add(new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
            block.AddRow(protocolHeaderCells, true);

            RepartitionDomicileTypeLocalizer domicileTypeLocalizer = new RepartitionDomicileTypeLocalizer();
            TariffTypeLocalizer tariffTypeLocalizer = new TariffTypeLocalizer();

            // Any returns false on an empty list, so First is never called there. Only when at
            // least one canton differs from the first domicile's canton does the label become the
            // combined canton-and-country text.
            String cantonAndCountry = incomeDomiciles.Any(domicile => domicile.DomicileData.Canton != incomeDomiciles.First().DomicileData.Canton) ? String.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionCantonCountryDescription, ReportStrings.IARepartitionDomicileDataCanton, ReportStrings.IARepartitionDomicileDataCountry) : ReportStrings.IARepartitionDomicileDataCanton;
            // A domicile with a country shows the localized country name. Otherwise it shows the
            // canton enum's ToString text.
            block.AddRowWithDefaultCellStyle(null, cantonAndCountry, null, incomeDomiciles.Extract(incomeDomicile => incomeDomicile.DomicileData.Country.HasValue ? this.countryTypeLocalizer.GetLocalizedString(incomeDomicile.DomicileData.Country.Value) : incomeDomicile.DomicileData.Canton.ToString()), null);
            block.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionDomicileDataMunicipality, null, incomeDomiciles.Extract(incomeDomicile => incomeDomicile.DomicileData.Municipality), null);
            // A result without a tariff canton yields a null cell.
            block.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTariffCanton, null, domicileResults.Extract(domicileResult => domicileResult.TariffCanton.HasValue ? tariffTypeLocalizer.GetLocalizedString(domicileResult.TariffCanton.Value) : null), null);
            // The check looks at all of taxPayerResult.DomicileResults, not only the
            // domicileResults passed in.
            if(taxPayerResult.DomicileResults.Any(x=>x.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad))
            {
                // The boolean flags are shown through BooleanToStringConverter.Default rather than
                // the default cell formatting.
                block.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionDomicileDataRecoveryOfLossesIncurredAbroad,null, domicileResults.Extract(domicileResult => domicileResult.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad), null)
                     .SetCustomConverter(BooleanToStringConverter.Default, 2);
            }
        }
    }
}
