/*
 * Exposes one Enterprise for editing in WPF. Each text field and the legal form pass straight
 * through to the business object and raise a change for the edited property. Both choice lists are
 * built once at construction: the localized legal forms, and a zip/city list for the current year
 * from DomicileLogic. The selected zip entry is not stored here; the getter looks it up from the
 * enterprise's Zip and Town, and the setter writes both back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel {
	public class EnterpriseViewModel : ViewModelBase {
		#region Constructors

		/// <summary>
		/// Null is rejected because every property reads through Enterprise.
		/// </summary>
		public EnterpriseViewModel(Enterprise enterprise) {
			if(enterprise == null) {
				throw new ArgumentNullException("enterprise");
			}
			this.Enterprise = enterprise;
			this.Initialize();
		}

		#endregion

		#region Properties

		/// <summary>
		///     Gets the available legal forms.
		/// </summary>
		/// <value>The available legal forms.</value>
		public Collection<EnumLocalized<LegalFormType>> AvailableLegalForms { get; private set; }

		public IList<ZipCityViewModel> ZipTownCollection { get; private set; }

		public Enterprise Enterprise { get; private set; }

		public string Name {
			get {
				return this.Enterprise.Name;
			}
			set {
				this.Enterprise.Name = value;
				RaisePropertyChanged(() => Name);
			}
		}

		public string Address {
			get {
				return this.Enterprise.Address;
			}
			set {
				this.Enterprise.Address = value;
				RaisePropertyChanged(() => Address);
			}
		}

		public string Email {
			get {
				return this.Enterprise.Email;
			}
			set {
				this.Enterprise.Email = value;
				RaisePropertyChanged(() => Email);
			}
		}

		public string Fax {
			get {
				return this.Enterprise.Fax;
			}
			set {
				this.Enterprise.Fax = value;
				RaisePropertyChanged(() => Fax);
			}
		}

		public string Phone {
			get {
				return this.Enterprise.Phone;
			}
			set {
				this.Enterprise.Phone = value;
				RaisePropertyChanged(() => Phone);
			}
		}

		public string Website {
			get {
				return this.Enterprise.Website;
			}
			set {
				this.Enterprise.Website = value;
				RaisePropertyChanged(() => Website);
			}
		}

		public LegalFormType SelectedLegalFormType {
			get {
				return this.Enterprise.LegalForm;
			}
			set {
				this.Enterprise.LegalForm = value;
				RaisePropertyChanged(() => SelectedLegalFormType);
			}
		}

		/// <summary>
		/// With no town set, the first list entry is shown as a default, or null for an empty list.
		/// That default is only displayed; Enterprise stays unchanged until the setter runs.
		/// Otherwise the entry matching both Zip and Town is returned, or null if none matches.
		/// </summary>
		public ZipCityViewModel SelectedZipTown {
			get {
				if(this.Enterprise.Town == null) {
					return this.ZipTownCollection.FirstOrDefault();
				}
				else {
					return this.ZipTownCollection.FirstOrDefault(zp => zp.Value.Zip == Enterprise.Zip && zp.Value.City == Enterprise.Town);
				}
			}
			set {
				// A null selection leaves Zip and Town as they are, but the change is still raised
				// so the view re-reads the looked-up entry.
				if(value != null) {
					Enterprise.Town = value.Value.City;
					// The entry's Zip is converted with an explicit int cast before it is stored
					// on the Enterprise.
					Enterprise.Zip = (int)value.Value.Zip;
				}
				RaisePropertyChanged(() => SelectedZipTown);
			}
		}

		#endregion

		#region Methods

		private void Initialize() {
			var localizer = new LegalFormTypeLocalizer();
			this.AvailableLegalForms = new Collection<EnumLocalized<LegalFormType>>(localizer.GetLocalizedEnumList());

			// Loaded for the year of the current clock date and materialized with ToList, so later
			// lookups in the getter do not re-run the query.
			this.ZipTownCollection = global::SelneRel.Modules.Utilities.Calculation.DomicileLogic.Instance.ReloadZipCityList(DateTime.Now.Year).Select(canton => new ZipCityViewModel(canton)).ToList();
		}

		#endregion
	}
}
