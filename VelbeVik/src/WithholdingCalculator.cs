using LorroTia.EvriVia.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Properties;

internal class WithholdingCalculator
{
    private readonly ConcurrentDictionary<int, YearlyTaxSource> _dataByYears = new ConcurrentDictionary<int, YearlyTaxSource>();
    private readonly List<(int Year, string Path)?> _availableYears = new List<(int Year, string Path)?>();
    private WithholdingCalculator()
    {
        // Only years from 2025 up to next year are probed; files for other years are never found.
        for (int year = 2025; year < DateTime.Today.Year + 2; year++)
        {
            var path = TaxDataFiles.Instance.GetQstVslFilePath(year);
            if (File.Exists(path))
            {
                _availableYears.Add((year, path));
            }
        }
    }

    public static WithholdingCalculator Instance => _lazy.Value;

    public decimal? CalculateWithholding(int steuerjahr, string canton, EnmTariffIncomeAssets incomeAssetsClassification, Decimal relevantAmount)
    {
        // A year without its own file resolves to the latest earlier year's data, and that object
        // is cached under both the requested and the source year.
        var data = _dataByYears.GetOrAdd(steuerjahr, GetByYearFromFile).GetCanton(canton);
        // Single throws when the canton has no tariff, or more than one, for the classification;
        // anything other than Reduced is matched against Full.
        var steuersatz = data.Tariffs.Single(t => t.TaxClassification == (incomeAssetsClassification == EnmTariffIncomeAssets.Reduced ? TaxPcDataTaxType.Reduced : TaxPcDataTaxType.Full));
        if (!steuersatz.Steps.Any())
        {
            throw new InvalidOperationException($"No tariffs defined for canton {canton}, classification {steuersatz.TaxClassification} in year {steuerjahr}.");
        }
        // Steps are sorted ascending by AmountFrom, so this picks the highest step whose lower
        // bound the amount reaches.
        var maxDefinedTarif = steuersatz.Steps.LastOrDefault(t => t.AmountFrom <= relevantAmount);
        // An amount below the first step's AmountFrom pays no tax.
        if (maxDefinedTarif==null)
        {
            // Keine Steuern zu bezahlen.
            return 0m;
        }
        // A step covers AmountFrom up to AmountFrom + Step inclusive; above the last defined range
        // the result is null, not a tax.
        var taxableMax = maxDefinedTarif.AmountFrom + maxDefinedTarif.Step;
        if (relevantAmount > taxableMax)
        {
            return null;
        }

        // Rate is a percentage applied to the whole amount, floored at MinimumTax. Example: 120000
        // at Rate 5 gives 6000, or MinimumTax if that is higher.
        return Math.Max(relevantAmount * (maxDefinedTarif.Rate / 100), maxDefinedTarif.MinimumTax);
    }

    private YearlyTaxSource GetByYearFromFile(int steuerjahr)
    {
        // Entries are never null, so this yields null only when no file exists for the year or an
        // earlier one.
        var previousYear = _availableYears.Where(t => t != null && t.Value.Year <= steuerjahr).OrderByDescending(t => t.Value.Year).FirstOrDefault();
        if (previousYear == null)
        {
            throw new InvalidOperationException($"No tax at source data file available for year {steuerjahr} or any previous year.");
        }
        // Reuses an already loaded earlier year so its file is parsed only once per year actually
        // found.
        if (!_dataByYears.TryGetValue(previousYear.Value.Year, out var year))
        {
            year = new YearlyTaxSource(previousYear.Value.Year, previousYear.Value.Path);
            _dataByYears.TryAdd(previousYear.Value.Year, year);
        }

        return year;
    }

    private static readonly Lazy<WithholdingCalculator> _lazy = new Lazy<WithholdingCalculator>(() => new WithholdingCalculator(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

}

internal class YearlyTaxSource
{
    private readonly int _taxYear;

    public YearlyTaxSource(int taxYear, string path)
    {
        _taxYear = taxYear;
        if (!File.Exists(path))
        {
            _logger.ErrorFormat("VSL File '{0}' does not exist, year {1}", path, taxYear);
            throw new InvalidOperationException("VSL File " + path + " missing");
        }

        var data = LoadFromFile(path);
        LoadKantonData(data);
    }

    private void LoadKantonData(WithholdingTaxGoDto data)
    {
        foreach (var item in data.Kantone)
        {
            var cantonalData = new CantonTariffSet(item);
            // Canton keys compare case-insensitively, so short names differing only in case count
            // as duplicates and abort loading the year.
            if (!_dataByCantons.TryAdd(cantonalData.CantonShortName, cantonalData))
            {
                _logger.ErrorFormat("Vsl for canton '{0}' is duplicated in year '{1}'", cantonalData.CantonShortName, Year);
                throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataVslDuplicateInYear, cantonalData.CantonShortName, Year));
            }
        }
    }

    public static WithholdingTaxGoDto LoadFromFile(string path)
    {
        // Files are gzip-compressed protobuf; both streams are disposed once parsing ends.
        using (FileStream fileStream = File.OpenRead(path))
        using (GZipStream stream = new GZipStream(fileStream, CompressionMode.Decompress))
            return WithholdingTaxGoDto.Parser.ParseFrom(stream);
    }

    public int Year => _taxYear;

    public CantonTariffSet GetCanton(string kanton)
    {
        if (!_dataByCantons.TryGetValue(kanton, out var current))
        {
            _logger.ErrorFormat("Vsl for canton '{0}' in year '{1}' not found.", kanton, Year);
            throw  new NoDataForCantonInYearException(kanton,Year);
        }
        return current;
    }

    private readonly ConcurrentDictionary<string, CantonTariffSet> _dataByCantons = new ConcurrentDictionary<string, CantonTariffSet>(StringComparer.OrdinalIgnoreCase);

    private static readonly ILogger _logger = LogManager.GetLogger(typeof(YearlyTaxSource));
}

internal class CantonTariffSet
{
    public CantonTariffSet(WithholdingTaxKantonGoDto kantonData)
    {
        CantonShortName = kantonData.ShortNameCanton;
        TaxYear = kantonData.TaxYear;
        foreach (var tarif in kantonData.Tarife)
        {
            var entry = new ClassificationTariff(tarif);
            Tariffs.Add(entry);
        }
    }

    public List<ClassificationTariff> Tariffs
    {
        get;
        private set;
    } = new List<ClassificationTariff>();

    public string CantonShortName
    {
        get;
        private set;
    }

    public int TaxYear
    {
        get;
        private set;
    }
}

internal class ClassificationTariff
{
    public ClassificationTariff(WithholdingTaxKantonTarGoDto tarif)
    {
        // Numeric cast; a value outside the enum still becomes a TaxPcDataTaxType and matches no
        // lookup.
        TaxClassification = (TaxPcDataTaxType)tarif.TaxClassification;
        foreach (var steuerSatz in tarif.SteuerTarife)
        {
            var entry = new TariffStep(steuerSatz);
            Steps.Add(entry);
        }
        // Sorting here is what lets the calculator's LastOrDefault find the matching step.
        Steps.Sort((n, o) => n.AmountFrom.CompareTo(o.AmountFrom));
    }

    public List<TariffStep> Steps
    {
        get;
        private set;
    } = new List<TariffStep>();

    public TaxPcDataTaxType TaxClassification
    {
        get;
        private set;
    }
}

internal class TariffStep
{
    public TariffStep(WithholdingTaxTarSTGoDto steuerSatz)
    {
        AmountFrom = (decimal)steuerSatz.TaxableAmountFrom;
        Step = (decimal)steuerSatz.TariffStep;
        MinimumTax = (decimal)steuerSatz.MinimalTaxAmount;
        Rate = (decimal)steuerSatz.TaxRate;
    }

    public decimal AmountFrom
    {
        get;
        set;
    }

    public decimal Step
    {
        get;
        set;
    }

    public decimal MinimumTax
    {
        get;
        set;
    }

    public decimal Rate
    {
        get;
        set;
    }
}
