using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    /// <summary>
    /// The default values of new calculations, read from the user's settings (or the shared customer
    /// settings) on first use and kept until <see cref="ClearValues"/>. A value that is missing or no
    /// longer valid falls back: the year to the latest tax year up to this year, the canton to ZH, the
    /// denomination to none.
    /// </summary>
    public class DefaultValues
    {
        private int? defaultYear;
        private CantonType? defaultCanton;
        private DenominationType? defaultDenomination;
        private string defaultMunicipality;
        private string defaultParish;

        public int DefaultYear => defaultYear ??= GetValidYear(DataExchangeSettings.Instance.DefaultYear);

        public CantonType DefaultCanton => defaultCanton ??=
            Enum.TryParse(DataExchangeSettings.Instance.DefaultCanton, out CantonType canton) && Enum.IsDefined(typeof(CantonType), canton) ? canton : CantonType.ZH;

        public DenominationType DefaultDenomination => defaultDenomination ??=
            Enum.TryParse(DataExchangeSettings.Instance.DefaultDenomination, out DenominationType denomination) && Enum.IsDefined(typeof(DenominationType), denomination) ? denomination : DenominationType.Other;

        /// <summary>
        /// As set; the exchange object checks it against the canton and year it is used in.
        /// </summary>
        public string DefaultMunicipality => defaultMunicipality ??= DataExchangeSettings.Instance.DefaultMunicipality ?? string.Empty;

        public string DefaultParish => defaultParish ??= DataExchangeSettings.Instance.DefaultParish ?? string.Empty;

        /// <summary>
        /// Forgets the values read, so the next read takes the settings as they are then.
        /// </summary>
        public void ClearValues()
        {
            defaultYear = null;
            defaultCanton = null;
            defaultDenomination = null;
            defaultMunicipality = null;
            defaultParish = null;
        }

        private static int GetValidYear(string setting)
        {
            var years = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
            if (int.TryParse(setting, out var year) && (years.Count == 0 || years.Contains(year)))
                return year;

            var latest = years.Where(y => y <= DateTime.Today.Year).DefaultIfEmpty(years.DefaultIfEmpty(DateTime.Today.Year).Min()).Max();
            return latest;
        }
    }
}
