using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik.Exceptions;

/// <summary>
/// QSt tax rate information for one canton
/// </summary>
internal class QstCantonTariff
{
    private string canton;

    private List<QstTariffStep> tariffs;

    private VelbeVik.TaxAtSource.enmTasGenderType gender;


    public string CantonName
    {
        get { return this.canton; }
        private set { this.canton = value; }
    }

    public List<QstTariffStep> Steps
    {
        get { return this.tariffs; }
        private set { this.tariffs = value; }
    }

    public VelbeVik.TaxAtSource.enmTasGenderType Gender
    {
        get { return this.gender; }
        private set { this.gender = value; }
    }

    /// <summary>
    /// Initialize QSt canton
    /// </summary>
    /// <param name="element">root element of canton</param>
    public QstCantonTariff(QStKantonTarGoDto element)
    {
        #region canton root element

        this.CantonName = element.Bezeichnung;

        this.Steps = new List<QstTariffStep>();
        foreach(var qstTarif in element.SteuerTarife)
        {
            this.Steps.Add(new QstTariffStep(qstTarif));
        }
        this.Gender = (VelbeVik.TaxAtSource.enmTasGenderType)element.Sex;
        #endregion
    }

    /// <summary>
    /// Specified gross income, determine tax to pay
    /// </summary>
    /// <param name="grossIncome">gross income</param>
    /// <returns>amount of tax to pay</returns>
    public decimal CalculateWithholding(decimal grossIncome)
    {
        // sort tax tariffs by end amount, descending
        // then search first having an amount below or equal to the gross income
        // and upper amount above gross income; not found -> no tax below the scale, else income too high

        var decSortedTariff = this.Steps.OrderByDescending(n => n.IncomeTo);

        QstTariffStep qstTariff;

        // A step matches when IncomeFrom <= income < IncomeTo; the upper bound is exclusive, so an
        // income equal to one step's IncomeTo falls into the next step.
        qstTariff = this.Steps.FirstOrDefault(n => n.IncomeFrom <= grossIncome && n.IncomeTo > grossIncome);
         
        if (qstTariff == null)
        {
            // No step starts at or below the income, so the income lies below the scale and no tax
            // is withheld; an empty step list also ends here with 0.
            if (decSortedTariff.FirstOrDefault(n => n.IncomeFrom <= grossIncome) == null)
            {
                return 0m;
            }

            // Some step starts at or below the income but none contains it, so the income is taken
            // to be above the scale.
            throw new TaxAtSourceIncomeTooHighException("specified income above available tax tariff scale");
        }

        // rounded down to 0.05
        return Math.Floor(grossIncome * qstTariff.RatePercent / 10000m * 20m) / 20m;
    }
}

// QSt tax tariff step
internal class QstTariffStep
{

    private decimal startAmount;

    private decimal endAmount;

    private decimal taxRate;

    public decimal IncomeFrom
    {
        get { return this.startAmount; }
        private set { this.startAmount = value; }
    }

    public decimal IncomeTo
    {
        get { return this.endAmount; }
        private set { this.endAmount = value; }
    }

    public decimal RatePercent
    {
        get { return this.taxRate; }
        private set { this.taxRate = value; }
    }

    /// <summary>
    /// Initialize QSt tariff step
    /// </summary>
    /// <param name="element">tariff step element</param>
    public QstTariffStep(QStKantonTarSTGoDto element)
    {
        #region tariff step element

        this.IncomeFrom = (decimal)element.StEinkommenAb;
        this.IncomeTo = (decimal)element.StEinkommenBis;
        this.RatePercent = (decimal)element.SteuerInProzent;

        #endregion
    }
}
