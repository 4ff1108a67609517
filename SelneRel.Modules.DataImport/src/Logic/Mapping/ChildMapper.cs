namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
  using System;
  using System.Threading;

  using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

  /// <summary>
  /// Mapper for <see cref="LorroTia.SelneRel.Modules.DataImport.DataModel.Child"/>.
  /// </summary>
  internal class ChildMapper
  {
    /// <summary>
    /// Lazy instance of the mapper.
    /// </summary>
    private static readonly Lazy<ChildMapper> LazyInstance = new Lazy<ChildMapper>(() => new ChildMapper(), LazyThreadSafetyMode.PublicationOnly);

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildMapper"/> class.
    /// </summary>
    private ChildMapper()
    {
    }

    /// <summary>
    /// Gets the instance of the mapper.
    /// </summary>
    public static ChildMapper Instance => LazyInstance.Value;

    /// <summary>
    /// Maps the specified source to the specified target object.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="target">Target object.</param>
    public void Map(BusinessObjects.Child source, DataModel.Child target)
    {
      // Both arguments are checked before anything is written, so a null never leaves a
      // half-filled target.
      if (source == null)
      {
        throw new ArgumentNullException(nameof(source));
      }

      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      target.Firstname = source.Firstname;
      target.Lastname = source.Lastname;
      // A missing gender or denomination stays null instead of being converted.
      target.Gender = source.Gender.HasValue ? GenderTypeConverter.Instance.Convert(source.Gender.Value) : (DataModel.GenderType?)null;
      target.DateOfBirth = source.DateOfBirth;
      target.Denomination = source.Denomination.HasValue ? DenominationTypeConverter.Instance.Convert(source.Denomination.Value) : (DataModel.DenominationType?)null;
      target.EducationUntilAge = source.EducationUntilAge;
      // The habitation type and both parent responsibilities are converted without a null check,
      // unlike gender and denomination.
      target.ChildrenHabitationType = ChildrenHabitationTypeConverter.Instance.Convert(source.HabitationType);
      target.ParentLeadingPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentLeadingPart);
      target.ParentSecondPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentSecondPart);
    }

    /// <summary>
    /// Maps the specified source to the specified target object.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="target">Target object.</param>
    public void Map(DataModel.Child source, BusinessObjects.Child target)
    {
      if (source == null)
      {
        throw new ArgumentNullException(nameof(source));
      }

      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      target.Firstname = source.Firstname;
      target.Lastname = source.Lastname;
      // The reverse direction handles null the same way, so data that goes both ways keeps missing
      // values missing.
      target.Gender = source.Gender.HasValue ? GenderTypeConverter.Instance.Convert(source.Gender.Value) : (BusinessObjects.GenderType?)null;
      target.DateOfBirth = source.DateOfBirth;
      target.Denomination = source.Denomination.HasValue ? DenominationTypeConverter.Instance.Convert(source.Denomination.Value) : (BusinessObjects.DenominationType?)null;
      target.EducationUntilAge = source.EducationUntilAge;
      // The habitation type lives in properties with different names on each side.
      target.HabitationType = ChildrenHabitationTypeConverter.Instance.Convert(source.ChildrenHabitationType);
      target.ParentLeadingPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentLeadingPart);
      target.ParentSecondPart = ChildrenResponsibilityTypeConverter.Instance.Convert(source.ParentSecondPart);
    }
  }
}
