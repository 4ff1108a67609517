/*
 * Exception thrown when a caller acts on a module the manager has not registered, such as
 * activating it. Constructors that take the module copy its Title, runtime type and Version into
 * properties; the others leave them null. GetObjectData writes those three values into the
 * serialization data under their property names, which it obtains from lambda expressions.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.ModuleHandler.Exceptions
{
  [Serializable]
  public class ModuleNotRegisteredException : ModuleHandlerException
  {
    public string ModuleName { get; private set; }

    public Version ModuleVersion { get; private set; }

    public Type ModuleType { get; private set; }

    public ModuleNotRegisteredException()
      : base()
    {
    }

    public ModuleNotRegisteredException(string message)
      : base(message)
    {
    }

    public ModuleNotRegisteredException(string message, Exception exception)
      : base(message, exception)
    {
    }

    public ModuleNotRegisteredException(ITaxModule module, string message)
      : base(message)
    {
      // The base constructor has already stored the message when this check runs; the check keeps
      // the three properties from being read off a missing module.
      if (module == null)
        throw new ArgumentNullException(nameof(module));

      this.ModuleName = module.Title;
      // GetType gives the module's concrete class, not the ITaxModule interface.
      this.ModuleType = module.GetType();
      this.ModuleVersion = module.Version;
    }

    public ModuleNotRegisteredException(ITaxModule module, string message, Exception innerException)
      : base(message, innerException)
    {
      if (module == null)
        throw new ArgumentNullException(nameof(module));

      this.ModuleName = module.Title;
      this.ModuleType = module.GetType();
      this.ModuleVersion = module.Version;
    }

    protected ModuleNotRegisteredException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue(PropertyHelper<ModuleNotRegisteredException>.GetPropertyName(x => x.ModuleName), this.ModuleName);
      info.AddValue(PropertyHelper<ModuleNotRegisteredException>.GetPropertyName(x => x.ModuleType), this.ModuleType);
      info.AddValue(PropertyHelper<ModuleNotRegisteredException>.GetPropertyName(x => x.ModuleVersion), this.ModuleVersion);
    }
  }
}
