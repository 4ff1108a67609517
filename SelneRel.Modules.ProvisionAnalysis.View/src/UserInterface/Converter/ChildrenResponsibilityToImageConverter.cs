using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Converter
{
	/// <summary>
	/// Chooses the family-relation icon from the custody modes of two children; both values are
	/// required.
	/// </summary>
	public class ChildrenResponsibilityToImageConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null)
			{
				throw new ArgumentNullException();
			}

			// Exactly two bound values are expected, in the order child 1, child 2.
			if (values.Length != 2)
			{
				throw new ArgumentException();
			}

			ChildrenResponsibilityType? child1Mode = values[0] as ChildrenResponsibilityType?;

			if (child1Mode == null)
			{
				throw new ArgumentException();
			}

			ChildrenResponsibilityType? child2Mode = values[1] as ChildrenResponsibilityType?;

			if (child2Mode == null)
			{
				throw new ArgumentException();
			}

			// Full and Half are treated alike: Full or Half on both sides, in any pairing such as
			// Full and Half, gives the normal icon.
			if (child1Mode == ChildrenResponsibilityType.Full
				&& child2Mode == ChildrenResponsibilityType.Full)
			{
				return Icons.IconChildFamilyRelationNormal;
			}

			if ((child1Mode == ChildrenResponsibilityType.Half
				&& (child2Mode == ChildrenResponsibilityType.Full || child2Mode == ChildrenResponsibilityType.Half))
				|| (child1Mode == ChildrenResponsibilityType.Full && child2Mode == ChildrenResponsibilityType.Half))
			{
				return Icons.IconChildFamilyRelationNormal;
			}

			// Child 2 None with child 1 Full or Half gives the leading icon.
			if (child1Mode == ChildrenResponsibilityType.Full || 
				child1Mode == ChildrenResponsibilityType.Half)
			{
				if (child2Mode == ChildrenResponsibilityType.None)
				{
					return Icons.IconChildFamilyRelationLeading;
				}
			}

			// The mirrored case, child 1 None, gives the second icon.
			if (child2Mode == ChildrenResponsibilityType.Full || 
				child2Mode == ChildrenResponsibilityType.Half)
			{
				if (child1Mode == ChildrenResponsibilityType.None)
				{
					return Icons.IconChildFamilyRelationSecond;
				}
			}

			if (child1Mode == ChildrenResponsibilityType.None
				&& child2Mode == ChildrenResponsibilityType.None)
			{
				return Icons.IconChildFamilyRelationNone;
			}

			// Reached for any other mode value, such as Mixed.
			throw new InvalidOperationException();
		}

		[ExcludeFromCodeCoverage]
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
