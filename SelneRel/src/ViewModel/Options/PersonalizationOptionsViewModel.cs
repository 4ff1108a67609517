using System.Windows;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.ViewModel.Options
{
	/// <summary>
	/// The viewmodel for the options page about personalization
	/// </summary>
	public class PersonalizationOptionsViewModel : DependencyObject
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonalizationOptionsViewModel" /> class.
		/// </summary>
		public PersonalizationOptionsViewModel()
		{
            // Load runs in the constructor, so the fields reflect the stored settings as soon as
            // the page exists. The properties raise no change notifications, so edits made in the
            // settings afterwards do not reach the view.
            Load();
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		public string Title { get; set; }

        /// <summary>
        /// Gets or sets the salutation.
        /// </summary>
        public string Salutation { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

		/// <summary>
		/// Gets or sets the company.
		/// </summary>
		public string Company { get; set; }

		/// <summary>
		/// Gets or sets the e-mail.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		public string Address { get; set; }

		/// <summary>
		/// Gets or sets the zip.
		/// </summary>
		public string Zip { get; set; }

		/// <summary>
		/// Gets or sets the city.
		/// </summary>
		public string City { get; set; }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        public string Country { get; set; }

		/// <summary>
		/// Gets or sets the private phone.
		/// </summary>
		public string PrivatePhone { get; set; }

		/// <summary>
		/// Gets or sets the business phone.
		/// </summary>
		public string BusinessPhone { get; set; }

		/// <summary>
		/// Gets or sets the mobile phone
		/// </summary>
		public string MobilePhone { get; set; }

		/// <summary>
		/// Gets or sets the business fax.
		/// </summary>
		public string BusinessFax { get; set; }

		/// <summary>
		/// Gets or sets the private fax.
		/// </summary>
		public string PrivateFax { get; set; }

		/// <summary>
		/// Gets or sets the homepage.
		/// </summary>
		public string Homepage { get; set; }

        /// <summary>
        /// Gets or sets the initials.
        /// </summary>
        public string Initials { get; set; }

		/// <summary>
		/// Gets a value indicating whether the company settings are editable or not.
		/// </summary>
		public bool CompanySettingEditable { get; private set; }

        #endregion

        #region Logic

        /// <summary>
        /// Saves the settings.
        /// </summary>
        public void Save()
		{
			PersonalSettings.Instance.PersonalizeSalutation = Salutation;
			PersonalSettings.Instance.PersonalizeTitle = Title;
			PersonalSettings.Instance.PersonalizeFirstname = FirstName;
			PersonalSettings.Instance.PersonalizeName = Name;
			PersonalSettings.Instance.PersonalizeDescription = Description;
			PersonalSettings.Instance.PersonalizePhone = PrivatePhone;
			PersonalSettings.Instance.PersonalizeFax = PrivateFax;
			PersonalSettings.Instance.PersonalizeMobile = MobilePhone;
			PersonalSettings.Instance.PersonalizeInitials = Initials;
			PersonalSettings.Instance.PersonalizeEmail = Email;
			// Personal fields are always written. The company fields, which map to Address, Zip,
			// City, Country, BusinessPhone, BusinessFax and Homepage, are written only when the
			// settings allow editing, so changes to them are otherwise discarded.
			if (PersonalSettings.Instance.CompanySettingsEditable)
			{
				PersonalSettings.Instance.Company = Company;
				PersonalSettings.Instance.CompanyAddress = Address;
				PersonalSettings.Instance.CompanyZip = Zip;
				PersonalSettings.Instance.CompanyCity = City;
				PersonalSettings.Instance.CompanyCountry = Country;
				PersonalSettings.Instance.CompanyPhone = BusinessPhone;
				PersonalSettings.Instance.CompanyFax = BusinessFax;
				PersonalSettings.Instance.CompanyHomepage = Homepage;
			}

			// All assignments above are made in memory. Only this call persists them.
			PersonalSettings.Instance.Save();
		}

		/// <summary>
		/// Loads the options off the config file.
		/// </summary>
		private void Load()
		{
			Salutation = PersonalSettings.Instance.PersonalizeSalutation;
			Title = PersonalSettings.Instance.PersonalizeTitle;
			FirstName = PersonalSettings.Instance.PersonalizeFirstname;
			Name = PersonalSettings.Instance.PersonalizeName;
			Description = PersonalSettings.Instance.PersonalizeDescription;
			PrivatePhone = PersonalSettings.Instance.PersonalizePhone;
			PrivateFax = PersonalSettings.Instance.PersonalizeFax;
			MobilePhone = PersonalSettings.Instance.PersonalizeMobile;
			Initials = PersonalSettings.Instance.PersonalizeInitials;
			Email = PersonalSettings.Instance.PersonalizeEmail;
			// Company values are loaded even when they are not editable, so the page can still
			// display them.
			Company = PersonalSettings.Instance.Company;
			Address = PersonalSettings.Instance.CompanyAddress;
			Zip = PersonalSettings.Instance.CompanyZip;
			City = PersonalSettings.Instance.CompanyCity;
			Country = PersonalSettings.Instance.CompanyCountry;
			BusinessPhone = PersonalSettings.Instance.CompanyPhone;
			BusinessFax = PersonalSettings.Instance.CompanyFax;
			Homepage = PersonalSettings.Instance.CompanyHomepage;
				// Editability is read once at load. Save checks the settings flag again rather
				// than this property.
				CompanySettingEditable  = PersonalSettings.Instance.CompanySettingsEditable;
		}

		#endregion Logic
	}
}
