/*
 * Holds the "word-input" settings section: the two line-break character sets, whether to update
 * fields before printing, the bookmark source and a debug stream path. Each property reads and
 * writes its value for this instance through a static descriptor. The descriptor carries the
 * setting's key, a number, its default and display metadata. Properties and PropertyDescriptors
 * return the same array.
 */
namespace Dalronia.Publisher.Configuration
{
    /// <summary>
    /// Settings specific to word input generation.
    /// </summary>
    public class WordInputSettings : Settings
    {
        /// <summary>
        /// Default for CanNotStartLine; each character in the string is one member of the set.
        /// </summary>
        private const string canNotStartLineDefault = "!),.:;?]}¢·–—’”•‥…‧′╴、。〉》」』】〕〞︰︱︳︴︶︸︺︼︾﹀﹂﹄﹏﹐﹑﹒﹔﹕﹖﹗﹚﹜﹞！），．：；？］｜｝､";

        /// <summary>
        /// Default for CanNotEndLine, read the same way, one character per member.
        /// </summary>
        private const string canNotEndLineDefault = "([{£¥‘“‵〈《「『【〔〝︵︷︹︻︽︿﹁﹃﹙﹛﹝（｛";

        private const string serializeToZipDefault = "";

        /// <summary>
        /// Defines the Word line-break algorithm. 
        /// It's the set of characters that can not start new line.
        /// </summary>
        public string CanNotStartLine
        {
            get { return (string)CanNotStartLineSetting.GetValue(this); }
            set { CanNotStartLineSetting.SetValue(this, value); }
        }

        /// <summary>
        /// Defines the Word line-break algorithm.
        /// It's the set of characters after which line-break can not be done.
        /// </summary>
        public string CanNotEndLine
        {
            get { return (string)CanNotEndLineSetting.GetValue(this); }
            set { CanNotEndLineSetting.SetValue(this, value); }
        }

        /// <summary>
        /// Internal only; its descriptor is not in the properties array, so neither Properties nor
        /// PropertyDescriptors lists it.
        /// </summary>
        internal string SerializeToStream
        {
            get { return (string)SerializeZipToFileSetting.GetValue(this); }
            set { SerializeZipToFileSetting.SetValue(this, value); }
        }

        /// <summary>
        /// Updates fields before printing.
        /// </summary>
        public bool UpdateFields
        {
            // The getter unboxes to bool; the descriptor's default is true.
            get { return (bool)UpdateFieldsSetting.GetValue(this); }
            set { UpdateFieldsSetting.SetValue(this, value); }
        }

        /// <summary>
        /// What used for bookmarks generation
        /// </summary>
        public string BookmarksSource
        {
            get
            {
                return (string)BookmarksSourceSetting.GetValue(this);
            }
            set
            {
                BookmarksSourceSetting.SetValue(this, value);
            }
        }

        internal override Settings.SettingsProperty[] Properties
        {
            get { return properties; }
        }

        internal override Settings.SettingsProperty[] PropertyDescriptors
        {
            get { return properties; }
        }

        /// <summary>
        /// Both constructors use the section name "word-input"; the second also passes baseSettings
        /// to the base constructor.
        /// </summary>
        internal WordInputSettings()
            : base("word-input")
        { }

        internal WordInputSettings(Settings baseSettings)
            : base("word-input", baseSettings)
        { }

        /// <summary>
        /// The first string is the setting's stored key; the number differs for each descriptor (0
        /// to 4 across this class).
        /// </summary>
        private static readonly Settings.StringSettingsProperty CanNotStartLineSetting = new Settings.StringSettingsProperty(
            "can-not-start-line", 0, canNotStartLineDefault)
                { DisplayName="Can Not Start Line", Description="Defines the Word line-break algorithm. It's the set of characters that can not start new line.", Category="Typography" };

        private static readonly Settings.StringSettingsProperty CanNotEndLineSetting = new Settings.StringSettingsProperty(
            "can-not-end-line", 1, canNotEndLineDefault)
                { DisplayName="Can Not End Line", Description="Defines the Word line-break algorithm. It's the set of characters after which line-break can not be done.", Category="Typography" };

        private static readonly Settings.StringSettingsProperty SerializeZipToFileSetting = new Settings.StringSettingsProperty(
            "serializeToZip", 4, serializeToZipDefault)
                { DisplayName = "Serialize package to stream", Description = "Define path where stream should be serialized.", Category = "Debug" };

        private static readonly Settings.BooleanSettingsProperty UpdateFieldsSetting = new Settings.BooleanSettingsProperty(
            "update-fields-before-printing", 2, true)
                { DisplayName = "Update Fields", Description = "Updates fields before printing.", Category="Typography" };

        /// <summary>
        /// Defaults to "Headings", and StandardValuesExclusive marks "Headings" and "Bookmarks" as
        /// the only standard choices.
        /// </summary>
        private static readonly Settings.StringSettingsProperty BookmarksSourceSetting = new Settings.StringSettingsProperty(
            "bookmarks-source", 3, "Headings")
                { DisplayName = "Bookmarks source", Description = "What used for bookmarks generation", Category = "Word", StandardValues = new[] { "Headings", "Bookmarks" }, StandardValuesExclusive = true };

        /// <summary>
        /// Holds four of the five descriptors, in the order start-line, end-line, update-fields,
        /// bookmarks-source.
        /// </summary>
        private static readonly Settings.SettingsProperty[] properties = new Settings.SettingsProperty[] {
            CanNotStartLineSetting,
            CanNotEndLineSetting,
            UpdateFieldsSetting,
            BookmarksSourceSetting
        };
    }
}
