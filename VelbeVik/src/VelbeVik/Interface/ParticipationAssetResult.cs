/*
 * Carries the outcome of a participation asset calculation: two amounts and a partial-taxation
 * flag, each kept in a private field behind a plain getter and setter with no checks.
 */
namespace VelbeVik.Interface
{
    public class ParticipationAssetResult
    {
        private decimal _asset;
        private decimal _assetReduced;
        /// <summary>
        /// Defaults to false, and both decimals default to zero, until a caller sets them.
        /// </summary>
        private bool _partialTaxation;
        /// <summary>
        /// Доход со льготой
        /// </summary>
        public decimal Asset
        {
            get { return _asset; }
            set { _asset = value; }
        }

        /// <summary>
        /// Доход без льготы
        /// </summary>
        public decimal AssetReduced
        {
            get { return _assetReduced; }
            set { _assetReduced = value; }
        }

        /// <summary>
        /// Частичное налогообложение 
        /// </summary>
        public bool PartialTaxation
        {
            get { return _partialTaxation; }
            set { _partialTaxation = value; }
        }
    }
}
