namespace LorroTia.EvriVia.Utilities.Office
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using DocumentFormat.OpenXml.CustomProperties;
	using DocumentFormat.OpenXml.Packaging;

	using LorroTia.EvriVia.Logging;

	using Properties = DocumentFormat.OpenXml.CustomProperties.Properties;

	/// <summary>
	/// Get / Set properties of Excel files in OpenXML format.
	/// </summary>
	public static class ExcelFileHelper
	{
		#region Constants

		/// <summary>
		/// Format ID string. See http://msdn.microsoft.com/en-us/library/cc313099.aspx
		/// </summary>
		private const string FORMAT_ID_STRING = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";

		#endregion

		#region Static Fields

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExcelFileHelper));

		#endregion

		#region Public Static Methods and Operators

		/// <summary>
		/// Reads the package properties from an Excel file into a property view model object.
		/// </summary>
		/// <param name="filename">Excel file name</param>
		/// <returns>A view model of the package properties</returns>
		public static PackagePropertiesViewModel ReadPackageProperties(string filename)
		{
			using (var spreadsheet = SpreadsheetDocument.Open(filename, false))
			{
				var propertyViewModel = new PackagePropertiesViewModel
				{
					Category = spreadsheet.PackageProperties.Category,
					ContentStatus = spreadsheet.PackageProperties.ContentStatus,
					ContentType = spreadsheet.PackageProperties.ContentType,
					Created = spreadsheet.PackageProperties.Created,
					Creator = spreadsheet.PackageProperties.Creator,
					Description = spreadsheet.PackageProperties.Description,
					Identifier = spreadsheet.PackageProperties.Identifier,
					Keywords = spreadsheet.PackageProperties.Keywords,
					Language = spreadsheet.PackageProperties.Language,
					LastModifiedBy = spreadsheet.PackageProperties.LastModifiedBy,
					LastPrinted = spreadsheet.PackageProperties.LastPrinted,
					Modified = spreadsheet.PackageProperties.Modified,
					Revision = spreadsheet.PackageProperties.Revision,
					Subject = spreadsheet.PackageProperties.Subject,
					Title = spreadsheet.PackageProperties.Title,
					Version = spreadsheet.PackageProperties.Version
				};

				return propertyViewModel;
			}
		}

		/// <summary>
		/// Writes the package properties of a view model into an Excel file.
		/// </summary>
		/// <param name="filename">Excel file name</param>
		/// <param name="properties">View model with the properties to write into the Excel file</param>
		public static void WritePackageProperties(string filename, PackagePropertiesViewModel properties)
		{
			using (var spreadsheet = SpreadsheetDocument.Open(filename, true))
			{
				spreadsheet.PackageProperties.Category = properties.Category;
				spreadsheet.PackageProperties.ContentStatus = properties.ContentStatus;
				spreadsheet.PackageProperties.ContentType = properties.ContentType;
				spreadsheet.PackageProperties.Created = properties.Created;
				spreadsheet.PackageProperties.Creator = properties.Creator;
				spreadsheet.PackageProperties.Description = properties.Description;
				spreadsheet.PackageProperties.Identifier = properties.Identifier;
				spreadsheet.PackageProperties.Keywords = properties.Keywords;
				spreadsheet.PackageProperties.Language = properties.Language;
				spreadsheet.PackageProperties.LastModifiedBy = properties.LastModifiedBy;
				spreadsheet.PackageProperties.LastPrinted = properties.LastPrinted;
				spreadsheet.PackageProperties.Modified = properties.Modified;
				spreadsheet.PackageProperties.Revision = properties.Revision;
				spreadsheet.PackageProperties.Subject = properties.Subject;
				spreadsheet.PackageProperties.Title = properties.Title;
				spreadsheet.PackageProperties.Version = properties.Version;
			}
		}

		/// <summary>
		/// Reads the string custom properties from an Excel file. 
		/// </summary>
		/// <remarks>Only reads the properties that are implemented as CustomDocumentProperty and are of the subtype VTLPWSTR</remarks>
		/// <param name="filename">Excel file name</param>
		/// <returns>A collection of string type custom document properties</returns>
		public static ICollection<DocumentPropertyString> ReadCustomStringProperties(string filename)
		{
			using (var spreadsheet = SpreadsheetDocument.Open(filename, false))
			{
				var nodes = new List<CustomDocumentProperty>();
				if (spreadsheet.CustomFilePropertiesPart != null && spreadsheet.CustomFilePropertiesPart.Properties != null)
				{
					nodes = spreadsheet.CustomFilePropertiesPart.Properties.OfType<CustomDocumentProperty>().ToList();
				}

				return nodes.Where(p => p.VTLPWSTR != null).Select(p => new DocumentPropertyString(p.Name, p.VTLPWSTR.Text)).ToList();
			}
		}

		/// <summary>
		/// Writes the string custom properties of an Excel file.
		/// </summary>
		/// <remarks>If the property to be written doesn't exists, it is created. Existing properties that don't belong to the parameter properties are left alone.</remarks>
		/// <param name="filename">Excel file name</param>
		/// <param name="properties">List of properties to write</param>
		public static void WriteCustomStringProperties(string filename, IEnumerable<DocumentPropertyString> properties)
		{
			Logger.DebugFormat("Writing CustomStringProperties to file '{0}'.", filename);

			// The max id is read in a separate open/close before the write session; that first
			// open also creates the custom part if missing, which is why the null check below
			// succeeds for new files.
			int pid = GetMaxPid(filename) + 1;
			Logger.DebugFormat("Starting PID set: {0}", pid);

			Logger.DebugFormat("Opening spreadsheet '{0}' in write mode.", filename);
			using (var spreadsheet = SpreadsheetDocument.Open(filename, true))
			{
				foreach (DocumentPropertyString p in properties)
				{
					// If the custom part still lacks Properties, every entry is skipped silently.
					if (spreadsheet.CustomFilePropertiesPart != null && spreadsheet.CustomFilePropertiesPart.Properties != null)
					{
						if (spreadsheet.CustomFilePropertiesPart.Properties.OfType<CustomDocumentProperty>().Any(p2 => (string)p2.Name == p.Key))
						{
							Logger.DebugFormat("Property '{0}' exists, writing pid {1} and value '{2}'", p.Key, pid, p.Value);
							// Single throws if two properties share the name; a matching property
							// without a string value causes a NullReferenceException.
							spreadsheet.CustomFilePropertiesPart.Properties.OfType<CustomDocumentProperty>().Single(p2 => (string)p2.Name == p.Key).VTLPWSTR.Text =
								p.Value;
						}
						else
						{
							Logger.DebugFormat("Property '{0}' doesn't exist, creating it with pid {1} and value '{2}'", p.Key, pid, p.Value);
							var newProperty = new CustomDocumentProperty
							{
								VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(p.Value),
								Name = p.Key,
								FormatId = FORMAT_ID_STRING,
								PropertyId = pid
							};

							spreadsheet.CustomFilePropertiesPart.Properties.AppendChild(newProperty);

							// Only newly created properties consume an id, so ids stay unique
							// within this call, e.g. max 5 gives 6, 7, 8.
							pid++;
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		private static int GetMaxPid(string filename)
		{
			// Starts at 2 because custom property ids begin at 2; with no properties the first new
			// id is 3.
			int pid = 2;

			// Opened for writing because a missing custom part is added and saved here.
			using (var spreadsheet = SpreadsheetDocument.Open(filename, true))
			{
				CustomFilePropertiesPart customPart = spreadsheet.CustomFilePropertiesPart;
				if (customPart == null)
				{
					customPart = spreadsheet.AddCustomFilePropertiesPart();
					customPart.Properties = new Properties();
				}

				var customProperties = customPart.Properties;

				if (customProperties != null)
				{
					foreach (var prop in customProperties)
					{
						// The cast assumes every child is a CustomDocumentProperty; any other
						// element throws InvalidCastException.
						var customDocumentProperty = (CustomDocumentProperty)prop;

						if (customDocumentProperty.PropertyId > pid)
						{
							pid = customDocumentProperty.PropertyId;
						}
					}
				}
			}

			return pid;
		}

		#endregion
	}
}
