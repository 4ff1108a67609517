namespace VelbeVik.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager Manager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("VelbeVik.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ExceptionTextArgumentInvalidSpecialValue
        {
            get { return Manager.GetString("ExcecptionTextArgumentInvalidSpecialValue", resourceCulture); }
        }

        internal static string ExceptionTextArgumentInvalidGetListItemParam
        {
            get { return Manager.GetString("ExceptionTextArgumentInvalidGetListItemParam", resourceCulture); }
        }

        internal static string ExceptionTextArgumentInvalidNoInteger
        {
            get { return Manager.GetString("ExceptionTextArgumentInvalidNoInteger", resourceCulture); }
        }

        internal static string ExceptionTextArgumentInvalidNotEnum
        {
            get { return Manager.GetString("ExceptionTextArgumentInvalidNotEnum", resourceCulture); }
        }

        internal static string ExceptionTextArgumentInvalidSpecialValueNoDecimal
        {
            get { return Manager.GetString("ExceptionTextArgumentInvalidSpecialValueNoDecimal", resourceCulture); }
        }

        internal static string ExceptionTextCantonInvalid
        {
            get { return Manager.GetString("ExceptionTextCantonInvalid", resourceCulture); }
        }

        internal static string ExceptionTextDataFileNotFound
        {
            get { return Manager.GetString("ExceptionTextDataFileNotFound", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataAttributeMissing
        {
            get { return Manager.GetString("ExceptionTextInvalidDataAttributeMissing", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataConfessionNoKirche
        {
            get { return Manager.GetString("ExceptionTextInvalidDataConfessionNoKirche", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataElementNull
        {
            get { return Manager.GetString("ExceptionTextInvalidDataElementNull", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataMissingRentenabzuege
        {
            get { return Manager.GetString("ExceptionTextInvalidDataMissingRentenabzuege", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataMultipleScales
        {
            get { return Manager.GetString("ExceptionTextInvalidDataMultipleScales", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataMultipleTaxParamsCantonYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataMultipleTaxParamsCantonYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoBool
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoBool", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoDateTime
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoDateTime", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoDecimal
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoDecimal", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoDeductionsYearCanton
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoDeductionsYearCanton", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoDouble
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoDouble", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoEnumOfType
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoEnumOfType", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoInteger
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoInteger", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoQstData
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoQstData", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoQstForCantonInYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoQstForCantonInYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoTaxParamsCantonYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoTaxParamsCantonYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoVslData
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoVslData", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataNoVslForCantonInYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataNoVslForCantonInYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataPolitElementMissingForMunicipality
        {
            get { return Manager.GetString("ExceptionTextInvalidDataPolitElementMissingForMunicipality", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataQstDuplicateInYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataQstDuplicateInYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataVslDuplicateInYear
        {
            get { return Manager.GetString("ExceptionTextInvalidDataVslDuplicateInYear", resourceCulture); }
        }

        internal static string ExceptionTextInvalidFso
        {
            get { return Manager.GetString("ExceptionTextInvalidFso", resourceCulture); }
        }

        internal static string ExceptionTextInvalidMunicipality
        {
            get { return Manager.GetString("ExceptionTextInvalidMunicipality", resourceCulture); }
        }

        internal static string ExceptionTextInvalidRealEstateLocationException
        {
            get { return Manager.GetString("ExceptionTextInvalidRealEstateLocationException", resourceCulture); }
        }

        internal static string ExceptionTextNoDataForCantonInYear
        {
            get { return Manager.GetString("ExceptionTextNoDataForCantonInYear", resourceCulture); }
        }

        internal static string ExceptionTextNoDirectoryForTaxData
        {
            get { return Manager.GetString("ExceptionTextNoDirectoryForTaxData", resourceCulture); }
        }

        internal static string ExceptionTextZipCityInvalid
        {
            get { return Manager.GetString("ExceptionTextZipCityInvalid", resourceCulture); }
        }

        internal static string ExceptionTextInvalidDataInvalidScaleNode
        {
            get { return Manager.GetString("ExcpetionTextInvalidDataInvalidScaleNode", resourceCulture); }
        }

        internal static string Prik
        {
            get { return Manager.GetString("Prik", resourceCulture); }
        }
    }
}
