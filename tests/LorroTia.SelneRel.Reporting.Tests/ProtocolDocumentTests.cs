namespace LorroTia.SelneRel.Reporting.Tests
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;
    using Xunit;

    public class ProtocolDocumentTests
    {
        private sealed class TaxProtocol : ProtocolDocument
        {
            public TaxProtocol(GeneralReportParameters parameters) : base(parameters)
            {
            }

            protected override void CreateProtocolDocumentContent()
            {
                var table = Protocol.AddBlock("taxes", TableStyleType.Main).AddRow().AddTable(TableStyleType.Partial, true);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                // This column has no border, so its cells keep the plain "boldright" type checked
                // below.
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.Bold, false, DecimalConverter.CurrentCultureTwoDecimalPlaces);
                table.AddRowWithDefaultCellStyleCustomStyle(true, RowStyleType.TableHead, "Tax", "Amount");
                table.AddRowWithDefaultCellStyle("Income tax", 1234.5m);
                // One value for two columns. The second cell is expected to be padded empty.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues("Asset tax");
                // No remarks title is set in Parameters, so the block takes the default title.
                CreateRemarksBlock("remarks");
            }
        }

        /// <summary>
        /// Initials feed the "kuerzel" header element and RemarksText the remarks block.
        /// </summary>
        private static GeneralReportParameters Parameters() => new GeneralReportParameters
        {
            Title = "Income and assets",
            Subtitle = "Variant 1",
            Language = "en-US",
            CreationDate = new DateTime(2026, 3, 1),
            VersionInfo = "1.0",
            Initials = "AB",
            RemarksText = "No church tax."
        };

        [Fact]
        public void CreateXmlStringWritesHeaderBlocksTablesRowsAndColumns()
        {
            var xml = XDocument.Parse(new TaxProtocol(Parameters()).CreateXmlString());

            var protocol = xml.Root;
            Assert.Equal("protocol", protocol.Name.LocalName);
            Assert.Equal("default", (string)protocol.Attribute("name"));
            Assert.Equal("liste", (string)protocol.Element("format").Attribute("name"));
            var header = protocol.Element("header");
            Assert.Equal("Income and assets", (string)header.Element("title"));
            Assert.Equal("Variant 1", (string)header.Element("subtitle"));
            Assert.Equal("AB", (string)header.Element("kuerzel"));

            var blocks = protocol.Elements("block").ToList();
            Assert.Equal(new[] { "taxes", "remarks" }, blocks.Select(b => (string)b.Attribute("name")));

            // A block's table opens with a container row; the added row holds the inner table.
            var inner = blocks[0].Element("table").Elements("row").Last().Element("column").Element("table");
            Assert.Equal("partial", (string)inner.Attribute("type"));
            Assert.Equal("yes", (string)inner.Attribute("head"));
            var rows = inner.Elements("row").ToList();
            // The head row, the income tax row and the padded asset tax row.
            Assert.Equal(3, rows.Count);
            Assert.Equal("tablehead", (string)rows[0].Attribute("title"));

            // The amount column is right-aligned and bold, and its converter writes two decimals
            // in the report's culture (en-US).
            var amount = rows[1].Elements("column").ElementAt(1);
            Assert.Equal("boldright", (string)amount.Attribute("type"));
            // 1234.5 written with two decimals and en-US grouping gives "1,234.50".
            Assert.Equal("1,234.50", amount.Value);
            // Missing trailing values are padded with empty cells.
            Assert.Equal(new[] { "Asset tax", string.Empty }, rows[2].Elements("column").Select(c => c.Value));

            // The remarks block falls back to the default title and carries the remarks text.
            var remarks = blocks[1].Descendants("table").Last().Elements("row").Select(r => r.Element("column").Value);
            Assert.Equal(new[] { "Bemerkung", "No church tax." }, remarks);
        }

        [Fact]
        public void MoreValuesThanColumnsAreRejected()
        {
            var table = new CodeGeneratedReports.DataModel.ProtocolBlock("b", TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // Two values for a one-column table must be refused, naming the "values" parameter.
            var error = Assert.Throws<ArgumentException>(() => table.AddRowWithDefaultCellStyleFillWithEmptyValues("a", "b"));
            Assert.Equal("values", error.ParamName);
        }

        [Fact]
        public void BoldOnARowWithABottomBorderKeepsTheBorder()
        {
            var table = new CodeGeneratedReports.DataModel.ProtocolBlock("b", TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // This overload gives every cell a bottom border; making the row bold must keep it.
            var row = table.AddRowWithCustomCellStyle(false, null, null, null, "Total");
            row.AppendFontStyle(FontStyleType.Bold);

            // The cell type joins weight, alignment and border. Dropping the border when bold is
            // appended would give "boldleft".
            Assert.Equal("boldleftborderbottom", row.Cells[0].Type);
        }
    }
}
