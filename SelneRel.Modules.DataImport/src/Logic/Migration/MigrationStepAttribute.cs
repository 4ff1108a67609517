using System;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration
{
  /// <summary>
  /// Attribute to mark migration classes and define their version.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  sealed class MigrationStepAttribute : System.Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MigrationStepAttribute"/> class, with the specified version.
    /// </summary>
    /// <param name="version">Version of the migration step.</param>
    public MigrationStepAttribute(int version)
    {
      // The version decides where the step runs in the ascending order used by Migrate.
      this.Version = version;
    }

    /// <summary>
    /// Gets the migration steps version.
    /// </summary>
    public int Version { get; set; }
  }
}
