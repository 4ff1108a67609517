using System;

namespace Dalronia.Fonts
{
	/// <summary>
	/// Encapsulates minimum requirements for a property to be displayed in the control.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
	internal sealed class FontPropertyAttribute : Attribute
	{
		/// <summary>
		/// A value of -1 means no minimum version was given, and None means no editor style.
		/// </summary>
		private double version = -1;
		private TableKind editorStyle = TableKind.None;

		/// <summary>
		/// Initializes FontPropertyAttribute with default values, Version = -1, EditorStyle = None.
		/// </summary>
		public FontPropertyAttribute() { }

		/// <summary>
		/// Initializes a new FontPropertyAttribute with the specific minimum version.
		/// </summary>
		/// <param name="version">The version that the property belongs to.</param>
		public FontPropertyAttribute(double version) { this.version = version; }

		/// <summary>
		/// Initializes a new FontPropertyAttribute with the specific EditorStyle value.
		/// </summary>
		/// <param name="editorStyle">The edit style used for the property.</param>
		public FontPropertyAttribute(TableKind editorStyle) { this.editorStyle = editorStyle; }

		/// <summary>
		/// Gets the minimum version that the property belongs to.
		/// </summary>
		public double Value { get { return version; } }

		/// <summary>
		/// Gets the edit style used for the property.
		/// </summary>
		public TableKind Kind { get { return editorStyle; } }
	}

	/// <summary>
	/// Assigns a property to a section of the font dump and gives its position there.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
	internal sealed class MetricAttribute : Attribute
	{
		private CharsetKind section;
		/// <summary>
		/// This stays 0 when only a section is given. AllowMultiple lets one property appear in
		/// several sections.
		/// </summary>
		private int number;

		public MetricAttribute(CharsetKind section)
		{
			this.section = section;
		}

		/// <summary>
		/// Chains to the one-argument constructor so the section is set before the number.
		/// </summary>
		public MetricAttribute(CharsetKind section,int number): this (section)
		{
			this.number = number;
		}

		public CharsetKind Section { get { return section; } }

		public int Number { get { return number; } }
	}
}
