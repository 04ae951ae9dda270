/*
 * Inserts and deletes batches of entities in a local SQLite file whose path comes from a platform
 * service. Both batch methods share the one async connection opened in the constructor. Each
 * method runs its whole loop inside a single transaction, so one failing item rolls back the
 * entire batch, and the method returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Microsoft.EntityFrameworkCore.Internal;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using EventCheckIn.Interfaces;


namespace EventCheckIn.Models
{
    public class SqliteRepository 
    {

        private SQLiteAsyncConnection _db;
        private readonly AsyncLock _mutex = new AsyncLock();
        public SqliteRepository()
        {
            // The platform supplies the folder through DependencyService, and the file name is
            // fixed.
            var dbpath = DependencyService.Get<IDbPath>().GetDatabasePath("CheckInDatabase1");
            _db = new SQLiteAsyncConnection(dbpath);
        }

        public async Task DisposeDbConnectionAsync()
        {
        }


        public async Task<bool> SaveSomeAsync<T>(List<T> entities)
           where T : new()
        {
            try
            {

                _db.GetConnection();

                Task task = _db.RunInTransactionAsync(conn =>
                {
                    // The connection waits up to seven seconds for another connection's lock
                    // before the statement fails as busy.
                    conn.BusyTimeout =
                        TimeSpan.FromSeconds(7);

                    // A null list commits an empty transaction, so the method still returns true.
                    if (entities != null)
                    {
                        foreach (T item in entities)
                        {
                            try
                            {
                                conn.Insert(item);
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine(e.ToString());
                                // Rethrowing is what makes the transaction roll back; swallowing
                                // the error here would commit the items that had already
                                // succeeded.
                                throw;
                            }
                        }
                    }
                    // RunInTransactionAsync commits once the action returns.
                });


                await task.ConfigureAwait(false);

                // Reaching this line means the await succeeded, so the task is complete and the
                // method returns true.
                return task.IsCompleted;
            }

            catch (Exception exc)
            {
                // Any failure, including a rolled-back batch, becomes false, and the exception
                // detail is lost.
                return false;
            }
        }



        public async Task<bool> DeleteSomeAsync<T>(IEnumerable<T> entities)
            where T : new()
        {
            try
            {
                _db.GetConnection();

                Task task = _db.RunInTransactionAsync(conn => {
                    // yield a bit while updating
                    conn.BusyTimeout =
                        TimeSpan.FromSeconds(7);

                    // delete from the database
                    if (entities != null)
                    {

                        foreach (T item in entities)
                        {
                            try
                            {
                                // Each row is matched by the item's primary key.
                                conn.Delete(item);
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine(e.ToString());
                                throw;
                            }
                        }
                    }

                });


                await task.ConfigureAwait(false);

                return task.IsCompleted;
            }

            catch (Exception exc)
            {
                return false;
            }
        }
    }
}
