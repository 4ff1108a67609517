/*
 * Exposes the "html-input" settings section: the CSS media type, three default border widths, and
 * six switches that choose which heading levels become bookmarks. Each public property reads and
 * writes through a shared static descriptor, passing this instance, so metadata such as name,
 * range, category and default is defined once while values belong to each settings object. The
 * derived "bookmarks" descriptor computes its text from the six heading switches through
 * GetBookmarks and lists them as its children. The top-level properties array holds only five
 * descriptors, so the heading switches are reached only through the bookmarks entry.
 */
using System;
using System.ComponentModel;
using Dalronia.Xml.Attributes;

namespace Dalronia.Publisher.Configuration {
    public class HtmlInputSettings : Settings {
        /// <summary>
        /// The value is stored through mediaProperty with this instance as the target, so setting
        /// it on one settings object leaves others unchanged.
        /// </summary>
        public string Media {
            get {
                return mediaProperty.GetValue(this);
            }
            set {
                mediaProperty.SetValue(this, value);
            }
        }

        /// <summary>
        /// The width is numeric because the descriptor works in the units of its NumberAttribute
        /// default; in the shown defaults these are percentages limited to 0 to 100.
        /// </summary>
        public double BorderThick {
            get {
                return borderThickProperty.GetNumericValue(this);
            }
            set {
                borderThickProperty.SetNumericValue(this, value);
            }
        }

        public double BorderMedium {
            get {
                return borderMediumProperty.GetNumericValue(this);
            }
            set {
                borderMediumProperty.SetNumericValue(this, value);
            }
        }

        public double BorderThin {
            get {
                return borderThinProperty.GetNumericValue(this);
            }
            set {
                borderThinProperty.SetNumericValue(this, value);
            }
        }

        /// <summary>
        /// H1 to H6 follow the same pattern, and GetBookmarks reads all six to build the summary
        /// text.
        /// </summary>
        public bool H1 {
            get {
                return h1Property.GetValue(this);
            }
            set {
                h1Property.SetValue(this, value);
            }
        }

        public bool H2 {
            get {
                return h2Property.GetValue(this);
            }
            set {
                h2Property.SetValue(this, value);
            }
        }

        public bool H3 {
            get {
                return h3Property.GetValue(this);
            }
            set {
                h3Property.SetValue(this, value);
            }
        }

        public bool H4 {
            get {
                return h4Property.GetValue(this);
            }
            set {
                h4Property.SetValue(this, value);
            }
        }

        public bool H5 {
            get {
                return h5Property.GetValue(this);
            }
            set {
                h5Property.SetValue(this, value);
            }
        }

        public bool H6 {
            get {
                return h6Property.GetValue(this);
            }
            set {
                h6Property.SetValue(this, value);
            }
        }

		/// <summary>
		/// Builds the bookmarks summary from the heading switches. With only H1 and H3 on, the
		/// builder holds "&lt;h1&gt;, &lt;h3&gt;, ", and the trailing separator is then cut to give
		/// "&lt;h1&gt;, &lt;h3&gt;". With the defaults, all six tags are listed.
		/// </summary>
		private static string GetBookmarks(Settings settings) {
            // The cast requires the descriptor to be used only on HtmlInputSettings instances.
            HtmlInputSettings h = (HtmlInputSettings)settings;
			TextBuilder c = new TextBuilder();

			if (h.H1) {
				c.Append("<h1>, ");
			}
			if (h.H2) {
				c.Append("<h2>, ");
			}
			if (h.H3) {
				c.Append("<h3>, ");
			}
			if (h.H4) {
				c.Append("<h4>, ");
			}
			if (h.H5) {
				c.Append("<h5>, ");
			}
			if (h.H6) {
				c.Append("<h6>, ");
			}
			// When every switch is off, nothing was appended, so the text is "all", which is also
			// the descriptor's declared default.
			if (c.Length == 0) {
				return "all";
			}
			// Every append ends with ", ", so dropping the last two characters removes exactly one
			// trailing separator.
			return c.ToString(0, c.Length - 2);
		}

		/// <summary>
		/// The owning page settings are fixed at construction and only exposed internally.
		/// </summary>
		readonly PageSettings page;

		internal HtmlInputSettings(PageSettings page)
			: base("html-input") {
			this.page = page;
		}

		/// <summary>
		/// Passes the source to the base class under the same section name and attaches the result
		/// to the given page.
		/// </summary>
		internal HtmlInputSettings(PageSettings page, HtmlInputSettings source)
			: base("html-input", source) {
			this.page = page;
		}

		internal PageSettings Page {
			get {
				return page;
			}
		}

		/// <summary>
		/// Properties and PropertyDescriptors return the same array, so whatever is listed there is
		/// both stored and shown.
		/// </summary>
		internal override SettingsProperty[] Properties {
			get {
				return properties;
			}
		}

		internal override SettingsProperty[] PropertyDescriptors {
			get {
				return properties;
			}
		}

		/// <summary>
		/// Only "all", "print" and "screen" are offered, and the exclusive flag keeps the choice to
		/// those values. Resolver parses this text as the media condition for the style cascade.
		/// </summary>
		static readonly StringSettingsProperty mediaProperty = new StringSettingsProperty("media", 0, "print") {
			DisplayName = "Css Media Type",
			Description = "Not Implemented Yet",
			Category = "CSS",
			StandardValues = new string[] { "all", "print", "screen" },
			StandardValuesExclusive = true
		};
		/// <summary>
		/// The three border descriptors differ only in name, default (10%, 5%, 1%) and label. Each
		/// is clamped to the range 0 to 100.
		/// </summary>
		static readonly LengthSettingsProperty borderThickProperty = new LengthSettingsProperty("border-thick", 1,
			new NumberAttribute(10d, AttributeKind.Percent)
		) {
			DisplayName = "Border (Thick)",
			Description = "Thick border width.",
			Category = "Default Values",
			Minimum = 0d,
			Maximum = 100d
		};
		static readonly LengthSettingsProperty borderMediumProperty = new LengthSettingsProperty("border-medium", 2,
			new NumberAttribute(5d, AttributeKind.Percent)
		) {
			DisplayName = "Border (Medium)",
			Description = "Medium border width.",
			Category = "Default Values",
			Minimum = 0d,
			Maximum = 100d
		};
		static readonly LengthSettingsProperty borderThinProperty = new LengthSettingsProperty("border-thin", 3,
			new NumberAttribute(1d, AttributeKind.Percent)
		) {
			DisplayName = "Border (Thin)",
			Description = "Thin border width.",
			Category = "Default Values",
			Minimum = 0d,
			Maximum = 100d
		};
		/// <summary>
		/// Each heading descriptor defaults to true, so every level from h1 to h6 is bookmarked
		/// unless turned off.
		/// </summary>
		static readonly BooleanSettingsProperty h1Property = new BooleanSettingsProperty("<h1>", 5, true) {
			DisplayName = "Include <h1> in bookmarks",
			Description = "Indicates wether <h1> are included in bookmarks or not.",
			Category = "Bookmarks"
		};
		static readonly BooleanSettingsProperty h2Property = new BooleanSettingsProperty("<h2>", 6, true) {
			DisplayName = "Include <h2> in bookmarks",
			Description = "Indicates wether <h2> are included in bookmarks or not.",
			Category = "Bookmarks"
		};
		static readonly BooleanSettingsProperty h3Property = new BooleanSettingsProperty("<h3>", 7, true) {
			DisplayName = "Include <h3> in bookmarks",
			Description = "Indicates wether <h3> are included in bookmarks or not.",
			Category = "Bookmarks"
		};
		static readonly BooleanSettingsProperty h4Property = new BooleanSettingsProperty("<h4>", 8, true) {
			DisplayName = "Include <h4> in bookmarks",
			Description = "Indicates wether <h4> are included in bookmarks or not.",
			Category = "Bookmarks"
		};
		static readonly BooleanSettingsProperty h5Property = new BooleanSettingsProperty("<h5>", 9, true) {
			DisplayName = "Include <h5> in bookmarks",
			Description = "Indicates wether <h5> are included in bookmarks or not.",
			Category = "Bookmarks"
		};
		static readonly BooleanSettingsProperty h6Property = new BooleanSettingsProperty("<h6>", 10, true) {
			DisplayName = "Include <h6> in bookmarks",
			Description = "Indicates wether <h6> are included in bookmarks or not.",
			Category = "Bookmarks"
		};

		/// <summary>
		/// The value is produced by the GetBookmarks getter rather than held directly, and
		/// ChildProperties nests the six heading switches under this one entry.
		/// </summary>
		static readonly DelegatedStringSettingsProperty bookmarksProperty = new DelegatedStringSettingsProperty("bookmarks", 4, "all") {
			DisplayName = "Bookmarks",
			Category = "Bookmarks",
			Description = "Default crops of page.",
			Getter = new SettingsGetter<string>(GetBookmarks),
			ChildProperties = new[] { h1Property, h2Property, h3Property, h4Property, h5Property, h6Property, }
		};

		/// <summary>
		/// The order here sets the order of the top-level entries. The heading descriptors are left
		/// out because bookmarksProperty already carries them.
		/// </summary>
		static readonly SettingsProperty[] properties = {
            mediaProperty, borderThickProperty, borderMediumProperty, borderThinProperty, bookmarksProperty, 
        };
	}
}
