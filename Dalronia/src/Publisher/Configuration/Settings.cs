/*
 * Holds a named section of typed settings whose values are stored per integer key, resolved
 * through a chain of parent sections and then each property's default. Every setting is a
 * SettingsProperty descriptor: typed subclasses parse and format text, validate values and read or
 * write the instance's value store. The nested type description provider hands these descriptors
 * to ComponentModel, so editors see them as ordinary properties. LoadXml and SaveXml move values
 * to and from property elements with name and value attributes inside a section element, using the
 * XML text forms rather than the display forms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dalronia.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using Dalronia.Xml.Attributes;


namespace Dalronia.Publisher.Configuration
{
	/// <summary>
	/// Through this provider TypeDescriptor asks each instance for its properties, so the concrete
	/// class's Properties array, not its CLR members, forms the visible property set.
	/// </summary>
	[TypeDescriptionProvider(typeof(SettingsTypeDescriptionProvider))]
	public abstract class Settings
	{
		/// <summary>
		/// Null for a root section; GetInheritedValue walks this chain upward when a key is not set
		/// locally.
		/// </summary>
		readonly Settings parent;

		class SettingsTypeDescriptor : CustomTypeDescriptor
		{
			private readonly Settings settings;

			public SettingsTypeDescriptor(Settings settings)
			{
				this.settings = settings;
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				// The attribute filter is ignored; every descriptor in Properties is returned.
				return new PropertyDescriptorCollection(settings.Properties);
			}
		}

		class SettingsTypeDescriptionProvider : TypeDescriptionProvider
		{
			public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
			{
				return new SettingsTypeDescriptor((Settings)instance);
			}
		}

		/// <summary>
		/// When true, the stored-value SetValue in SettingsProperty&lt;T&gt; throws
		/// InvalidOperationException before validating; DelegatedStringSettingsProperty does not
		/// check it.
		/// </summary>
		internal bool IsReadOnly2;
		/// <summary>
		/// Only values set on this instance live here, keyed by each property's Key; a missing key
		/// means the value is inherited or defaulted.
		/// </summary>
		readonly Collections.ChainedDictionary<int, object> values = new Collections.ChainedDictionary<int, object>(10);
		readonly string sectionName;

		/// <summary>
		/// Set and the type descriptor use Properties, while LoadXml and SaveXml use
		/// PropertyDescriptors, so the two lists may differ.
		/// </summary>
		internal abstract SettingsProperty[] Properties { get; }

		internal abstract SettingsProperty[] PropertyDescriptors { get; }

		internal Settings(string sectionName)
		{
			this.sectionName = sectionName;
		}

		internal Settings(string sectionName, Settings parent)
		{
			this.parent = parent;
			this.sectionName = sectionName;
		}

		/// <summary>
		/// Copies each of src's resolved values, including ones src inherits or takes from
		/// defaults, into this instance as local values. The first value that fails the read-only
		/// check or validation throws, leaving earlier properties already copied.
		/// </summary>
		public void Set(Settings src)
		{
			foreach (var property in Properties)
			{
				property.Set(this, property.Get(src));
			}
		}

		public override string ToString()
		{
			return string.Empty;
		}

		internal void LoadXml(XmlReader xml)
		{
			// Maps element names to descriptors; property names in the XML that match no
			// descriptor are ignored.
			var map = new Dalronia.Collections.ChainedDictionary<string, SettingsProperty>();
			foreach (var property in PropertyDescriptors)
			{
				map.Add(property.Name, property);
			}
			// An empty section element has no children, so nothing is read and the reader stays on
			// it.
			if (!xml.IsEmptyElement)
			{
				bool reading = xml.Read();
				while (reading)
				{
					switch (xml.NodeType)
					{
						case XmlNodeType.Element:
							{
								// Only elements named property are applied, through
								// DeserializeValue, whose parse and validation errors propagate
								// out of LoadXml.
								if (xml.LocalName == "property")
								{
									var name = xml.GetAttribute("name");
									var value = xml.GetAttribute("value");
									SettingsProperty property;
									if (map.TryGetValue(name, out property))
									{
										property.DeserializeValue(this, value);
									}
								}
								if (!xml.IsEmptyElement)
								{
									xml.Skip();
								}
								reading = xml.Read();
								break;
							}
						// The first end tag reached closes the section; reading past it leaves the
						// reader on the node that follows.
						case XmlNodeType.EndElement:
							reading = false;
							xml.Read();
							break;
						default:
							reading = xml.Read();
							break;
					}
				}
			}
		}

		internal string SectionName
		{
			get { return sectionName; }
		}

		internal void SaveXml(XmlWriter xml, bool fullMode)
		{
			// In full mode every descriptor is written and the section element is always emitted.
			IEnumerable<SettingsProperty> properties = PropertyDescriptors;
			bool hasValues = true;
			// Otherwise only properties whose ShouldSerializeValue is true are kept. When none
			// are, hasValues stays false and no section element is written at all.
			if (!fullMode)
			{
				hasValues = false;
				properties = new List<SettingsProperty>();
				foreach (var property in PropertyDescriptors)
				{
					if (property.ShouldSerializeValue(this))
					{
						((List<SettingsProperty>)properties).Add(property);
						hasValues = true;
					}
				}
			}
			if (hasValues)
			{
				xml.WriteStartElement("section");
				xml.WriteAttributeString("name", sectionName);
				foreach (var a in properties)
				{
					var value = a.SerializeValue(this);
					// Null or empty text is not written: a DelegatedStringSettingsProperty always
					// formats to null, and a string property set to empty is dropped.
					if (!string.IsNullOrEmpty(value))
					{
						xml.WriteStartElement("property");
						xml.WriteAttributeString("name", a.Name);
						xml.WriteAttributeString("value", value);
						xml.WriteEndElement();
					}
				}
				xml.WriteEndElement();
			}
		}

		/// <summary>
		/// Base descriptor tying a setting to its Key in the values store; the text fields replace
		/// the default display metadata when set.
		/// </summary>
		internal abstract class SettingsProperty : PropertyDescriptor
		{
			protected int Key;
			protected string DisplayNameText;
			protected string CategoryText;
			protected string description;
			/// <summary>
			/// Assigned by a parent's ChildProperties setter.
			/// </summary>
			internal SettingsProperty ParentProperty;

			public abstract object Get(Settings settings);
			public abstract void Set(Settings settings, object value);
			public abstract string SerializeValue(Settings settings);
			public abstract void DeserializeValue(Settings settings, string value);


			/// <summary>
			/// Backing list for AttributeArray; ExtraAttributes and RefreshProperties append to it
			/// rather than replacing it.
			/// </summary>
			List<Attribute> attributes = new List<Attribute>();

			protected SettingsProperty(string name, int key)
				: base(name, null)
			{
				this.Key = key;
			}

			public sealed override Type ComponentType
			{
				get { return typeof(Settings); }
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}

			public sealed override string Description
			{
				get
				{
					return description ?? base.Description;
				}
			}

			public sealed override string Category
			{
				get
				{
					return CategoryText ?? base.Category;
				}
			}

			public sealed override string DisplayName
			{
				get
				{
					return DisplayNameText ?? base.DisplayName;
				}
			}

			public virtual bool CanConvertFromString()
			{
				return true;
			}

			public Attribute[] ExtraAttributes
			{
				set { attributes.AddRange(value); }
			}

			public RefreshProperties  RefreshProperties
			{
				set { attributes.Add(new RefreshPropertiesAttribute(value)); }
			}

			protected override Attribute[] AttributeArray
			{
				get { return attributes.ToArray(); }
				// Assigning the array discards attributes added earlier through ExtraAttributes or
				// RefreshProperties.
				set { attributes = new List<Attribute>(value); }
			}
		}

		/// <summary>
		/// Pairs a value with its owning Settings, so child descriptors of a composite property can
		/// still find the owner when given the value as their component.
		/// </summary>
		class ComponentValue
		{
			public Settings Owner;
			public object value;
		}

		/// <summary>
		/// Typed descriptor storing values of T. XML goes through ParseValue and FormatValue, while
		/// the converter goes through ParseDisplayValue and FormatDisplayValue.
		/// </summary>
		internal abstract class SettingsProperty<T> : SettingsProperty
			where T : IEquatable<T>
		{
			PropertyDescriptorCollection childProperties;
			System.ComponentModel.TypeConverter.StandardValuesCollection standardValues;
			bool standardValuesExclusive;

			/// <summary>
			/// Strings go through the owning descriptor's display parse and format methods; child
			/// properties and standard values also come from that descriptor.
			/// </summary>
			class SettingsPropertyConverter : TypeConverter
			{
				private readonly SettingsProperty<T> property;

				public SettingsPropertyConverter(SettingsProperty<T> property)
				{
					this.property = property;
				}

				public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
				{
					return property.childProperties;
				}

				public override bool GetPropertiesSupported(ITypeDescriptorContext context)
				{
					return property.childProperties != null;
				}

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{
					return property.standardValues != null;
				}

				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
					return property.standardValues;
				}

				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
				{
					return property.standardValuesExclusive;
				}

				public override bool IsValid(ITypeDescriptorContext context, object value)
				{
					// Assumes the context instance is a Settings and the value is a T.
					var settings = (Settings)context.Instance;
					return property.ValidateValue(settings, (T)value) == null;
				}

				public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
				{
					if (destinationType == typeof(string))
					{
						// Values of composite properties arrive wrapped in ComponentValue and are
						// unwrapped first.
						return property.FormatDisplayValue(value is ComponentValue ? (T)((ComponentValue)value).value : (T)value);
					}
					return base.ConvertTo(context, culture, value, destinationType);
				}

				public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
				{
					if (value is string)
					{
						T output;
						// Parse methods return their error instead of throwing, so the exception
						// is raised here and no value is returned.
						var error = property.ParseDisplayValue((string)value, out output);
						if (error != null)
						{
							throw error;
						}
						return output;
					}
					return base.ConvertFrom(context, culture, value);
				}

				public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
				{
					if (destinationType == typeof(string))
					{
						return true;
					}
					return base.CanConvertTo(context, destinationType);
				}

				public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
				{
					if (sourceType == typeof(string) && property.CanConvertFromString())
					{
						return true;
					}
					return base.CanConvertFrom(context, sourceType);
				}
			}

			readonly SettingsPropertyConverter converter;
			readonly T defaultValue;

			protected SettingsProperty(string name, int key, T defaultValue)
				: base(name, key)
			{
				this.defaultValue = defaultValue;
				converter = new SettingsPropertyConverter(this);
			}

			/// <summary>
			/// The base DisplayName, Category and Description are sealed, so these hide them with
			/// settable versions. The getters still go through the sealed overrides, returning the
			/// stored text or the descriptor default.
			/// </summary>
			public string DisplayName
			{
				get { return base.DisplayName; }
				set { DisplayNameText = value; }
			}

			public string Category
			{
				get { return base.Category; }
				set { CategoryText = value; }
			}

			public string Description
			{
				get { return base.Description; }
				set { description = value; }
			}

			/// <summary>
			/// Once set, the converter reports standard values as supported.
			/// </summary>
			public T[] StandardValues
			{
				set { standardValues = new System.ComponentModel.TypeConverter.StandardValuesCollection(value); }
			}

			public bool StandardValuesExclusive
			{
				set { standardValuesExclusive = value; }
			}

			/// <summary>
			/// Makes this a composite property: each child gets this as ParentProperty and a
			/// Repaint refresh attribute. From then on GetValue returns values wrapped in
			/// ComponentValue.
			/// </summary>
			public SettingsProperty[] ChildProperties
			{
				set
				{
					childProperties = new PropertyDescriptorCollection(value);
					foreach (var i in value)
					{
						i.ParentProperty = this;
						i.RefreshProperties = RefreshProperties.Repaint;
					}
				}
			}

			/// <summary>
			/// By default the XML form equals the display form. BooleanSettingsProperty overrides
			/// both pairs, so XML uses true and false while display uses Yes and No.
			/// </summary>
			protected virtual Exception ParseValue(string text, out T value)
			{
				return ParseDisplayValue(text, out value);
			}

			protected virtual string FormatValue(T value)
			{
				return FormatDisplayValue(value);
			}

			/// <summary>
			/// A subclass without text parsing returns a NotImplementedException, which
			/// DeserializeValue and the converter then throw.
			/// </summary>
			protected virtual Exception ParseDisplayValue(string text, out T value)
			{
				value = default(T);
				return new NotImplementedException();
			}

			protected virtual string FormatDisplayValue(T value)
			{
				throw new NotImplementedException();
			}

			public sealed override object Get(Settings settings)
			{
				return GetValue(settings);
			}

			public override string SerializeValue(Settings settings)
			{
				return FormatValue(GetValue(settings));
			}

			public override void DeserializeValue(Settings settings, string text)
			{
				T val;
				// The error is thrown before SetValue runs, so bad text leaves the stored value
				// unchanged.
				var error = ParseValue(text, out val);
				if (error != null)
				{
					throw error;
				}
				SetValue(settings, val);
			}

			/// <summary>
			/// FindEntry returns -1 when Key is not set on this instance. The value then comes from
			/// the nearest parent that has it, or from defaultValue.
			/// </summary>
			public virtual T GetValue(Settings settings)
			{
				var hash = settings.values.GetHashCode(Key);
				var index = settings.values.FindEntry(Key, hash);
				if (index != -1)
				{
					return (T)(settings.values.Entries[index].value);
				}
				return GetInheritedValue(settings);
			}

			/// <summary>
			/// A component is either a Settings or a ComponentValue passed by a child descriptor;
			/// anything else yields null, and the callers throw ArgumentException.
			/// </summary>
			Settings GetSettings(object component)
			{
				var wrapped = component as ComponentValue;
				if (wrapped == null)
				{
					return component as Settings;
				}
				return wrapped.Owner;
			}

			/// <summary>
			/// Only composite properties wrap, so their child descriptors receive the owner
			/// together with the value.
			/// </summary>
			object WrapValue(Settings settings, object value)
			{
				if (childProperties == null)
				{
					return value;
				}
				return new ComponentValue() { Owner = settings, value = value };
			}

			/// <summary>
			/// For composite properties both a ComponentValue and a raw T are accepted.
			/// </summary>
			T UnwrapValue(object value)
			{
				if (childProperties == null)
				{
					return (T)value;
				}
				var wrapped = value as ComponentValue;
				return wrapped != null ? (T)(wrapped.value) : (T)value;
			}

			public sealed override object GetValue(object component)
			{
				var settings = GetSettings(component);
				if (settings != null)
				{
					return WrapValue(settings, GetValue(settings));
				}
				throw new ArgumentException("Invalid component");
			}

			public sealed override void Set(Settings settings, object value)
			{
				SetValue(settings, value);
			}

			/// <summary>
			/// Order matters: the read-only check comes first, then validation, and only a valid
			/// value is stored. It is always stored locally, even when equal to the inherited
			/// value.
			/// </summary>
			public virtual void SetValue(Settings settings, T value)
			{
				if (settings.IsReadOnly2)
				{
					throw new InvalidOperationException("Settings instance is read-only");
				}
				var error = ValidateValue(settings, value);
				if (error != null)
				{
					throw error;
				}
				settings.values[Key] = value;
			}

			public sealed override void SetValue(object component, object value)
			{
				var settings = GetSettings(component);
				if (settings != null)
				{
					SetValue(settings, UnwrapValue(value));
					return;
				}
				throw new ArgumentException("Invalid component");
			}

			protected virtual Exception ValidateValue(Settings settings, T value)
			{
				return null;
			}

			public sealed override Type PropertyType
			{
				get { return typeof(T); }
			}

			/// <summary>
			/// Starts at the parent and skips this instance's own entry, so it yields what the
			/// value would be without a local setting. If the parent has no entry and the
			/// grandparent stores 5, the result is 5; with no entry anywhere it is defaultValue.
			/// </summary>
			T GetInheritedValue(Settings settings)
			{
				while (settings.parent != null)
				{
					settings = settings.parent;
					var hash = settings.values.GetHashCode(Key);
					var index = settings.values.FindEntry(Key, hash);
					if (index != -1)
					{
						return (T)(settings.values.Entries[index].value);
					}
				}
				return defaultValue;
			}

			/// <summary>
			/// A composite property is serialized when any child is; otherwise only a local entry
			/// differing from the inherited value counts. If the parent stores 2 and this instance
			/// stores 2, the result is false; storing 3 gives true.
			/// </summary>
			public sealed override bool ShouldSerializeValue(object component)
			{
				var settings = GetSettings(component);
				if (childProperties != null)
				{
					foreach (SettingsProperty child in childProperties)
					{
						// Children are asked with a wrapper carrying only the owner, since they
						// read their own keys from it.
						if (child.ShouldSerializeValue(new ComponentValue() { Owner = settings }))
						{
							return true;
						}
					}
				}

				if (settings != null)
				{
					var hash = settings.values.GetHashCode(Key);
					var index = settings.values.FindEntry(Key, hash);
					return index == -1 ? false : (!CommonUtilities.Equals(GetInheritedValue(settings), (T)(settings.values.Entries[index].value)));
				}
				throw new ArgumentException("Invalid component");
			}

			/// <summary>
			/// Writes the inherited value as a local entry rather than removing the key, so
			/// ShouldSerializeValue then reports false. The call resolves to the object overload,
			/// which unwraps the value again.
			/// </summary>
			public sealed override void ResetValue(object component)
			{
				Settings settings;
				if ((settings = GetSettings(component)) != null)
				{
					SetValue(settings, WrapValue(settings, GetInheritedValue(settings)));
					return;
				}
				throw new ArgumentException("Invalid component");
			}

			public sealed override bool CanResetValue(object component)
			{
				return true;
			}

			public sealed override TypeConverter Converter
			{
				get { return converter; }
			}
		}

		/// <summary>
		/// Used by DelegatedStringSettingsProperty to read and write a value outside the values
		/// store.
		/// </summary>
		internal delegate T SettingsGetter<T>(Settings settings);

		internal delegate void SettingsSetter<T>(Settings settings, T value);

		/// <summary>
		/// Display text accepts only the exact strings Yes and No, and XML only true and false,
		/// matched case-sensitively; anything else gives an ArgumentException.
		/// </summary>
		internal class BooleanSettingsProperty : SettingsProperty<bool>
		{
			public BooleanSettingsProperty(string name, int key, bool defaultValue)
				: base(name, key, defaultValue)
			{
				// Exclusive standard values limit the converter's offered choices to these two.
				StandardValues = new bool[] { true, false };
				StandardValuesExclusive = true;
			}

			protected override Exception ParseDisplayValue(string text, out bool value)
			{
				switch (text)
				{
					case "Yes":
						value = true;
						return null;
					case "No":
						value = false;
						return null;
				}
				value = default(bool);
				return new ArgumentException();
			}

			protected override string FormatDisplayValue(bool value)
			{
				return value ? "Yes" : "No";
			}

			protected override Exception ParseValue(string text, out bool value)
			{
				switch (text)
				{
					case "true":
						value = true;
						return null;
					case "false":
						value = false;
						return null;
				}
				value = default(bool);
				return new ArgumentException();
			}

			protected override string FormatValue(bool value)
			{
				return value ? "true" : "false";
			}
		}

		/// <summary>
		/// Bounds are compared against ConvertedNumber, and SetNumericValue always stores the
		/// number with Percent kind.
		/// </summary>
		internal class LengthSettingsProperty : SettingsProperty<NumberAttribute>
		{
			double minimum = double.NegativeInfinity;
			double maximum = double.PositiveInfinity;

			public LengthSettingsProperty(string name, int key, NumberAttribute defaultValue)
				: base(name, key, defaultValue)
			{ }

			public double Minimum
			{
				get { return minimum; }
				set { minimum = value; }
			}

			public double Maximum
			{
				get { return maximum; }
				set { maximum = value; }
			}

			public double GetNumericValue(Settings settings)
			{
				return GetValue(settings).ConvertedNumber;
			}

			public void SetNumericValue(Settings settings, double value)
			{
				SetValue(settings, new NumberAttribute(value, AttributeKind.Percent));
			}

			protected override Exception ParseDisplayValue(string text, out NumberAttribute value)
			{
				// A unit must follow the number directly, and its letters are case-insensitive.
				// 12mm gives Millimeter, 3pt Percent, 2px Pixel, 1cm Centimeter and 1in Inch. A
				// space before the unit or a bare 12 leaves the kind None and returns
				// FormatException.
				NumberReader reader = (NumberReader)text;
				int position = 0;
				double number;
				if (reader.SkipWhitespace(ref position) && reader.TryParseDouble(ref position, out number))
				{
					AttributeKind kind = AttributeKind.None;
					char ch = position < text.Length ? char.ToLower(text[position]) : '\0';
					switch (ch)
					{
						case 'p':
							char x = position + 1 < text.Length ? char.ToLower(text[position + 1]) : '\0';
							switch (x)
							{
								case 't':
									kind = AttributeKind.Percent;
									position += 2;
									break;
								case 'x':
									kind = AttributeKind.Pixel;
									position += 2;
									break;
							}
							break;
						case 'm':
							if (position + 1 < text.Length && char.ToLower(text[position + 1]) == 'm')
							{
								kind = AttributeKind.Millimeter;
								position += 2;
							}
							break;
						case 'c':
							if (position + 1 < text.Length && char.ToLower(text[position + 1]) == 'm')
							{
								kind = AttributeKind.Centimeter;
								position += 2;
							}
							break;
						case 'i':
							if (position + 1 < text.Length && char.ToLower(text[position + 1]) == 'n')
							{
								kind = AttributeKind.Inch;
								position += 2;
							}
							break;
					}
					if (reader.SkipWhitespace(ref position) == false && kind != AttributeKind.None)
					{
						value = new NumberAttribute(number, kind);
						return null;
					}
				}
				value = null;
				return new FormatException();
			}

			protected override string FormatDisplayValue(NumberAttribute value)
			{
				return value.ToString();
			}

			protected override Exception ValidateValue(Settings settings, NumberAttribute value)
			{
				// Both bounds are inclusive; the error messages show them as Percent values.
				if (minimum > value.ConvertedNumber)
				{
					return new ArgumentOutOfRangeException("value", value,
						string.Format("Value must be non less than {0}", new NumberAttribute(minimum, AttributeKind.Percent)));
				}
				if (maximum < value.ConvertedNumber)
				{
					return new ArgumentOutOfRangeException("value", value,
						string.Format("Value must be non greater than {0}", new NumberAttribute(maximum, AttributeKind.Percent)));
				}
				return base.ValidateValue(settings, value);
			}
		}

		/// <summary>
		/// Min and Max are inclusive bounds that start at the infinities, so values are unbounded
		/// until they are set.
		/// </summary>
		internal class DoubleSettingsProperty : SettingsProperty<double>
		{
			double min = double.NegativeInfinity;
			double max = double.PositiveInfinity;

			public DoubleSettingsProperty(string name, int key, double defaultValue)
				: base(name, key, defaultValue)
			{ }

			public double Min
			{
				get { return min; }
				set { min = value; }
			}

			public double Max
			{
				get { return max; }
				set { max = value; }
			}

			protected override Exception ValidateValue(Settings settings, double value)
			{
				if (min > value)
				{
					return new ArgumentOutOfRangeException("value", value,
						string.Format("Value must be non less than {0}", CommonUtilities.FormatDouble(min, 2)));
				}
				if (max < value)
				{
					return new ArgumentOutOfRangeException("value", value,
						string.Format("Value must be non greater than {0}", CommonUtilities.FormatDouble(max, 2)));
				}
				return base.ValidateValue(settings, value);
			}

			protected override string FormatDisplayValue(double value)
			{
				return CommonUtilities.FormatDouble(value, 2);
			}

			/// <summary>
			/// XML loading uses this same parse, since ParseValue is not overridden; on failure the
			/// value is NaN and a FormatException is returned.
			/// </summary>
			protected override Exception ParseDisplayValue(string text, out double value)
			{
				NumberReader reader = (NumberReader)text;
				int position = 0;
				if (reader.SkipWhitespace(ref position) && reader.TryParseDouble(ref position, out value) && reader.SkipWhitespace(ref position) == false)
				{
					return null;
				}
				value = double.NaN;
				return new FormatException("data");
			}
		}

		/// <summary>
		/// Text passes through unchanged in both directions; an empty or null value is left out by
		/// SaveXml.
		/// </summary>
		internal class StringSettingsProperty : SettingsProperty<string>
		{
			public StringSettingsProperty(string name, int key, string defaultValue)
				: base(name, key, defaultValue)
			{ }

			protected override Exception ParseDisplayValue(string text, out string value)
			{
				value = text;
				return null;
			}

			protected override string FormatDisplayValue(string value)
			{
				return value;
			}
		}

		/// <summary>
		/// Adds nothing to StringSettingsProperty and behaves the same.
		/// </summary>
		internal class DefaultStringSettingsProperty : StringSettingsProperty
		{
			public DefaultStringSettingsProperty(string name, int key, string defaultValue)
				: base(name, key, defaultValue)
			{ }
		}

		/// <summary>
		/// Keeps no entry in values: reads and writes go through Getter and Setter, which throw
		/// InvalidOperationException when unset. FormatValue returns null and ParseValue throws, so
		/// SaveXml never writes it and a matching element in LoadXml throws. ShouldSerializeValue
		/// looks only at values, not at Getter.
		/// </summary>
		internal class DelegatedStringSettingsProperty : SettingsProperty<string>
		{
			public SettingsGetter<string> Getter;
			public SettingsSetter<string> Setter;

			public DelegatedStringSettingsProperty(string name, int key, string defaultValue)
				: base(name, key, defaultValue)
			{ }

			public override string GetValue(Settings settings)
			{
				if (Getter != null)
				{
					return Getter(settings);
				}
				throw new InvalidOperationException();
			}

			public override void SetValue(Settings settings, string value)
			{
				if (Setter != null)
				{
					Setter(settings, value);
					return;
				}
				throw new InvalidOperationException();
			}

			protected override string FormatDisplayValue(string value)
			{
				return value;
			}

			protected override Exception ParseDisplayValue(string text, out string value)
			{
				value = text;
				return null;
			}

			protected override Exception ParseValue(string text, out string value)
			{
				throw new InvalidOperationException();
			}

			protected override string FormatValue(string value)
			{
				return null;
			}

			/// <summary>
			/// The converter accepts string input only when a Setter is attached.
			/// </summary>
			public override bool CanConvertFromString()
			{
				return Setter != null;
			}
		}
	}
}
