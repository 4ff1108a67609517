using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace LorroTia.EvriVia.WpfControls.Properties
{
    /// <summary>
    /// Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder
    // -Klasse über ein Tool wie ResGen oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus oder erstellen Sie Ihr VS-Projekt neu.
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        /// <summary>
        ///   Konstruktor verhindern.
        /// </summary>
        internal Resources()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (Resources.resourceMan == null)
                    Resources.resourceMan = new ResourceManager("LorroTia.EvriVia.WpfControls.Properties.Resources", typeof(Resources).Assembly);
                return Resources.resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get => Resources.resourceCulture;
            set => Resources.resourceCulture = value;
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancel ähnelt.
        /// </summary>
        public static string Cancel => Resources.ResourceManager.GetString("Cancel", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Close ähnelt.
        /// </summary>
        public static string Close => Resources.ResourceManager.GetString("Close", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataBindingFailed ähnelt.
        /// </summary>
        public static string DataBindingFailed => Resources.ResourceManager.GetString("DataBindingFailed", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DataBindingTraceFailed ähnelt.
        /// </summary>
        public static string DataBindingTraceFailed => Resources.ResourceManager.GetString("DataBindingTraceFailed", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextBlockStateNotSupported ähnelt.
        /// </summary>
        public static string ExceptionTextBlockStateNotSupported => Resources.ResourceManager.GetString("ExceptionTextBlockStateNotSupported", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextColumnCountInvalid ähnelt.
        /// </summary>
        public static string ExceptionTextColumnCountInvalid => Resources.ResourceManager.GetString("ExceptionTextColumnCountInvalid", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextComboboxEditStringOperationUnsupported ähnelt.
        /// </summary>
        public static string ExceptionTextComboboxEditStringOperationUnsupported =>
            Resources.ResourceManager.GetString("ExceptionTextComboboxEditStringOperationUnsupported", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextRowCountInvalid ähnelt.
        /// </summary>
        public static string ExceptionTextRowCountInvalid => Resources.ResourceManager.GetString("ExceptionTextRowCountInvalid", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextTaxGridInvalidDataSource ähnelt.
        /// </summary>
        public static string ExceptionTextTaxGridInvalidDataSource =>
            Resources.ResourceManager.GetString("ExceptionTextTaxGridInvalidDataSource", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextTaxGridNoStyleDefinition ähnelt.
        /// </summary>
        public static string ExceptionTextTaxGridNoStyleDefinition =>
            Resources.ResourceManager.GetString("ExceptionTextTaxGridNoStyleDefinition", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExceptionTextTemplatePartMissing ähnelt.
        /// </summary>
        public static string ExceptionTextTemplatePartMissing =>
            Resources.ResourceManager.GetString("ExceptionTextTemplatePartMissing", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die +N\;-N;0 ähnelt.
        /// </summary>
        public static string MaskNumeric => Resources.ResourceManager.GetString("MaskNumeric", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0.?%;-0.?% ähnelt.
        /// </summary>
        public static string MaskPercentDynamic => Resources.ResourceManager.GetString("MaskPercentDynamic", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die + 0.###‰Permille ähnelt.
        /// </summary>
        public static string MaskPermille => Resources.ResourceManager.GetString("MaskPermille", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string Ok => Resources.ResourceManager.GetString("Ok", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        public static string Reset => Resources.ResourceManager.GetString("Reset", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ungültige email address ähnelt.
        /// </summary>
        public static string ValidatorEmailAddress => Resources.ResourceManager.GetString("ValidatorEmailAddress", Resources.resourceCulture);

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die muss ausgefüllt werden ähnelt.
        /// </summary>
        public static string ValidatorValueRequired => Resources.ResourceManager.GetString("ValidatorValueRequired", Resources.resourceCulture);
    }
}
