/*
 * Maps one stored spreadsheet value between business object and entity, in both directions. Each
 * value belongs to a scenario and has a scope, a name, a value with its data type, and a row and
 * column index. All of these are copied unchanged.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class ExcelValueMapper : Mapper<ExcelValue, ExcelValueEntity> {
        /// <summary>
        /// Save direction, business object to entity.
        /// </summary>
        protected override void Perform(ExcelValue source, ExcelValueEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.ExcelScenarioId = source.ExcelScenarioId;
            target.Scope = source.Scope;
            target.Name = source.Name;
            // Value and ValueDataType are copied as a pair. Nothing is parsed or converted here,
            // so reading Value correctly depends on the ValueDataType that travels with it.
            target.Value = source.Value;
            target.ValueDataType = source.ValueDataType;
            // The row and column indexes are copied as they are, with no base shift in either
            // direction.
            target.RowIndex = source.RowIndex;
            target.ColumnIndex = source.ColumnIndex;
        }

        /// <summary>
        /// Load direction, which mirrors the save method.
        /// </summary>
        protected override void Perform(ExcelValueEntity source, ExcelValue target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.ExcelScenarioId = source.ExcelScenarioId;
            target.Scope = source.Scope;
            target.Name = source.Name;
            target.Value = source.Value;
            target.ValueDataType = source.ValueDataType;
            target.RowIndex = source.RowIndex;
            target.ColumnIndex = source.ColumnIndex;
        }
    }
}
