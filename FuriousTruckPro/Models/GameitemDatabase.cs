/*
 * Wraps one shared SQLite async connection for Gamedetails rows. The connection opens on first use
 * of Database, with the path and flags from DBConstants, and the constructor blocks until the
 * table exists. Reads filter by Category, isfav or ID; writes insert, update or delete whole rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms;

namespace FuriousTruckPro.Models
{
    public class GameitemDatabase
    {
        /// <summary>
        /// Lazy defers opening the file until first access and, in its default thread-safe mode,
        /// builds just one connection that every instance shares.
        /// </summary>
        static readonly Lazy<SQLiteAsyncConnection> lazyInitializer = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(DBConstants.DatabasePath, DBConstants.Flags);
        });


        static SQLiteAsyncConnection Database => lazyInitializer.Value;
        /// <summary>
        /// Static, so once one instance has finished setup, later instances skip the table check.
        /// </summary>
        static bool initialized = false;

        public GameitemDatabase()
        {
            // Table creation finishes before the constructor returns, so a query issued straight
            // after construction finds the table, and a failure is thrown to the caller.
            InitializeAsync().Wait();
        }
        async Task InitializeAsync()
        {
            if (!initialized)
            {
                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(Gamedetails).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(Gamedetails)).ConfigureAwait(false);
                }
                initialized = true;
            }
        }

        public Task<List<Gamedetails>> GetItemsAsync(string category)
        {
           

            // The ? binds category as a parameter rather than pasting it into the SQL; a category
            // with no rows gives an empty list.
            return Database.QueryAsync<Gamedetails>("SELECT * FROM [Gamedetails] where Category=? ", category);
        }
        public Task<int> getitemcount()
        {
           

            return Database.ExecuteScalarAsync<int>("SELECT count(*) FROM [Gamedetails]");
        }
        public Task<List<Gamedetails>> GetAllItemsAsync()
        {
            return Database.QueryAsync<Gamedetails>("SELECT * FROM [Gamedetails]");
        }

        public Task<Gamedetails> GetItemAsync(int id)
        {
            // FirstOrDefaultAsync yields null when no row has that ID.
            return Database.Table<Gamedetails>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }
        public Task<List<Gamedetails>> GetFavItemAsync()
        {

            return Database.Table<Gamedetails>().Where(i => i.isfav == true).ToListAsync();
            
        }

        public Task<int> SaveItemAsync(Gamedetails item)
        {
           
                // ID is not auto-incremented, so it must be set before the call; an ID already
                // stored makes the insert fail on the primary key.
                return Database.InsertAsync(item);
          

             
        }

        public Task<int> UpdateItemAsync(Gamedetails item)
        {
            // Finds the stored row by ID and returns the count of rows changed, 0 when that ID is
            // absent.
            return Database.UpdateAsync(item);
        }

        public Task<int> DeleteItemAsync(Gamedetails item)
        {
            return Database.DeleteAsync(item);
        }
    }
}
