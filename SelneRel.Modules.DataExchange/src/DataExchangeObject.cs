/*
 * Holds the working tax context for the data exchange: year, period, canton, municipality,
 * denominations, parishes, children and partnership data, plus the family. Unset year, canton,
 * municipality and parish values are filled lazily from the owning module's DefaultValues.
 * Municipality and parish values are also checked against DomicileLogic lists for the current
 * canton and year. Period dates follow the current year whenever they are read. ClearValues resets
 * everything except the family, and a repository clear resets the family as well.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using SelneRel.Modules.Utilities.Calculation;
using System;
using System.Linq;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    public class DataExchangeObject
    {
        private readonly DataExchangeModule ownerModule;
        private int? currentYear;
        private CantonType? currentCanton;
        private string currentMunicipality;
        private DenominationType? currentDenominationLeading;
        private DenominationType? currentDenominationSecond;
        private string currentParishLeading;
        private string currentParishSecond;
        private DateTime currentPeriodeEnd;
        private DateTime currentPeriodeStart;
        private int DefaultYear => ownerModule.DefaultValues.DefaultYear;
        /// <summary>
        /// Reads the default year only while no year is stored and then keeps it, so later changes
        /// to the defaults take effect only after ClearValues.
        /// </summary>
        public int CurrentYear
        {
            get
            {
                if (!currentYear.HasValue)
                {
                    currentYear = DefaultYear;
                }
                return currentYear.Value;
            }
            set
            {
                currentYear = value;
            }
        }
        public DateTime CurrentPeriodeStart
        {
            get
            {
                // Keeps month and day but moves the date into the current year, so a year change
                // shifts the period. A 29 February start becomes 28 February in a non-leap
                // year.
                if (currentPeriodeStart.Year != CurrentYear)
                {
                    currentPeriodeStart = new DateTime(CurrentYear, currentPeriodeStart.Month, Math.Min(currentPeriodeStart.Day, DateTime.DaysInMonth(CurrentYear, currentPeriodeStart.Month)));
                }
                return currentPeriodeStart;
            }
            set
            {
                currentPeriodeStart = value;
            }
        }
        public DateTime CurrentPeriodeEnd
        {
            get
            {
                // Same realignment as the start date: a stored 31 December 2023 read with year
                // 2024 becomes, and stays, 31 December 2024.
                if (currentPeriodeEnd.Year != CurrentYear)
                {
                    currentPeriodeEnd = new DateTime(CurrentYear, currentPeriodeEnd.Month, Math.Min(currentPeriodeEnd.Day, DateTime.DaysInMonth(CurrentYear, currentPeriodeEnd.Month)));
                }
                return currentPeriodeEnd;
            }
            set
            {
                currentPeriodeEnd = value;
            }
        }
        public Family Family { get; set; }
        public int? CurrentChildrenCountLeading { get; set; }
        public int? CurrentChildrenCountSecond { get; set; }
        public ChildrenResponsibilityType? CurrentChildrenResponsibilityLeading { get; set; }
        public ChildrenResponsibilityType? CurrentChildrenResponsibilitySecond { get; set; }

        private CantonType DefaultCanton => ownerModule.DefaultValues.DefaultCanton;
        public CantonType CurrentCanton
        {
            get
            {
                if (!currentCanton.HasValue)
                {
                    currentCanton = DefaultCanton;
                }
                return currentCanton.Value;
            }
            set
            {
                currentCanton = value;
            }
        }

        private string DefaultMunicipality => ownerModule.DefaultValues.DefaultMunicipality;
        /// <summary>
        /// Resolved once and cached; setting null forces a new lookup against the current canton
        /// and year on the next read.
        /// </summary>
        public string CurrentMunicipality
        {
            get => currentMunicipality ??= GetValidMunicipality(DefaultMunicipality);
            set => currentMunicipality = value;
        }

        private DenominationType DefaultDenomination => ownerModule.DefaultValues.DefaultDenomination;
        public DenominationType? CurrentDenominationLeading
        {
            get
            {
                // The default denomination applies only while no family is attached; with a
                // family, an unset value stays null.
                if (!currentDenominationLeading.HasValue && Family is null)
                    return DefaultDenomination;
                return currentDenominationLeading;
            }
            set => currentDenominationLeading = value;
        }

        public DenominationType? CurrentDenominationSecond
        {
            get
            {
                if (!currentDenominationSecond.HasValue && Family is null)
                    return DefaultDenomination;
                return currentDenominationSecond;
            }
            set => currentDenominationSecond = value;
        }

        private string DefaultParish => ownerModule.DefaultValues.DefaultParish;
        public string CurrentParishLeading
        {
            // The parish lookup uses the municipality and leading denomination as resolved at the
            // first read; a null result is not cached, so the lookup repeats on each read.
            get => currentParishLeading ??= GetValidParish(CurrentDenominationLeading);
            set => currentParishLeading = value;
        }

        public string CurrentParishSecond
        {
            get => currentParishSecond ??= GetValidParish(CurrentDenominationSecond);
            set => currentParishSecond = value;
        }
        public PartnershipType? CurrentPartnership { get; set; }


        internal DataExchangeObject(DataExchangeModule ownerModule)
        {
            this.ownerModule = ownerModule;
            ClearValues();
            // Clearing the repository also clears this object, including its family.
            Repository.Instance.BeforeRepositoryCleared += BeforeRepositoryCleared;
        }

        public void ClearValues()
        {
            currentCanton = null;
            CurrentChildrenCountLeading = null;
            CurrentChildrenCountSecond = null;
            CurrentChildrenResponsibilityLeading = null;
            CurrentChildrenResponsibilitySecond = null;
            CurrentDenominationLeading = null;
            CurrentDenominationSecond = null;
            // Nulling the backing fields through the setters makes the lazy getters resolve
            // municipality and parishes again on the next read.
            CurrentMunicipality = null;
            CurrentParishLeading = null;
            CurrentParishSecond = null;
            CurrentPartnership = null;
            // The period is built from the year before that year is reset below, so year 2023
            // gives 1 January to 31 December 2023. Once currentYear is null, the next read falls
            // back to the default year and the period getters move these dates into it.
            CurrentPeriodeEnd = new DateTime(CurrentYear, 12, 31);
            CurrentPeriodeStart = new DateTime(CurrentYear, 1, 1);
            currentYear = null;
        }

        #region Private Methods

        private string GetValidMunicipality(string municipalityName)
        {
            var defaultMunicipality = DomicileLogic.Instance.GetPrincipalCity(CurrentCanton, CurrentYear);

            // Takes the requested name only on an exact ordinal match among the canton's
            // municipalities for the year; a null, unknown or differently cased name falls back to
            // the canton's principal city.
            var result = DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(CurrentCanton, CurrentYear)
                    .FirstOrDefault(municipality => municipality.Equals(municipalityName, System.StringComparison.Ordinal));
            if (string.IsNullOrEmpty(result))
                result = defaultMunicipality;

            return result;
        }
        private string GetValidParish(DenominationType? denomination)
        {
            var result = DefaultParish;

            // A null denomination is passed as the enum's default value. If the list is empty, the
            // configured default parish is returned unchecked; otherwise the default is kept when
            // it is listed, else the first listed parish is used.
            var availableParishs = DomicileLogic.Instance
                                                .GetAvailableParishs(CurrentCanton, CurrentYear, CurrentMunicipality, denomination.GetValueOrDefault())
                                                .ToList();
            if (availableParishs.Any())
            {
                result = availableParishs.FirstOrDefault(s => s.Equals(result))
                        ?? availableParishs.First();
            }
            return result;
        }
        #endregion Private Methods

        #region EventHandlers

        /// <summary>
        /// Also drops the family, which ClearValues itself never touches.
        /// </summary>
        private void BeforeRepositoryCleared(object sender, EventArgs e)
        {
            ClearValues();
            Family = null;
        }
        #endregion EventHandlers
    }
}
