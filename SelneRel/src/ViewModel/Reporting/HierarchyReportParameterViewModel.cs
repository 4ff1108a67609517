/*
 * Shows a report parameter whose choices form a tree, lets the user pick one selectable node, and
 * reports that node's tag as the parameter value. Initialize turns each
 * ReportParameterHierarchyObject in the definition's AvailableListObjects into a
 * ToggleTreeViewItem tree held in Selectables. The constructor then preselects the item matching
 * the definition's current value or, for a required parameter, the first selectable item.
 * FindSelectedObject searches the source hierarchy by integer tag, while FindTreeItem searches the
 * built tree, so Initialize must run before any selection is resolved.
 */
namespace LorroTia.SelneRel.ViewModel.Reporting
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using DevExpress.Mvvm;
	using LorroTia.EvriVia.WpfControls.CustomControls;
	using LorroTia.SelneRel.ReportingInterfaces.Definition;
	using LorroTia.SelneRel.ReportingInterfaces.Parameter;

	using ExCodeAnalysis = System.Diagnostics.CodeAnalysis;

	public class HierarchyReportParameterViewModel : ReportParameterViewModelBase
	{
		#region Member Variables

		private ToggleTreeViewItem selectedValue;

		#endregion

		#region Properties

		[ExCodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		
		public ToggleTreeViewItem SelectedValue
		{
			get { return selectedValue; }
			set
			{
				var existing = selectedValue;
				// A non-null value is taken only if it is selectable, so picking a grouping node
				// leaves the selection unchanged; null is taken only when it clears an existing
				// selection.
				if ((value != null && value.IsSelectable) || (value == null && existing != null))
				{
					selectedValue = value;
					RaisePropertyChanged(nameof(SelectedValue));
				}
			}
		}

		[ExCodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public ObservableCollection<ToggleTreeViewItem> Selectables { get; private set; }

		public IEnumerable<KeyValuePair<string, object>> DependantValues
		{
			get
			{
				// Only integer tags are looked up; no selection, any other tag type, or an id not
				// found in the source hierarchy gives an empty list.
				if (SelectedValue?.Tag is int selectedId)
				{
					var found = FindSelectedObject(selectedId, Parameter.AvailableListObjects);
					if (found != null)
					{
						return found.DependantValues;
					}
				}
				return new List<KeyValuePair<string, object>>();
			}
		}

		#endregion

		#region Constructors

		public HierarchyReportParameterViewModel()
		{
			Selectables = new ObservableCollection<ToggleTreeViewItem>();
			Initialize();
		}

		public HierarchyReportParameterViewModel(
			CustomReportParameterDefinition parameter)
			: base(parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException(nameof(parameter));
			}
			Selectables = new ObservableCollection<ToggleTreeViewItem>();
			Initialize();

			if (parameter.CurrentValue != null)
			{
				// If nothing matches, FindTreeItem returns null, and the setter ignores it because
				// no selection exists yet.
				SelectedValue = FindTreeItem(parameter.CurrentValue);
			}
			else if (ParameterType == ReportParameterType.Required && Selectables.Count > 0)
			{
				SelectedValue = FirstSelectable();
			}
		}

		#endregion

		#region Public Methods

		public override CustomReportParameterValue GetParameterValue()
		{
			// SelectedValue is dereferenced directly, so a selection must exist before this is
			// called.
			return new CustomReportParameterValue {
				ParameterKey = Parameter.ParameterKey, ParameterValue = SelectedValue.Tag,
				ProcessingStep = Parameter.ProcessingStep };
		}

		#endregion

		#region Member Functions

		private ToggleTreeViewItem FirstSelectable()
		{
			foreach (var item in Selectables)
			{
				// ChildrenOf lists the root before its descendants, so the first selectable node
				// in depth-first order wins; for example, an unselectable root A with a selectable
				// child B gives B.
				var selectedChild = ChildrenOf(item).FirstOrDefault(itm => itm.IsSelectable);
				if (selectedChild != null)
				{
					return selectedChild;
				}
			}
			return Selectables.FirstOrDefault(item => item.IsSelectable);
		}

		/// <summary>
		/// Yields the root, then every descendant in depth-first pre-order, recursing through
		/// Items.
		/// </summary>
		public IEnumerable<ToggleTreeViewItem> ChildrenOf(ToggleTreeViewItem root) 
		{
			yield return root;
			foreach (ToggleTreeViewItem child in root.Items)
			{
				foreach (ToggleTreeViewItem item in ChildrenOf(child))
				{
					yield return item;
				}
			}
		}

		private void Initialize()
		{
			Selectables.Clear();

			if (Parameter != null)
			{
				foreach (var item in Parameter.AvailableListObjects)
				{
					// Entries whose value is not a hierarchy object are skipped; the entry key
					// becomes the root header, while nested nodes use their Name.
					if (item.Value is ReportParameterHierarchyObject parentObject)
					{
						var parent = new ToggleTreeViewItem
						{
							Header = item.Key,
							IsSelectable = parentObject.IsSelectable,
							Tag = parentObject.Tag
						};
						foreach (var childObject in parentObject.Children)
						{
							parent.Items.Add(GetChildItem(childObject));
						}
						Selectables.Add(parent);
					}
				}
			}
			RaisePropertyChanged(() => Selectables);
		}

		private ToggleTreeViewItem GetChildItem(ReportParameterHierarchyObject parent)
		{
			var item = new ToggleTreeViewItem
			{
				Header = parent.Name,
				IsSelectable = parent.IsSelectable,
				Tag = parent.Tag
			};
			foreach (var childObject in parent.Children)
			{
				item.Items.Add(GetChildItem(childObject));
			}
			return item;
		}

		private ReportParameterHierarchyObject FindSelectedObject(int objectId, IEnumerable<KeyValuePair<string, object>> searched)
		{
			var searchList = searched.Select(kvp => kvp.Value).OfType<ReportParameterHierarchyObject>();
			return FindSelectedObject(objectId, searchList);
		}

		private ReportParameterHierarchyObject FindSelectedObject(int objectId, IEnumerable<ReportParameterHierarchyObject> searched)
		{
			ReportParameterHierarchyObject found = null;
			foreach (var item in searched)
			{
				// A node with a matching tag that is not selectable does not count, and a node's
				// children are searched only when the node itself does not match.
				if (item.IsSelectable && (item.Tag is int) && (int)item.Tag == objectId)
				{
					found = item;
				}
				else if (item.Children.Any())
				{
					found = FindSelectedObject(objectId, item.Children);
				}
				if (found != null)
				{
					break;
				}
			}
			return found;
		}

		private ToggleTreeViewItem FindTreeItem(object valueObject)
		{
			if (valueObject is ReportParameterHierarchyObject reportParameter)
			{
				return FindTreeItem(reportParameter, Selectables);
			}
			if (valueObject is KeyValuePair<string, ReportParameterHierarchyObject> selectedValue)
			{
				if (!string.IsNullOrEmpty(selectedValue.Key) && selectedValue.Value != null)
				{
					return FindTreeItem(selectedValue.Value);
				}
			}
			// Any other value is turned into text; if it parses as an integer id, for example 12
			// or "12", it is resolved in the source hierarchy and then mapped back to a tree item.
			if (int.TryParse(valueObject.ToString(), out var valueId))
			{
				var foundObject = FindSelectedObject(valueId, Parameter.AvailableListObjects);
				return foundObject != null ? FindTreeItem(foundObject) : null;
			}
			return null;
		}

		private ToggleTreeViewItem FindTreeItem(
			ReportParameterHierarchyObject searchValue,
			IEnumerable<ToggleTreeViewItem> searched)
		{
			foreach (var item in searched)
			{
				// Tags are compared with Equals, so a boxed 5 matches another boxed 5; a
				// selectable node reached here must have a non-null Tag.
				if (item.IsSelectable && item.Tag.Equals(searchValue.Tag))
				{
					return item;
				}
				var searchResult = FindTreeItem(searchValue, item.Items.OfType<ToggleTreeViewItem>());
				if (searchResult != null)
				{
					return searchResult;
				}
			}
			return null;
		}

		#endregion
	}
}
