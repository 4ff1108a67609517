namespace SelneRel.DataAccess.DataBase.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("SelneRel.DataAccess.DataBase.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to The backup to restore is empty; the database is left unchanged.
        /// </summary>
        internal static string DbTaskManagerEmptyArray => ResourceManager.GetString("DbTaskManagerEmptyArray", Culture);

        /// <summary>
        /// Looks up a localized string similar to The database task manager cannot be used inside a transaction.
        /// </summary>
        internal static string ExceptionMessageDbTaskManagerDoesNotSupportTransaction => ResourceManager.GetString("ExceptionMessageDbTaskManagerDoesNotSupportTransaction", Culture);

        /// <summary>
        /// Looks up a localized string similar to No migration version was found, so the new database cannot be stamped with a version.
        /// </summary>
        internal static string ExceptionMessageMigrationVersionMissing => ResourceManager.GetString("ExceptionMessageMigrationVersionMissing", Culture);

        /// <summary>
        /// Looks up a localized string similar to The migration {0} carries a version attribute of the wrong type.
        /// </summary>
        internal static string MigraionLoadExceptionWrongVersionAttribute => ResourceManager.GetString("MigraionLoadExceptionWrongVersionAttribute", Culture);

        /// <summary>
        /// Looks up a localized string similar to A null version cannot be written to the version table.
        /// </summary>
        internal static string MigrationDbVersionExceptionInsertNullVersion => ResourceManager.GetString("MigrationDbVersionExceptionInsertNullVersion", Culture);

        /// <summary>
        /// Looks up a localized string similar to The migration {0} has no MigrationVersion attribute.
        /// </summary>
        internal static string MigrationLoadExceptionTextNoVersionAttribute => ResourceManager.GetString("MigrationLoadExceptionTextNoVersionAttribute", Culture);

        /// <summary>
        /// Looks up a localized string similar to No migrations were found.
        /// </summary>
        internal static string MigrationNoMigrationVersion => ResourceManager.GetString("MigrationNoMigrationVersion", Culture);

        /// <summary>
        /// Looks up a localized string similar to Migration {0} has no MigrationVersion attribute.
        /// </summary>
        internal static string MigrationNoVersionAttribute => ResourceManager.GetString("MigrationNoVersionAttribute", Culture);

        /// <summary>
        /// Looks up a localized string similar to Updating the database to version {0}.
        /// </summary>
        internal static string MigrationUpdateVersion => ResourceManager.GetString("MigrationUpdateVersion", Culture);

        /// <summary>
        /// Looks up a localized string similar to Migration {0} has a version attribute of the wrong type.
        /// </summary>
        internal static string MigrationWrongVersionAttribute => ResourceManager.GetString("MigrationWrongVersionAttribute", Culture);
    }
}
