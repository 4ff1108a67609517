namespace LorroTia.SelneRel.TaxCalculation.Logic.Common
{
	/// <summary>
	/// Common constants of the tax calculation modules.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Prefix of the income asset module.
		/// </summary>
		public const string INCOME_ASSET_MODULE_PREFIX = "tw_ia";

		/// <summary>
		/// Prefix of the providence capital module.
		/// </summary>
		public const string PROVIDENCE_CAPITAL_MODULE_PREFIX = "tw_prc";

		/// <summary>
		/// Prefix of the inheritance gift module.
		/// </summary>
		public const string INHERITANCE_GIFT_MODULE_PREFIX = "tw_ig";

		/// <summary>
		/// Prefix of the profit capital module.
		/// </summary>
		public const string PROFIT_CAPITAL_MODULE_PREFIX = "tw_pc";

		/// <summary>
		/// Name of the progression parameter.
		/// </summary>
		public const string PROGRESSION_PARAMETER = "ProgressionParameter";

		/// <summary>
		/// Name of the ranking parameter.
		/// </summary>
		public const string RANKING_PARAMETER = "RankingParameter";

		/// <summary>
		/// Name of the color palette parameter.
		/// </summary>
		public const string PALETTE_PARAMETER = "ColorPalette";

		/// <summary>
		/// Name of the ranking graphic type parameter.
		/// </summary>
		public const string RANKING_GRAPHIC_TYPE_PARAMETER = "GraphicTypeParameter";

		/// <summary>
		/// Name of the graphic type color palette parameter.
		/// </summary>
		public const string GRAPHIC_TYPE_COLOR_PALETTE_PARAMETER = "GraphicTypeColorPalette";
	}
}
