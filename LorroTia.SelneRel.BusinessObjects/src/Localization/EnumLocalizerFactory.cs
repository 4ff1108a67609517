/*
 * Finds the localizer class for an enum type by reflection over this assembly and creates it. The
 * single factory is built on first access to Instance; its filter keeps concrete classes with a
 * public parameterless constructor and is rerun on each lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using System.Reflection;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
  public class EnumLocalizerFactory
  {
    private readonly IEnumerable<Type> types;

    private static EnumLocalizerFactory instance;
    private EnumLocalizerFactory()
    {
      types = GetType().Assembly.GetTypes().Where(type => type.IsClass && !type.IsAbstract && !type.IsInterface && type.BaseType != null
                                                        && type.GetConstructor(Type.EmptyTypes) != null);
    }
    public static EnumLocalizerFactory Instance
    {
      get
      {
        return instance ?? (instance = new EnumLocalizerFactory());
      }
    }

    public EnumLocalizer<T> GetEnumLocalizer<T>() 
    {
      var classType = types.FirstOrDefault(w => typeof(EnumLocalizer<T>).IsAssignableFrom(w));
      if (classType == null)
      {
        return null;
      }
      // Picks the first matching class in GetTypes order and returns a new instance on every call;
      // no match gives null.
      return (EnumLocalizer<T>)Activator.CreateInstance(classType);
    }
  }
}
