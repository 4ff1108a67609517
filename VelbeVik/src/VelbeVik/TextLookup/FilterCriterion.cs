/*
 * Builds typed filter conditions from XML and tests values against them. Each criterion element
 * names a target type and holds one rule element. GetFilterCriterion checks which rule element is
 * present and picks the matching subclass. The base constructor reads the id, property name and
 * type; each subclass then turns its attribute strings into values of that type using the type's
 * TypeDescriptor converter. Satisfy returns false for null, throws unless the value's runtime type
 * exactly matches Type, and otherwise applies the rule.
 */
using System;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using VelbeVik.TextLookup;

namespace VelbeVik.TextLookup
{
    public abstract class FilterCriterion
    {
        private static ILogger logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public int Id { get; private set; }

        public string PropertyName { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// The (int) cast needs the Id attribute to be present and numeric; otherwise construction
        /// fails before the type is resolved.
        /// </summary>
        protected FilterCriterion(XElement xFilterCriterion)
        {
            Id = (int)xFilterCriterion.Attribute("Id");

            PropertyName =
                (string)xFilterCriterion.Attribute("PropertyName");

            string typeName =
                (string)xFilterCriterion.Attribute("TypeName");
            logger.DebugFormat("Try getting type '{0}'", typeName);
            try
            {
                // With these arguments, GetType ignores case and returns null instead of throwing
                // when no type matches. Other failures, such as a malformed name, are logged and
                // rethrown.
                Type = Type.GetType(typeName, false, true);
            }
            catch (Exception ex)
            {
                if (logger.IsErrorEnabled) logger.Error(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Cannot get type '{0}'",
                        typeName), ex);
                throw;
            }
        }

        /// <summary>
        /// Rule elements are checked in a fixed order: MustBeEqual, then MustBeInRange, then
        /// MustBeOneOf. If an element holds several, the first in that order wins. If it holds
        /// none, the result is null rather than an exception.
        /// </summary>
        public static FilterCriterion GetFilterCriterion(
            XElement xFilterCriterion)
        {
            if (xFilterCriterion.Element("MustBeEqual") != null)
                return new EqualityFilterCriterion(xFilterCriterion);

            if (xFilterCriterion.Element("MustBeInRange") != null)
                return new RangeFilterCriterion(xFilterCriterion);

            if (xFilterCriterion.Element("MustBeOneOf") != null)
                return new OneOfFilterCriterion(xFilterCriterion);

            return null;
        }

        /// <summary>
        /// Parses a string into the criterion's Type using that type's registered converter.
        /// Conversion errors from the converter propagate to the caller.
        /// </summary>
        public object TryConversion(string zusatz)
        {
            return TypeDescriptor.GetConverter(Type).ConvertFromString(zusatz);
        }

        public abstract bool Satisfy(object value);
    }
}

class EqualityFilterCriterion : FilterCriterion
{
    public object ExpectedValue { get; private set; }

    public EqualityFilterCriterion(
        XElement xFilterCriterion)
        : base(xFilterCriterion)
    {
        var element = xFilterCriterion.Element("MustBeEqual");
        if (element == null)
            throw new ArgumentException(
                "The XML of the element " +
                "'FilterCriterion' does not contain the expected " +
                "element 'MustBeEqual'");

        var converter = TypeDescriptor.GetConverter(Type);

        // Nominal is parsed once, at construction, so each Satisfy call compares already-typed
        // values.
        string xml =
            (string)element.Attribute("Nominal");

        ExpectedValue = converter.ConvertFromString(xml);
    }

    public override bool Satisfy(object value)
    {
        if (value == null)
            return false;

        // The check uses exact type identity. An int passed to a long criterion, or an instance of
        // a subclass, throws instead of returning false.
        if (value.GetType() != Type)
            throw new ArgumentException(
                string.Format(
                    "The supplied value '{0}' is of type '{1}', not of " +
                    "the expected type '{2}'",
                    value, value.GetType(), Type));
        return ExpectedValue.Equals(value);
    }
}

class RangeFilterCriterion : FilterCriterion
{
    public IComparable MinValue { get; private set; }
    public IComparable MaxValue { get; private set; }

    public RangeFilterCriterion(
        XElement xFilterCriterion)
        : base(xFilterCriterion)
    {
        var element = xFilterCriterion.Element("MustBeInRange");
        if (element == null)
            throw new ArgumentException(
                "The XML of the element " +
                "'FilterCriterion' does not contain the expected " +
                "element 'MustBeInRange'");

        var converter = TypeDescriptor.GetConverter(Type);

        string xmlMinValue =
            (string)element.Attribute("MinValue");

        string xmlMaxValue =
            (string)element.Attribute("MaxValue");

        // If the converted value does not implement IComparable, as yields null here rather than
        // failing at construction.
        MinValue = converter.ConvertFromString(xmlMinValue) as IComparable;
        MaxValue = converter.ConvertFromString(xmlMaxValue) as IComparable;
    }

    public override bool Satisfy(object value)
    {
        if (value == null)
            return false;

        if (value.GetType() != Type)
            throw new ArgumentException(
                string.Format(
                    "The supplied value '{0}' is of type '{1}', not of " +
                    "the expected type '{2}'",
                    value, value.GetType(), Type));

        IComparable comparable = value as IComparable;
        if (comparable == null)
            throw new ArgumentException(
                string.Format(
                "The supplied value '{0}' is of type '{1}' which does not " +
                "implement the interface IComparable", 
                    value, value.GetType()));

        // Both bounds are inclusive. With Min 10 and Max 20: 10 gives CompareTo 0, so it passes
        // the lower test; 20 gives Max.CompareTo 0, which is not below zero, so it passes; 21
        // gives Max.CompareTo below zero, so it fails.
        return MinValue.CompareTo(comparable) <= 0 &&
            !(MaxValue.CompareTo(comparable) < 0);
    }
}

class OneOfFilterCriterion : FilterCriterion
{
    public List<object> AllowedValues { get; private set; }

    public OneOfFilterCriterion(
        XElement xFilterCriterion)
        : base(xFilterCriterion)
    {
        var element = xFilterCriterion.Element("MustBeOneOf");
        if (element == null)
            throw new ArgumentException(
                "The XML of the element " +
                "'FilterCriterion' does not contain the expected " +
                "element 'MustBeOneOf'");

        var converter = TypeDescriptor.GetConverter(Type);

        string xml =
            (string)element.Attribute("Nominals");

        // Comma, semicolon and pipe all separate values, and empty pieces are dropped. For
        // example, "a,,b|c" gives a, b, c. Pieces are passed to the converter without trimming.
        var xmls = xml.Split(
            new char[] { ',', ';', '|' }, 
            StringSplitOptions.RemoveEmptyEntries);

        AllowedValues = new List<object>();

        foreach (string s in xmls)
        {
            AllowedValues.Add(converter.ConvertFromString(s));
        }
    }

    public override bool Satisfy(object value)
    {
        if (value == null)
            return false;

        if (value.GetType() != Type)
            throw new ArgumentException(
                string.Format(
                    "The supplied value '{0}' is of type '{1}', not of " +
                    "the expected type '{2}'",
                    value, value.GetType(), Type));

        // Contains compares each allowed value with Equals, so the match relies on the converted
        // values' own equality.
        return AllowedValues.Contains(value);
    }
}
