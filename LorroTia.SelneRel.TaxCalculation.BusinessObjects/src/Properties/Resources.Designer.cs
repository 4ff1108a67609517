namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.TaxCalculation.BusinessObjects.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static string EnumTextBarChart
        {
            get
            {
                return ResourceManager.GetString("EnumTextBarChart", resourceCulture);
            }
        }

        internal static string EnumTextBenchmarkData
        {
            get
            {
                return ResourceManager.GetString("EnumTextBenchmarkData", resourceCulture);
            }
        }

        internal static string EnumTextColorPaletteAlternative
        {
            get
            {
                return ResourceManager.GetString("EnumTextColorPaletteAlternative", resourceCulture);
            }
        }

        internal static string EnumTextColorPaletteDefault
        {
            get
            {
                return ResourceManager.GetString("EnumTextColorPaletteDefault", resourceCulture);
            }
        }

        internal static string EnumTextCommunities
        {
            get
            {
                return ResourceManager.GetString("EnumTextCommunities", resourceCulture);
            }
        }

        internal static string EnumTextHeatMap
        {
            get
            {
                return ResourceManager.GetString("EnumTextHeatMap", resourceCulture);
            }
        }

        internal static string EnumTextMainLocations
        {
            get
            {
                return ResourceManager.GetString("EnumTextMainLocations", resourceCulture);
            }
        }

        internal static string RepartitionDomicileTypeBusiness
        {
            get
            {
                return ResourceManager.GetString("RepartitionDomicileTypeBusiness", resourceCulture);
            }
        }

        internal static string RepartitionDomicileTypeMain
        {
            get
            {
                return ResourceManager.GetString("RepartitionDomicileTypeMain", resourceCulture);
            }
        }

        internal static string RepartitionDomicileTypeRealestate
        {
            get
            {
                return ResourceManager.GetString("RepartitionDomicileTypeRealestate", resourceCulture);
            }
        }

        internal static string TaxEnumAsset
        {
            get
            {
                return ResourceManager.GetString("TaxEnumAsset", resourceCulture);
            }
        }

        internal static string TaxEnumEstate
        {
            get
            {
                return ResourceManager.GetString("TaxEnumEstate", resourceCulture);
            }
        }

        internal static string TaxEnumIncome
        {
            get
            {
                return ResourceManager.GetString("TaxEnumIncome", resourceCulture);
            }
        }

        internal static string TaxEnumInheritance
        {
            get
            {
                return ResourceManager.GetString("TaxEnumInheritance", resourceCulture);
            }
        }

        internal static string TaxEnumProvidenceCapital
        {
            get
            {
                return ResourceManager.GetString("TaxEnumProvidenceCapital", resourceCulture);
            }
        }

        internal static string TaxEnumProvidenceCapitalAtSource
        {
            get
            {
                return ResourceManager.GetString("TaxEnumProvidenceCapitalAtSource", resourceCulture);
            }
        }

        internal static string WithSecondPillarTypeBoth
        {
            get
            {
                return ResourceManager.GetString("WithSecondPillarTypeBoth", resourceCulture);
            }
        }

        internal static string WithSecondPillarTypeNone
        {
            get
            {
                return ResourceManager.GetString("WithSecondPillarTypeNone", resourceCulture);
            }
        }

        internal static string WithSecondPillarTypeSingleOrPartner
        {
            get
            {
                return ResourceManager.GetString("WithSecondPillarTypeSingleOrPartner", resourceCulture);
            }
        }
    }
}
