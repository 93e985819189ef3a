using SQLite;
using System;
using System.IO;

namespace FuriousTruckPro.Models
{
    public class DBConstants
    {
        public const string DatabaseFilename = "furioustruckpro.db3";

        /// <summary>
        /// All database connections built from these constants share this one set of open flags.
        /// </summary>
        public const SQLiteOpenFlags Flags =
            // open the database in read/write mode
            SQLiteOpenFlags.ReadWrite |
            // create the database if it doesn't exist
            SQLiteOpenFlags.Create |
            // enable multi-threaded database access
            SQLiteOpenFlags.SharedCache;

        public static string DatabasePath
        {
            get
            {
                // On each platform this resolves to the app's private local data folder.
                var basePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(basePath, DatabaseFilename);
            }
        }
    }
}
