/*
 * Builds a knowledge page of tax coefficients for the parent's selected canton: the canton's own
 * coefficients, one table row per municipality or parish, and a column set that depends on whether
 * natural persons, legal persons or both are chosen. Three filters bound to the tax year and the
 * two person flags write back through the property setters, and each setter reloads through
 * RefreshCantonCoefficientTable. A reload fetches the canton data, notifies the grouped canton
 * properties, updates existing row objects in place and trims extras, then rebuilds the
 * coefficient columns while the two name columns stay.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.TaxCoefficient;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using SelneRel.Modules.KnowledgeCenter.Properties;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    public class KnowledgePageTaxCoefficientVm : KnowledgePageVm
    {
        /// <summary>
        /// Backing fields are written directly only in Initialize; everywhere else they change
        /// through the setters, which reload the table.
        /// </summary>
        private bool naturalPersons;
        private bool legalPersons;
        private int taxYear;
        /// <summary>
        /// Group name tagging the three canton properties below, so a single call notifies all of
        /// them.
        /// </summary>
        private const string PROPERTY_CHANGE_GROUP_CANTON = "Canton";

        public override string Title => Resources.KnowledgeNavigationItemTitleTaxCoefficients;
        public override string Description => Resources.KnowledgeNavigationItemDescriptionTaxCoefficients;
        public ObservableCollection<TaxCoefficientRowDataItemViewModel> CoefficientRows { get; } = new ObservableCollection<TaxCoefficientRowDataItemViewModel>();
        public ObservableCollection<TaxCoefficientColumnVm> Columns { get; } = new ObservableCollection<TaxCoefficientColumnVm>();

        public bool NaturalPersons
        {
            get
            {
                return this.naturalPersons;
            }

            set
            {
                this.naturalPersons = value;
                // The value is stored before the refresh because the refresh reads it; change
                // notification is raised only after the table is rebuilt.
                RefreshCantonCoefficientTable();
                RaisePropertyChanged();
            }
        }

        public bool LegalPersons
        {
            get
            {
                return this.legalPersons;
            }

            set
            {
                this.legalPersons = value;
                RefreshCantonCoefficientTable();
                RaisePropertyChanged();
            }
        }

        public int TaxYear
        {
            get
            {
                return this.taxYear;
            }

            set
            {
                this.taxYear = value;
                // Same order as the person flags: store, reload for the new year, then notify.
                RefreshCantonCoefficientTable();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replaced on every refresh; the three grouped properties below derive from it and yield
        /// null while it is null.
        /// </summary>
        public CoefficientCanton TaxCoefficients { get; set; }

        [PropertyChangedGroup(PROPERTY_CHANGE_GROUP_CANTON)]
        public string CantonName => TaxCoefficients?.CantonName;

        [PropertyChangedGroup(PROPERTY_CHANGE_GROUP_CANTON)]
        public string CantonCoefficient => TaxCoefficients?.Coefficient;

        [PropertyChangedGroup(PROPERTY_CHANGE_GROUP_CANTON)]
        public string CantonCoefficientLegalBody => TaxCoefficients?.CoefficientLegalBody;

        public KnowledgePageTaxCoefficientVm(KnowledgeViewModel parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// The work is synchronous; awaiting a completed task only fits the asynchronous override
        /// signature.
        /// </summary>
        protected override async System.Threading.Tasks.Task RefreshPage()
        {
            RefreshCantonCoefficientTable();
            await System.Threading.Tasks.Task.CompletedTask;
        }

        public void RefreshCantonCoefficientTable()
        {
            // Uses the year and the parent's canton as they are at call time, so a canton change
            // is reflected only when a refresh runs.
            TaxCoefficients = TaxCoefficientLogic.GetTaxCoefficient(TaxYear, Parent.SelectedCanton);

            // Raises change notification for the properties tagged with the canton group, which
            // have no setters of their own.
            RaisePropertyChangedForGroup(PROPERTY_CHANGE_GROUP_CANTON);

            RefreshTaxCoefficientRows();
            // Argument order is legal first, natural second, matching RefreshColumns' parameter
            // order.
            RefreshColumns(LegalPersons, NaturalPersons);
        }

        private void Initialize()
        {
            // Setting the fields rather than the properties keeps the setters from reloading
            // before the filters exist; one refresh follows at the end.
            this.taxYear = DateTime.Today.Year;
            this.naturalPersons = true;
            this.legalPersons = false;
            
            // Offers fiscal years up to next year, newest first; if today's year is Y, every year
            // after Y + 1 is dropped.
            var fiscalYears = CommonLogic.GetFiscalYearsLegalBodies().Where(x => x <= DateTime.Today.Year + 1).OrderByDescending(x => x).ToList();
            // Each filter gets a getter and a setter lambda, so a filter change goes through the
            // property setter and reloads the table.
            this.Filters.Add(new IntegerSelectionFilterCriteriaVm(Resources.KnowledgePageFilterTaxYear, () => this.TaxYear, value => this.TaxYear = value, fiscalYears));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterNaturalPerson, () => this.NaturalPersons, value => this.NaturalPersons = value));
            this.Filters.Add(new BooleanFilterCriteriaVm(Resources.KnowledgePageFilterLegalPerson, () => this.LegalPersons, value => this.LegalPersons = value));
            
            RefreshCantonCoefficientTable();
        }

        /// <summary>
        /// Walks municipalities alphabetically and writes rows in sequence through AddRow, which
        /// reuses existing row objects by position; maxRowIndex counts the rows written so far.
        /// </summary>
        private void RefreshTaxCoefficientRows()
        {
            var maxRowIndex = 0;
            foreach (var municipality in TaxCoefficients.CoefficientsMunicipalities.OrderBy(pm => pm.MunicipalityName))
            {
                // A municipality without a name produces no rows at all.
                if (string.IsNullOrWhiteSpace(municipality.MunicipalityName))
                    continue;

                // The first row of a municipality gathers parishes that are unnamed or named like
                // the municipality (ignoring case); it is written even when this list is empty.
                var commonParishes = municipality.CoefficientParishes.Where(c => string.IsNullOrWhiteSpace(c.ParishName) || string.Equals(c.ParishName, municipality.MunicipalityName, StringComparison.InvariantCultureIgnoreCase)).ToList();
                maxRowIndex = AddRow(maxRowIndex, municipality, commonParishes);

                // Every other distinct parish name then gets its own row, in the order the names
                // first appear.
                foreach (var parishName in municipality.CoefficientParishes.Where(c => !string.IsNullOrWhiteSpace(c.ParishName) && !string.Equals(c.ParishName, municipality.MunicipalityName, StringComparison.InvariantCultureIgnoreCase)).Select(c => c.ParishName).Distinct())
                {
                    // Matching is exact and case-sensitive here, so all denomination entries of
                    // that parish land in the same row.
                    var specificParishes = municipality.CoefficientParishes.Where(c => string.Equals(c.ParishName, parishName)).ToList();
                    if (specificParishes.Any())
                    {
                        maxRowIndex = AddRow(maxRowIndex, municipality, specificParishes);
                    }
                }
            }

            // Rows left from an earlier, longer table are dropped from the end; for example, 12
            // old rows with 9 written leaves rows 0 to 8.
            while (CoefficientRows.Count > maxRowIndex)
            {
                CoefficientRows.RemoveAt(CoefficientRows.Count - 1);
            }
        }

        /// <summary>
        /// Fills the row at currentRowIndex, creating one only when the index is past the end, and
        /// returns the next index; existing row objects are updated through SetData rather than
        /// replaced.
        /// </summary>
        private int AddRow(int currentRowIndex, CoefficientMunicipality municipality, IList<CoefficientParish> parishInMunicipality)
        {
            TaxCoefficientRowDataItemViewModel row;
            var newRow = false;
            if (currentRowIndex >= CoefficientRows.Count)
            {
                row = new TaxCoefficientRowDataItemViewModel();
                newRow = true;
            }
            else
            {
                row = CoefficientRows[currentRowIndex];
            }

            currentRowIndex++;

            // Taken from the first entry: blank or the municipality's name for the common row, and
            // null when the list is empty.
            var parishName = parishInMunicipality.FirstOrDefault()?.ParishName;
            // One entry per denomination; when several share a denomination only the first is
            // used, and a missing one is passed as null.
            var parishCoefficientPrivateCatholic = parishInMunicipality.FirstOrDefault(c => c.Denomination == DenominationType.ChristianCatholic);
            var parishCoefficientPrivateRoman = parishInMunicipality.FirstOrDefault(c => c.Denomination == DenominationType.RomanCatholic);
            var parishCoefficientPrivateEvangelic = parishInMunicipality.FirstOrDefault(c => c.Denomination == DenominationType.Evangelical);
            row.SetData(municipality, parishName, parishCoefficientPrivateEvangelic, parishCoefficientPrivateCatholic, parishCoefficientPrivateRoman);
            
            // A new row is appended only after SetData, so it enters the collection already
            // filled.
            if (newRow)
            {
                CoefficientRows.Add(row);
            }

            return currentRowIndex;
        }

        /// <summary>
        /// Removes the six coefficient columns and re-adds those for the selected person kinds
        /// after the name columns, in a fixed order; with neither flag set only the two name
        /// columns remain.
        /// </summary>
        private void RefreshColumns(bool isLegalEntitySelected = true, bool isNaturalPersonSelected = true)
        {
            RemoveColumns();
            // The name columns are pinned to positions 0 and 1 and never removed, so after the
            // first call these two adds do nothing.
            AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderMunicipalityName, x => x.MunicipalityName, columnIndex: 0);
            AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderParishName, x => x.ParishName, columnIndex: 1);

            if (isNaturalPersonSelected)
            {
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderMunicipalityCoefficient, x => x.MunicipalityCoefficient);
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderRomanCatholicCoefficient, x => x.ParishCoefficientRoman);
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderChristCatholicCoefficient, x => x.ParishCoefficientCatholic);
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderEvangelicCoefficient, x => x.ParishCoefficientEvangelic);
            }

            if (isLegalEntitySelected)
            {
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderMunicipalityLegalBodyCoefficient, x => x.MunicipalityCoefficientLegalBody);
                AddColumnIfNotExists(Resources.TaxCoefficientTableHeaderParishLegalBodyCoefficient, x => x.ParishCoefficientLegalBody);
            }
            
            RaisePropertyChanged(() => Columns);
        }

        private void RemoveColumns()
        {
            RemoveColumnIfExists(x => x.MunicipalityCoefficient);
            RemoveColumnIfExists(x => x.ParishCoefficientRoman);
            RemoveColumnIfExists(x => x.ParishCoefficientCatholic);
            RemoveColumnIfExists(x => x.ParishCoefficientEvangelic);
            RemoveColumnIfExists(x => x.MunicipalityCoefficientLegalBody);
            RemoveColumnIfExists(x => x.ParishCoefficientLegalBody);
        }

        /// <summary>
        /// Derives the bound property name from the selector expression and adds nothing when a
        /// column with that name already exists; without an index the column is appended, with one
        /// it is inserted at that position.
        /// </summary>
        private void AddColumnIfNotExists(string header, Expression<Func<TaxCoefficientRowDataItemViewModel, string>> propertySelector, int? columnIndex = null)
        {
            var column = new TaxCoefficientColumnVm
            {
                Header = header,
                PropertyName = PropertyHelper<TaxCoefficientRowDataItemViewModel>.GetPropertyName<string>(propertySelector),
                Index = columnIndex
            };

            if (!this.Columns.Any(c => string.Equals(c.PropertyName, column.PropertyName)))
            {
                // An index is honoured only when the list is non-empty; for example, index 1 on an
                // empty list appends at position 0 instead of handing Insert an index past Count.
                if (!column.Index.HasValue || this.Columns.Count == 0)
                {
                    this.Columns.Add(column);
                }
                else
                {
                    this.Columns.Insert(column.Index.Value, column);
                }
            }
        }

        private void RemoveColumnIfExists(Expression<Func<TaxCoefficientRowDataItemViewModel, string>> propertySelector)
        {
            // SingleOrDefault throws if two columns share a property name, which the duplicate
            // check in AddColumnIfNotExists prevents.
            var columnToRemove = Columns.SingleOrDefault(c => Equals(c.PropertyName, PropertyHelper<TaxCoefficientRowDataItemViewModel>.GetPropertyName<string>(propertySelector)));
            if (columnToRemove != null)
            {
                this.Columns.Remove(columnToRemove);
            }
        }
    }
}
