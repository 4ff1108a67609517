/*
 * Holds the metadata section of the publisher settings. It has a Boolean switch whose description
 * ties it to using the document's own metadata when saving to PDF. It also has four strings that,
 * according to their descriptions, go into the Title, Author, Subject and Keywords fields of the
 * PDF document info. Each public property reads and writes its value through a static descriptor
 * with this object. The grouped and the flat descriptor views both return the same five-entry
 * array, so there is no group level as in the security settings.
 */
using System.ComponentModel;
using Dalronia;

namespace Dalronia.Publisher.Configuration
{
    public class WordMetadataSettings : Settings
    {
        /// <summary>
        /// Passed as the third constructor argument of the four string descriptors below.
        /// </summary>
        private const string defaultTitleMetadata = "";
        private const string defaultAuthorMetadata = "";
        private const string defaultSubjectMetadata = "";
        private const string defaultKeywordsMetadata = "";

        /// <summary>
        /// Properties and PropertyDescriptors share one array, so any change to it shows in both
        /// views.
        /// </summary>
        internal override Settings.SettingsProperty[] Properties
        {
            get { return properties; }
        }

        internal override Settings.SettingsProperty[] PropertyDescriptors
        {
            get { return properties; }
        }

        /// <summary>
        /// The switch is constructed with true, like the flags in the security settings; indexes
        /// run from 0 to 4 in declaration order.
        /// </summary>
        private static readonly BooleanSettingsProperty useDocumentMetadataProp = new BooleanSettingsProperty("use-document-metadata", 0, true)
        {
            DisplayName = "Use document metadata",
            Description = "Use document metadata (title,author, etc) when saving to PDF",
            Category = "Metadata"
        };

        public bool UseDocumentMetadata
        {
            get
            {
                return useDocumentMetadataProp.GetValue(this);
            }
            set
            {
                useDocumentMetadataProp.SetValue(this, value);
            }
        }

        /// <summary>
        /// Title, author, subject and keywords all use plain StringSettingsProperty descriptors
        /// with their matching default constant.
        /// </summary>
        private static readonly StringSettingsProperty titleMetadataProp = new StringSettingsProperty("title-metadata", 1, defaultTitleMetadata)
        {
            DisplayName = "Title metadata",
            Description = "Defines a string, which be placed in Title field in PDF document info",
            Category = "Metadata"
        };

        public string TitleMetadata
        {
            get
            {
                return titleMetadataProp.GetValue(this);
            }
            set
            {
                titleMetadataProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty authorMetadataProp = new StringSettingsProperty("author-metadata", 2, defaultAuthorMetadata)
        {
            DisplayName = "Author metadata",
            Description = "Defines a string, which be placed in Author field in PDF document info",
            Category = "Metadata"
        };

        public string AuthorMetadata
        {
            get
            {
                return authorMetadataProp.GetValue(this);
            }
            set
            {
                authorMetadataProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty subjectMetadataProp = new StringSettingsProperty("subject-metadata", 3, defaultSubjectMetadata)
        {
            DisplayName = "Subject metadata",
            Description = "Defines a string, which be placed in Subject field in PDF document info",
            Category = "Metadata"
        };

        public string SubjectMetadata
        {
            get
            {
                return subjectMetadataProp.GetValue(this);
            }
            set
            {
                subjectMetadataProp.SetValue(this, value);
            }
        }

        private static readonly StringSettingsProperty keywordsMetadataProp = new StringSettingsProperty("keywords-metadata", 4, defaultKeywordsMetadata)
        {
            DisplayName = "Keywords metadata",
            Description = "Defines a string, which be placed in Keywords field in PDF document info",
            Category = "Metadata"
        };

        public string KeywordsMetadata
        {
            get
            {
                return keywordsMetadataProp.GetValue(this);
            }
            set
            {
                keywordsMetadataProp.SetValue(this, value);
            }
        }


        /// <summary>
        /// Must stay below the five descriptors: static fields initialise in textual order, so
        /// declaring it earlier would fill it with nulls.
        /// </summary>
        private static readonly SettingsProperty[] properties =
                {
                    useDocumentMetadataProp,
                    titleMetadataProp,
                    authorMetadataProp,
                    subjectMetadataProp, 
                    keywordsMetadataProp
                };

        /// <summary>
        /// Both constructors use the section name "word-metadata", and the second also attaches the
        /// parent settings object.
        /// </summary>
        internal WordMetadataSettings()
            : base("word-metadata")
        {
        }

        internal WordMetadataSettings(Settings parentSettings)
            : base("word-metadata", parentSettings)
        {
        }
    }
}
