/*
 * Keeps a parent-to-children index of grid rows, keyed by the Parent name of each row definition,
 * and answers tree questions from it: whether a name is a category, which categories lie above a
 * row, how deep a row sits, and which rows lie under a category. Initialize seeds empty entries
 * from the definitions, and AddRow and RemoveRow keep the lists in step with live TaxGridRow
 * objects. The collapse check asks the Controller for each ancestor's row. Rows without a Parent
 * are never stored, so they count as top-level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class CategoryHandler
    {
        private readonly Controller controller;

        /// <summary>
        /// Key is a category (parent) row name, compared ordinally; the value lists the rows whose
        /// definition names it as Parent, in the order AddRow saw them.
        /// </summary>
        private readonly Dictionary<String, List<TaxGridRow>> rowNameToCategory = new Dictionary<String, List<TaxGridRow>>(StringComparer.Ordinal);

        public CategoryHandler(Controller controller)
        {
            this.controller = controller;
        }

        public void Initialize(IEnumerable<TaxGridRowDefinition> rows)
        {
            this.rowNameToCategory.Clear();
            // Seeds one empty list per distinct non-empty Parent, so IsCategory is already true
            // for those names before any row is added; RemoveRow never drops these empty seeds,
            // since Remove on them returns false.
            foreach (TaxGridRowDefinition row in rows)
            {
                List<TaxGridRow> cat;
                if (!String.IsNullOrEmpty(row.Parent) && !this.rowNameToCategory.TryGetValue(row.Parent, out cat))
                {
                    List<TaxGridRow> list = new List<TaxGridRow>();
                    this.rowNameToCategory.Add(row.Parent, list);
                }
            }
        }

        public void AddRow(TaxGridRow row)
        {
            // Rows with no Parent stay out of the index; adding the same row twice lists it twice.
            if (!String.IsNullOrEmpty(row.Definition.Parent))
            {
                List<TaxGridRow> cat;
                if (!this.rowNameToCategory.TryGetValue(row.Definition.Parent, out cat))
                {
                    cat = new List<TaxGridRow>();
                    this.rowNameToCategory.Add(row.Definition.Parent, cat);
                }

                cat.Add(row);
            }
        }

        public void RemoveRow(TaxGridRow row)
        {
            // Keys are collected first and removed after the loop because a Dictionary can't be
            // changed while it is enumerated; only lists that this call emptied are dropped.
            List<string> toRemove = new List<string>();
            foreach (KeyValuePair<string, List<TaxGridRow>> pair in this.rowNameToCategory)
            {
                if (pair.Value.Remove(row) && pair.Value.Count == 0)
                {
                    toRemove.Add(pair.Key);
                }
            }

            foreach (string key in toRemove)
            {
                this.rowNameToCategory.Remove(key);
            }
        }

        public bool IsCategory(String rowName)
        {
            return this.rowNameToCategory.ContainsKey(rowName);
        }

        public bool IsCategoryAboveCollapsed(String rowName)
        {
            IEnumerable<string> categories = this.GetCategoriesAbove(rowName);
            foreach (string category in categories)
            {
                TaxGridRow row;
                // An ancestor with no row known to the Controller is skipped rather than counted
                // as collapsed.
                if (controller.TryGetRow(category, out row) && row.IsCollapsed) return true;
            }

            return false;
        }

        public IList<String> GetCategoriesAbove(String rowName)
        {
            IList<string> result = new List<String>();
            // Order is nearest first: for A under B under C, the result is B, C.
            this.GetCategoriesAbove(rowName, ref result);
            return result;
        }

        public void GetCategoryLevel(String rowName, ref Int32 level)
        {
            // Counts ancestors by finding the first list that holds rowName and recursing on that
            // list's key; for A under B under C, with C top-level, level ends at 2, and a
            // top-level row adds nothing.
            foreach (KeyValuePair<string, List<TaxGridRow>> pair in this.rowNameToCategory)
            {
                if (pair.Value.Count(p => p.Definition.RowName == rowName) > 0)
                {
                    level += 1;
                    this.GetCategoryLevel(pair.Key, ref level);
                    return;
                }
            }
        }

        public IList<TaxGridRow> GetRowsInCategories(String rowName)
        {
            var result = new List<TaxGridRow>();
            // Each category's whole child list is added before recursing into its members, so with
            // C holding B and X and B holding A, the result for C is B, X, A.
            this.GetRowsInCategories(rowName, result);
            return result;
        }

        public IEnumerable<TaxGridRow> GetFirstLevelRowsInCategory(string rowName)
        {
            var result = new List<TaxGridRow>();
            if (this.IsCategory(rowName))
                this.GetFirstLevelRowsInCategory(rowName, result);

            return result;
        }

        private String GetCategoryOfRow(String rowName)
        {
            // SingleOrDefault throws InvalidOperationException if the row name appears in more
            // than one list; with no match it yields the default pair, whose Key is null, and the
            // next line maps that to null.
            var result = this.rowNameToCategory.SingleOrDefault(r => r.Value.Exists(i => i.Definition.RowName == rowName));
            if (result.Equals(new KeyValuePair<string, List<TaxGridRow>>())) return null;

            return result.Key;
        }

        private void GetCategoriesAbove(String rowName, ref IList<String> categories)
        {
            String category = this.GetCategoryOfRow(rowName);
            if (String.IsNullOrEmpty(category)) return;
            categories.Add(category);
            this.GetCategoriesAbove(category, ref categories);
        }

        public Int32 GetCategoryLevel(String rowName)
        {
            Int32 result = 0;
            this.GetCategoryLevel(rowName, ref result);
            return result;
        }

        private void GetRowsInCategories(String rowName, List<TaxGridRow> result)
        {
            List<TaxGridRow> rows;
            if (this.rowNameToCategory.TryGetValue(rowName, out rows))
            {
                result.AddRange(rows);
                foreach (TaxGridRow row in rows)
                {
                    this.GetRowsInCategories(row.Definition.RowName, result);
                }
            }
        }

        private void GetFirstLevelRowsInCategory(String rowName, List<TaxGridRow> result)
        {
            List<TaxGridRow> rows;
            if (this.rowNameToCategory.TryGetValue(rowName, out rows))
            {
                result.AddRange(rows);
            }
        }
    }
}
