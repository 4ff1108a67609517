using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using LorroTia.EvriVia.Logging;

/// <summary>
/// Structure describing deductions for rent and age
/// </summary>
internal class PensionDeduction
{
    /// <summary>
    /// Initialize QSt deduction rate for specific age
    /// </summary>
    /// <param name="element">XML element Rentenabzug</param>
    public PensionDeduction(XElement element)
    {
        #region deduction table rents at year element

        // Each attribute is required; a missing one stops the whole year table from loading.
        this.Age = AttributeReader.GetRequiredInt(element, "Alter");

        this.DeductionMale = AttributeReader.GetRequiredDecimal(element, "AbzugMann");

        this.DeductionFemale = AttributeReader.GetRequiredDecimal(element, "AbzugFrau");

        #endregion
    }

    /// <summary>
    /// Textual representation, used for debugging 
    /// </summary>
    /// <returns>human readable</returns>
    public override string ToString()
    {
        return string.Format("{0,3:##0}: {1,6:##0.00} / {2,6:##0.00}", this.Age, this.DeductionMale, this.DeductionFemale);
    }

    /// <summary>
    /// Age at which deduction is valid
    /// </summary>
    public int Age
    {
        get;private set;
    }

    /// <summary>
    /// Deduction amount for male
    /// </summary>
    public decimal DeductionMale
    {
        get;private set;
    }

    /// <summary>
    /// Deduction amount for female
    /// </summary>
    public decimal DeductionFemale
    {
        get;private set;
    }
}

/// <summary>
/// Describes deduction rates year of validating
/// </summary>
internal class PensionDeductionYear
{
    // logger for this class
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(PensionDeductionYear));

    public int Year
    {
        get;private set;
    }

    private readonly List<PensionDeduction> deductionsAtAge;

    /// <summary>
    /// Initialize deduction table
    /// </summary>
    /// <param name="element">XML element 'Rentenabzüge'</param>
    public PensionDeductionYear(XElement element)
    {
        this.Year = AttributeReader.GetRequiredInt(element, "Jahr");

        #region deduction tables year root element

        // A year without a 'Rentenabzuege' element is rejected as invalid data instead of yielding
        // an empty table.
        XElement deductionElement = element.Element("Rentenabzuege");
        if (deductionElement == null)
        {
            Logger.ErrorFormat("Missing XML element 'Rentenabzuege' in element 'Rentenabzugtabelle, year={0}", this.Year);
            throw new VelbeVik.Exceptions.InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataMissingRentenabzuege, this.Year));
        }

        this.deductionsAtAge = new List<PensionDeduction>();
        foreach (XElement qstDeductions in deductionElement.Elements())
        {
            this.deductionsAtAge.Add(new PensionDeduction(qstDeductions));
        }

        #endregion
    }

    /// <summary>
    /// Determine rent depending on specified age and gender of payee
    /// </summary>
    /// <param name="age">age of person</param>
    /// <param name="gender">gender of person</param>
    /// <returns>rent</returns>
    public decimal GetDeduction(int age, VelbeVik.EnmGender gender)
    {
        // select rent deduction for specified age
        // then if not found any valid rent deduction order by age and select highest age and apply
        PensionDeduction qstDeduction = this.deductionsAtAge.FirstOrDefault<PensionDeduction>(delegate(PensionDeduction n) { return n.Age == age; }) ??
            this.deductionsAtAge.OrderBy<PensionDeduction, int>(delegate(PensionDeduction n) { return n.Age; }).Last<PensionDeduction>();

        // Every value other than Male gets the female deduction.
        return (gender == VelbeVik.EnmGender.Male) ? qstDeduction.DeductionMale : qstDeduction.DeductionFemale;
    }

    /// <summary>
    /// Determine deduction amount for one or two persons described by the code
    /// </summary>
    /// <param name="numberOfPersons">number of persons</param>
    /// <param name="taxableIncome">taxable income</param>
    /// <param name="personCode">code holding gender and age of the persons</param>
    /// <param name="rounding">amount to round down to</param>
    /// <returns>deduction amount</returns>
    public decimal ComputeDeductionAmount(int numberOfPersons, decimal taxableIncome, string personCode, decimal rounding = 100.0m)
    {
        int gender = (int)CantonTaxBase.ParseAuszahlungsParam(personCode, Level.Two, 1);
        int age = (int)CantonTaxBase.ParseAuszahlungsParam(personCode, Level.One, 1);

        // A gender code other than 1 or 2 gives no deduction at all, and the second person is then
        // not looked up either.
        if (gender < 1 || gender > 2)
        {
            return 0.0m;
        }

        // The deduction is per 1000 of taxable income, floored to the rounding step; the small
        // addend keeps an exact multiple from dropping a step. For example 80000 at 12.5 gives
        // 1000, which stays 1000 with rounding 100.
        decimal amount = Math.Floor((taxableIncome / 1000m * this.GetDeduction(age, gender == 1 ? VelbeVik.EnmGender.Male : VelbeVik.EnmGender.Female) + 0.00001m) / rounding) * rounding;

        // Any count other than 2 computes only the first person.
        if (numberOfPersons == 2)
        {
            gender = (int)CantonTaxBase.ParseAuszahlungsParam(personCode, Level.Two, 2);
            age = (int)CantonTaxBase.ParseAuszahlungsParam(personCode, Level.One, 2);

            // The second person counts half, and its gender is not checked; any code other than 1
            // takes the female deduction.
            amount += Math.Floor((taxableIncome / 1000m * this.GetDeduction(age, gender == 1 ? VelbeVik.EnmGender.Male : VelbeVik.EnmGender.Female) + 0.00001m) / 2m / rounding) * rounding;
        }

        return amount;
    }
}
