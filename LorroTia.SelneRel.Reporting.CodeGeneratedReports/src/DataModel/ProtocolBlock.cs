/*
 * Builds an XML-serializable tree for one report block, in which a block holds an outer table of
 * container rows, each row holds a column, and that column holds nested tables whose rows hold
 * cells. On a nested table, columns are registered with AddColumn first; the row helpers then
 * flatten the values and pair the i-th value with the i-th registered column to pick default
 * alignment, font and converter. Column definitions stay private and are never serialized; only
 * the strings derived from them reach the XML. A cell recomputes its Type string whenever its
 * alignment, font or border changes, and it keeps its raw value so the text can be re-formatted
 * later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;


namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
    /// <summary>
    /// Root of one report block; the Table property is the outer table whose rows carry the block's
    /// content.
    /// </summary>
    [Serializable]
    public class ProtocolBlock
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and this one leaves Table null,
        /// so Table must be assigned before AddRow is called.
        /// </summary>
        public ProtocolBlock()
        {
        }

        public ProtocolBlock(string blockName, TableStyleType tableStyle)
        {
            this.Name = blockName;
            // The ProtocolBlockTable constructor already adds one row, so a new block starts with
            // exactly one row before any AddRow call.
            this.Table = new ProtocolBlockTable
            {
                Type = ProtocolHelper.GetTableStyleTypeString(tableStyle)
            };

            // The table was just created, so these loops only reach that one seeded row, marking
            // it and its column as containers.
            this.Table.Rows.ForEach(row =>
            {
                row.Container = true;
            });

            this.Table.Rows.ForEach(row =>
            {
                row.Column.Container = true;
            });
        }

        [XmlElement("table")]
        public ProtocolBlockTable Table { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("newpage")]
        public string Newpage { get; set; }

        /// <summary>
        /// There is no getter, so this property only feeds Newpage, and the attribute itself is
        /// written from Newpage.
        /// </summary>
        public bool? IsPageBreak
        {
            set
            {
                if (value == null)
                {
                    // A null string attribute is omitted from the XML, so passing null removes the
                    // newpage attribute instead of writing false.
                    Newpage = null;
                }
                else
                {
                    Newpage = BooleanToSpecialTechTrueFalseStringConverter.Default.Convert(value.Value);
                }
            }
        }

        #region Public Members

        /// <summary>
        /// Appends after any existing rows, including the seeded one; for example, a block made
        /// with the two-argument constructor has two rows after one AddRow call.
        /// </summary>
        public ProtocolBlockTableRow AddRow(bool noBg, bool invisible, bool isContainer, string value, string type)
        {
            var protocolBlockTableRow = new ProtocolBlockTableRow { NoBg = noBg };
            protocolBlockTableRow.Column.Invisible = invisible;
            protocolBlockTableRow.Container = isContainer;
            protocolBlockTableRow.Column.Value = value;
            protocolBlockTableRow.Column.Type = type;
            Table.Rows.Add(protocolBlockTableRow);
            return protocolBlockTableRow;
        }

        public ProtocolBlockTableRow AddRow()
        {
            // Defaults are a visible, container row with background and empty text, and the column
            // Type is left null so no type attribute is written.
            return AddRow(false, false, true, string.Empty, null);
        }

        #endregion
    }

    [Serializable]
    public class ProtocolBlockTable
    {
        #region Fields & Constructors

        /// <summary>
        /// Every new table starts with one empty, non-container row, and ProtocolBlock relies on
        /// this when it marks that row as a container.
        /// </summary>
        public ProtocolBlockTable()
        {
            var protocolBlockTableRow = new ProtocolBlockTableRow();
            this.Rows = new Collection<ProtocolBlockTableRow> { protocolBlockTableRow };
        }

        #endregion

        #region Properties

        [XmlElement("row")]
        public Collection<ProtocolBlockTableRow> Rows { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }
        #endregion
    }

    [Serializable]
    public class ProtocolBlockTableRow
    {
        #region Fields & Constructors

        public ProtocolBlockTableRow()
        {
            this.Column = new ProtocolBlockTableRowColumn();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The id is taken from tableId when given; otherwise it is one more than the highest id
        /// among this column's tables, or 1 for the first table.
        /// </summary>
        public ProtocolBlockTableRowColumnTable AddTable(TableStyleType tableStyleType, bool isHead = true, int? tableId = null)
        {
            int actualTableId;
            if (tableId != null)
            {
                // An explicit id is used as is, even if another table in this column already has
                // it.
                actualTableId = (int)tableId;
            }
            else if (Column.Tables.Count > 0)
            {
                // Uses the maximum rather than the count, so ids 1 and 4 give 5 and an earlier gap
                // is not reused.
                actualTableId = Column.Tables.Max(t => t.Id) + 1;
            }
            else
            {
                actualTableId = 1;
            }

            var protocolBlockTableRowColumnTable = new ProtocolBlockTableRowColumnTable(tableStyleType, actualTableId, isHead);
            
            AddTable(protocolBlockTableRowColumnTable);

            return protocolBlockTableRowColumnTable;
        }

        /// <summary>
        /// Adds a ready-made table without checking or changing its Id.
        /// </summary>
        public void AddTable(ProtocolBlockTableRowColumnTable table)
        {
            this.Column.Tables.Add(table);
        }

        #endregion

        #region Properties

        [XmlElement("column")]
        public ProtocolBlockTableRowColumn Column { get; set; }

        [XmlAttribute("container")]
        public bool Container { get; set; }

        [XmlAttribute("noBG")]
        public bool NoBg { get; set; }

        #endregion        
    }

    [Serializable]
    public class ProtocolBlockTableRowColumn
    {
        #region Properties

        /// <summary>
        /// Each nested table is written as a repeated table element inside the column element.
        /// </summary>
        [XmlElement("table")]
        public Collection<ProtocolBlockTableRowColumnTable> Tables { get; set; }

        [XmlAttribute("container")]
        public bool Container { get; set; }

        [XmlAttribute("invisible")]
        public bool Invisible { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// Written as the column element's text, next to any nested table elements.
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        #endregion

        #region Fields & Constructors
        public ProtocolBlockTableRowColumn()
        {
            this.Value = null;
            // Starting with an empty collection lets AddTable and Tables.Count work on a fresh
            // column without a null check.
            this.Tables = new Collection<ProtocolBlockTableRowColumnTable>();
        }

        #endregion
    }

    [Serializable]
    public class ProtocolBlockTableRowColumnTable
    {
        #region Fields & Constructors
        
        /// <summary>
        /// Leaves Rows null, so the AddRow methods fail until Rows is assigned; the constructor
        /// below creates it.
        /// </summary>
        public ProtocolBlockTableRowColumnTable()
        {
        }

        public ProtocolBlockTableRowColumnTable(TableStyleType tableStyleType, int tableId, bool isHead)
        {
            this.Id = tableId;
            this.IsHead = BooleanToSpecialStringConverter.Default.Convert(isHead);
            this.Type = ProtocolHelper.GetTableStyleTypeString(tableStyleType);
            this.Rows = new Collection<ProtocolBlockTableRowColumnTableRow>();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Column definitions, indexed by cell position; being private, they are not part of the
        /// XML and only steer how later rows are built.
        /// </summary>
        private readonly List<ProtocolBlockTableRowColumnTableColumn> columns =
            new List<ProtocolBlockTableRowColumnTableColumn>();

        #endregion

        #region Properties

        [XmlElement("row")]
        public Collection<ProtocolBlockTableRowColumnTableRow> Rows { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }


        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("head")]
        public string IsHead { get; set; }

        #endregion        

        #region Public Members

        public void AddColumn(
            ContentAlignmentType defaultContentAlignmentType, FontStyleType defaultfFontStyleType, bool hasId,
            IConverter valueConverter = null, BorderStyleType borderStyleType = BorderStyleType.None)
        {
            // The id equals the number of columns already registered, so successive calls give 0,
            // 1, 2 and the id matches the column's position.
            var id = this.columns.Count;
            var column = new ProtocolBlockTableRowColumnTableColumn(defaultContentAlignmentType,
                defaultfFontStyleType, id, valueConverter, borderStyleType);
            this.columns.Add(column);
        }

        public void AddColumn(ProtocolBlockTableRowColumnTableColumn column, bool updateId)
        {
            if (updateId)
            {
                // With updateId false the column keeps the Id it was built with, which may be null
                // and then gives header cells of that column no id.
                column.Id = this.columns.Count;
            }

            this.columns.Add(column);
        }
        
        public ProtocolBlockTableRowColumnTableRow AddRowWithCustomCellStyle(
            bool isHead, RowStyleType? rowStyle, ContentAlignmentType? contentAlignmentType, FontStyleType? fontStyleType, 
            params object[] parameters)
        {
            // This overload always uses a bottom border, unlike
            // AddRowWithDefaultCellStyleCustomStyle, which passes BorderStyleType.None.
            return AddRowWithCustomCellStyle(isHead, rowStyle, contentAlignmentType, fontStyleType, BorderStyleType.Bottom, parameters);
        }
        
        public ProtocolBlockTableRowColumnTableRow AddRowWithCustomCellStyle(
            bool isHead, RowStyleType? rowStyle, ContentAlignmentType? contentAlignmentType, FontStyleType? fontStyleType, 
            BorderStyleType borderStyleType, params object[] parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // CellValueCollection arguments are expanded first, so one argument can fill several
            // columns.
            var flattedValues = this.GetFlattedValues(parameters);

            var cells = new List<ProtocolCell>();

            // Each flattened value needs a registered column at the same index, and more values
            // than columns makes columns[i] throw; fewer values just produce a shorter row.
            for (var i = 0; i < flattedValues.Count; i++)
            {
                var flattedValue = flattedValues[i];
                var column = this.columns[i];

                // A null alignment or font argument falls back to that column's default; a
                // non-null one applies to every cell of the row.
                var actualContentAlignmentType = contentAlignmentType ?? column.DefaultContentAlignmentType;
                var actualFontStyleType = fontStyleType ?? column.DefaultFontStyleType;
                // A null value skips the column's converter, so the cell's text comes from
                // ObjectConverter.Default; the column's own BorderStyleType is not used, the
                // border always comes from the argument.
                var cell = flattedValue != null
                    ? new ProtocolCell(actualContentAlignmentType, actualFontStyleType, 
                        isHead, flattedValue, column.ValueConverter, borderStyleType)
                    : new ProtocolCell(actualContentAlignmentType, actualFontStyleType,
                        isHead, null, null, borderStyleType);
                cells.Add(cell);
            }

            // Rows built here go through AddRow, so header rows also get their column ids.
            return AddRow(cells, isHead, rowStyle);
        }

        public ProtocolBlockTableRowColumnTableRow AddRowWithDefaultCellStyleCustomStyle(bool isHead, RowStyleType? rowStyle, params object[] parameters)
        {
            // Both style overrides are null, so every cell takes its column's default alignment
            // and font, with no border.
            return AddRowWithCustomCellStyle(
                isHead, rowStyle, null, null, BorderStyleType.None, parameters);
        }

        public ProtocolBlockTableRowColumnTableRow AddRowWithDefaultCellStyle(params object[] values)
        {
            return this.AddRowWithDefaultCellStyleCustomStyle(false, null, values);
        }

        public ProtocolBlockTableRowColumnTableRow AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(
            bool isHead, RowStyleType? rowStyle, params object[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // The check counts raw arguments before flattening, so a CellValueCollection counts as
            // one here but may still expand beyond the column count later.
            if (values.Length > this.columns.Count)
            {
                throw new ArgumentException(Resources.ExceptionTextNumberOfColumnsAreDifferent, "values");
            }

            var list = new List<object>(values);

            // Pads with nulls up to the column count; for example, 3 columns and values (a, b)
            // become (a, b, null), and the padded cell gets no column converter.
            for (var i = values.Length; i < this.columns.Count; i++)
            {
                list.Add(null);
            }

            return this.AddRowWithDefaultCellStyleCustomStyle(isHead, rowStyle, list.ToArray());
        }

        public ProtocolBlockTableRowColumnTableRow AddRowWithDefaultCellStyleFillWithEmptyValues(params object[] values)
        {
            return this.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, null, values);
        }

        public void AddRow(ProtocolBlockTableRowColumnTableRow row)
        {
            this.Rows.Add(row);
        }

        /// <summary>
        /// Builds a row from ready-made cells, sets its head and noBG strings through converters
        /// and appends it to Rows.
        /// </summary>
        public ProtocolBlockTableRowColumnTableRow AddRow(
            ICollection<ProtocolCell> cells, bool isHead, RowStyleType? rowStyle = null, bool? noBackground = null)
        {
            if (cells == null)
            {
                throw new ArgumentNullException("cells");
            }

            var row = new ProtocolBlockTableRowColumnTableRow
            {
                IsHead = BooleanToSpecialStringConverter.Default.Convert(isHead),
                NoBackground = BooleanToSpecialTechTrueFalseStringConverter.Default.Convert(noBackground)
            };

            // Without a row style Title stays null, so no title attribute is written.
            if (rowStyle != null)
            {
                row.Title = ProtocolHelper.GetRowStyleTypeString((RowStyleType)rowStyle);
            }

            foreach (var cell in cells)
            {
                row.Cells.Add(cell);
            }

            // Only header rows are tagged; cell i takes the Id of column i, which links header
            // cells to the registered column positions.
            if (isHead)
            {
                for (var i = 0; i < row.Cells.Count; i++)
                {
                    var cell = row.Cells[i];
                    // ElementAtOrDefault returns null for cells beyond the registered columns, so
                    // those cells keep their Id unchanged instead of throwing.
                    var column = this.columns.ElementAtOrDefault(i);

                    if (column != null)
                    {
                        cell.HeaderId = column.Id;
                    }
                }
            }

            this.AddRow(row);

            return row;
        }

        #endregion

        #region Non-Public Members

        /// <summary>
        /// Expands one level only: (a, collection of b and c, d) becomes a, b, c, d, and null items
        /// stay as null entries because the as-cast yields null.
        /// </summary>
        private List<object> GetFlattedValues(object[] values)
        {
            var list = new List<object>();

            foreach (var item in values)
            {
                var cellValueCollection = item as CellValueCollection;

                if (cellValueCollection != null)
                {
                    list.AddRange(cellValueCollection.CellValues);
                }
                else
                {
                    list.Add(item);
                }
            }

            return list;
        }
        #endregion
    }

    /// <summary>
    /// Runtime-only column definition; it has no XML attributes and lives in the private columns
    /// list, so it never reaches the output.
    /// </summary>
    public class ProtocolBlockTableRowColumnTableColumn
    {
        #region Properties

        public ProtocolBlockTableRowColumnTableColumn(
            ContentAlignmentType defaultContentAlignmentType, FontStyleType defaultFontStyleType,
            int? id, IConverter valueConverter = null, BorderStyleType borderStyleType = BorderStyleType.None)
        {
            this.Id = id;
            this.DefaultContentAlignmentType = defaultContentAlignmentType;
            this.DefaultFontStyleType = defaultFontStyleType;
            this.ValueConverter = valueConverter;
            this.BorderStyleType = borderStyleType;
        }

        /// <summary>
        /// Internal set lets AddColumn renumber a column to its position when updateId is true.
        /// </summary>
        public int? Id { get; internal set; }

        public ContentAlignmentType DefaultContentAlignmentType { get; private set; }

        public FontStyleType DefaultFontStyleType { get; private set; }

        public BorderStyleType BorderStyleType { get; private set; }

        public IConverter ValueConverter { get; private set; }

        #endregion        
    }

    [Serializable]
    public class ProtocolBlockTableRowColumnTableRow
    {
        #region Constructors

        public ProtocolBlockTableRowColumnTableRow()
        {
            this.Cells = new Collection<ProtocolCell>();
        }

        #endregion

        #region Properties

        [XmlElement("column")]
        public Collection<ProtocolCell> Cells { get; set; }

        [XmlAttribute("title")]
        public string Title { get; set; }

        [XmlAttribute("head")]
        public string IsHead { get; set; }

        [XmlAttribute("noBG")]
        public string NoBackground { get; set; }

        #endregion        

        #region Public Members

        public void AppendFontStyle(FontStyleType fontStyle)
        {
            // ORs the style into each cell's existing font style, and each cell rebuilds its Type
            // string as a result.
            this.Cells.ForEach(cell => cell.AppendFontStyle(fontStyle));
        }

        /// <summary>
        /// Both bounds are inclusive and zero-based, and a null bound leaves that side open; with
        /// startIndex 1 and endIndex 2 on four cells, only cells 1 and 2 change.
        /// </summary>
        public void AppendBorderStyle(BorderStyleType borderStyleType, int? startIndex = null, int? endIndex = null)
        {
            var index = 0;
            foreach (var cell in this.Cells)
            {
                if((startIndex != null && (int)startIndex > index))
                {
                    index++;
                    continue;
                }
                if ((endIndex != null && (int)endIndex < index))
                {
                    index++;
                    continue;
                }

                cell.AppendBorderStyle(borderStyleType);
                index++;
            }
        }

        public ProtocolCell GetCell(int index)
        {
            // No range check here, so an index outside Cells throws ArgumentOutOfRangeException.
            return this.Cells[index];
        }

        /// <summary>
        /// Uses the same inclusive range rule as AppendBorderStyle, and each selected cell
        /// re-formats its text from the raw value it was built with.
        /// </summary>
        public void SetCustomConverter(IConverter converter, int? startIndex = null, int? endIndex = null)
        {
            var index = 0;
            foreach (var cell in this.Cells)
            {
                if ((startIndex != null && (int)startIndex > index))
                {
                    index++;
                    continue;
                }
                if ((endIndex != null && (int)endIndex < index))
                {
                    index++;
                    continue;
                }

                cell.SetCustomConverter(converter);
                index++;
            }
        }

        public void SetColSpan(int colSpan, int index)
        {
            // An index at or beyond Cells.Count does nothing.
            if (this.Cells.Count > index)
            {
                this.Cells[index].SetColSpan(colSpan);
            }
        }
        #endregion
    }

    [Serializable]
    public class ProtocolCell
    {
        #region Fields & Constructors

        private FontStyleType fontStyle;

        private ContentAlignmentType contentAlignment;

        private BorderStyleType borderStyleType;

        /// <summary>
        /// Keeps the raw value so SetCustomConverter can rebuild Value later; being private, it is
        /// not serialized, and it stays null after the parameterless constructor.
        /// </summary>
        private readonly object objectValue;

        public ProtocolCell()
        {
        }

        /// <summary>
        /// The fields are assigned before Type and Value are derived, because SetValue reads
        /// objectValue.
        /// </summary>
        public ProtocolCell(
            ContentAlignmentType contentAlignmentType, FontStyleType fontStyleType, bool isHead, object value,
            IConverter converter = null, BorderStyleType borderStyleType = BorderStyleType.None)
        {
            this.fontStyle = fontStyleType;
            this.contentAlignment = contentAlignmentType;
            this.borderStyleType = borderStyleType;
            this.objectValue = value;

            // Like the other boolean attributes here, head is stored as a converted string rather
            // than as a bool.
            this.IsHead = BooleanToSpecialStringConverter.Default.Convert(isHead);
            this.Type = CellStyleHelper.GetCellStyleTypeString(contentAlignmentType, fontStyleType, borderStyleType);
            this.SetValue(converter);
        }

        #endregion

        #region Properties

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlText]
        public string Value { get; set; }

        [XmlAttribute("head")]
        public string IsHead { get; set; }

        [XmlAttribute("colspan")]
        public string HeaderColSpan { get; set; }

        [XmlAttribute("file")]
        public string ImageFile { get; set; }

        [XmlAttribute("svg")]
        public string Svg { get; set; }

        [XmlAttribute("width")]
        public string Width { get; set; }

        [XmlAttribute("invisible")]
        public string Invisible { get; set; }

        /// <summary>
        /// Not serialized itself; its setter rebuilds Type so the type attribute reflects the
        /// current border.
        /// </summary>
        [XmlIgnore]
        public BorderStyleType BorderStyleType
        {
            get
            {
                return borderStyleType;
            }

            set
            {
                borderStyleType = value;
                this.Type = CellStyleHelper.GetCellStyleTypeString(
                this.ContentAlignment, this.FontStyle, borderStyleType);
            }
        }

        /// <summary>
        /// Setting this rebuilds Type from the current alignment, the new font and the current
        /// border, and the other two style setters follow the same rule.
        /// </summary>
        [XmlIgnore]
        public FontStyleType FontStyle
        {
            get
            {
                return this.fontStyle;
            }

            set
            {
                this.fontStyle = value;
                this.Type = CellStyleHelper.GetCellStyleTypeString(
                    this.ContentAlignment, this.fontStyle, this.BorderStyleType);
            }
        }

        /// <summary>
        /// Write-only; a number is formatted with the invariant culture so the digits do not depend
        /// on locale, and null clears the id attribute.
        /// </summary>
        [XmlIgnore]
        public int? HeaderId
        {
            set
            {
                this.Id = value != null 
                    ? value.Value.ToString(CultureInfo.InvariantCulture)
                    : null;
            }
        }

        [XmlIgnore]
        public ContentAlignmentType ContentAlignment
        {
            get
            {
                return this.contentAlignment;
            }

            set
            {
                this.contentAlignment = value;
                this.Type = CellStyleHelper.GetCellStyleTypeString(
                    this.contentAlignment, this.FontStyle, this.BorderStyleType);
            }
        }
        #endregion        

        #region Public Members

        public void AppendFontStyle(FontStyleType newFontStyle)
        {
            // Goes through the FontStyle setter, so Type is recomputed after the flag is ORed in.
            this.FontStyle |= newFontStyle;
        }

        public void AppendBorderStyle(BorderStyleType borderStyle)
        {
            // Goes through the BorderStyleType setter, so the added border also updates Type.
            this.BorderStyleType |= borderStyle;
        }

        public void SetCustomConverter(IConverter newConverter)
        {
            this.SetValue(newConverter);
        }

        public void SetColSpan(int colSpan)
        {
            // Only the colspan attribute of this cell is set; neighbouring cells are left in
            // place.
            this.HeaderColSpan = DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(colSpan);
        }
        #endregion

        #region Non-Public Members
        
        private void SetValue(IConverter converter)
        {
            // Overwrites Value from the stored raw value, so any Value set directly is lost on the
            // next SetCustomConverter call.
            this.Value = converter != null
                ? converter.Convert(this.objectValue)
                : ObjectConverter.Default.Convert(this.objectValue);
        }
        #endregion
    }
}
