using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.ModuleHandler
{
    /// <summary>
    /// Finds the instantiable types that can be assigned to a given type.
    /// </summary>
    public interface ITypeLocator
    {
        IEnumerable<Type> LocateTypes(Type assignableType);
    }
}
