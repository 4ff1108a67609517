/*
 * Builds report data for one OasiSelfEmployed variant picked from a list. PrepareReportParameter
 * fills the "Variant" parameter's choice list with one description and Id pair per variant.
 * BuildDataContainer reads the chosen Id back from the custom parameters, calculates that variant
 * and stores its protocol XML as the report data.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Extension;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting
{
	public class OasiSelfEmployedDataProcessor : IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed>>, IReportDataProcessorDescriptor
	{
		/// <summary>
		/// When filling choices this key is matched ignoring case, but when building it must match
		/// exactly.
		/// </summary>
		const string PARAM_NAME_VARIANT_SELECTION = "Variant";

		public Guid DataProcessorId { get; } = new Guid("{802B824C-7AD4-4B16-8547-645742B91EEE}");

		public string DataProcessorName { get { return this.GetType().Name; } }

		public ReportParameterContainer ReportParameter { get; set; }

		public IList<string> GetValidModulePreparedParameterKeys()
		{
			return new List<string>()
			{
				PARAM_NAME_VARIANT_SELECTION
			};
		}

		public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed> data)
		{
			var reportDataContainer = new ReportDataContainer();

			// More than one custom parameter with this key makes SingleOrDefault throw, and none
			// leaves the container empty.
			var variantSelectionParameter = parameter.CustomParameters.SingleOrDefault(p => string.Equals(p.ParameterKey, PARAM_NAME_VARIANT_SELECTION));

			if (variantSelectionParameter != null)
			{
				// The value must be a boxed int, such as the Id offered in the choice list, or the
				// unboxing throws InvalidCastException.
				var variantId = (int)variantSelectionParameter.ParameterValue;

				// An Id that matches no variant leaves ReportData unset, and two variants sharing
				// the Id make this throw.
				var selectedVariant = data.SingleOrDefault(v => v.Id == variantId);

				if (selectedVariant != null)
				{
					// A variant dated before 2015 throws InvalidOperationException here, and it
					// propagates out of the build.
					var result = OasiSelfEmployedCalculator.Calculate(selectedVariant);
					var protocolDocumentCreator = new OasiSelfEmployedProtocolDocumentCreator(selectedVariant, result, parameter);
					reportDataContainer.ReportData = protocolDocumentCreator.CreateXmlString();
				}
			}

			return reportDataContainer;
		}

		public void PrepareReportParameter(ReportDefinition reportDefinition, IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed> data)
		{
			var variantSelectionParameter = reportDefinition.ReportParameter.SingleOrDefault(p => string.Equals(p.ParameterKey, PARAM_NAME_VARIANT_SELECTION, StringComparison.OrdinalIgnoreCase));

			if (variantSelectionParameter != null)
			{
				// The description is the display text and the Id is the value later matched in
				// BuildDataContainer.
				data.ForEach(v => variantSelectionParameter.AvailableListObjects.Add(new KeyValuePair<string, object>(VariantDescriptionGenerator.GenerateDescription(v), v.Id)));
			}

			// Set whether or not a Variant parameter was found.
			reportDefinition.OmitFirstTransformation = true;
		}

		static readonly ILogger Logger = LogManager.GetLogger(typeof(OasiSelfEmployedDataProcessor));
	}
}
