/*
 * Exposes the user's personal and company contact fields for export, each backed by
 * Properties.Settings.Default. During construction the base class first registers the settings
 * provider and applies any pending upgrade, then Load reads the "CompanyData" entry from
 * CustomerSettingsManager.SharedSetting. If that entry deserializes, its company values replace
 * the local ones and every company setter throws. The instance is created lazily once per process,
 * so the shared company data is read only once and later changes to the shared file are not picked
 * up by this instance.
 */
namespace LorroTia.SelneRel.Config
{
	using System;
	using System.Configuration;
	using System.Threading;
	using LorroTia.SelneRel.BusinessObjects.Export;
	using Properties;

	public class PersonalSettings : SettingsWrapperBase
	{
		private const string COMPANY_DATA = "CompanyData";

		/// <summary>
		/// ExecutionAndPublication makes concurrent first callers share one constructed instance,
		/// so Load runs only once.
		/// </summary>
		private static readonly Lazy<PersonalSettings> LazyInstance = new Lazy<PersonalSettings>(() => new PersonalSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

		/// <summary>
		/// Null when no shared company data was found; that null is what makes company fields
		/// editable and read from local settings.
		/// </summary>
		private CompanySettings sharedCompanySettings;

		private PersonalSettings()
		{
			// The base constructor has already run Initialize at this point, so local settings are
			// registered and upgraded before the shared data is consulted.
			Load();
		}

		public static PersonalSettings Instance
		{
			get { return LazyInstance.Value; }
		}

		[ExportableValue("personalize_salutation")]
		public string PersonalizeSalutation
		{
			get { return Properties.Settings.Default.PersonalizeSalutation; }
			set { Properties.Settings.Default.PersonalizeSalutation = value; }
		}

		[ExportableValue("personalize_title")]
		public string PersonalizeTitle
		{
			get { return Properties.Settings.Default.PersonalizeTitle; }
			set { Properties.Settings.Default.PersonalizeTitle = value; }
		}

		[ExportableValue("personalize_firstname")]
		public string PersonalizeFirstname
		{
			get { return Properties.Settings.Default.PersonalizeFirstname; }
			set { Properties.Settings.Default.PersonalizeFirstname = value; }
		}

		[ExportableValue("personalize_name")]
		public string PersonalizeName
		{
			get { return Properties.Settings.Default.PersonalizeName; }
			set { Properties.Settings.Default.PersonalizeName = value; }
		}

		[ExportableValue("personalize_description")]
		public string PersonalizeDescription
		{
			get { return Properties.Settings.Default.PersonalizeDescription; }
			set { Properties.Settings.Default.PersonalizeDescription = value; }
		}

		[ExportableValue("personalize_phone")]
		public string PersonalizePhone
		{
			get { return Properties.Settings.Default.PersonalizePhone; }
			set { Properties.Settings.Default.PersonalizePhone = value; }
		}

		[ExportableValue("personalize_fax")]
		public string PersonalizeFax
		{
			get { return Properties.Settings.Default.PersonalizeFax; }
			set { Properties.Settings.Default.PersonalizeFax = value; }
		}

		[ExportableValue("personalize_mobile")]
		public string PersonalizeMobile
		{
			get { return Properties.Settings.Default.PersonalizeMobile; }
			set { Properties.Settings.Default.PersonalizeMobile = value; }
		}

		[ExportableValue("personalize_initials")]
		public string PersonalizeInitials
		{
			get { return Properties.Settings.Default.PersonalizeInitials; }
			set { Properties.Settings.Default.PersonalizeInitials = value; }
		}

		/// <summary>
		/// Stored in the CompanyEmail setting rather than a Personalize one, and never overridden
		/// by shared company data because CompanySettings has no email field.
		/// </summary>
		[ExportableValue("personalize_email")]
		public string PersonalizeEmail
		{
			get { return Properties.Settings.Default.CompanyEmail; }
			set { Properties.Settings.Default.CompanyEmail = value; }
		}

		/// <summary>
		/// Callers can check this before assigning a company property to avoid the
		/// InvalidOperationException thrown by the setters.
		/// </summary>
		public bool CompanySettingsEditable
		{
			get { return this.sharedCompanySettings == null; }
		}

		[ExportableValue("company")]
		public string Company
		{
			// Returns the shared value whenever shared data exists, even if that value is null,
			// and only otherwise falls back to the local setting; every company property below
			// follows this pattern.
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.Company;
				}

				return Properties.Settings.Default.Company;
			}

			set
			{
				// Refuses the write when shared data exists, because the getter would keep
				// returning the shared value and the local change would be invisible.
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				// Only changes the in-memory settings; nothing is written to disk until the
				// inherited Save is called.
				Properties.Settings.Default.Company = value;
			}
		}

		[ExportableValue("company_address")]
		public string CompanyAddress
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyAddress;
				}

				return Properties.Settings.Default.CompanyAddress;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyAddress = value;
			}
		}

		[ExportableValue("company_zip")]
		public string CompanyZip
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyZip;
				}

				return Properties.Settings.Default.CompanyZip;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyZip = value;
			}
		}

		[ExportableValue("company_city")]
		public string CompanyCity
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyCity;
				}

				return Properties.Settings.Default.CompanyCity;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyCity = value;
			}
		}

		[ExportableValue("company_country")]
		public string CompanyCountry
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyCountry;
				}

				return Properties.Settings.Default.CompanyCountry;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyCountry = value;
			}
		}

		[ExportableValue("company_phone")]
		public string CompanyPhone
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyPhone;
				}

				return Properties.Settings.Default.CompanyPhone;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyPhone = value;
			}
		}

		[ExportableValue("company_fax")]
		public string CompanyFax
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyFax;
				}

				return Properties.Settings.Default.CompanyFax;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyFax = value;
			}
		}

		/// <summary>
		/// A shared file whose company data lacks a homepage yields null here rather than the local
		/// homepage, since fields are not merged individually.
		/// </summary>
		[ExportableValue("company_homepage")]
		public string CompanyHomepage
		{
			get
			{
				if (this.sharedCompanySettings != null)
				{
					return this.sharedCompanySettings.CompanyHomepage;
				}

				return Properties.Settings.Default.CompanyHomepage;
			}

			set
			{
				if (!CompanySettingsEditable)
				{
					throw new System.InvalidOperationException(Resources.ExceptionTextSharedSettingsNotEditable);
				}

				Properties.Settings.Default.CompanyHomepage = value;
			}
		}

		/// <summary>
		/// Supplies the base class with the settings object it registers the provider on, upgrades
		/// and saves.
		/// </summary>
		protected override ApplicationSettingsBase Settings
		{
			get { return Properties.Settings.Default; }
		}

		/// <summary>
		/// Backs the base class's one-time upgrade check; the base resets it to false and saves
		/// right after upgrading.
		/// </summary>
		protected override bool UpgradeRequired
		{
			get { return Properties.Settings.Default.UpgradeRequired; }

			set { Properties.Settings.Default.UpgradeRequired = value; }
		}


		private void Load()
		{
			CompanySettings tempCompanySettings;

			// Returns false on a missing key, blank value or failed deserialization, and also when
			// no SharedSettingsFullPath is configured, leaving sharedCompanySettings null and the
			// company fields editable.
			if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(COMPANY_DATA, out tempCompanySettings))
			{
				this.sharedCompanySettings = tempCompanySettings;
			}
		}
	}
}
