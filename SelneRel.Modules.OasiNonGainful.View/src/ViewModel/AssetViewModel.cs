/*
 * Wraps one asset of a variant as an expandable grid row. The editable amounts read and write
 * straight through to the asset business object, and each write runs inside the parent variant's
 * RecalcDelayed scope. The read-only result values come from the matching asset result. When the
 * variant's Result dependency property changes, the matching result is picked again by asset id
 * and both property groups are re-notified. Dispose removes the value-changed handler that the
 * constructor registers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using BusinessObjects = LorroTia.SelneRel.BusinessObjects;
using ResultObjects = LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
	public class AssetViewModel : ViewModelBasePropertyChangedGroup, IDisposable, IExpandableDynamicRow
	{
		/// <summary>
		/// Group names link the attributed properties to the RaisePropertyChangedForGroup calls in
		/// VariantResultsChanged.
		/// </summary>
		private const string RESULT_GROUP = "ResultGroup";
		private const string VIEW_PROPERTIES = "ViewProperties";

		private readonly VariantViewModel variantViewModel;
		private ResultObjects.OasiNonGainfulAssetResult assetResult;

		public event EventHandler<EventArgs> ExpandRequested;
		public event EventHandler<EventArgs> CollapseRequested;

		public BusinessObjects.OasiNonGainfulAsset Asset
		{
			get;
		}

		[PropertyChangedGroup(VIEW_PROPERTIES)]
		public decimal AssetsWithUsufruct
		{
			get
			{
				return Asset.AssetsWithUsufruct;
			}
			set
			{
				// The change notification is raised inside the using block, so it fires before the
				// RecalcDelayed scope is disposed.
				using (variantViewModel.RecalcDelayed())
				{
					Asset.AssetsWithUsufruct = value;
					RaisePropertyChanged(nameof(AssetsWithUsufruct));
				}
			}
		}

		[PropertyChangedGroup(VIEW_PROPERTIES)]
		public decimal RealEstateNetAssets
		{
			get
			{
				return Asset.RealEstateNetAssets;
			}
			set
			{
				using (variantViewModel.RecalcDelayed())
				{
					Asset.RealEstateNetAssets = value;
					RaisePropertyChanged(nameof(RealEstateNetAssets));
				}
			}
		}

		[PropertyChangedGroup(VIEW_PROPERTIES)]
		public decimal SavingsAccounts
		{
			get
			{
				return Asset.SavingsAccounts;
			}
			set
			{
				using (variantViewModel.RecalcDelayed())
				{
					Asset.SavingsAccounts = value;
					RaisePropertyChanged(nameof(SavingsAccounts));
				}
			}
		}

		[PropertyChangedGroup(VIEW_PROPERTIES)]
		public decimal Securities
		{
			get
			{
				return Asset.Securities;
			}
			set
			{
				using (variantViewModel.RecalcDelayed())
				{
					Asset.Securities = value;
					RaisePropertyChanged(nameof(Securities));
				}
			}
		}

		/// <summary>
		/// Nullable manual total stored in Asset.Total, whereas Total below reads the computed
		/// result.
		/// </summary>
		[PropertyChangedGroup(VIEW_PROPERTIES)]
		public decimal? TotalValueOverridden
		{
			get
			{
				return Asset.Total;
			}
			set
			{
				using (variantViewModel.RecalcDelayed())
				{
					Asset.Total = value;
					RaisePropertyChanged(nameof(TotalValueOverridden));
				}
			}
		}

		/// <summary>
		/// Null when no asset result matched; IsTotalOverridden is then false.
		/// </summary>
		[PropertyChangedGroup(RESULT_GROUP)]
		public decimal? Total => assetResult?.Total;

		[PropertyChangedGroup(RESULT_GROUP)]
		public DateTime? DueDate => assetResult?.DueDate;

		[PropertyChangedGroup(RESULT_GROUP)]
		public bool IsTotalOverridden => assetResult?.IsTotalOverriden ?? false;

		public AssetViewModel(
			VariantViewModel variantViewModel,
			BusinessObjects.OasiNonGainfulAsset asset,
			ResultObjects.OasiNonGainfulAssetResult assetResult)
		{
			this.variantViewModel = variantViewModel;
			Asset = asset;
			// May be null until the first result change supplies a match.
			this.assetResult = assetResult;

			SubscribeEvents();
		}

		public void Dispose()
		{
			UnsubscribeEvents();
		}

		public void RequestExpand()
		{
			// A new EventArgs is created on each call; nothing happens without subscribers.
			ExpandRequested?.Invoke(this, new EventArgs());
		}

		public void RequestCollapse()
		{
			CollapseRequested?.Invoke(this, new EventArgs());
		}

		private void SubscribeEvents()
		{
			// Listens to the variant's Result property; the handler stays registered until
			// Dispose.
			DependencyPropertyDescriptor.FromProperty(
				VariantViewModel.ResultProperty, typeof(VariantViewModel))
						.AddValueChanged(variantViewModel, VariantResultsChanged);
		}

		private void UnsubscribeEvents()
		{
			DependencyPropertyDescriptor.FromProperty(
				VariantViewModel.ResultProperty, typeof(VariantViewModel))
						.RemoveValueChanged(variantViewModel, VariantResultsChanged);
		}

		private void VariantResultsChanged(object sender, EventArgs e)
		{
			// A null Result leaves assetResult null; SingleOrDefault throws if two results share
			// this asset's id, and gives null if none matches.
			assetResult = variantViewModel.Result?.AssetResults
				.SingleOrDefault(ass => ass.AssetId == Asset.Id);

			RaisePropertyChangedForGroup(RESULT_GROUP);
			// Input properties are re-notified as well, so bound fields refresh after each
			// recalculation.
			RaisePropertyChangedForGroup(VIEW_PROPERTIES);
		}
	}
}
