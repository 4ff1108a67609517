using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using LorroTia.EvriVia.Logging;
using VelbeVik.Exceptions;

/// <summary>
/// Holds the withholding-tax data of every canton for one year, parsed once from the compressed
/// data file when constructed.
/// </summary>
internal class QstTable
{
    #region static fields and methods

    /// <summary>
    /// True, if QSt data exist for specified year
    /// </summary>
    /// <param name="year">year of interest</param>
    /// <returns>True, if data exists</returns>
    public static bool DataFileExists(int year)
    {
        return File.Exists(TaxDataFiles.Instance.GetQstFilePath(year));
    }
    #endregion


    #region private fields
    private readonly int taxYear;
    /// <summary>
    /// Keys compare ignoring case, so "ZH" and "zh" find the same canton and also count as
    /// duplicates when loading.
    /// </summary>
    private readonly ConcurrentDictionary<string, SourceTaxCanton> allCantons = new ConcurrentDictionary<string, SourceTaxCanton>(StringComparer.OrdinalIgnoreCase);
    #endregion


    #region constructor
    /// <summary>
    /// Parses all QSt data for canton and year
    /// </summary>
    /// <param name="year">year of interest</param>
    public QstTable(int year)
    {
        this.taxYear = year;

        var fileName = TaxDataFiles.Instance.GetQstFilePath(year);
        // A missing file fails the whole table at once, rather than leaving an empty table that
        // would only fail later per canton.
        if (!File.Exists(fileName))
        {
            Logger.ErrorFormat("QST File '{0}' does not exist, year {1}", fileName, year);
            throw new InvalidOperationException("QST File " + fileName + " missing");
        }

        var allCantonsDto = QstTable.ReadQstFile(fileName);

        this.ParseCantones(allCantonsDto);
    }
    #endregion


    #region parsing of file

    private void ParseCantones(QStGoDto allCantonsDto)
    {
        foreach (var kanton in allCantonsDto.Kantone)
        {
            var qstCanton = new SourceTaxCanton(kanton);

            // TryAdd fails on a canton code already seen, so two entries for one canton stop the
            // load instead of one silently replacing the other.
            if (!this.allCantons.TryAdd(qstCanton.CantonCode, qstCanton))
            {
                Logger.ErrorFormat("QSt for canton '{0}' is duplicated in year '{1}'", qstCanton.CantonCode, this.TaxYear);
                throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataQstDuplicateInYear, qstCanton.CantonCode, this.TaxYear));
            }
        }
    }

    /// <summary>
    /// Read compressed QSt data file
    /// </summary>
    /// <param name="dataFile">name of data file</param>
    /// <returns>parsed data</returns>
    public static QStGoDto ReadQstFile(string dataFile)
    {
        // The file is gzip-compressed protobuf; both streams are disposed when parsing ends,
        // including when parsing throws.
        using (var fs = File.OpenRead(dataFile))
        {
            using (var gzipStream = new GZipStream(fs, CompressionMode.Decompress))
            {
                return QStGoDto.Parser.ParseFrom(gzipStream);
            }
        }
    }

    #endregion

    #region public properties and methods

    /// <summary>
    /// Year the QST data are from
    /// </summary>
    public int TaxYear
    {
        get { return this.taxYear; }
    }

    /// <summary>
    /// Get the QSt data for specified canton
    /// </summary>
    /// <param name="cantonKey">key of canton</param>
    /// <returns>qst canton</returns>
    public SourceTaxCanton GetCanton(string cantonKey)
    {
        SourceTaxCanton cantonQSt;
        // An unknown canton key throws rather than returning null, so callers never have to check
        // the result.
        if (!this.allCantons.TryGetValue(cantonKey, out cantonQSt))
        {
            Logger.ErrorFormat("QSt for canton '{0}' in year '{1}' not found.", cantonKey, this.TaxYear);
            throw new NoDataForCantonInYearException(cantonKey, this.TaxYear);
        }

        return cantonQSt;
    }

    #endregion

    #region private helper to access singleton instance
    // logger for this class
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(QstTable));
    #endregion
}
