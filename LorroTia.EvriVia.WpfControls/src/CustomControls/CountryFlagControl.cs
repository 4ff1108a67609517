using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.UserControls.Countries;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// The attribute only tells template authors which part is expected. Nothing enforces it: a
    /// template without a Viewbox named PART_FlagContent leaves the control showing nothing.
    /// </summary>
    [TemplatePart(Name = "PART_FlagContent", Type = typeof(Viewbox))]
    public class CountryFlagControl : Control
    {
        /// <summary>
        /// This is null until OnApplyTemplate finds the part. It stays null if the template has no
        /// Viewbox by that name. SetFlag checks it before doing anything.
        /// </summary>
        private Viewbox content;

        /// <summary>
        /// This is the value of a freshly created control, and the one code that shows the United
        /// Nations flag. The registered default and the first switch case share this constant, so
        /// changing it moves both together.
        /// </summary>
        private const string DEFAULT_COUNTRY = "Other";

        public static readonly DependencyProperty CountryProperty;

        /// <summary>
        /// CountryProperty must be assigned here before any instance exists. Otherwise the Country
        /// accessors would pass a null property to GetValue and SetValue.
        /// </summary>
        static CountryFlagControl()
        {
            // The property name comes from the Country accessor through an expression, so renaming
            // the CLR property keeps the registered name in step. The default is DEFAULT_COUNTRY,
            // and WPF does not run CountryValueChanged for a default value. So the initial flag
            // comes only from OnApplyTemplate.
            CountryProperty = DependencyProperty.Register(PropertyHelper<CountryFlagControl>.GetPropertyName(p => p.Country), typeof(string),
                typeof(CountryFlagControl), new PropertyMetadata(DEFAULT_COUNTRY, CountryValueChanged));

            // This points the control at a theme style keyed by its own type, which is where the
            // template with PART_FlagContent comes from. Without it, the control would look up the
            // base Control style and receive no flag host.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CountryFlagControl), new FrameworkPropertyMetadata(typeof(CountryFlagControl)));
        }

        /// <summary>
        /// WPF calls this whenever a template is applied, which can happen more than once. Each
        /// call looks up the part again and rebuilds the flag from the current Country.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The "as" cast gives null instead of throwing when the part is missing or is not a
            // Viewbox. SetFlag then returns quietly.
            content = GetTemplateChild("PART_FlagContent") as Viewbox;

            // Any Country value set before the template existed was dropped by SetFlag's null
            // check. This call shows that value now. It also makes the default "Other" appear,
            // because the default never raises a change callback.
            SetFlag();
        }

        public string Country
        {
            get { return (string) GetValue(CountryProperty); }
            set { SetValue(CountryProperty, value); }
        }

        /// <summary>
        /// The property is registered with this class as owner, so the sender here is always a
        /// CountryFlagControl. The callback fires only when the value actually changes. Setting the
        /// same code again builds no new flag.
        /// </summary>
        private static void CountryValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((CountryFlagControl) dependencyObject).SetFlag();
        }

        /// <summary>
        /// Each call puts a newly built flag element into the Viewbox. Because a Viewbox has a
        /// single child, assigning Child replaces whatever flag was there, including the blank
        /// placeholder.
        /// </summary>
        private void SetFlag()
        {
            // Values can be set from XAML or bindings before the template is applied. Skipping
            // here loses nothing, because OnApplyTemplate calls this method again once the part
            // exists.
            if (content == null)
            {
                return;
            }

            // A null Country is treated as an empty string. Both end in the default branch, giving
            // the blank placeholder rather than an exception.
            var country = string.Empty;

            if (Country != null)
            {
                country = Country;
            }

            // Matching is exact and case-sensitive. Codes must use a capital first letter and
            // lowercase after it, for example "Deu". "DEU", "deu", or a code with surrounding
            // spaces all fall through to the blank placeholder. Each code may appear only once,
            // because C# rejects duplicate case labels at compile time.
            switch (country)
            {
                // Only the exact text "Other" selects this flag. An unknown code does not fall
                // back to it; unknown codes get the empty placeholder.
                case DEFAULT_COUNTRY:
                {
                    content.Child = new UnitedNations();
                    break;
                }
                case "Abc":
                {
                    content.Child = new Abkhazia();
                    break;
                }
                case "Afg":
                {
                    content.Child = new Afghanistan();
                    break;
                }
                case "Egy":
                {
                    content.Child = new Egypt();
                    break;
                }
                case "Cyp":
                {
                    content.Child = new Cyprus();
                    break;
                }
                case "Alb":
                {
                    content.Child = new Albania();
                    break;
                }
                case "Dza":
                {
                    content.Child = new Algeria();
                    break;
                }
                case "And":
                {
                    content.Child = new Andorra();
                    break;
                }
                case "Ago":
                {
                    content.Child = new Angola();
                    break;
                }
                case "Atg":
                {
                    content.Child = new AntiguaAndBarbuda();
                    break;
                }
                case "Gnq":
                {
                    content.Child = new EquatorialGuinea();
                    break;
                }
                
                case "Arg":
                {
                    content.Child = new Argentina();
                    break;
                }

                case "Arm":
                {
                    content.Child = new Armenia();
                    break;
                }

                case "Aze":
                {
                    content.Child = new Azerbaijan();
                    break;
                }
                case "Eth":
                {
                    content.Child = new Ethiopia();
                    break;
                }
                
                case "Aus":
                {
                    content.Child = new Australia();
                    break;
                }

                case "Bhs":
                {
                    content.Child = new Bahamas();
                    break;
                }
                case "Bhr":
                {
                    content.Child = new Bahrain();
                    break;
                }
                case "Bgd":
                {
                    content.Child = new Bangladesh();
                    break;
                }
                case "Brb":
                {
                    content.Child = new Barbados();
                    break;
                }
                case "Bel":
                {
                    content.Child = new Belgium();
                    break;
                }
                case "Blz":
                {
                    content.Child = new Belize();
                    break;
                }
                case "Ben":
                {
                    content.Child = new Benin();
                    break;
                }
                case "Btn":
                {
                    content.Child = new Buthan();
                    break;
                }
                case "Bol":
                {
                    content.Child = new Bolivia();
                    break;
                }
                case "Bih":
                {
                    content.Child = new BosniaAndHerzegovina();
                    break;
                }
                case "Bwa":
                {
                    content.Child = new Botswanna();
                    break;
                }
                case "Bra":
                {
                    content.Child = new Brazil();
                    break;
                }
                case "Brn":
                {
                    content.Child = new Brunei();
                    break;
                }
                case "Bgr":
                {
                    content.Child = new Bulgaria();
                    break;
                }
                case "Bfa":
                {
                    content.Child = new BurkinaFaso();
                    break;
                }
                case "Bdi":
                {
                    content.Child = new Burundi();
                    break;
                }
                
                case "Chl":
                {
                    content.Child = new Chile();
                    break;
                }
                case "Twn":
                {
                    content.Child = new Taiwan();
                    break;
                }
                
                case "Chn":
                {
                    content.Child = new China();
                    break;
                }
                
                case "Cok":
                {
                    content.Child = new CookIslands();
                    break;
                }
                
                case "Cri":
                {
                    content.Child = new CostaRica();
                    break;
                }

                case "Dnk":
                {
                    content.Child = new Danmark();
                    break;
                }

                case "Deu":
                {
                    content.Child = new Germany();
                    break;
                }

                case "Dma":
                {
                    content.Child = new Dominica();
                    break;
                }

                case "Dom":
                {
                    content.Child = new DominicanRepublic();
                    break;
                }

                case "Dji":
                {
                    content.Child = new Djibouti();
                    break;
                }

                case "Ecu":
                {
                    content.Child = new Ecuador();
                    break;
                }

                case "Slv":
                {
                    content.Child = new ElSalvador();
                    break;
                }
                case "Civ":
                {
                    content.Child = new CoteDivoire();
                    break;
                }
                case "Eri":
                {
                    content.Child = new Eritrea();
                    break;
                }
                case "Est":
                {
                    content.Child = new Estonia();
                    break;
                }
                case "Fji":
                {
                    content.Child = new Fiji();
                    break;
                }
                case "Fin":
                {
                    content.Child = new Finland();
                    break;
                }
                case "Fra":
                {
                    content.Child = new France();
                    break;
                }
                case "Gab":
                {
                    content.Child = new Gabon();
                    break;
                }
                case "Gmb":
                {
                    content.Child = new Gambia();
                    break;
                }
                case "Geo":
                {
                    content.Child = new Georgia();
                    break;
                }
                case "Gha":
                {
                    content.Child = new Ghana();
                    break;
                }
                case "Grd":
                {
                    content.Child = new Grenada();
                    break;
                }
                case "Grc":
                {
                    content.Child = new Greece();
                    break;
                }
                case "Gtm":
                {
                    content.Child = new Guatemala();
                    break;
                }
                case "Gin":
                {
                    content.Child = new Guinea();
                    break;
                }
                case "Gnb":
                {
                    content.Child = new GuineaBissau();
                    break;
                }
                case "Guy":
                {
                    content.Child = new Guyana();
                    break;
                }
                case "Hti":
                {
                    content.Child = new Haiti();
                    break;
                }
                case "Hnd":
                {
                    content.Child = new Honduras();
                    break;
                }
                
                case "Ind":
                {
                    content.Child = new India();
                    break;
                }

                case "Idn":
                {
                    content.Child = new Indonesia();
                    break;
                }

                case "Irq":
                {
                    content.Child = new Iraq();
                    break;
                }
                
                case "Irn":
                {
                    content.Child = new Iran();
                    break;
                }
                
                case "Irl":
                {
                    content.Child = new Ireland();
                    break;
                }
                
                case "Isl":
                {
                    content.Child = new Iceland();
                    break;
                }
                
                case "Isr":
                {
                    content.Child = new Israel();
                    break;
                }

                case "Ita":
                {
                    content.Child = new Italy();
                    break;
                }

                case "Jam":
                {
                    content.Child = new Jamaica();
                    break;
                }

                case "Jpn":
                {
                    content.Child = new Japan();
                    break;
                }

                case "Yem":
                {
                    content.Child = new Yemen();
                    break;
                }
                case "Jor":
                {
                    content.Child = new Jordan();
                    break;
                }
                
                case "Khm":
                {
                    content.Child = new Cambodia();
                    break;
                }

                case "Cmr":
                {
                    content.Child = new Cameroon();
                    break;
                }

                case "Can":
                {
                    content.Child = new Canada();
                    break;
                }

                case "Cpv":
                {
                    content.Child = new CapeVerde();
                    break;
                }

                case "Kaz":
                {
                    content.Child = new Kazakhstan();
                    break;
                }
                case "Qat":
                {
                    content.Child = new Qatar();
                    break;
                }
                case "Ken":
                {
                    content.Child = new Kenya();
                    break;
                }

                case "Kgz":
                {
                    content.Child = new Kyrgyzstan();
                    break;
                }
                case "Kir":
                {
                    content.Child = new Kiribati();
                    break;
                }
                case "Col":
                {
                    content.Child = new Columbia();
                    break;
                }
                case "Com":
                {
                    content.Child = new Comoros();
                    break;
                }

                case "Cod":
                {
                    content.Child = new DemocraticRepublicCongo();
                    break;
                }
                case "Cog":
                {
                    content.Child = new RepublicCongo();
                    break;
                }

                case "Prk":
                {
                    content.Child = new NorthKorea();
                    break;
                }
                case "Kor":
                {
                    content.Child = new SouthKorea();
                    break;
                }
                case "Xxk":
                {
                    content.Child = new Kosovo();
                    break;
                }
                case "Hrv":
                {
                    content.Child = new Croatia();
                    break;
                }
                case "Cub":
                {
                    content.Child = new Cuba();
                    break;
                }
                case "Kwt":
                {
                    content.Child = new Kuwait();
                    break;
                }
                case "Lao":
                {
                    content.Child = new Laos();
                    break;
                }
                case "Lso":
                {
                    content.Child = new Lesotho();
                    break;
                }
                case "Lva":
                {
                    content.Child = new Latvia();
                    break;
                }
                case "Lbn":
                {
                    content.Child = new Lebanon();
                    break;
                }
                case "Lbr":
                {
                    content.Child = new Liberia();
                    break;
                }
                case "Lby":
                {
                    content.Child = new Libya();
                    break;
                }
                case "Lie":
                {
                    content.Child = new Lichtenstein();
                    break;
                }
                case "Ltu":
                {
                    content.Child = new Lithuania();
                    break;
                }
                case "Lux":
                {
                    content.Child = new Luxembourg();
                    break;
                }
                
                case "Mdg":
                {
                    content.Child = new Madagascar();
                    break;
                }
                case "Mwi":
                {
                    content.Child = new Malawi();
                    break;
                }
                case "Mys":
                {
                    content.Child = new Malaysia();
                    break;
                }

                case "Mdv":
                {
                    content.Child = new Maledives();
                    break;
                }
                
                case "Mli":
                {
                    content.Child = new Mali();
                    break;
                }
                
                case "Mlt":
                {
                    content.Child = new Malta();
                    break;
                }
                
                case "Mar":
                {
                    content.Child = new Morocco();
                    break;
                }
                case "Mhl":
                {
                    content.Child = new MarshallIslands();
                    break;
                }
                case "Mrt":
                {
                    content.Child = new Mauritania();
                    break;
                }
                case "Mus":
                {
                    content.Child = new Mauritius();
                    break;
                }
                case "Mkd":
                {
                    content.Child = new Macedonia();
                    break;
                }
                
                case "Mex":
                {
                    content.Child = new Mexico();
                    break;
                }
                
                case "Fsm":
                {
                    content.Child = new FederatedStatesMicronesia();
                    break;
                }

                case "Mda":
                {
                    content.Child = new Moldova();
                    break;
                }
                
                case "Mco":
                {
                    content.Child = new Monaco();
                    break;
                }

                case "Mng":
                {
                    content.Child = new Mongolia();
                    break;
                }

                case "Mne":
                {
                    content.Child = new Montenegro();
                    break;
                }

                case "Moz":
                {
                    content.Child = new Mozambique();
                    break;
                }

                case "Mmr":
                {
                    content.Child = new Myanmar();
                    break;
                }
                case "Nam":
                {
                    content.Child = new Namibia();
                    break;
                }
                case "Nru":
                {
                    content.Child = new Nauru();
                    break;
                }
                case "Npl":
                {
                    content.Child = new Nepal();
                    break;
                }
                case "Nzl":
                {
                    content.Child = new NewZealand();
                    break;
                }
                
                case "Nic":
                {
                    content.Child = new Nicaragua();
                    break;
                }
                
                case "Nld":
                {
                    content.Child = new Netherlands();
                    break;
                }
                
                case "Ner":
                {
                    content.Child = new Niger();
                    break;
                }
                
                case "Nga":
                {
                    content.Child = new Nigeria();
                    break;
                }
                
                case "Niu":
                {
                    content.Child = new Niue();
                    break;
                }
                
                case "Nor":
                {
                    content.Child = new Norway();
                    break;
                }
                case "Omn":
                {
                    content.Child = new Oman();
                    break;
                }
                case "Aut":
                {
                    content.Child = new Austria();
                    break;
                }
                case "Tls":
                {
                    content.Child = new EastTimor();
                    break;
                }
                case "Pak":
                {
                    content.Child = new Pakistan();
                    break;
                }
                case "Pse":
                {
                    content.Child = new Palestine();
                    break;
                }
                case "Plw":
                {
                    content.Child = new Palau();
                    break;
                }
                case "Pan":
                {
                    content.Child = new Panama();
                    break;
                }
                case "Png":
                {
                    content.Child = new PapuaNewGuinea();
                    break;
                }
                case "Pry":
                {
                    content.Child = new Paraguay();
                    break;
                }
                case "Per":
                {
                    content.Child = new Peru();
                    break;
                }
                case "Phl":
                {
                    content.Child = new Philippines();
                    break;
                }

                case "Pol":
                {
                    content.Child = new Poland();
                    break;
                }
                case "Prt":
                {
                    content.Child = new Portugal();
                    break;
                }
                case "Rwa":
                {
                    content.Child = new Rwanda();
                    break;
                }
                case "Rou":
                {
                    content.Child = new Romania();
                    break;
                }
                case "Rus":
                {
                    content.Child = new Russia();
                    break;
                }
                case "Slb":
                {
                    content.Child = new SolomonIslands();
                    break;
                }
                case "Zmb":
                {
                    content.Child = new Zambia();
                    break;
                }
                case "Wsm":
                {
                    content.Child = new Samoa();
                    break;
                }
                case "Smr":
                {
                    content.Child = new SanMarino();
                    break;
                }
                case "Stp":
                {
                    content.Child = new SaoTomeAndPrincipe();
                    break;
                }
                
                case "Sau":
                {
                    content.Child = new SaudiArabia();
                    break;
                }
                
                case "Swe":
                {
                    content.Child = new Sweden();
                    break;
                }
                
                case "Che":
                {
                    content.Child = new Switzerland();
                    break;
                }
                
                case "Sen":
                {
                    content.Child = new Senegal();
                    break;
                }
                
                case "Srb":
                {
                    content.Child = new Serbia();
                    break;
                }
                case "Syc":
                {
                    content.Child = new Seychelles();
                    break;
                }
                case "Sle":
                {
                    content.Child = new SierraLeone();
                    break;
                }
                case "Zwe":
                {
                    content.Child = new Zimbabwe();
                    break;
                }
                case "Sgp":
                {
                    content.Child = new Singapoore();
                    break;
                }
                case "Svk":
                {
                    content.Child = new Slovakia();
                    break;
                }
                case "Svn":
                {
                    content.Child = new Slovenia();
                    break;
                }
                case "Som":
                {
                    content.Child = new Somalia();
                    break;
                }
                case "Esp":
                {
                    content.Child = new Spain();
                    break;
                }
                case "Lka":
                {
                    content.Child = new SriLanka();
                    break;
                }
                case "Kna":
                {
                    content.Child = new SaintKittsAndNevis();
                    break;
                }
                case "Lca":
                {
                    content.Child = new SaintLucia();
                    break;
                }
                case "Vct":
                {
                    content.Child = new SaintVincentAndTheGrenadines();
                    break;
                }
                case "Zaf":
                {
                    content.Child = new SouthAfrica();
                    break;
                }
                case "Sdn":
                {
                    content.Child = new Sudan();
                    break;
                }
                case "Sos":
                {
                    content.Child = new SouthOssetia();
                    break;
                }
                case "Ssd":
                {
                    content.Child = new SouthSudan();
                    break;
                }
                case "Sur":
                {
                    content.Child = new Suriname();
                    break;
                }
                case "Swz":
                {
                    content.Child = new Swaziland();
                    break;
                }
                case "Syr":
                {
                    content.Child = new Syria();
                    break;
                }
                case "Tjk":
                {
                    content.Child = new Tajikistan();
                    break;
                }
                case "Tza":
                {
                    content.Child = new Tanzania();
                    break;
                }
                case "Tha":
                {
                    content.Child = new Thailand();
                    break;
                }
                case "Tgo":
                {
                    content.Child = new Togo();
                    break;
                }
                case "Ton":
                {
                    content.Child = new Tonga();
                    break;
                }
                case "Tto":
                {
                    content.Child = new TrinidatAndTobago();
                    break;
                }
                case "Tcd":
                {
                    content.Child = new Chad();
                    break;
                }
                case "Cze":
                {
                    content.Child = new CzechRepublic();
                    break;
                }
                case "Tun":
                {
                    content.Child = new Tunesia();
                    break;
                }
                case "Tur":
                {
                    content.Child = new Turkey();
                    break;
                }
                case "Tkm":
                {
                    content.Child = new Turkmenistan();
                    break;
                }
                case "Tuv":
                {
                    content.Child = new Tuvalu();
                    break;
                }
                case "Uga":
                {
                    content.Child = new Uganda();
                    break;
                }
                case "Ukr":
                {
                    content.Child = new Ukraine();
                    break;
                }
                case "Hun":
                {
                    content.Child = new Hungary();
                    break;
                }
                
                case "Ury":
                {
                    content.Child = new Uruguay();
                    break;
                }
                case "Uzb":
                {
                    content.Child = new Uzbekistan();
                    break;
                }
                case "Vut":
                {
                    content.Child = new Vanuatu();
                    break;
                }
                case "Vat":
                {
                    content.Child = new VaticanCity();
                    break;
                }
                case "Ven":
                {
                    content.Child = new Venezuela();
                    break;
                }

                case "Are":
                {
                    content.Child = new UnitedArabEmirates();
                    break;
                }

                // The flag class names below are used as they stand in the Countries namespace,
                // and each case builds its own instance.
                case "Usa":
                {
                    content.Child = new Usa();
                    break;
                }

                case "Gbr":
                {
                    content.Child = new UnitedKingdom();
                    break;
                }
                case "Vnm":
                {
                    content.Child = new Vietnam();
                    break;
                }
                case "Blr":
                {
                    content.Child = new Belarus();
                    break;
                }
                case "Esh":
                {
                    content.Child = new SahrawiArabDemocraticRepublic();
                    break;
                }
                case "Caf":
                {
                    content.Child = new CentralAfricanRepublic();
                    break;
                }
                
                // Empty, null and unlisted codes end here. A new country needs its own case above,
                // or it shows as blank.
                default:
                        
                {
                    // A plain Control with no template draws nothing but still takes the Viewbox
                    // slot. That removes the previous flag, so a changed or cleared code never
                    // leaves a stale flag behind.
                    content.Child = new Control();
                    break;
                }
            }
        }
    }
}
