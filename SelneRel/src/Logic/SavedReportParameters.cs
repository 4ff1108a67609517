/*
 * Defines the stored form of a report's parameters: an Id, one set of general values, and a list
 * of custom parameters, each kept as a key, a type name and a string value.
 * SavedReportParametersConverter.Convert turns a live CustomReportParameterValue into that form,
 * and ConvertFromString rebuilds the value from it. Value types go through TypeDescriptor
 * converters with invariant strings, while any other type goes through JSON, and the two methods
 * use the same split so that a value can round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Logic
{
    /// <summary>
    /// ValueType holds the type's FullName as written by Convert; Value and ValueType both stay
    /// null when the original value was null.
    /// </summary>
    public class SavedCustomReportParameter
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public string ValueType { get; set; }

        public ReportParameterProcessingStepType ProcessingStep { get; set; }

        public bool IsRequired { get; set; }
    }

    public class SavedGeneralReportParameters
    {
        public SavedGeneralReportParameters()
        {
            // Page numbers default to on, while all other flags start as false.
            ShowPageNumbers = true;
        }

        public string Language { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Addressee { get; set; }
        public string AddresseeOverwritten { get; set; }
        public string ProtocolFooter { get; set; }
        public string ProtocolLayoutFileName { get; set; }
        public string Initials { get; set; }
        public string RemarksTitle { get; set; }
        public string RemarksText { get; set; }

        public bool ShowGraphics { get; set; }
        public string GraphicsLayoutFileName { get; set; }

        public bool ShowPageNumbers { get; set; }

        public bool ShowCompanyLogo { get; set; }
        public string LogoFileName { get; set; }

        public bool ShowCalculationDetails { get; set; }

        public bool WithDisclaimer { get; set; }
        public bool Landscape { get; set; }
        public string FooterDisclaimer { get; set; }
        public int FooterHeight { get; set; }
        public string DisclaimerText { get; set; }
    }

    public class SavedReportParameters
    {
        public SavedReportParameters(Guid id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Leaves Id as Guid.Empty.
        /// </summary>
        public SavedReportParameters()
        { }

        public Guid Id { get; set; }

        public SavedGeneralReportParameters GeneralReportParameters { get; set; }
        
        /// <summary>
        /// Starts as an empty list, so it is not null unless it is assigned null.
        /// </summary>
        public ICollection<SavedCustomReportParameter> CustomReportParameters { get; set; } = new List<SavedCustomReportParameter>();
    }

    internal static class SavedReportParametersConverter
    {
        /// <summary>
        /// Returns null for a null parameter; for a null value, only Key is filled, which
        /// ConvertFromString maps back to null.
        /// </summary>
        internal static SavedCustomReportParameter Convert(CustomReportParameterValue parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            var savedCustomReportParameter = new SavedCustomReportParameter
            {
                Key = parameter.ParameterKey
            };

            var valueType = parameter.ParameterValue?.GetType();
            if (valueType != null)
            {
                // FullName without the assembly; ConvertFromString looks it up in the loaded
                // assemblies.
                savedCustomReportParameter.ValueType = valueType.FullName;

                // For example, int 42 is stored as "42" and a double uses invariant formatting;
                // strings are reference types and go through the JSON branch.
                if (valueType.IsValueType)
                {
                    var converter = TypeDescriptor.GetConverter(valueType);
                    savedCustomReportParameter.Value = converter.ConvertToInvariantString(parameter.ParameterValue);
                }
                else
                {
                    // Passed as object, so the serializer sees the value's runtime type rather
                    // than a declared one.
                    savedCustomReportParameter.Value = JsonSerializer.Serialize<object>(parameter.ParameterValue, true);
                }
            }

            return savedCustomReportParameter;
        }

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SavedReportParametersConverter));

        internal static object ConvertFromString(SavedCustomReportParameter param)
        {
            try
            {
                if (param.ValueType == null)
                {
                    return null;
                }

                // Type.GetType with a name lacking an assembly only searches the calling assembly
                // and mscorlib, so other types are found by scanning the loaded assemblies, taking
                // the first match; a type whose assembly is not loaded resolves to null.
                var type = Type.GetType(param.ValueType) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(param.ValueType)).FirstOrDefault(t => t != null);
                if (type == null || param.Value == null)
                {
                    return null;
                }

                // Mirrors the branch in Convert, so a value type is parsed from its invariant
                // string and anything else is deserialized from JSON.
                if (type.IsValueType)
                {
                    return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(param.Value);
                }

                return JsonSerializer.Deserialize(param.Value, type);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(
                        "SavedReportParametersConverter can't convert '" + param.Value + "' to type " + param.ValueType +
                        ".", ex);
                }

                // A conversion failure is logged and returns null, the same result as a stored
                // null value.
                return null;
            }
        }
    }
}
