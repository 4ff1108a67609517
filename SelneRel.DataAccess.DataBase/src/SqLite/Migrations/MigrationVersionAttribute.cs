/*
 * Tags a migration class with the integer version that MigrationManager sorts, filters and records
 * it by.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations
{
  [AttributeUsage(AttributeTargets.Class)]
  internal sealed class MigrationVersionAttribute : Attribute
  {
    public MigrationVersionAttribute(int version)
    {
      this.Version = version;
    }

    public int Version { get; private set; }
  }
}
