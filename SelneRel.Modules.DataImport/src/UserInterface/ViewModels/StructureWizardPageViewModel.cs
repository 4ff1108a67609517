using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using LorroTia.SelneRel.Modules.DataImport.Logic.Helper;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.StructureWizard;
using LorroTia.SelneRel.Resources;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
	/// <summary>
	/// Shows each domicile of the leading tax payer with its business, real-estate and correction
	/// entries as children, and moves entries between domiciles by drag and drop or up/down
	/// commands. Items is rebuilt from the dossier after every change, so the dossier is the single
	/// source of truth.
	/// </summary>
	public class StructureWizardPageViewModel : WizardPageViewModelBase, IDropTarget
	{
		private readonly Dossier importDossier;

		public ObservableCollection<TopicViewModel> Items { get; set; } = new ObservableCollection<TopicViewModel>();

		public StructureWizardPageViewModel(Dossier importDossier)
		{
			this.importDossier = importDossier;
			Title = Properties.Resources.ImportWizardPageDataStructure;
			BuildDataStructure();
		}

		public void DragOver(IDropInfo dropInfo)
		{
			// Filter to make sure that only topics can be dropped onto topics
			if (dropInfo.Data is TopicViewModel && dropInfo.TargetItem is TopicViewModel)
			{
				dropInfo.Effects = DragDropEffects.Move; // Make it a move rather than a copy
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert; // Add a nice insert line
			}
		}

		public void Drop(IDropInfo dropInfo)
		{
			var originalItem = (TopicViewModel)dropInfo.Data;
			var newParentItem = (TopicViewModel)dropInfo.TargetItem;

			if (originalItem == null || newParentItem == null)
			{
				return;
			}

			var dragCollection = (IList<TopicViewModel>)dropInfo.DragInfo.SourceCollection;
			var dropCollection = (IList<TopicViewModel>)dropInfo.TargetCollection;

			// Parents are found by reference equality of their child collection, so a collection
			// not owned by a top-level item yields null.
			var parentDragTopic = Items.FirstOrDefault(x => x.ChildTopics == dragCollection);
			var parentTargetTopic = Items.FirstOrDefault(x => x.ChildTopics == dropCollection);

			// Dropping directly onto a domicile row has no child collection as target, so the
			// target item itself becomes the new parent.
			if (parentTargetTopic == null)
			{
				var targetItemIndex = Items.IndexOf(newParentItem);
				parentTargetTopic = Items[targetItemIndex];
			}

			// If the source parent cannot be found nothing moves, but the tree is still rebuilt.
			if (parentDragTopic != null && parentTargetTopic != null)
			{
				var dragDomicile = (IncomeDomicile)parentDragTopic.DataObject;
				var dropDomicile = (IncomeDomicile)parentTargetTopic.DataObject;

				MoveItem(originalItem, dragDomicile, dropDomicile);
			}

			BuildDataStructure();
		}

		void IDropTarget.DragEnter(IDropInfo dropInfo)
		{
		}

		void IDropTarget.DragLeave(IDropInfo dropInfo)
		{
		}

		void IDropTarget.DropHint(IDropHintInfo dropHintInfo)
		{
		}

		public override bool OnBeforeGoForward()
		{
			// Empty domiciles are dropped from the dossier before leaving, and the tree is rebuilt
			// so it matches the pruned data.
			DossierHelper.RemoveEmptyDomiciles(importDossier);
			BuildDataStructure();

			return base.OnBeforeGoForward();
		}

		public override void OnActivated()
		{
			// Rebuilt on activation because earlier pages may have changed the dossier.
			BuildDataStructure();
		}

		public void MoveItem(TopicViewModel topicViewModel, bool moveUp)
		{
			var parentTopic = GetParentItem(topicViewModel);

			if (parentTopic == null)
			{
				return;
			}

			var iteratorMove = moveUp ? -1 : 1;

			// The entry moves to the neighbouring domicile, not within its own list, e.g. an entry
			// under domicile 1 moving up lands in domicile 0.
			var indexNew = Items.IndexOf(parentTopic) + iteratorMove;

			// No wrap-around: moving up from the first or down from the last domicile does
			// nothing.
			if (indexNew < 0 || indexNew > Items.Count - 1)
			{
				return;
			}

			var sourceDomicile = parentTopic.DataObject as IncomeDomicile;
			var targetDomicile = Items.ElementAt(indexNew).DataObject as IncomeDomicile;

			MoveItem(topicViewModel, sourceDomicile, targetDomicile);
		}

		public bool CanMoveUp(TopicViewModel topicViewModel)
		{
			var parentTopic = GetParentItem(topicViewModel);

			// An entry without a parent gives IndexOf -1, so moving up is refused.
			return Items.IndexOf(parentTopic) > 0;
		}

		public bool CanMoveDown(TopicViewModel topicViewModel)
		{
			var parentTopic = GetParentItem(topicViewModel);

			// An entry without a parent gives IndexOf -1, which still counts as movable down
			// whenever Items is not empty.
			return Items.IndexOf(parentTopic) < Items.Count - 1;
		}

		public string GetMoveDescription(TopicViewModel topicViewModel, bool moveUp)
		{
			var parentTopic = GetParentItem(topicViewModel);

			var iteratorMove = moveUp ? -1 : 1;

			var indexNew = Items.IndexOf(parentTopic) + iteratorMove;

			// Returns null when there is no neighbouring domicile in that direction.
			if (indexNew < 0 || indexNew > Items.Count - 1)
			{
				return null;
			}

			var newParent = Items.ElementAt(indexNew);

			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.MoveUpDownDescription, newParent.Title);
		}

		/// <summary>
		/// Only the matching entry type is moved; a data object of any other type is left in place,
		/// yet the tree is still rebuilt.
		/// </summary>
		private void MoveItem(TopicViewModel topicViewModel, IncomeDomicile sourceDomicile, IncomeDomicile targetDomicile)
		{
			if (topicViewModel.DataObject is IncomeDetailRealEstate incomeDetailRealEstate)
			{
				DossierHelper.MoveRealestate(incomeDetailRealEstate, sourceDomicile, targetDomicile);
			}
			if (topicViewModel.DataObject is IncomeDetailBusiness incomeDetailBusiness)
			{
				DossierHelper.MoveBusiness(incomeDetailBusiness, sourceDomicile, targetDomicile);
			}
			if (topicViewModel.DataObject is IncomeDetailCorrection incomeDetailCorrection)
			{
				DossierHelper.MoveCorrection(incomeDetailCorrection, sourceDomicile, targetDomicile);
			}
			BuildDataStructure();
		}

		private TopicViewModel GetParentItem(TopicViewModel topicViewModel)
		{
			foreach (var item in Items)
			{
				// SingleOrDefault throws if the same view model appears twice in one child list.
				if (item.ChildTopics.SingleOrDefault(childTopic => childTopic == topicViewModel) != null)
				{
					return item;
				}
			}

			return null;
		}

		private void BuildDataStructure()
		{
			Items.Clear();

			foreach (var incomeDomicile in importDossier.IncomeVariant.TaxPayerLeading.Domiciles)
			{
				var topicDescription = incomeDomicile.Description;
				var area = topicDescription;

				// A stored description suppresses the municipality fallback, and area then holds
				// the description.
				if (string.IsNullOrWhiteSpace(topicDescription))
				{
					var municipality = incomeDomicile.DomicileData?.Municipality;

					if (incomeDomicile.DomicileData != null && incomeDomicile.DomicileData.IsForeignCountry)
					{
						area = Properties.Resources.Foreigncountry;
					}
					else
					{
						area = municipality ?? string.Empty;
					}
				}

				// Only area is formatted here, so a non-empty Description is shown through area;
				// non-main domiciles show just the area text.
				topicDescription = incomeDomicile.IsMainTaxDomicile ? string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.IncomeMainDomicileDescription, area) : area;

				var incomeDomicileTopic = new DomicileTopicViewModel(incomeDomicile, topicDescription, incomeDomicile.DomicileData?.Canton.HasValue == true ? Logic.Mapping.EnumConverter.CantonTypeConverter.Instance.Convert(incomeDomicile.DomicileData.Canton.Value) : (BusinessObjects.CantonType?)null);

				// Children are ordered by type: businesses first, then real estates, then
				// corrections.
				incomeDomicileTopic.ChildTopics.AddRange(incomeDomicile.IncomeDetails.Business.Select(incomeDetailBusiness => new TopicViewModel(this, incomeDetailBusiness, incomeDetailBusiness.Description, Icons.OfficeSmall)));
				incomeDomicileTopic.ChildTopics.AddRange(incomeDomicile.IncomeDetails.RealEstates.Select(incomeDetailRealEstate => new TopicViewModel(this, incomeDetailRealEstate, incomeDetailRealEstate.Description, Icons.HouseSmall)));
				incomeDomicileTopic.ChildTopics.AddRange(incomeDomicile.IncomeDetails.Corrections.Select(incomeDetailCorrection => new TopicViewModel(this, incomeDetailCorrection, incomeDetailCorrection.Description, Icons.IconCorrectionSmall)));

				Items.Add(incomeDomicileTopic);
			}
		}
	}
}
