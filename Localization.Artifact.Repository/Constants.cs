/*
 * Supplies where the local SQLite database file lives and the flags used to open it.
 */
using Microsoft.Maui.Storage;
using SQLite;

namespace Localization.Artifact.Repository;

public static class Constants
{
    const string DBFileName = "dbSQLALert.db3";

    public const SQLiteOpenFlags Flags =
        SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache;
    /// <summary>
    /// Computed on each access from the platform's app data folder.
    /// </summary>
    public static string DatabasePath =>
        Path.Combine(FileSystem.AppDataDirectory, DBFileName);
}
