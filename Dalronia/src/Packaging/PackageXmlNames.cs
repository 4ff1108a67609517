/*
 * String constants for the element and attribute names of package XML parts. They cover the
 * relationships part with its entries and their id, type, target and target-mode attributes, the
 * content-types part with its default and override entries, and the two target-mode values.
 */
using System;

namespace Dalronia.Packaging
{
	internal sealed class PackageXmlNames
	{
		#region RelationshipsElement

		public const string RelationshipsElement = "Relationships";
		#endregion

		#region RelationshipElement

		public const string RelationshipElement = "Relationship";
		#endregion

		#region TypesElement

		public const string TypesElement = "Types";
		#endregion

		#region DefaultElement

		public const string DefaultElement = "Default";
		#endregion

		#region OverrideElement

		public const string OverrideElement = "Override";
		#endregion

		#region ExtensionElement

		public const string ExtensionElement = "Extension";
		#endregion

		#region ContentTypeAttribute

		public const string ContentTypeAttribute = "ContentType";
		#endregion

		#region PartNameAttribute

		public const string PartNameAttribute = "PartName";
		#endregion

		#region IdAttribute

		public const string IdAttribute = "Id";
		#endregion

		#region TypeAttribute

		public const string TypeAttribute = "Type";
		#endregion

		#region TargetAttribute

		public const string TargetAttribute = "Target";
		#endregion

		#region TargetModeAttribute

		public const string TargetModeAttribute = "TargetMode";
		#endregion

		#region InternalMode

		public const string InternalMode = "Internal";
		#endregion

		#region ExternalMode

		public const string ExternalMode = "External";
		#endregion

		/// <summary>
		/// The private constructor on a sealed class keeps it from being instantiated; all of its
		/// members are constants.
		/// </summary>
		private PackageXmlNames()
		{
		}
	 }
}
