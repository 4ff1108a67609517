/*
 * Keeps one process-wide, lazily created cache of per-year QstTable objects. It builds each year's
 * table on its first request, under a lock with a second check, and lists the years whose data
 * files exist. SourceTaxCanton copies a canton DTO into properties. It turns the confession digits
 * into denomination values, wraps each tariff, and looks up tariffs by code alone or by code and
 * gender.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VelbeVik.Models;

internal class TaxAtSourceMemoryStorage
{
    private readonly ConcurrentBag<QstTable> _dataByYears;
    private readonly object _createNewYearLock;
    private readonly Lazy<List<int>> _availableYears;
    private TaxAtSourceMemoryStorage()
    {
        _createNewYearLock = new object();
        // The year list is built once, on the first GetAvailableTaxYears call; concurrent first
        // callers share that single run.
        _availableYears = new Lazy<List<int>>(GetAvailableYears, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        _dataByYears = new ConcurrentBag<QstTable>();
    }

    public static TaxAtSourceMemoryStorage Instance => _lazy.Value;

    public List<int> GetAvailableTaxYears()
    {
        // Every call returns the same list instance, so a caller that changes it changes it for
        // all callers.
        return _availableYears.Value;
    }

    /// <summary>Verfügbare Steuerjahre für QST</summary>
    private static List<int> GetAvailableYears()
    {
        var years = new List<int>();
        // The search window covers twenty years back through next year; for example, in 2024 it
        // checks 2004 to 2025, twenty-two years.
        for (int year = DateTime.Today.Year - 20; year < DateTime.Today.Year + 2; year++)
        {
            if (QstTable.DataFileExists(year))
            {
                years.Add(year);
            }
        }

        return years;
    }

    /// <summary>Liefert den Tarif des Jahres.</summary>
    public QstTable GetOrAddEntry(int taxYear)
    {
        // The fast path takes no lock. On a miss, the code takes the lock and searches again, so
        // two threads asking for the same new year add only one table.
        QstTable? current = _dataByYears.FirstOrDefault(n => n.TaxYear == taxYear);
        if (current == null)
        {
            lock (_createNewYearLock)
            {
                current = _dataByYears.FirstOrDefault(n => n.TaxYear == taxYear);
                if (current == null)
                {
                    // The table is built while the lock is held, so creating tables for different
                    // new years also happens one at a time.
                    current = new QstTable(taxYear);
                    _dataByYears.Add(current);
                }
            }
        }

        return current;
    }

    /// <summary>
    /// A static lazy holder combined with the private constructor gives exactly one instance per
    /// process, created on the first access to Instance.
    /// </summary>
    private static readonly Lazy<TaxAtSourceMemoryStorage> _lazy = new Lazy<TaxAtSourceMemoryStorage>(() => new TaxAtSourceMemoryStorage(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

}

internal class SourceTaxCanton
{

    public SourceTaxCanton(QStKantonGoDto kantonKirchensteuer)
    {
        CantonCode = kantonKirchensteuer.KantonKurz;
        MaxChildren = kantonKirchensteuer.MaxChildren;
        YearBalancing = kantonKirchensteuer.YearBalancing;
        Denominations = new List<EnmDenomination>();
        if (kantonKirchensteuer.Confessions != null)
        {
            // Each character counts as one digit, and non-digits are skipped. The digit is raised
            // by one before the enum parse, so '0' becomes 1 and '2' becomes 3.
            foreach (char item in kantonKirchensteuer.Confessions)
            {
                if (int.TryParse(item.ToString(CultureInfo.InvariantCulture), out int ordinal))
                {
                    ordinal++;
                    if (Enum.TryParse(ordinal.ToString(CultureInfo.InvariantCulture), out EnmDenomination enumNichtabzugsfaehigerBetrag))
                    {
                        Denominations.Add(enumNichtabzugsfaehigerBetrag);
                    }
                }
            }
        }
        UnmarriedChildrenTariffCode = kantonKirchensteuer.TarUnmarriedChildren;
        Tariffs = new List<QstCantonTariff>();
        // Tariffs keep the DTO's order, which matters because the lookups below return the first
        // match.
        foreach (var tarifJahr in kantonKirchensteuer.Tarife)
        {
            Tariffs.Add(new QstCantonTariff(tarifJahr));
        }

    }

    /// <summary>Prüft ob der Kanton die Konfession unterstützt.</summary>
    public bool HasDenomination(EnmDenomination enm)
    {
        return Denominations.Contains(enm);
    }

    /// <summary>
    /// Gibt den Tarif des Kantons mit dem angegebenen Code.
    /// </summary>
    /// <param name="code">Code des Tarifs.</param>
    internal QstCantonTariff FindTariffByCode(string code)
    {
        // Compares the code against CantonName and returns the first matching tariff, or null if
        // none matches.
        return Tariffs.Find(tarif => tarif.CantonName == code);
    }
    /// <summary>
    /// Gibt den Tarif des Kantons mit dem angegebenen Code und Zivilstand.
    /// </summary>
    /// <param name="code">Code des Tarifs.</param>
    /// <param name="enm">Zivilstand.</param>
    internal QstCantonTariff? FindTariffByCodeAndGender(string code, VelbeVik.TaxAtSource.enmTasGenderType enm)
    {
        // Both the code and the gender must match; the first such tariff wins.
        return Tariffs.Find(tarif => tarif.CantonName == code && tarif.Gender == enm);
    }

    public string CantonCode { get; private set; }
    public List<EnmDenomination> Denominations { get; private set; }
    public int MaxChildren { get; private set; }
    public string UnmarriedChildrenTariffCode { get; private set; }
    public bool YearBalancing { get; private set; }
    public List<QstCantonTariff> Tariffs
    {
        get;
        private set;
    }
}
