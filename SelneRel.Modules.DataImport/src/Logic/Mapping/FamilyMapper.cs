namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
  using System;
  using System.Threading;

  using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

  /// <summary>
  /// Mapper for <see cref="LorroTia.SelneRel.Modules.DataImport.DataModel.Family"/>.
  /// </summary>
  internal class FamilyMapper
  {
    /// <summary>
    /// Lazy instance of the mapper.
    /// </summary>
    private static readonly Lazy<FamilyMapper> LazyInstance = new Lazy<FamilyMapper>(() => new FamilyMapper(), LazyThreadSafetyMode.PublicationOnly);

    /// <summary>
    /// Initializes a new instance of the <see cref="FamilyMapper"/> class.
    /// </summary>
    private FamilyMapper()
    {
    }

    /// <summary>
    /// Gets the instance of the mapper.
    /// </summary>
    public static FamilyMapper Instance => LazyInstance.Value;

    /// <summary>
    /// Maps the specified source to the specified target object.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="target">Target object.</param>
    public void Map(DataModel.Family source, BusinessObjects.Family target)
    {
      // Both arguments are checked before anything is written to the target.
      if (source == null)
      {
        throw new ArgumentNullException(nameof(source));
      }

      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      target.Name = source.Name;
      // Partnership is always converted; only the residence type is treated as optional.
      target.Partnership = PartnershipTypeConverter.Instance.Convert(source.Partnership);
      target.PartnershipSince = source.PartnershipSince;
      // A missing residence type clears the target, so an older value does not survive.
      if (source.ResidenceType.HasValue)
      {
        target.ResidenceType = ResidenceTypeConverter.Instance.Convert(source.ResidenceType.Value);
      }
      else
      {
        target.ResidenceType = null;
      }
    }

    /// <summary>
    /// Maps the specified source to the specified target object.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="target">Target object.</param>
    public void Map(BusinessObjects.Family source, DataModel.Family target)
    {
      if (source == null)
      {
        throw new ArgumentNullException(nameof(source));
      }

      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      target.Name = source.Name;
      target.Partnership = PartnershipTypeConverter.Instance.Convert(source.Partnership);
      target.PartnershipSince = source.PartnershipSince;
      // Same mapping in reverse; keep the two directions matching when fields are added.
      if (source.ResidenceType.HasValue)
      {
        target.ResidenceType = ResidenceTypeConverter.Instance.Convert(source.ResidenceType.Value);
      }
      else
      {
        target.ResidenceType = null;
      }
    }
  }
}
