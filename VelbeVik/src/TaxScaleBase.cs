/*
 * Builds tax scales from XML elements. A shared base reads the scale's attributes: type, subtype,
 * remark, marital status, validity years and mode flags. Each subclass then turns the element's
 * child elements, in document order, into a list of points. BracketScale works out tax either as
 * one flat rate on the whole gain or by stacking bracket widths. StepScale adds a fixed amount to
 * a marginal rate above a threshold, and ItemScale only holds its points. ClassifyDate lets
 * callers check a date against the validity window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VelbeVik;

internal abstract class TaxScaleBase
{
    internal 
        EnmScaleType ScaleType
    {
        get;
        private set;
    }
          
    internal
        string Subtype
    {
        get;
        private set;
    }

    internal
        string Remark
    {
        get;
        private set;
    }

    internal
        EnmScaleMaritalStatus ScaleMaritalStatus
    {
        get;
        private set;
    }

    internal
        DateTime FromDate
    {
        get;
        private set;
    }

    internal
        DateTime ToDate
    {
        get;
        private set;
    }

    internal
        bool IsLookup
    {
        get;
        private set;
    }

    internal
        bool IsOnlyLookup
    {
        get;
        private set;
    }

    internal
        bool IsPercent
    {
        get;
        private set;
    }

    internal
        bool IsLastForAll
    {
        get;
        private set;
    }

    protected
        TaxScaleBase(XElement xeConstant)
    {
        ScaleType = AttributeReader.GetRequiredEnum<EnmScaleType>(xeConstant, "ScaleType");
        Subtype = AttributeReader.GetRequiredAttribute(xeConstant, "Subtype");
        IsOnlyLookup = AttributeReader.GetRequiredBool(xeConstant, "IsOnlyLookup");
        // Only a year is read, so a missing From attribute starts the window at the first instant
        // of 1 January 2000.
        FromDate = new DateTime(AttributeReader.GetIntOrDefault(xeConstant, "From", 2000), 1, 1);
        Remark = AttributeReader.GetRequiredAttribute(xeConstant, "Remark");
        ScaleMaritalStatus = AttributeReader.GetRequiredEnum<EnmScaleMaritalStatus>(xeConstant, "ScaleMaritalStatus");
        IsLookup = AttributeReader.GetRequiredBool(xeConstant, "IsLookup");
        IsPercent = AttributeReader.GetRequiredBool(xeConstant, "IsPercent");
        IsLastForAll = AttributeReader.GetRequiredBool(xeConstant, "IsLastForAll");
        // A missing To gives 2100, and the end is set to 23:59:59 on 31 December so that any time
        // on the last day still falls inside the window.
        ToDate = new DateTime(AttributeReader.GetIntOrDefault(xeConstant, "To", 2100), 12, 31, 23, 59, 59);
    }

    internal
        OptionSet ClassifyDate(DateTime currentDate)
    {
        // Dates equal to either bound are accepted; only dates strictly before FromDate or after
        // ToDate are rejected.
        if (currentDate < FromDate)
            return OptionSet.toearly;
        if (currentDate > ToDate)
            return OptionSet.toolate;
        return OptionSet.accepted;
    }

    public
        override string ToString()
    {
        return String.Format("{0}: {1} ({2:yyyy}-{3:yyyy})", this.GetType().Name, Remark, FromDate, ToDate);
    }
}

internal
    class BracketScale : TaxScaleBase
{
    
    internal
        List<ScalePoint> Brackets
    {
        get;
        private set;
    }


    internal
        BracketScale(XElement xeConstant)
        :
            base(xeConstant)
    {

        // Brackets keep the order of the child elements, and both FindRate and CalculateTax depend
        // on that order.
        Brackets = new List<ScalePoint>();

        foreach (XElement xeSubConstant in xeConstant.Elements())
            Brackets.Add(new ScalePoint(xeSubConstant, this.IsPercent));
    }

    internal
        Decimal FindRate(Decimal gain)
    {
        // The first bracket whose X is at least the gain wins. With no match, the last rate is
        // used only if that bracket's X is 0 or IsLastForAll is set; otherwise the result is 0.
        ScalePoint subtax = Brackets.Find(bracket => gain <= bracket.X);
        if (subtax != null)
            return subtax.Y;

        subtax = Brackets.Last();
        if (subtax != null && (subtax.X == 0 || IsLastForAll == true))
            return subtax.Y;

        return 0;
    }

    internal
        Decimal CalculateTax(Decimal gain, Decimal ratio = 1.0m, bool roundToFull = false)
    {
        Decimal currentTax = 0;
        Decimal remainingGain = gain;

        if (IsLookup == true || IsOnlyLookup == true)
        {
            //Ermittlung welcher Steuerbetrag angewendet wird
            int currentRateIndex = Brackets.Count - 1;
            while (currentRateIndex >= 0)
            {
                // ratio scales each limit, and roundToFull rounds the scaled limit half away from
                // zero, so 1000.5 becomes 1001.
                Decimal currentLowerLimit = roundToFull == true ? Math.Round((Brackets[currentRateIndex].X * ratio), 0, MidpointRounding.AwayFromZero) : (Brackets[currentRateIndex].X * ratio);
                if (gain >= currentLowerLimit)
                {
                    currentTax = gain * Brackets[currentRateIndex].Y;
                    break;
                }

                currentRateIndex--;
            }
        }
        else
        {
            foreach (ScalePoint subConstant in Brackets)
            {
                Decimal currentLowerLimit = roundToFull == true ? Math.Round((subConstant.X * ratio), 0, MidpointRounding.AwayFromZero) : (subConstant.X * ratio);

                if (remainingGain >= currentLowerLimit)
                {
                    if (subConstant.X > 0)
                    {
                        currentTax += currentLowerLimit * subConstant.Y;
                        remainingGain -= currentLowerLimit;
                        continue;
                    }
                }

                // With IsLastForAll, a zero-X bracket discards the bands already summed and taxes
                // the whole gain at its rate; the example above becomes 5000 * 0.3 = 1500.
                if (subConstant.X == 0 && IsLastForAll == true)
                {
                    currentTax = gain * subConstant.Y;
                    break;
                }

                if (subConstant.X == 0 && IsLastForAll == false)
                {
                    currentTax += remainingGain * subConstant.Y;
                    continue;
                }

                // A positive band that the remaining gain does not fill taxes that remainder at
                // its rate and ends the loop.
                currentTax += remainingGain * subConstant.Y;
                break;
            }

        }
        // Any negative total is returned as 0.
        return Math.Max(0, currentTax);
    }
}

internal
    class StepScale : TaxScaleBase
{

    internal
        List<TwoRateScalePoint> Steps
    {
        get;
        private set;
    }


    internal
        StepScale(XElement xeConstant)
        :
            base(xeConstant)
    {

        Steps = new List<TwoRateScalePoint>();

        foreach (XElement xeSubConstant in xeConstant.Elements())
            Steps.Add(new TwoRateScalePoint(xeSubConstant, this.IsPercent));
    }

    internal
        Decimal CalculateProgressiveAmount(Decimal gain)
    {
        // Scans backward and uses the first step whose X the gain reaches: Y1 plus Y2 times the
        // excess. For example, X 10000, Y1 500 and Y2 0.3 with gain 12000 give 500 + 2000 * 0.3 =
        // 1100, and a gain below every X gives 0.
        for (int ndx = Steps.Count - 1; ndx >= 0; ndx--)
        {
            if (gain >= Steps[ndx].X)
            {
                return Steps[ndx].Y1 + ((gain - Steps[ndx].X) * Steps[ndx].Y2);
            }
        }

        return 0;
    }
}

internal
    class ItemScale : TaxScaleBase
{

    internal
        List<MultiRateScalePoint> Items
    {
        get;
        private set;
    }

    internal
        ItemScale(XElement xeConstant)
        :
            base(xeConstant)
    {

        // ItemScale computes nothing itself; it only exposes the loaded points in element order.
        Items = new List<MultiRateScalePoint>();

        foreach (XElement xeSubConstant in xeConstant.Elements())
            Items.Add(new MultiRateScalePoint(xeSubConstant, this.IsPercent));
    }
}
