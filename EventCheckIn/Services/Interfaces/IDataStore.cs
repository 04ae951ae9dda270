/*
 * Generic asynchronous store with string ids; add, update and delete report success as a bool, and
 * listing takes a forceRefresh flag that defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);

        Task<bool> UpdateItemAsync(T item);

        Task<bool> DeleteItemAsync(string id);

        Task<T> GetItemAsync(string id);

        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
