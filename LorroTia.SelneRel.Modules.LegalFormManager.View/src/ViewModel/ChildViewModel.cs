/*
 * Wraps one Child business object for an editable WPF row. Each editable property reads and writes
 * straight through to the Child and raises change notifications for the bindings. The row is tied
 * to a FamilyViewModel: it listens to the family's property changes so it can copy the family name
 * into the child's last name. Its remove command takes the child out of both the repository's
 * family and the parent's Children collection. The localized option lists for the combo boxes are
 * built once, in Initialize. Dispose detaches the handler from the parent's event, so it must be
 * called when the row goes away.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.LegalFormManager.View.Properties;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel {
	public class ChildViewModel : ViewModelBase, IDisposable, IExpandableDynamicRow {
		#region Fields

		/// <summary>
		/// Owning family view model, kept so the row can reach the family's children collection and
		/// manager on removal and can unsubscribe in Dispose.
		/// </summary>
		private readonly FamilyViewModel parent;

		#endregion

		#region Constructors

		/// <exception cref="ArgumentNullException">
		/// <paramref name="child" /> is <c>null</c></exception>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="parent" /> is <c>null</c></exception>
		public ChildViewModel(Child child, FamilyViewModel parent) {
			// Both arguments are checked before anything is stored, so a failed call leaves no
			// handler attached to the parent.
			if(child == null) {
				throw new ArgumentNullException("child");
			}
			if(parent == null) {
				throw new ArgumentNullException("parent");
			}

			this.parent = parent;

			// Once subscribed, the parent keeps this object reachable until Dispose removes the
			// handler.
			this.parent.PropertyChanged += this.ParentPropertyChanged;

			Child = child;
			this.Initialize();
		}

		#endregion

		#region Enums

		#endregion

		#region Constants

		#endregion

		#region Delegates

		#endregion

		#region Static Properties

		#endregion

		#region Properties

		/// <summary>
		///     Gets the firstname
		/// </summary>
		/// <value>
		///     The firstname
		/// </value>
		public string Firstname {
			get {
				return Child.Firstname;
			}
			set {
				Child.Firstname = value;
				RaisePropertyChanged(() => Firstname);
				// ChildSummary is derived from Firstname, so its binding must be told to refresh
				// as well.
				RaisePropertyChanged(() => ChildSummary);
			}
		}

		public string Lastname {
			get {
				return Child.Lastname;
			}
			set {
				Child.Lastname = value;
				RaisePropertyChanged(() => Lastname);
			}
		}

		public Collection<EnumLocalized<GenderType>> AvailableGenders { get; private set; }

		public GenderType? SelectedGender {
			get {
				return Child.Gender;
			}
			set {
				Child.Gender = value;
				RaisePropertyChanged(() => SelectedGender);
			}
		}

		public DateTime? DateOfBirth {
			get {
				return Child.DateOfBirth;
			}
			set {
				Child.DateOfBirth = value;
				RaisePropertyChanged(() => DateOfBirth);
				// The summary shows the birth year, so it changes along with the date.
				RaisePropertyChanged(() => ChildSummary);
			}
		}

		public Collection<EnumLocalized<ChildrenResponsibilityType>> AvailableResponsibilities { get; private set; }

		public ChildrenResponsibilityType SelectedLeadingPart {
			get {
				return Child.ParentLeadingPart;
			}
			set {
				Child.ParentLeadingPart = value;
				// Setting one parent's share may rewrite the other share inside Child, so both
				// properties are raised below.
				this.SetSelectedLeadingPartValue(value);
				RaisePropertyChanged(() => SelectedLeadingPart);
				RaisePropertyChanged(() => SelectedSecondPart);
			}
		}

		public ChildrenResponsibilityType SelectedSecondPart {
			get {
				return Child.ParentSecondPart;
			}
			set {
				Child.ParentSecondPart = value;
				// Same adjustment seen from the second parent's side; passing false makes the
				// leading share the one that may be rewritten.
				this.SetSelectedLeadingPartValue(value, false);
				RaisePropertyChanged(() => SelectedSecondPart);
				RaisePropertyChanged(() => SelectedLeadingPart);
			}
		}

		public int EducationUntilAge {
			get {
				return Child.EducationUntilAge;
			}
			set {
				// Stores what CommonHelper.GetValidEducationUntilAge returns for the input, not
				// the input itself, and raises the change so the view reads the stored value back.
				Child.EducationUntilAge = CommonHelper.GetValidEducationUntilAge(value);
				RaisePropertyChanged(() => EducationUntilAge);
			}
		}

		public Collection<EnumLocalized<ChildrenHabitationType>> AvailableHabitations { get; private set; }

		public ChildrenHabitationType SelectedHabitation {
			get {
				return Child.HabitationType;
			}
			set {
				Child.HabitationType = value;
				RaisePropertyChanged(() => SelectedHabitation);
			}
		}

		public Collection<EnumLocalized<DenominationType>> AvailableDenominations { get; private set; }

		public DenominationType? SelectedDenomination {
			get {
				return Child.Denomination;
			}
			set {
				Child.Denomination = value;
				RaisePropertyChanged(() => SelectedDenomination);
			}
		}

		public Child Child { get; private set; }

		public string ChildSummary {
			get {
				return this.GetChildSummary();
			}
		}

		public DataTemplate TooltipTemplate {
			get {
				return InfoTooltipObject.GetDataTemplate();
			}
		}

		public object ChildrenDenominationOmittedTooltip {
			get {
				string body = Resources.TooltipTextChildrenDenominationOmittedTooltipText;
				// A new warning tooltip object is built on every read, from the resource title and
				// body text.
				return InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Warning, Resources.TooltipTextChildrenDenominationOmittedTooltipTitle, body);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds each option list from its localizer once per row. Mixed is then removed from the
		/// responsibility list, so neither share's combo box offers it.
		/// </summary>
		private void Initialize() {
			var denominationLocalizer = new DenominationTypeLocalizer();
			this.AvailableDenominations = new Collection<EnumLocalized<DenominationType>>(denominationLocalizer.GetLocalizedEnumList());

			var genderLocalizer = new GenderTypeLocalizer();
			this.AvailableGenders = new Collection<EnumLocalized<GenderType>>(genderLocalizer.GetLocalizedEnumList());

			var habitationTypeLocalizer = new ChildrenHabitationTypeLocalizer();
			this.AvailableHabitations = new Collection<EnumLocalized<ChildrenHabitationType>>(habitationTypeLocalizer.GetLocalizedEnumList());

			var responsibilityTypeLocalizer = new ChildrenResponsibilityTypeLocalizer();
			this.AvailableResponsibilities = new Collection<EnumLocalized<ChildrenResponsibilityType>>(responsibilityTypeLocalizer.GetLocalizedEnumList());
			// The loop stops right after the removal; continuing would enumerate a collection that
			// was just modified, which throws.
			foreach(var el in this.AvailableResponsibilities) {
				if(el.Value == ChildrenResponsibilityType.Mixed) {
					this.AvailableResponsibilities.Remove(el);
					break;
				}
			}
		}

		private void ParentPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only a change of FamilyName is handled; the new name overwrites the child's Lastname
			// through the property setter.
			if(e.PropertyName == PropertyHelper<FamilyViewModel>.GetPropertyName(p => p.FamilyName)) {
				Lastname = parent.FamilyName;
				RaisePropertyChanged(() => Lastname);
			}
		}

		/// <summary>
		/// Keeps the two shares consistent after one of them is set; leading says which side was
		/// set. Full on one side forces the other side to None. Half on one side turns a Full on
		/// the other side into Half and leaves None or Half alone. Any other value changes nothing.
		/// Example: with leading Full and second None, setting second to Half also turns leading
		/// into Half.
		/// </summary>
		private void SetSelectedLeadingPartValue(ChildrenResponsibilityType childrenResponsibility, bool leading = true) {
			switch(childrenResponsibility) {
				case ChildrenResponsibilityType.Full:
					if(leading) {
						Child.ParentSecondPart = ChildrenResponsibilityType.None;
					}
					else {
						Child.ParentLeadingPart = ChildrenResponsibilityType.None;
					}
					break;
				case ChildrenResponsibilityType.Half:
					if(leading) {
						ChildrenResponsibilityType secondChildResp = Child.ParentSecondPart;
						if(secondChildResp == ChildrenResponsibilityType.Full) {
							Child.ParentSecondPart = ChildrenResponsibilityType.Half;
						}
					}
					else {
						ChildrenResponsibilityType leadingChildResp = Child.ParentLeadingPart;
						if(leadingChildResp == ChildrenResponsibilityType.Full) {
							Child.ParentLeadingPart = ChildrenResponsibilityType.Half;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Example: Firstname Anna with a 2015 birth date fills ChildNameYearTemplate with Anna and
		/// 2015. With no name the result is just 2015. With no date it is the name alone, or an
		/// empty string when the name is null too.
		/// </summary>
		private string GetChildSummary() {
			string result = this.Firstname ?? string.Empty;
			if(this.DateOfBirth != null) {
				if(string.IsNullOrEmpty(result)) {
					result = this.DateOfBirth.Value.Year.ToString(CultureInfo.CurrentCulture);
				}
				else {
					result = string.Format(CultureInfo.CurrentCulture, Resources.ChildNameYearTemplate, result, this.DateOfBirth.Value.Year);
				}
			}
			return result;
		}

		#region IDisposable

		/// <summary>
		///     Performs application-defined tasks associated with freeing, releasing, or
		///     resetting unmanaged resources.
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///     Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		///     <c>True</c> to release both managed and unmanaged resources;
		///     <c>false</c> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing) {
			// Called with false, nothing is released, because the only cleanup here concerns a
			// managed event.
			if(!disposing) {
				return;
			}
			// Detaching lets the parent drop this row and stops family name changes from reaching
			// a removed child.
			this.parent.PropertyChanged -= this.ParentPropertyChanged;
		}

		#endregion

		#endregion

		#region Commands

		private ICommand removeChildCommand;

		/// <summary>Gets the remove child command.</summary>
		/// <value>The remove child command.</value>
		public ICommand RemoveChildCommand {
			get {
				// The command is created on first read and cached, so bindings always receive the
				// same instance.
				return this.removeChildCommand ?? (this.removeChildCommand = new RelayCommand(param => this.RemoveChild()));
			}
		}

		/// <summary>
		/// Removes the child from the stored family first and then the row from the view. The add
		/// button is enabled when at most 20 rows remain; for example, 21 rows before removal leave
		/// 20, which enables it. The manager is then told, so IsChildrenEmpty is re-read.
		/// </summary>
		private void RemoveChild() {
			Repository.Instance.FamilyHelper.RemoveChildFromFamily(parent.Family, Child);
			parent.Children.Remove(this);
			parent.IsChildAddButtonEnabled = parent.Children.Count <= 20;

			this.parent.FamilyManagerViewModel.NotifyChildrenCountChanged();
		}

		#endregion

		#region IExpandableDynamicRow

		/// <summary>Occurs when the row requests an expansion.</summary>
		public event EventHandler<EventArgs> ExpandRequested;

		/// <summary>Occurs when the row requests a collapse.</summary>
		public event EventHandler<EventArgs> CollapseRequested;

		/// <summary>Called when expansion has been requested.</summary>
		internal void OnExpandRequested() {
			// The handler is copied to a local, so an unsubscribe between the null check and the
			// call cannot lead to a null invocation.
			var expandRequested = this.ExpandRequested;
			if(expandRequested != null) {
				expandRequested(this, new EventArgs());
			}
		}

		/// <summary>Called when collapse has been requested.</summary>
		internal void OnCollapseRequested() {
			// Same local copy as in OnExpandRequested, for the collapse event.
			var collapseRequested = this.CollapseRequested;
			if(collapseRequested != null) {
				collapseRequested(this, new EventArgs());
			}
		}

		#endregion
	}
}
