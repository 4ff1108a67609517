using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;

/// <summary>
/// The data source of the inheritance and gift tax variants.
/// </summary>
internal class InheritanceGiftVariantLogic : ProcessorDataSource<WrappedBusinessObject<InheritanceGiftVariant>, VariantResultWrapper<InheritanceGiftVariantResult>>
{
   #region Fields

   /// <summary>
   /// Created lazily by Instance without locking, so concurrent first access can construct more
   /// than one instance.
   /// </summary>
   private static InheritanceGiftVariantLogic _instance;

   #endregion Fields

   #region Properties

   /// <summary>
   /// Gets the single instance.
   /// </summary>
   public static InheritanceGiftVariantLogic Instance
   {
      get
      {
         if (_instance == null)
            _instance = new InheritanceGiftVariantLogic();

         return _instance;
      }
   }

   #endregion Properties

   #region Constructors

   /// <summary>
   /// The key "tw_ig" is passed to the base data source.
   /// </summary>
   private InheritanceGiftVariantLogic() : base("tw_ig")
   {
   }

   #endregion Constructors

   #region Methods

   /// <summary>
   /// Processes the specified variant.
   /// </summary>
   /// <param name="variant">The wrapped variant.</param>
   protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<InheritanceGiftVariant> variant)
   {
   }

   #endregion Methods
}
