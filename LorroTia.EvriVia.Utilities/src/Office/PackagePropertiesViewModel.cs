namespace LorroTia.EvriVia.Utilities.Office
{
	using System;

	/// <summary>
	/// The core package properties of an OpenXML document.
	/// </summary>
	public class PackagePropertiesViewModel
	{
		public string Category { get; set; }

		public string ContentStatus { get; set; }

		public string ContentType { get; set; }

		/// <summary>
		/// The dates are nullable, so a document without one can leave it null.
		/// </summary>
		public DateTime? Created { get; set; }

		public string Creator { get; set; }

		public string Description { get; set; }

		public string Identifier { get; set; }

		public string Keywords { get; set; }

		public string Language { get; set; }

		public string LastModifiedBy { get; set; }

		public DateTime? LastPrinted { get; set; }

		public DateTime? Modified { get; set; }

		/// <summary>
		/// Revision and Version are free text here, not numbers.
		/// </summary>
		public string Revision { get; set; }

		public string Subject { get; set; }

		public string Title { get; set; }

		public string Version { get; set; }
	}
}
