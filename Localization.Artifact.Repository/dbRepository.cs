using System.Linq.Expressions;
using SQLite;

namespace Localization.Artifact.Repository
{
    /// <summary>
    /// Local store of the phone for one table T, kept in the SQLite file at Constants.DatabasePath.
    /// The connection is opened and the table created on first use, so the DI container can build
    /// it with no arguments.
    /// </summary>
    public class dbRepository<T> where T : new()
    {
        private SQLiteConnection? database;

        private SQLiteConnection Database
        {
            get
            {
                if (database is null)
                {
                    database = new SQLiteConnection(Constants.DatabasePath, Constants.Flags);
                    database.CreateTable<T>();
                }
                return database;
            }
        }

        public List<T> GetItems() => Database.Table<T>().ToList();

        public List<T> GetItems(Expression<Func<T, bool>> predicate) => Database.Table<T>().Where(predicate).ToList();

        /// <summary>
        /// First row that matches, or null when none does.
        /// </summary>
        public T? GetItem(Expression<Func<T, bool>> predicate) => Database.Table<T>().Where(predicate).FirstOrDefault();

        /// <summary>
        /// Updates the row with the item's primary key; a new item (no row with its key) is inserted.
        /// </summary>
        public int SaveItem(T item) => Database.Update(item) > 0 ? 1 : Database.Insert(item);

        /// <summary>
        /// A null item, as a lookup with no match gives, deletes nothing.
        /// </summary>
        public int DeleteItem(T item) => item is null ? 0 : Database.Delete(item);

        public int DeleteAll() => Database.DeleteAll<T>();
    }
}
