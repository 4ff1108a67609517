using System;
using System.Collections.Generic;
using System.Globalization;

using System.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;
using VelbeVik.Exceptions;

/// <summary>
/// Holds all tariff scales from one XML element. The node name decides the concrete scale type, and
/// the Find methods pick a scale by type, subtype (plz), marital status and year.
/// </summary>
internal class ScaleData : List<TaxScaleBase>
{
    /// <summary>
    /// The logger is created for TaxCalculator, so messages from here appear under that type's
    /// name.
    /// </summary>
    private static readonly ILogger logger = LogManager.GetLogger(typeof(TaxCalculator));

    internal ScaleData(System.Xml.Linq.XElement xScales)
    {
        if (xScales == null) throw new ArgumentNullException("xScales");

        // Deserialize all polymorphic scales and add them to the list:
        foreach (System.Xml.Linq.XElement xScale in xScales.Elements())
        {
            TaxScaleBase scale;

            // The order of child elements is kept in the list; an unknown node name stops the
            // whole load with an exception, so partly loaded data is never used.
            if (xScale.Name == "Scale1")
            {
                scale = new BracketScale(xScale);
            }
            else if (xScale.Name == "Scale2")
            {
                scale = new StepScale(xScale);
            }
            else if (xScale.Name == "Scale3")
            {
                scale = new ItemScale(xScale);
            }
            else
            {
                logger.ErrorFormat("Invalid node detected in XML: A node of type Scale1, Scale2 or Scale3 is expected, but a node of type '{0}' was detected", xScale.Name);
                throw new InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataInvalidScaleNode, xScale.Name));
            }

            this.Add(scale);
        }
    }

    internal decimal CalculateIncomeScale(decimal taxableIncome, int earningsMonths, EnmScaleMaritalStatus maritalStatus, string plz)
    {
        // FindBracketScale returns null when no scale matches, which is reported as a tax data error.
        // The earnings months are passed as the year argument.
        BracketScale scale = FindBracketScale(EnmScaleType.Income, plz, maritalStatus, earningsMonths, true);
        if (scale == null)
        {
            string error = string.Format(CultureInfo.InvariantCulture, "No Scale1 found for type {0}, subtype '{1}' and marital status {2}", EnmScaleType.Income, plz, maritalStatus);
            logger.ErrorFormat(error);
            throw new InvalidTaxDataException(error);
        }
        return scale.CalculateTax(taxableIncome, 1.0M, false);
    }

    /// <summary>
    /// Finds the scales 1 applying the specified criteria.
    /// </summary>
    /// <param name="scaleType">Type of the scale.</param>
    /// <param name="plz">The PLZ.</param>
    /// <param name="maritalStatus">The marital status.</param>
    /// <param name="date">Date.</param>
    /// <param name="warn">if set to <c>true</c> the date is moved into the date range of the defined scales.</param>
    /// <returns>The scales valid at the date.</returns>
    internal List<BracketScale> FindIncomeScales(EnmScaleType scaleType, string plz, EnmScaleMaritalStatus maritalStatus, DateTime date, bool warn)
    {
        // Unlike the FindScaleN methods, this returns every scale valid at the date without
        // checking for duplicates, and an empty list rather than null when nothing matches.
        var result = this
            .OfType<BracketScale>()
            .Where(scale =>
            scale.ScaleType == scaleType &&
            // A missing plz matches the scales with an empty subtype.
            scale.Subtype == (plz ?? string.Empty) &&
            scale.ScaleMaritalStatus == maritalStatus)
            .ToList();

        // no scales were found, at all!
        if (result.Count == 0) return new List<BracketScale>();

        // The business logic is silly: Even if the valid-from date doesn't match the calculation date,
        // the closest scale should be used anyway.
        if (warn)
        {
            // Min of FromDate and max of ToDate may come from different scales; for example
            // periods 2000–2004 and 2006–2010 give the range 2000 to 2010.
            var min = result.Min(scale => scale.FromDate);
            var max = result.Max(scale => scale.ToDate);

            // if the sj is too early, set it to the first one:
            if (date < min)
            {
                date = min;
            }
            else if (date > max)
            {
                // if it is too late, set it to the last one!
                date = max;
            }
        }

        // Both bounds are inclusive, so a date equal to FromDate or ToDate matches.
        return result
          .Where(scale => scale.FromDate <= date && scale.ToDate >= date)
          .ToList();
    }

    /// <summary>
    /// Finds the scale 1 applying the specified criteria and handles error, which
    /// can occure if more than one scale is found.
    /// </summary>
    /// <param name="scaleType">Type of the scale.</param>
    /// <param name="plz">The PLZ.</param>
    /// <param name="maritalStatus">The marital status.</param>
    /// <param name="jahr">The year (sj).</param>
    /// <param name="warn">if set to <c>true</c> the date is moved into the date range of the defined scales.</param>
    /// <returns></returns>
    internal BracketScale FindBracketScale(EnmScaleType scaleType, string plz, EnmScaleMaritalStatus maritalStatus, int jahr, bool warn)
    {
        // Unlike the other finders, this filters on the base type before narrowing to
        // BracketScale, so only bracket scales reach the count check and a matching step or item
        // scale never counts as a duplicate.
        var result = this
            .Where(scale => scale.ScaleType == scaleType && scale.Subtype == (plz ?? string.Empty) && scale.ScaleMaritalStatus == maritalStatus)
            .OfType<BracketScale>()
            .ToList();

        // no scales were found, at all!
        if (result.Count == 0) return null;

        // Only the year is used: the lookup date is always the first of January, so a scale whose
        // period starts later in that year is not selected unless warn moves the date into range.
        var date = new DateTime(jahr, 1, 1);

        // The business logic is silly: Even if the valid-from date doesn't match the calculation date,
        // the closest scale should be used anyway.
        if (warn)
        {
            var min = result.Min(scale => scale.FromDate);
            var max = result.Max(scale => scale.ToDate);

            // The date is clamped only when it lies outside the overall span of all candidates; a
            // date inside a gap between two periods stays put and the method returns null.
            if (date < min)
            {
                date = min;
            }
            else if (date > max)
            {
                date = max;
            }
        }

        result = result
            .Where(scale => scale.FromDate <= date && scale.ToDate >= date)
            .ToList();

        // Empty after the date filter means no period covers the date, which can only happen with
        // warn off or with a gap between periods.
        if (result.Count == 0) return null;

        // Two or more scales covering the same date for one type, subtype and marital status make
        // the data ambiguous, so loading the wrong tariff is refused rather than picking one
        // arbitrarily.
        if (result.Count > 1)
        {
            // The message contains the clamped date, not the requested year, so it shows which
            // period overlaps.
            string error = string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataMultipleScales, "Scale1", result.Count, scaleType, plz, date, maritalStatus);
            logger.ErrorFormat(error);
            throw new InvalidTaxDataException(error);
        }

        return result.First();
    }

    /// <summary>
    /// Finds the scale 2 applying the specified criteria
    /// </summary>
    /// <param name="scaleType">Type of the scale.</param>
    /// <param name="plz">The PLZ.</param>
    /// <param name="maritalStatus">The marital status.</param>
    /// <param name="jahr">The year (sj).</param>
    /// <param name="warn">if set to <c>true</c> the date is moved into the date range of the defined scales.</param>
    /// <returns></returns>
    internal StepScale FindStepScale(EnmScaleType scaleType, string plz, EnmScaleMaritalStatus maritalStatus, int jahr, bool warn)
    {
        List<StepScale> result = this
          .OfType<StepScale>()
          .Where(scale => scale.ScaleType == scaleType && scale.Subtype == (plz ?? string.Empty) && scale.ScaleMaritalStatus == maritalStatus)
          .ToList();

        // no scales were found, at all!
        if (result.Count == 0) return null;

        // As in FindBracketScale, the year becomes January 1 and is clamped only when warn is true.
        var date = new DateTime(jahr, 1, 1);

        // The business logic is silly: Even if the valid-from date doesn't match the calculation date,
        // the closest scale should be used anyway.
        if (warn)
        {
            var min = result.Min(scale => scale.FromDate);
            var max = result.Max(scale => scale.ToDate);

            if (date < min)
            {
                date = min;
            }
            else if (date > max)
            {
                date = max;
            }
        }

        result = result
            .Where(scale => scale.FromDate <= date && scale.ToDate >= date)
            .ToList();

        if (result.Count == 0) return null;

        if (result.Count > 1)
        {
            string error = string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataMultipleScales, "Scale2", result.Count, scaleType, plz, date, maritalStatus);
            logger.ErrorFormat(error);
            throw new InvalidTaxDataException(error);
        }

        return result.First();
    }

    /// <summary>
    /// Finds the scale 3 applying the specified criteria.
    /// </summary>
    /// <param name="scaleType">Type of the scale.</param>
    /// <param name="plz">The PLZ.</param>
    /// <param name="maritalStatus">The marital status.</param>
    /// <param name="jahr">The year (sj).</param>
    /// <param name="warn">if set to <c>true</c> the date is moved into the date range of the defined scales.</param>
    /// <returns></returns>
    internal ItemScale FindItemScale(EnmScaleType scaleType, string plz, EnmScaleMaritalStatus maritalStatus, int jahr, bool warn)
    {
        var result = this
          .OfType<ItemScale>()
          .Where(scale => scale.ScaleType == scaleType && scale.Subtype == (plz ?? string.Empty) && scale.ScaleMaritalStatus == maritalStatus)
          .ToList();

        // no scales were found, at all!
        if (result.Count == 0) return null;

        // Same selection rule as FindBracketScale and FindStepScale, applied to item scales.
        var date = new DateTime(jahr, 1, 1);

        // The business logic is silly: Even if the valid-from date doesn't match the calculation date,
        // the closest scale should be used anyway.
        if (warn)
        {
            var min = result.Min(scale => scale.FromDate);
            var max = result.Max(scale => scale.ToDate);

            if (date < min)
            {
                date = min;
            }
            else if (date > max)
            {
                date = max;
            }
        }

        result = result
            .Where(scale => scale.FromDate <= date && scale.ToDate >= date)
            .ToList();

        if (result.Count == 0) return null;

        if (result.Count > 1)
        {
            string error = string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataMultipleScales, "Scale3", result.Count, scaleType, plz, date, maritalStatus);
            logger.ErrorFormat(error);
            throw new InvalidTaxDataException(error);
        }

        return result.First();
    }
}

/// <summary>
/// Deduction limits for an inclusive year range read from one deduction element, with one settings
/// object per subsection.
/// </summary>
internal class Deduction
{
    public int VonYear { get; private set; }

    public int BisYear { get; private set; }

    public SecondEarnerDeduction SecondEarner { get; private set; }

    public DeductionBasisSettings Occupation { get; private set; }

    public FamilyBenefitRates Assets { get; private set; }

    public ChildcareSettings Children { get; private set; }

    public FamilyAllowanceSettings Personal { get; private set; }

    public SavingsInterestRates Insurance { get; private set; }

    public CostDeductionSettings Miscellaneous { get; private set; }

    public Deduction(System.Xml.Linq.XElement xAbzug)
    {
        // Missing bounds default to 2000 and 2100, so a deduction element without them is valid
        // for every year in that range.
        VonYear = AttributeReader.GetIntOrDefault(xAbzug, "von", 2000);
        BisYear = AttributeReader.GetIntOrDefault(xAbzug, "bis", 2100);

        // Element returns null for a missing subsection, and each settings constructor receives
        // that null unchanged.
        SecondEarner = new SecondEarnerDeduction(xAbzug.Element("Zweitverdiener"));
        Occupation = new DeductionBasisSettings(xAbzug.Element("Beruf"));
        Assets = new FamilyBenefitRates(xAbzug.Element("Vermoegen"));
        Children = new ChildcareSettings(xAbzug.Element("Kinder"));
        Personal = new FamilyAllowanceSettings(xAbzug.Element("Persoenlich"));
        Insurance = new SavingsInterestRates(xAbzug.Element("Versicherung"));
        Miscellaneous = new CostDeductionSettings(xAbzug.Element("Diverse"));
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "Abzug, {0}-{1}", VonYear, BisYear);
    }
}
